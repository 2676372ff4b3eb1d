/*
 * Routes in-game purchase requests by kind. Purchase stores the request in the singleton's fields
 * and, by default, shows a confirm box. The box's answer runs OnConfirmPurchase or
 * OnCancelPruchase, and then OnPurchaseResult. With showMsgBox false, the caller must invoke
 * OnConfirmPurchase itself. OnConfirmPurchase switches on the stored kind: on the PP pay platform
 * with the Test SDK platform, or in the Windows editor, it grants the goods and writes a recharge
 * record at once, while on Android it hands an IAPItem to SDKManager instead. Every step reads the
 * same stored fields, so a later accepted Purchase overwrites a request still waiting for its
 * answer.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PurchaseHelper
{
    #region 枚举
    /// <summary>
    /// Selects the branch OnConfirmPurchase takes; None, and any value without a case, falls to the
    /// default and does nothing. OnPurchaseResult and OnCancelPruchase test a few of these values
    /// again.
    /// </summary>
    public enum CallType
    {
        None,
        CharBuy,
        CharUpgrade,
        ItemUpgrade,
        IntensifyPlayer,
        IntensifyProps,
        BuyMagnet,
        UpCharLevel,
        BuyAllPowerFulFragmentToCharUpgrade,
        BuyAllPowerFulFragmentToItemUpgrade,
        BuyCharToMaxLevel,
        BuyChar,
        BuyCharGift,
        BuyFireJeep,
        BuyMifengmJeep,
        BuyMifengwJeep,
        BuyQianshuiJeep,
        BuyMonthCard,
        BuyLottery,
        BuyDiamond,
        BuyGold,
        BuyStarAura,
        BuyGoldSpinach,
        BuyPetGift,
        BuyFullGradeGift,
        BuyWithYouGift,
        BuyInvincibleGift
    }
    #endregion
    /// <summary>
    /// Checked at the start of Purchase and OnConfirmPurchase; while it is true, both return at
    /// once, leaving the stored fields and the UI untouched.
    /// </summary>
    public static bool Paying = false;
    /// <summary>
    /// The fields below hold the request stored by Purchase and read later by the dialog callback,
    /// OnConfirmPurchase and the public properties.
    /// </summary>
    private CallType itemType;
    private int itemId;     //数据ID
    private int itemLevel;  //升级前的LEVEL
    /// <summary>
    /// Defaults to 0 when Purchase gets no cashId; BuyDiamond and BuyGold use it both as the record
    /// id and, cast, as the IAPItem sent to the SDK.
    /// </summary>
    private int itemCashId; // 支付ID
    private float itemPrice; //价格
    /// <summary>
    /// Private, so the only instance comes from Instance.
    /// </summary>
    private PurchaseHelper()
    {
    }

    private static PurchaseHelper _instance = null;

    public static PurchaseHelper Instance
    {
        get
        {
            // Created lazily on the first access; there is no locking around this check.
            if (_instance == null)
            {
                _instance = new PurchaseHelper();
            }
            return _instance;
        }
    }


    /// <summary>
    /// 支付类型，支付iD，价格， 等级
    /// </summary>
    public void Purchase(CallType itemType, int itemId, float itemPrice, int itemLevel, string desc, bool showMsgBox = true, int cashId = 0)
    {
        // A payment flagged as in progress wins: the new request is dropped without storing
        // anything or showing a box.
        if (Paying)
        {
            return;
        }

        // Stored before the showMsgBox check, so a caller that skips the box can still call
        // OnConfirmPurchase, which reads only these fields.
        this.itemType = itemType;
        this.itemId = itemId;
        this.itemPrice = itemPrice;
        this.itemLevel = itemLevel;
        itemCashId = cashId;

        // With no box shown, nothing else happens here; neither the cancel handler nor
        // OnPurchaseResult runs for this request.
        if (!showMsgBox)
            return;



        string msg = null;
        // Looks up the localized Item_Buy text, which is passed to the box along with desc.
        msg = LanguageManager.Instance.XMLGetText("Item_Buy");


        // The callback gets true on confirm. OnPurchaseResult runs after either answer, so its
        // follow-up steps happen even when the player cancels.
        UISystem.Instance.ShowMsgBox(desc, b =>
        {
            if (b)
            {
                OnConfirmPurchase();
            }
            else
            {
                OnCancelPruchase();
            }
            OnPurchaseResult();
        }, msg, null);

    }

    /// <summary>
    /// Restores the character selection for a cancelled BuyChar and resumes the in-game buy-props
    /// flow when its flag is set.
    /// </summary>
    private void OnCancelPruchase()
    {
        //进入确认框取消 删除了原本的角色
        if (itemType == CallType.BuyChar && UISystem.Instance.topStatusUIMgr.IsBackButtonAvailabel()) {
            UISystem.Instance.characterSelectUIMgr.ct = CharacterSelectUIMgr.choiceType.BuyCancel;
            // Each known id maps to its sound and a zero-based slot: for example, lastPlayCharId
            // 10003 plays se_player_03, shows slot 2, sets index 2 and sets character 10003. Any
            // id outside 10001 to 10006 leaves the selection as it is after ct is set.
            if (UISystem.Instance.characterSelectUIMgr.lastPlayCharId == 10001) {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_01, false);
                UISystem.Instance.characterSelectUIMgr.UpdateCharacterInfo(0);
                UISystem.Instance.characterSelectUIMgr.index = 0;
                PlayerModule.Instance.SetCharacter(10001);
            } else if (UISystem.Instance.characterSelectUIMgr.lastPlayCharId == 10002) {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_02, false);
                UISystem.Instance.characterSelectUIMgr.UpdateCharacterInfo(1);
                UISystem.Instance.characterSelectUIMgr.index = 1;
                PlayerModule.Instance.SetCharacter(10002);
            } else if (UISystem.Instance.characterSelectUIMgr.lastPlayCharId == 10003) {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_03, false);
                UISystem.Instance.characterSelectUIMgr.UpdateCharacterInfo(2);
                UISystem.Instance.characterSelectUIMgr.index = 2;
                PlayerModule.Instance.SetCharacter(10003);
            } else if(UISystem.Instance.characterSelectUIMgr.lastPlayCharId == 10004) {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_04, false);
                UISystem.Instance.characterSelectUIMgr.UpdateCharacterInfo(3);
                UISystem.Instance.characterSelectUIMgr.index = 3;
                PlayerModule.Instance.SetCharacter(10004);
            }else if(UISystem.Instance.characterSelectUIMgr.lastPlayCharId == 10005) {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_05, false);
                UISystem.Instance.characterSelectUIMgr.UpdateCharacterInfo(4);
                UISystem.Instance.characterSelectUIMgr.index = 4;
                PlayerModule.Instance.SetCharacter(10005);
            } else if(UISystem.Instance.characterSelectUIMgr.lastPlayCharId == 10006) {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_06, false);
                UISystem.Instance.characterSelectUIMgr.UpdateCharacterInfo(5);
                UISystem.Instance.characterSelectUIMgr.index = 5;
                PlayerModule.Instance.SetCharacter(10006);
            }
        }

        // Runs for every item type, not just BuyChar, whenever the in-game buy-props flag is set.
        if (UISystem.Instance.gameUIMgr.bEnterBuyProps) {
            UISystem.Instance.gameUIMgr.ClickBuyContinueBtn(null);
        }
    }

    /// <summary>
    /// Public, so callers that passed showMsgBox false can finish the request. It reads only the
    /// stored fields; before any Purchase, itemType is CallType.None and nothing happens.
    /// </summary>
    public void OnConfirmPurchase()
    {
        if (Paying)
        {
            return;
        }

        // Most cases share one rule: the PP/Test setup or the Windows editor grants the goods and
        // records the payment immediately, Android sends an IAPItem to SDKManager, and any other
        // platform does nothing. BuyGold differs by sending to the SDK on every platform outside
        // the test setup.
        switch (itemType)
        {
            // CharBuy, CharUpgrade and ItemUpgrade grant on every platform without going through
            // the SDK.
            case CallType.CharBuy:
                CharacterModule.Instance.AddItem(itemId, false);
                // The record uses the cashid of this character's level-1 data, not the stored
                // itemCashId.
                int cashId = CharacterModule.Instance.GetCharacterDataByLevel(itemId, 1).cashid;
                UISystem.Instance.characterSelectUIMgr.BuySuccessTheChar(itemId);
                ShopModule.Instance.UpdateRechargeRecord(cashId, this.itemPrice);
                break;
            case CallType.CharUpgrade:
                CharacterModule.Instance.CharacterUpgrade(this.itemId);
                UISystem.Instance.characterUpgradeUIMgr.UpgradeSuccessTheChar();
                ShopModule.Instance.UpdateRechargeRecord(2, this.itemPrice);
                break;
            case CallType.ItemUpgrade:
                ActiveItemModule.Instance.UpgradeActiveItem((ActiveItemType)this.itemId); //Itemid为ActiveItemType
                UISystem.Instance.propUpgradeUIMgr.UpgradeSuccess();
                ShopModule.Instance.UpdateRechargeRecord(1, this.itemPrice);
                break;
            case CallType.IntensifyPlayer:
                // The test path upgrades the character, counts the achievement and passes the
                // stored itemLevel to UpdateGiftOne before refreshing the props item.
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    CharacterModule.Instance.CharacterUpgrade(this.itemId);
                    UISystem.Instance.characterUpgradeUIMgr.AddAchievementCount(this.itemId);
                    UISystem.Instance.characterUpgradeUIMgr.UpdateGiftOne(this.itemId, this.itemLevel);
                    UISystem.Instance.intensifyUIMgr.SetActivePropsItem();
                    ShopModule.Instance.UpdateRechargeRecord(1, this.itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    // IntensifyProps and both fragment-to-upgrade kinds also send
                    // BuyFragmentUpgrade, so on Android the SDK gets the same item for all four
                    // kinds.
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyFragmentUpgrade);
                }
                break;
            case CallType.IntensifyProps:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    UISystem.Instance.intensifyUIMgr.UpdateProps();
                    UISystem.Instance.intensifyUIMgr.SetActivePropsItem();
                    ShopModule.Instance.UpdateRechargeRecord(1, this.itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyFragmentUpgrade);
                }
                break;
            // BuyMagnet and UpCharLevel only drive guide UI; OnPurchaseResult repeats the same
            // call after the dialog callback.
            case CallType.BuyMagnet:
                UISystem.Instance.gameUIMgr.gameUI.playerguideTwo.SetActive(true);
                break;
            case CallType.UpCharLevel:
                UISystem.Instance.characterSelectUIMgr.PlayerGuideInfo();
                break;
            case CallType.BuyAllPowerFulFragmentToCharUpgrade:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    CharacterModule.Instance.CharacterUpgrade(itemId);
                    UISystem.Instance.characterUpgradeUIMgr.UpgradeSuccessTheChar();
                    ShopModule.Instance.UpdateRechargeRecord(1, this.itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyFragmentUpgrade);
                }
                break;
            case CallType.BuyAllPowerFulFragmentToItemUpgrade:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    ActiveItemModule.Instance.UpgradeActiveItem((ActiveItemType)this.itemId); //Itemid为ActiveItemType
                    UISystem.Instance.propUpgradeUIMgr.UpgradeSuccess();
                    ShopModule.Instance.UpdateRechargeRecord(1, this.itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyFragmentUpgrade);
                }
                break;
            case CallType.BuyCharToMaxLevel:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    UISystem.Instance.characterUpgradeUIMgr.BuyCharToMaxLevelSuccess();
                    ShopModule.Instance.UpdateRechargeRecord(2, this.itemPrice);//二级充值档
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyCharUpgradeMax);
                }
                break;
            case CallType.BuyChar:
                // On Android, only characters 10003 to 10006 map to a product; any other itemId
                // sends nothing and grants nothing.
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    CharacterModule.Instance.AddItem(itemId, false);
                    UISystem.Instance.characterSelectUIMgr.BuySuccessTheChar(itemId);
                    ShopModule.Instance.UpdateRechargeRecord(CharacterModule.Instance.GetCharacterDataByLevel(itemId, 1).cashid, this.itemPrice);
                } else if(Application.platform == RuntimePlatform.Android) {
                    //buy角色
                    if (itemId == 10003) {
                        SDKManager.Instance.PurchaseItem(IAPItem.BuyCowboy);
                    }else if(itemId == 10004) {
                        SDKManager.Instance.PurchaseItem(IAPItem.BuyAmerican);
                    }else if(itemId == 10005) {
                        SDKManager.Instance.PurchaseItem(IAPItem.BuyPiCheng);
                    } else if (itemId == 10006) {
                        SDKManager.Instance.PurchaseItem(IAPItem.BuySuperman);
                    }
                }
                break;
            case CallType.BuyCharGift:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    UISystem.Instance.charGiftUIMgr.BuyCharGiftSuccess();
                    ShopModule.Instance.UpdateRechargeRecord(7, this.itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyCharGift);
                }
                break;
            case CallType.BuyPetGift:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    UISystem.Instance.petGiftUIMgr.BuyPetGiftSuccess();
                    ShopModule.Instance.UpdateRechargeRecord(20, this.itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyPetGift);
                }
                break;

            // The four pet kinds pass a fixed pet id to HandleBuyPetMsgBox, which applies the
            // platform rule itself.
            case CallType.BuyFireJeep:
                //购买火焰吉普
                HandleBuyPetMsgBox(20002);
                break;
            case CallType.BuyMifengmJeep:
                //迷雾吉普
                HandleBuyPetMsgBox(20004);
                break;
            case CallType.BuyMifengwJeep:
                //雾魔蝠
                HandleBuyPetMsgBox(20005);
                break;
            case CallType.BuyQianshuiJeep:
                //千水吉普
                HandleBuyPetMsgBox(20006);
                break;
            case CallType.BuyMonthCard:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    UISystem.Instance.menuUIMgr.BuyMonthCardSuccess();
                    ShopModule.Instance.UpdateRechargeRecord(8, this.itemPrice); //月卡款档
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyMonthCard);
                }
                break;
            case CallType.BuyLottery:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    UISystem.Instance.lotteryUIMgr.Success();
                    ShopModule.Instance.UpdateRechargeRecord(9, this.itemPrice); //青铜款档
                } else if(Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyTenAdventure);
                }
                break;
            // The cashId given to Purchase chooses both the record and, cast to IAPItem, the SDK
            // product, so it has to match an IAPItem value.
            case CallType.BuyDiamond:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    gFunction.RechargeCurrencySuccess();
                    ShopModule.Instance.UpdateRechargeRecord(itemCashId, this.itemPrice);
                    // Re-sorted only if the recharge shop UI is currently open.
                    if (UISystem.Instance.IsOpening(RechargeShopUI.UIName))
                    {
                        UISystem.Instance.rechargeShopUIMgr.SortItems();
                    }
                } else if (Application.platform == RuntimePlatform.Android) {
                    // Android only; other platforms outside the test setup do nothing for
                    // BuyDiamond.
                    SDKManager.Instance.PurchaseItem((IAPItem)itemCashId);
                }
                break;
            case CallType.BuyGold:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    gFunction.RechargeCurrencySuccess();
                    ShopModule.Instance.UpdateRechargeRecord(itemCashId, this.itemPrice);
                    if (UISystem.Instance.IsOpening(RechargeShopUI.UIName))
                    {
                        UISystem.Instance.rechargeShopUIMgr.SortItems();
                    }
                } else {
                    SDKManager.Instance.PurchaseItem((IAPItem)itemCashId);
                }
                break;
            case CallType.BuyStarAura:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    // itemId holds a PassiveItemType value for the two passive-item kinds.
                    PassiveItemType ptype = (PassiveItemType)itemId;
                    PassiveItemModule.GetInstance().BuyPassiveItem(ptype);
                    UISystem.Instance.propShopUIMgr.BuyPassiveItemSuccess();
                    ShopModule.Instance.UpdateRechargeRecord(15, itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyLuckyHamburger);
                }
                break;
            case CallType.BuyGoldSpinach:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    PassiveItemType ptype = (PassiveItemType)itemId;
                    PassiveItemModule.GetInstance().BuyPassiveItem(ptype);
                    UISystem.Instance.propShopUIMgr.BuyPassiveItemSuccess();
                    ShopModule.Instance.UpdateRechargeRecord(16, this.itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuySpinachGold);
                }
                break;
            case CallType.BuyFullGradeGift:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    // The gift center is told of the success only when its object exists under
                    // UISystem/Root and its close button is active; otherwise the standalone gift
                    // UI is told. The same check guards the other two gift kinds.
                    if(UnityEngine.GameObject.Find("UISystem/Root/GiftCenterUI") != null  && UISystem.Instance.giftCenterUIMgr.giftCenterUI.closeBtn.activeSelf) {
                        UISystem.Instance.giftCenterUIMgr.BuySuccessBtn3();
                    }else {
                        UISystem.Instance.goodGiftOneUIMgr.BuySuccess();
                    }
                    // Each gift kind writes its own record id, whichever UI was told.
                    ShopModule.Instance.UpdateRechargeRecord(21, this.itemPrice);
                } else if (Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyFullGradeGift);
                }
                break;
            case CallType.BuyWithYouGift:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    if(UnityEngine.GameObject.Find("UISystem/Root/GiftCenterUI") != null && UISystem.Instance.giftCenterUIMgr.giftCenterUI.closeBtn.activeSelf) {
                        UISystem.Instance.giftCenterUIMgr.BuySuccessBtn2();
                    }else {
                        UISystem.Instance.goodGiftTwoUIMgr.BuySuccess();
                    }
                    ShopModule.Instance.UpdateRechargeRecord(22, this.itemPrice);
                }else if(Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyTeHuiGift);
                }
                break;
            case CallType.BuyInvincibleGift:
                if ((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
                    if(UnityEngine.GameObject.Find("UISystem/Root/GiftCenterUI") != null && UISystem.Instance.giftCenterUIMgr.giftCenterUI.closeBtn.activeSelf) {
                        UISystem.Instance.giftCenterUIMgr.BuySuccessBtn1();
                    }else{
                        UISystem.Instance.goodGiftThreeUIMgr.BuySuccess();
                    }
                    ShopModule.Instance.UpdateRechargeRecord(23, this.itemPrice);
                }else if(Application.platform == RuntimePlatform.Android) {
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyJiSuGift);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies the pet purchase for one pet id. The test path shows success, records by the cashid
    /// of the pet's level-1 data, opens the call view and marks the pet as bought, in that order.
    /// </summary>
    private void HandleBuyPetMsgBox(int petid) {

        if((SDKManager.Instance.payPlatform == PayPlatform.PP && SDKManager.Instance.sdkPlatform == SDKPlatform.Test) || Application.platform == RuntimePlatform.WindowsEditor) {
            UISystem.Instance.petUIMgr.BuyOnePetSuccess(petid);
            ShopModule.Instance.UpdateRechargeRecord(PetModule.Instance.GetPetData(petid, 1).cashid, itemPrice);
            UISystem.Instance.petUIMgr.OnClickCallButton(null); // 当购买打开宠物邮箱。
            PetModule.Instance.CheckedBuyPet(petid);
        } else if(Application.platform == RuntimePlatform.Android) {
            // Only 20004 to 20006 have an Android product; 20002, sent by BuyFireJeep, reaches no
            // case, so nothing is bought there.
            switch (petid) {
                case 20004:
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyMiFengMJeep);
                    break;
                case 20005:
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyMiFengWJeep);
                    break;
                case 20006:
                    SDKManager.Instance.PurchaseItem(IAPItem.BuyQianShuiJeep);
                    break;
            }
        }

    }

    /// <summary>
    /// 购买后做确认操作比如角色进入
    /// </summary>
    private void OnPurchaseResult()
    {
        // Runs after the dialog answer, confirm or cancel, for the stored type; only the first
        // matching branch runs.
        if (itemType == CallType.CharBuy)
        {
            // Shows the character gift screen only when GameDataManager.LmPayment is set.
            if (GameDataManager.LmPayment)
            {
                UISystem.Instance.ShowUI("CharGiftUI");
            }
        }
        else if(itemType == CallType.BuyMagnet) {
            UISystem.Instance.gameUIMgr.gameUI.playerguideTwo.SetActive(true);
        } else if (itemType == CallType.UpCharLevel) {
            UISystem.Instance.characterSelectUIMgr.PlayerGuideInfo();
        } else if (itemType == CallType.BuyMonthCard) {
            // Enters the game only when the month card screen was opened from the month card tip.
            if (UISystem.Instance.menuUIMgr.eMonthCardFrom == MenuUIMgr.EMonthCardFrom.MonthCardTip)
            {
                UISystem.Instance.monthCardTipUIMgr.EnterGame();
            }
        } else if(UISystem.Instance.gameUIMgr.bEnterRevive){
            UISystem.Instance.gameUIMgr.bEnterRevive = false;
        }

    }

    /// <summary>
    /// Pops a panel in: its local scale jumps to 0.1, then iTween grows it to 1 over 0.2 seconds
    /// with easeOutBack, which overshoots slightly before settling.
    /// </summary>
    private void PanelScale(GameObject go)
    {
        go.transform.localScale = new Vector3(0.1f, 0.1f, 1);

        iTween.ScaleTo(go, iTween.Hash(
            "easeType", iTween.EaseType.easeOutBack, "time", 0.2f, "scale", new Vector3(1f, 1f, 1f), "islocal", true)
            );
    }


    /// <summary>
    /// Read-only views of the last stored request; they keep their values after the dialog closes,
    /// until the next accepted Purchase.
    /// </summary>
    public int ItemLevel
    {
        get { return itemLevel; }
    }

    public float ItemPrice {
        get {
            return itemPrice;
        }
    }

    public int ItemId {
        get {
            return itemId;
        }
    }

    public CallType ItemType {
        get {
            return itemType;
        }
    }
}
