/*
 * Drives the gift center: it builds the view, wires its buttons, shows a price on each of three
 * gift buttons and greys out the ones already bought. A click only starts a purchase through
 * PurchaseHelper. The matching public BuySuccessBtn method grants the rewards, shows them on the
 * success panel or as floating text, advances the shared GoodGiftStatFlag and greys that button.
 * Purchase state is one enum value whose positions One, Two and Three stand for btn3, btn2 and
 * btn1. SuccessFlyWord and its coroutines also serve the single-gift popup, which passes its own
 * UI name so it is deleted afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftCenterUIMgr : BaseUIMgr
{
    public GiftCenterUI giftCenterUI;

    /// <summary>
    /// Registering under GiftCenterUI.UIName links this manager to the scene root that the view
    /// looks up by the same name.
    /// </summary>
    public GiftCenterUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(GiftCenterUI.UIName, this);
    }
    /// <summary>
    /// Creates the view and binds the handlers. Every other member reads giftCenterUI, so this must
    /// run before Open or any purchase callback.
    /// </summary>
    public override void Init()
    {
        giftCenterUI = new GiftCenterUI();
        UIEventListener.Get(giftCenterUI.btn1).onClick = OnClickBtn1;
        UIEventListener.Get(giftCenterUI.btn2).onClick = OnClickBtn2;
        UIEventListener.Get(giftCenterUI.btn3).onClick = OnClickBtn3;
        UIEventListener.Get(giftCenterUI.closeBtn).onClick = OnCloseBtn;

        UIEventListener.Get(giftCenterUI.confirmBtn).onClick = OnClickSuccessConfirmBtn;

        // One localized template fills all three labels. Its "@@" placeholder gets the price from
        // GetCashPrice with ids 23, 22 and 21 for btn1 to btn3, the same ids the click handlers
        // charge.
        string tmpStr = LanguageManager.Instance.XMLGetText("Buy_Declare");
        giftCenterUI.la1.text = tmpStr.Replace("@@", CommonFuns.FenToYuan(SDKManager.Instance.GetCashPrice(23)));
        giftCenterUI.la2.text = tmpStr.Replace("@@", CommonFuns.FenToYuan(SDKManager.Instance.GetCashPrice(22)));
        giftCenterUI.la3.text = tmpStr.Replace("@@", CommonFuns.FenToYuan(SDKManager.Instance.GetCashPrice(21)));

        giftCenterUI.lb_GiftNameList[0].text = LanguageManager.Instance.XMLGetText("Gift_Bag_Invincible");
        giftCenterUI.lb_GiftNameList[1].text = LanguageManager.Instance.XMLGetText("Gift_Bag_WithYou");
        giftCenterUI.lb_GiftNameList[2].text = LanguageManager.Instance.XMLGetText("Gift_Bag_Full");
    }

    /// <summary>
    /// Restores each button's bought or unbought look every time the panel opens, then slides the
    /// panel in from 600 units to the left.
    /// </summary>
    public override void Open()
    {
        // The Android back key now closes this panel; OnCloseBtn hands the key back to the menu.
        DeviceManager.Instance.AndroidBackEvent = OnCloseBtn;

        // State comes from the int saved under "GoodGiftStat", not from GoodGiftStatFlag.
        // PlayerPrefs returns 0 when the key is absent, and a value matching no case leaves the
        // buttons as they were.
        int stat = PlayerPrefs.GetInt("GoodGiftStat");
        switch (stat)
        {
            case (int)GoodGiftConfig.GoodGiftStat.None:
                SetBtnGray(false, false, false);
                break;
            case (int)GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet:
                SetBtnGray(true, true, true);
                break;
            case (int)GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo:
                SetBtnGray(true, true, false);
                break;
            case (int)GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo:
                SetBtnGray(true, false, false);
                break;
            case (int)GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet:
                SetBtnGray(true, false, true);
                break;
            case (int)GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet:
                SetBtnGray(false, false, true);
                break;
            case (int)GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo:
                SetBtnGray(false, true, false);
                break;
            case (int)GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet:
                SetBtnGray(false, true, true);
                break;
        }

        // Even if the full-grade gift was never bought, btn3 is greyed once the cached GeneralChar
        // entry has reached its maximum level.
        foreach (var character in UISystem.Instance.characterSelectUIMgr.tempList)
        {
            if (character.id == (int)CharacterType.GeneralChar && character.level >= CharacterModule.Instance.FindCharacterMaxLevel((int)CharacterType.GeneralChar))
            {
                SetBtnGray(true, 3);
                break;
            }
        }

        CommonFuns.PlayTweenBounceInAnim(giftCenterUI.giftCenterAnim, 0.4f, new Vector3(-600,0,0), Vector3.zero);
    }

    /// <summary>
    /// Greys one button, chosen by index 1, 2 or 3, with the same sprite and colors the BuySuccess
    /// methods use; any other index does nothing.
    /// </summary>
    private void SetBtnGray(bool isGray, int index)
    {
        if (index == 1)
        {
            SetButtonState(giftCenterUI.btn1, false, CommonFuns.RGBToColor(106, 255), Color.white);
        }
        else if (index == 2)
        {
            SetButtonState(giftCenterUI.btn2, false, CommonFuns.RGBToColor(106, 255), Color.white);
        }
        else if (index == 3)
        {
            SetButtonState(giftCenterUI.btn3, false, CommonFuns.RGBToColor(106, 255), Color.white);
        }
    }

    /// <summary>
    /// Each flag is true when that gift has been bought. The flags follow the status names, where
    /// one is btn3 and three is btn1, matching the position each BuySuccess method sets. A bought
    /// button gets colors 0 and 1 and loses its collider; an unbought one gets colors 1 and 2 and
    /// stays clickable. Example: SetBtnGray(true, false, false) greys only btn3.
    /// </summary>
    private void SetBtnGray(bool one, bool two, bool three)
    {
        int colorIndex = 0;
        // colorIndex picks an adjacent pair in this array. Index 0 gives label color colorArray[0]
        // with a white effect; index 1 gives a white label with the colorArray[2] effect.
        Color[] colorArray = { CommonFuns.RGBToColor(106, 255), Color.white, CommonFuns.RGBToColor(159, 91, 27, 255) };
        if (one == true)
            colorIndex = 0;
        else
            colorIndex = 1;
        SetButtonState(giftCenterUI.btn3, !one, colorArray[colorIndex], colorArray[colorIndex+1]);
        if (two == true)
            colorIndex = 0;
        else
            colorIndex = 1;
        SetButtonState(giftCenterUI.btn2, !two, colorArray[colorIndex], colorArray[colorIndex + 1]);
        if (three == true)
            colorIndex = 0;
        else
            colorIndex = 1;
        SetButtonState(giftCenterUI.btn1, !three, colorArray[colorIndex], colorArray[colorIndex + 1]);
    }

    /// <summary>
    /// Starts buying the first gift at price id 23. With LmPayment false, Purchase runs normally
    /// and a purchase event is logged. Otherwise Purchase gets its extra false argument and
    /// OnConfirmPurchase is called at once. Rewards are granted in BuySuccessBtn1, not here.
    /// </summary>
    private void OnClickBtn1(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        int cash = SDKManager.Instance.GetCashPrice(23); 
        string describe = gFunction.GetBuyTipDesc(CommonFuns.FenToYuan(cash), "Gift_Bag_Invincible", true);

        if (GameDataManager.LmPayment == false)
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyInvincibleGift, 0, CommonFuns.ToYuan(cash), 0, describe);
            SDKManager.Instance.umEventType = UMEventType.Genl;
            SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyJiSuGift, true);
        }
        else
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyInvincibleGift, 0, CommonFuns.ToYuan(cash), 0, describe, false);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }
    /// <summary>
    /// Same flow as OnClickBtn1, for the second gift at price id 22.
    /// </summary>
    private void OnClickBtn2(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        int cash = SDKManager.Instance.GetCashPrice(22);
        string describe = gFunction.GetBuyTipDesc(CommonFuns.FenToYuan(cash), "Gift_Bag_WithYou", true);

        if (GameDataManager.LmPayment == false)
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyWithYouGift, 0, CommonFuns.ToYuan(cash), 0, describe);
            SDKManager.Instance.umEventType = UMEventType.Genl;
            SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyTeHuiGift, true);
        }
        else
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyWithYouGift, 0, CommonFuns.ToYuan(cash), 0, describe, false);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }
    /// <summary>
    /// Same flow for the third gift at price id 21, which GoodGiftOneUIMgr also charges for the
    /// same CallType.
    /// </summary>
    private void OnClickBtn3(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        int cash = SDKManager.Instance.GetCashPrice(21);
        string describe = gFunction.GetBuyTipDesc(CommonFuns.FenToYuan(cash), "Gift_Bag_Full", true);

        if (GameDataManager.LmPayment == false)
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyFullGradeGift, 0, CommonFuns.ToYuan(cash), 0, describe);
            SDKManager.Instance.umEventType = UMEventType.Genl;
            SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyFullGradeGift, true);
        }
        else
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyFullGradeGift, 0, CommonFuns.ToYuan(cash), 0, describe, false);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }

    /// <summary>
    /// Grants 3 Magnet, 2 Spinach and gold, lists them on the success panel, marks this gift bought
    /// and greys btn1.
    /// </summary>
    public void BuySuccessBtn1()
    {
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Magnet, 3);
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Spinach, 2);
        PlayerModule.Instance.HandleGold(GetInvincibleAddGoldNum(), true);
        // rewardDic keys are item type values, with 0 meaning gold; SuccessPanel has three slots,
        // so at most three entries fit. The displayed 2000 is a literal, so it matches the granted
        // gold only while GetInvincibleAddGoldNum returns 2000.
        rewardDic.Clear();
        rewardDic.Add((int)ActiveItemType.Magnet, 3);
        rewardDic.Add((int)ActiveItemType.Spinach, 2);
        rewardDic.Add(0, 2000);
        SuccessPanel();

        // Sets the Three position and keeps the other two; for example, OneGetTwoNoThreeNo becomes
        // OneGetTwoNoThreeGet. States where Three is already set have no case and stay unchanged.
        switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag)
        {
            case GoodGiftConfig.GoodGiftStat.None:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet;
                break;
            case GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet;
                break;
            case GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet;
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet;
                break;
        }

        SetButtonState(giftCenterUI.btn1, false, CommonFuns.RGBToColor(106, 255), Color.white);

    }

    /// <summary>
    /// Second gift: grants 3 ProtectiveCap, 2 Aircraft and gold, sets the Two position (for
    /// example, None becomes OneNoTwoGetThreeNo) and greys btn2.
    /// </summary>
    public void BuySuccessBtn2()
    {
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.ProtectiveCap, 3);
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Aircraft, 2);
        PlayerModule.Instance.HandleGold(GetWithYouAddGoldNum(), true);
        rewardDic.Clear();
        rewardDic.Add((int)ActiveItemType.ProtectiveCap, 3);
        rewardDic.Add((int)ActiveItemType.Aircraft, 2);
        rewardDic.Add(0, 2000);
        SuccessPanel();

        switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag)
        {
            case GoodGiftConfig.GoodGiftStat.None:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo;
                break;
            case GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo;
                break;
            case GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet;
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet;
                break;
        }

        SetButtonState(giftCenterUI.btn2, false, CommonFuns.RGBToColor(106, 255), Color.white);

    }

    /// <summary>
    /// The third gift raises GeneralChar to its maximum level instead of granting items, so the
    /// result appears as floating text over the gift center rather than on the success panel.
    /// </summary>
    public void BuySuccessBtn3()
    {
        var maxLevel = CharacterModule.Instance.FindCharacterMaxLevel((int)CharacterType.GeneralChar);
        // The achievement grows by the levels gained, read before the upgrade: for a maximum of 10
        // and a current level of 4 it adds 6. Moving this after the upgrade would add 0.
        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_seaman, maxLevel - CharacterModule.Instance.GetCharacter((int)CharacterType.GeneralChar).level);
        CharacterModule.Instance.CharacterUpgradeToMaxLevel((int)CharacterType.GeneralChar);
        rewardDic.Clear();
        // The value 5 is never displayed, because SuccessFlyWord prints a fixed localized line for
        // GeneralChar. The null UI name leaves the gift center open.
        rewardDic.Add((int)CharacterType.GeneralChar, 5);
        SuccessFlyWord(rewardDic, giftCenterUI.giftCenterAnim.transform, null);
        // Updates the cached level as well, so the next Open finds GeneralChar at maximum and
        // keeps btn3 grey.
        foreach (var character in UISystem.Instance.characterSelectUIMgr.tempList)
        {
            if (character.id == (int)CharacterType.GeneralChar)
            {
                character.level = maxLevel;
                break;
            }
        }

        // Sets the One position; for example, OneNoTwoGetThreeGet becomes OneGetTwoGetThreeGet.
        switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag)
        {
            case GoodGiftConfig.GoodGiftStat.None:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo;
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo;
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet;
                break;
            case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet:
                ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet;
                break;
        }

        SetButtonState(giftCenterUI.btn3, false, CommonFuns.RGBToColor(106, 255), Color.white);
    }

    /// <summary>
    /// Fixed gold for the second gift; BuySuccessBtn2 displays its own literal 2000, so keep the
    /// two in step.
    /// </summary>
    public int GetWithYouAddGoldNum()
    {
        int num = 2000;
        return num;
    }
    /// <summary>
    /// Fixed gold for the first gift, shown separately as a literal in BuySuccessBtn1.
    /// </summary>
    public int GetInvincibleAddGoldNum()
    {
        int num = 2000;

        return num;
    }

    /// <summary>
    /// Applies the bought or unbought look. The sprite is set on both UISprite and
    /// UIButton.normalSprite, because NGUI's UIButton puts normalSprite back when its state
    /// changes. Turning off the BoxCollider is what stops clicks.
    /// </summary>
    private void SetButtonState(GameObject btn, bool colliderEnabled, Color color, Color effColor)
    {
        string str = colliderEnabled ? "btn_yellow" : "btn_gray";

        btn.GetComponent<UISprite>().spriteName = str;
        btn.GetComponent<UIButton>().normalSprite = str;
        btn.transform.FindChild("la").GetComponent<UILabel>().color = color;
        btn.transform.FindChild("la").GetComponent<UILabel>().effectColor = effColor;
        btn.GetComponent<BoxCollider>().enabled = colliderEnabled;
    }

    #region Close
    public delegate void CloseEvent();
    private CloseEvent closeEvent;


    /// <summary>
    /// A null argument is ignored, so an earlier handler stays set.
    /// </summary>
    public void SetCloseEvent(CloseEvent close)
    {
        if (close != null)
        {
            closeEvent = close;
        }
    }

    /// <summary>
    /// Argument-free overload, so it can be assigned to AndroidBackEvent.
    /// </summary>
    void OnCloseBtn()
    {
        OnCloseBtn(null);
    }

    /// <summary>
    /// Removes the gift center and hands the Android back key back to the menu, undoing the
    /// assignment made in Open.
    /// </summary>
    public void OnCloseBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);

        UISystem.Instance.DelUI(GiftCenterUI.UIName);
        UISystem.Instance.menuUIMgr.SetAndroidBack();
    }
    #endregion

    #region 恭喜获得界面
    /// <summary>
    /// Shared by the BuySuccess methods and cleared before each use. Key 0 stands for gold; other
    /// keys are cast to ActiveItemType or matched against CharacterType.GeneralChar.
    /// </summary>
    private Dictionary<int, int> rewardDic = new Dictionary<int, int>();
    /// <summary>
    /// 恭喜获得界面
    /// </summary>
    void SuccessPanel()
    {
        // Fills the reward slots in the order the dictionary yields its keys. index walks 0, 1, 2,
        // so more than three keys would run past the three slots.
        giftCenterUI.giftCenterSuccessPanel.SetActive(true);
        CommonFuns.PlayTweenBounceInAnim(giftCenterUI.successAnim, 0.4f, new Vector3(-600, 0, 0), Vector3.zero);
        int index = 0;
        foreach (var item in rewardDic.Keys)
        {
            giftCenterUI.sp_RewardBgList[index].spriteName = gFunction.GetQualitySpriteName(item.ToString());
            giftCenterUI.sp_RewardBgList[index].MakePixelPerfect();
            giftCenterUI.sp_RewardIconList[index].spriteName = gFunction.GetIconSpriteName(item.ToString());
            giftCenterUI.sp_RewardIconList[index].MakePixelPerfect();
            // The icon is scaled to 90% after MakePixelPerfect has set it to native size.
            giftCenterUI.sp_RewardIconList[index].transform.localScale = new Vector3(0.9f, 0.9f, 1);
            // Key 0 is gold and is named through the "Gold" key; any other key is read as an
            // ActiveItemType.
            if (item == 0)
            {
                giftCenterUI.lb_RewardNameList[index].text = RewardTools.GetSingleRewardName("Gold");
                giftCenterUI.lb_RewardNumList[index].text = "x" + rewardDic[item].ToString();
            }
            else
            {
                giftCenterUI.lb_RewardNameList[index].text = RewardTools.GetSingleRewardName(((ActiveItemType)item).ToString());
                giftCenterUI.lb_RewardNumList[index].text = "x" + rewardDic[item].ToString();
            }
            index++;
        }
    }
    private void OnClickSuccessConfirmBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        // Only hides the success panel; the gift center beneath it stays open.
        giftCenterUI.giftCenterSuccessPanel.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Turns the rewards into one line per entry and shows them as floating labels under tParent;
    /// when uiName is not null, that UI is deleted afterwards. Each entry ends with a comma: {0:
    /// 2000} gives the gold name plus "x2000,". The split in Reward then drops the empty piece
    /// after the last comma.
    /// </summary>
    public void SuccessFlyWord(Dictionary<int, int> rewardDic, Transform tParent, string uiName)
    {
        string reward = string.Empty;
        int index = 0;
        foreach (var item in rewardDic.Keys)
        {
            if (item == 0)
            {
                reward += RewardTools.GetSingleRewardName("Gold") + "x" + rewardDic[item].ToString() + ",";
            }
            else if (item == (int)CharacterType.GeneralChar)
            {
                reward += LanguageManager.Instance.XMLGetText("g3_success") + ",";
            }
            else
                reward += RewardTools.GetSingleRewardName(((ActiveItemType)item).ToString()) + "x" + rewardDic[item].ToString() + ",";
            index++;
        }
        Boot.Instance.StartCoroutine(Reward(reward, tParent, uiName));
    }
    /// <summary>
    /// 成功后飘字
    /// </summary>
    private IEnumerator Reward(string reward, Transform tParent, string uiName)
    {
        // One prefab is loaded per call and cloned for every label.
        UnityEngine.GameObject giftCenterValue = Resources.Load("UI/Item/MonthCardValue") as UnityEngine.GameObject; 
        string[] rewardArray = reward.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < rewardArray.Length; i++)
        {
            // Labels appear 0.2 seconds apart, and the first also waits 0.2 seconds.
            yield return new WaitForSeconds(0.2f);
            GameObject obj = CommonFuns.InstantiateObject(giftCenterValue, tParent);
            UILabel la = obj.GetComponent<UILabel>();
            la.text = rewardArray[i];
            // Each label gets its own timer, so with several entries the UI named by uiName is
            // deleted once per label.
            Boot.Instance.StartCoroutine(destory(obj, uiName));
        }
    }
    /// <summary>
    /// Destroys the label one second after it appears and then, if uiName is set, deletes that UI.
    /// This is how the single-gift popup closes after a purchase.
    /// </summary>
    private IEnumerator destory(GameObject obj, string uiName)
    {
        yield return new WaitForSeconds(1f);
        GameObject.Destroy(obj);
        if (uiName != null)
        {
            UISystem.Instance.DelUI(uiName);
        }
    }
}
