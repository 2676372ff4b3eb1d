/*
 * Runs a popup that offers only the full-grade gift, the same CallType as btn3 in the gift center,
 * charged at price id 21. After a purchase or a cancel it can open the next unbought gift popup,
 * chosen from the shared GoodGiftStatFlag. That happens when status is Queue and the level-select
 * flag is off; when the flag is on, the level-select screen is restored instead. Open resets
 * status and isInCharSelectUI, so values set before Open are lost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoodGiftOneUIMgr : BaseUIMgr
{
    private GoodGiftOneUI goodGiftOneUI;

    /// <summary>
    /// When true, BuySuccess refreshes the character select screen after the upgrade.
    /// </summary>
    public static bool isInCharSelectUI = false;

    private Dictionary<int, int> rewardDic = new Dictionary<int, int>();

    /// <summary>
    /// Queue lets BuySuccess and cancel open the next gift popup; Once shows only this one. It is
    /// static, so every caller shares one value.
    /// </summary>
    public static GoodGiftOneUIMgr.Status status=GoodGiftOneUIMgr.Status.Queue;
    public GoodGiftOneUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(GoodGiftOneUI.UIName, this);
    }
    public override void Init()
    {
        // The back key is bound in Init rather than in Open, and it routes to the same cancel
        // logic.
        DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;
        goodGiftOneUI = new GoodGiftOneUI();
        UIEventListener.Get(goodGiftOneUI.getBtn).onClick = OnClickGetBtn;
        UIEventListener.Get(goodGiftOneUI.cancelBtn).onClick = OnClickCancelBtn;
        int cash = SDKManager.Instance.GetCashPrice(21);
        goodGiftOneUI.getBtnLabel.spacingX = 0;
        goodGiftOneUI.getBtnLabel.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", CommonFuns.FenToYuan(cash));

        goodGiftOneUI.lb_Title.text = LanguageManager.Instance.XMLGetText("Gift_Bag_Full");
    }
    public override void Open()
    {
        status = GoodGiftOneUIMgr.Status.Queue;
        isInCharSelectUI = false;
    }
    /// <summary>
    /// Same purchase flow as the gift center's btn3: price id 21, and with LmPayment true the
    /// purchase is confirmed immediately. Rewards are granted in BuySuccess.
    /// </summary>
    private void OnClickGetBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        int cash = SDKManager.Instance.GetCashPrice(21);
        string describe = gFunction.GetBuyTipDesc(CommonFuns.FenToYuan(cash), "Gift_Bag_Full", true);
        if (GameDataManager.LmPayment == false)
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyFullGradeGift, 0, CommonFuns.ToYuan(cash), 0, describe);
            SDKManager.Instance.UMClickGoodGiftEvent(IAPItem.BuyFullGradeGift);
        }
        else
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyFullGradeGift, 0, CommonFuns.ToYuan(cash), 0, describe, false);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }

    /// <summary>
    /// Mirrors BuySuccessBtn3: the achievement grows by the levels gained, read before the upgrade,
    /// and the cached character entry is also set to maximum.
    /// </summary>
    public void BuySuccess()
    {
        var maxLevel = CharacterModule.Instance.FindCharacterMaxLevel((int)CharacterType.GeneralChar);
        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_seaman, maxLevel - CharacterModule.Instance.GetCharacter((int)CharacterType.GeneralChar).level);
        CharacterModule.Instance.CharacterUpgradeToMaxLevel((int)CharacterType.GeneralChar);
        rewardDic.Clear();
        rewardDic.Add((int)CharacterType.GeneralChar, 5);
        // Passing this popup's name makes SuccessFlyWord delete the popup about one second after
        // the label shows, so BuySuccess never deletes it itself.
        UISystem.Instance.giftCenterUIMgr.SuccessFlyWord(rewardDic, goodGiftOneUI.uiRoot, GoodGiftOneUI.UIName);

        foreach (var character in UISystem.Instance.characterSelectUIMgr.tempList)
        {
            if (character.id == (int)CharacterType.GeneralChar)
            {
                character.level = maxLevel;
                break;
            }
        }
        // Switches the character select screen to its Buy choice and refreshes it, so the new
        // level shows.
        if (isInCharSelectUI)
        {
            UISystem.Instance.characterSelectUIMgr.ct = CharacterSelectUIMgr.choiceType.Buy;
            UISystem.Instance.characterSelectUIMgr.UpdateCharacterInfo(0);
        }
        // Sets the One position and picks what follows. With the level-select flag off and status
        // Queue, the next unbought gift opens: None becomes OneGetTwoNoThreeNo and GoodGiftTwoUI
        // opens, while OneNoTwoGetThreeNo opens GoodGiftThreeUI. With the flag on, level select
        // gets touch back, its gift bag button is hidden and the flag is cleared. Once all three
        // gifts are bought, no popup is queued.
        switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag)
        {
            case GoodGiftConfig.GoodGiftStat.None:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo;
                if (!UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    if (status == GoodGiftOneUIMgr.Status.Queue)
                        UISystem.Instance.ShowUI(GoodGiftTwoUI.UIName);
                }
                else
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo;
                if (!UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    if (status == GoodGiftOneUIMgr.Status.Queue)
                        UISystem.Instance.ShowUI(GoodGiftThreeUI.UIName);
                }
                else
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet;
                if (!UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    if (status == GoodGiftOneUIMgr.Status.Queue)
                        UISystem.Instance.ShowUI(GoodGiftTwoUI.UIName);
                }
                else
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet;
                if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift())
                {
                    UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                    UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
                    UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
                }
                break;
        }
    }

    /// <summary>
    /// Closes without buying. With the level-select flag off, the next popup is chosen as in
    /// BuySuccess, but the status flag is left unchanged. With the flag on, level select gets touch
    /// and the back key back. In both cases the entry type is reset and this popup is deleted.
    /// </summary>
    private void OnClickCancelBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        if (UISystem.Instance.selectLevelUIMgr.GetShowGoodGift() == false)
        {
            // Only an entry from the menu hands the back key back to the menu.
            if (ShopModule.Instance.goodGiftConfig.EnterGoodGiftType == EnterGoodGift.Menu)
            {
                UISystem.Instance.menuUIMgr.SetAndroidBack();
            }
            switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag)
            {
                case GoodGiftConfig.GoodGiftStat.None:
                    if (status == GoodGiftOneUIMgr.Status.Queue)
                        UISystem.Instance.ShowUI(GoodGiftTwoUI.UIName);
                    break;
                case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo:
                    if (status == GoodGiftOneUIMgr.Status.Queue)
                        UISystem.Instance.ShowUI(GoodGiftThreeUI.UIName);
                    break;
                case GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet:
                    if (status == GoodGiftOneUIMgr.Status.Queue)
                        UISystem.Instance.ShowUI(GoodGiftTwoUI.UIName);
                    break;
            }
        }
        else
        {
            UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
            UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
            UISystem.Instance.selectLevelUIMgr.SetShowGoodGift(false);
            UISystem.Instance.selectLevelUIMgr.SetAndroidBack();
        }
        ShopModule.Instance.goodGiftConfig.EnterGoodGiftType = EnterGoodGift.None;
        UISystem.Instance.DelUI(GoodGiftOneUI.UIName);
    }

    private void OnClickAndroidBackButton()
    {
        OnClickCancelBtn(goodGiftOneUI.cancelBtn);
    }

    public override void Close()
    {
    }
    public enum Status
    {
        Queue,
        Once
    }
}
