/*
 * Runs a gift screen with fixed contents. Init wires the buttons, the Android back key and the
 * price and title labels once, and Open only resets the static status and isInCharSelectUI flags.
 * A buy purchases cash id 23 through PurchaseHelper. BuySuccess then grants items and 2000 gold,
 * shows the reward popup and updates the shared GoodGiftStatFlag. Cancel and back both restore the
 * screen underneath before closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoodGiftThreeUIMgr : BaseUIMgr
{
    private GoodGiftThreeUI goodGiftThreeUI;

    /// <summary>
    /// Static, so its value persists between opens. Open resets it to Queue, which is 0.
    /// </summary>
    public static Status status = Status.Queue;
    public enum Status
    {
        Queue,
        Once
    }
    public static bool isInCharSelectUI = false;
    Dictionary<int, int> rewardDic = new Dictionary<int, int>();

    public GoodGiftThreeUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(GoodGiftThreeUI.UIName, this);
    }

    public override void Init()
    {
        // Assigned once in Init; Open does not reassign it.
        DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;

        goodGiftThreeUI = new GoodGiftThreeUI();
        UIEventListener.Get(goodGiftThreeUI.getBtn).onClick = OnClickGetBtn;
        UIEventListener.Get(goodGiftThreeUI.cancelBtn).onClick = OnClickCancelBtn;

        // The price is read here once for the label, and again on each click for the prompt.
        int priceThree = SDKManager.Instance.GetCashPrice(23);
        goodGiftThreeUI.getBtnLabel.spacingX = 0;
        goodGiftThreeUI.getBtnLabel.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", CommonFuns.FenToYuan(priceThree));
        //设置标题
        goodGiftThreeUI.lb_Title.text = LanguageManager.Instance.XMLGetText("Gift_Bag_Invincible");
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
        int priceThree = SDKManager.Instance.GetCashPrice(23);
        string msgThree = gFunction.GetBuyTipDesc(CommonFuns.FenToYuan(priceThree), "Gift_Bag_Invincible", true);
        // With LmPayment false, the purchase shows the default prompt and logs a click event.
        // Otherwise it runs with false as the last argument and is confirmed at once.
        if (!GameDataManager.LmPayment)
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyInvincibleGift, 0, CommonFuns.ToYuan(priceThree), 0, msgThree);
            SDKManager.Instance.UMClickGoodGiftEvent(IAPItem.BuyJiSuGift);
        }
        else
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyInvincibleGift, 0, CommonFuns.ToYuan(priceThree), 0, msgThree, false);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }

    //购买成功
    public void BuySuccess()
    {
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Magnet, 3);
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Spinach, 2);
        PlayerModule.Instance.HandleGold(2000, true);
        // The popup entries repeat the counts granted above, and key 0 carries the 2000 gold.
        rewardDic.Clear();
        rewardDic.Add(1001, 3);
        rewardDic.Add(1002, 2);
        rewardDic.Add(0, 2000);
        UISystem.Instance.giftCenterUIMgr.SuccessFlyWord(rewardDic, goodGiftThreeUI.uiRoot, GoodGiftThreeUI.UIName);
        // Marks the third gift as bought and keeps the other two parts of the flag. For example,
        // OneGetTwoNoThreeNo becomes OneGetTwoNoThreeGet. Any state not listed here falls to
        // default and stays unchanged. In each listed case, if the level screen is showing the
        // gift offer, it gets its touch input back, its gift button hidden and that flag cleared.
        switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag)
        {
            case GoodGiftConfig.GoodGiftStat.None:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet;
                if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            case GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet;
                if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            case GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet;
                if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet;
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
        // The level screen's show flag takes priority over the menu entry type. When neither
        // applies, only the closing steps below run.
        if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
        {
            UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
            UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
            UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
            UISystem.Instance.selectLevelUIMgr.SetAndroidBack();
        }
        else if (ShopModule.Instance.goodGiftConfig.EnterGoodGiftType == EnterGoodGift.Menu)
        {
            UISystem.Instance.menuUIMgr.SetAndroidBack();
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        UISystem.Instance.DelUI(GoodGiftThreeUI.UIName);//退出界面
        // Reset to None on every cancel or back press.
        ShopModule.Instance.goodGiftConfig.EnterGoodGiftType = EnterGoodGift.None;
    }

    private void OnClickAndroidBackButton()
    { 
        // The back key follows the same path as the close button.
        OnClickCancelBtn(goodGiftThreeUI.cancelBtn);
    }

    public override void Close()
    {
    }
}
