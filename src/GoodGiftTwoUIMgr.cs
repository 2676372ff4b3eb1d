/*
 * Runs the GoodGiftTwo screen. It works like GoodGiftThreeUIMgr in setup, buying and closing, but
 * uses cash id 22 and its own items. Buying or cancelling can chain on to GoodGiftThreeUI,
 * depending on the shared GoodGiftStatFlag, the level screen's show flag and this class's static
 * status. BuySuccess updates GoodGiftStatFlag to mark this gift as bought.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoodGiftTwoUIMgr : BaseUIMgr
{
    private GoodGiftTwoUI goodGiftTwoUI;

    /// <summary>
    /// Only Queue, which is 0, lets this screen open GoodGiftThreeUI after it. Open resets it to
    /// Queue, so any other value has to be set after Open to take effect.
    /// </summary>
    public static Status status=Status.Queue;
    public enum Status
    {
        Queue,
        Once
    }
    public static bool isInCharSelectUI = false;
    Dictionary<int, int> rewardDic = new Dictionary<int, int>();

    public GoodGiftTwoUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(GoodGiftTwoUI.UIName, this);
    }

    public override void Init()
    {
        // Assigned once in Init; Open does not reassign it.
        DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;

        goodGiftTwoUI = new GoodGiftTwoUI();
        UIEventListener.Get(goodGiftTwoUI.getBtn).onClick = OnClickGetBtn;
        UIEventListener.Get(goodGiftTwoUI.cancelBtn).onClick = OnClickCancelBtn;

        // The price of cash id 22, read here for the label and again on each click for the prompt.
        int priceTwo = SDKManager.Instance.GetCashPrice(22);
        goodGiftTwoUI.getBtnLabel.spacingX = 0;
        goodGiftTwoUI.getBtnLabel.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", CommonFuns.FenToYuan(priceTwo));
        //设置标题
        goodGiftTwoUI.lb_Title.text = LanguageManager.Instance.XMLGetText("Gift_Bag_WithYou");
    }

    public override void Open()
    {
        status = 0;
        isInCharSelectUI = false;

    }

    //点击礼包按钮
    private void OnClickGetBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        int priceTwo = SDKManager.Instance.GetCashPrice(22);
        string msgTwo = gFunction.GetBuyTipDesc(CommonFuns.FenToYuan(priceTwo), "Gift_Bag_WithYou", true);
        // Same two purchase paths as GoodGiftThreeUIMgr, using BuyWithYouGift, with a click event
        // logged only on the first path.
        if (!GameDataManager.LmPayment)
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyWithYouGift, 0, CommonFuns.ToYuan(priceTwo), 0, msgTwo);
            SDKManager.Instance.UMClickGoodGiftEvent(IAPItem.BuyTeHuiGift);
        }
        else
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyWithYouGift, 0, CommonFuns.ToYuan(priceTwo), 0, msgTwo, false);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }

    //购买成功
    public void BuySuccess()
    {
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.ProtectiveCap, 3);
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Aircraft, 2);
        PlayerModule.Instance.HandleGold(2000, true);
        // The popup entries repeat the counts granted above, and key 0 carries the 2000 gold.
        rewardDic.Clear();
        rewardDic.Add(1003, 3);
        rewardDic.Add(1004, 2);
        rewardDic.Add(0, 2000);
        UISystem.Instance.giftCenterUIMgr.SuccessFlyWord(rewardDic, goodGiftTwoUI.uiRoot, GoodGiftTwoUI.UIName);
        // Marks the second gift as bought. For example, None becomes OneNoTwoGetThreeNo. Any state
        // not listed here falls to default and stays unchanged.
        switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag)
        {
            case GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet;
                if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            // This is the only buy case that chains. The flag still has ThreeNo, so
            // GoodGiftThreeUI is shown if the level screen is not showing the offer and status is
            // Queue. Otherwise the level screen is restored as in the other cases.
            case GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo;

                if (!UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    if (status == 0)
                    {
                        UISystem.Instance.ShowUI(GoodGiftThreeUI.UIName);
                    }
                }
                else
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet;
                if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            case GoodGiftConfig.GoodGiftStat.None:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo;
                if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false); 
                }
                break;
            default:
                break;
        }
    }

    //点击取消按钮
    private void OnClickCancelBtn(GameObject go)
    {
        // When the level screen is not showing the offer, menu entry restores the menu's back key.
        // GoodGiftThreeUI then opens next if the flag is None or OneGetTwoNoThreeNo and status is
        // Queue.
        if (!UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
        {
            if (ShopModule.Instance.goodGiftConfig.EnterGoodGiftType == EnterGoodGift.Menu)
            {
                UISystem.Instance.menuUIMgr.SetAndroidBack();
            }
            switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag)
            {
                case GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo:
                    if (status == 0)
                    {
                        UISystem.Instance.ShowUI(GoodGiftThreeUI.UIName);
                    }
                    break;
                case GoodGiftConfig.GoodGiftStat.None:
                    if (status == 0)
                    {
                        UISystem.Instance.ShowUI(GoodGiftThreeUI.UIName);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Otherwise the level screen gets its touch input back, its gift button hidden, its
            // show flag cleared and its back key restored.
            UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
            UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
            UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
            UISystem.Instance.selectLevelUIMgr.SetAndroidBack();
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        // Reset to None on every cancel or back press, after any chaining above.
        ShopModule.Instance.goodGiftConfig.EnterGoodGiftType = EnterGoodGift.None;
        UISystem.Instance.DelUI(GoodGiftTwoUI.UIName);//退出界面
    }

    private void OnClickAndroidBackButton()
    { 
        // The back key follows the same path as the close button, including the possible chain to
        // GoodGiftThreeUI.
        OnClickCancelBtn(goodGiftTwoUI.cancelBtn);
    }

    public override void Close()
    {
    }
}
