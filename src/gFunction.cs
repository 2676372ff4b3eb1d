/*
 * Static helpers shared across the UI. One group maps item IDs or names, which may carry an
 * "icon_" prefix and come in any case, to quality colors, background sprites, icon sprites and
 * category checks. A second group runs currency top-ups: the shortage overloads pick a recharge
 * package, CurrencyShortageTips(RechargeData) stores it in PlayerModule.CurrentRechargeData and
 * opens the purchase, and after payment RechargeCurrencySuccess reads that stored package back,
 * adds any promotion bonus and credits it. The rest build purchase messages, load a profile image
 * and lay out boost entries on the results screen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class gFunction
{
    /// <summary>
    /// 得到道具品质底色
    /// </summary>
    public static string GetQualitySpriteName(ItemQuality quality)
    {
        // Any quality without its own case falls back to the green background.
        switch (quality)
        {
            case ItemQuality.Green:
                return "bg_green";
            case ItemQuality.Blue:
                return "bg_blue";
            case ItemQuality.Purple:
                return "bg_puple";
            case ItemQuality.Orange:
                return "bg_orange";
            default:
                return "bg_green";
        }
    }

    /// <summary>
    /// 获取道具Quality底色
    /// </summary>
    public static string GetQualitySpriteName(string itemId)
    {
        // Both overloads share one sprite table, so a change to it must be made in both.
        ItemQuality quality = GetItemQuality(itemId);

        switch (quality)
        {
            case ItemQuality.Green:
                return "bg_green";
            case ItemQuality.Blue:
                return "bg_blue";
            case ItemQuality.Purple:
                return "bg_puple";
            case ItemQuality.Orange:
                return "bg_orange";
            default:
                return "bg_green";
        }
    }

    /// <summary>
    /// 获取道具品质
    /// </summary>
    public static ItemQuality GetItemQuality(string itemId)
    {
        // Removing "icon_" and lowercasing lets "icon_Magnet", "magnet" and "1001" all match the
        // same case. Replace removes every occurrence, not just a prefix, and a null itemId throws
        // before the switch.
        itemId = itemId.Replace("icon_", string.Empty);

        string Item_index = itemId.ToLower();

        switch (Item_index)
        {
            // Each group lists numeric IDs together with their name aliases; an ID absent from
            // every group falls to the default and counts as Green.
            case "1001":
            case "magnet":
            case "1003":
            case "protectivecap":
            case "shield":
                return ItemQuality.Green;

            case "0":
            case "1":
            case "gold":
            case "1004":
            case "aircraft":
            case "plane":
            case "20001":
            case "petjeep":
            case "20002":
            case "firepetjeep":
                return ItemQuality.Blue;

            case "1002":
            case "spinach":
            case "spinage":
            case "1011":
            case "magnetfragment":
            case "1013":
            case "shieldfragment":
            case "protectivecapfragment":
            case "1014":
            case "planefragment":
            case "aircraftfragment":
            case "1100":
            case "popeyefragment":
            case "1101":
            case "captainfragment":
            case "1102":
            case "bowfragment":
            case "1103":
            case "americanfragment":
            case "1105":
            case "lolfragment":
            case "1106":
            case "supermanfragment":
                return ItemQuality.Purple;

            case "2":
            case "diamond":
            case "3":
            case "1012":
            case "spinagefragment":
            case "spinachfragment":
            case "10001":
            case "10002":
            case "10003":
            case "10004":
            case "10006":
            case "10007":
            case "20003":
            case "icepetjeep":
            case "20004":
            case "muzzypetbee":
            case "20005":
            case "sweetpetbee":
            case "20006":
            case "divingpetjeep":
                return ItemQuality.Orange;

            default:
                return ItemQuality.Green;
        }

    }
    /// <summary>
    /// 获取道具图标
    /// </summary>
    public static string GetIconSpriteName(string iconName)
    {
        // Normalized the same way as GetItemQuality, so callers can pass either a raw ID or an
        // existing icon sprite name.
        iconName = iconName.Replace("icon_", string.Empty);

        string Item_index = iconName.ToLower();

        // Aliases collapse to one sprite key, and fragments reuse the icon of their whole item:
        // "1011" and "magnetfragment" both become "magnet". Names with no case pass through
        // lowercased, e.g. "Foo" gives "icon_foo".
        switch (Item_index)
        {
            case "0":
            case "1":
            case "gold":
                Item_index = "gold_01";
                break;

            // Example: "icon_Diamond" becomes "diamond", then "diamond_01", and the method returns
            // "icon_diamond_01".
            case "2":
            case "diamond":
                Item_index = "diamond_01";
                break;

            case "3":
                Item_index = "revivetimes";
                break;

            case "1001":
            case "magnet":
            case "1011":
            case "magnetfragment":
                Item_index = "magnet";
                break;

            case "1002":
            case "spinach":
            case "spinage":
            case "1012":
            case "spinagefragment":
            case "spinachfragment":
                Item_index = "spinage";
                break;

            case "1004":
            case "aircraft":
            case "plane":
            case "1014":
            case "planefragment":
            case "aircraftfragment":
                Item_index = "plane";
                break;

            case "1003":
            case "protectivecap":
            case "shield":
            case "1013":
            case "shieldfragment":
            case "protectivecapfragment":
                Item_index = "shield";
                break;

            case "10001":
                Item_index = "10001";
                break;
            case "10002":
                Item_index = "10002";
                break;
            case "10003":
                Item_index = "10003";
                break;
            case "10004":
                Item_index = "10004";
                break;
            case "10006":
                Item_index = "10006";
                break;
            case "10007":
                Item_index = "10007";
                break;

            case "1100":
            case "popeyefragment":
                Item_index = "1100";
                break;
            case "1101":
            case "captainfragment":
                Item_index = "1101";
                break;
            case "1102":
            case "bowfragment":
                Item_index = "1102";
                break;
            case "1103":
            case "americanfragment":
                Item_index = "1103";
                break;
            case "1105":
            case "lolfragment":
                Item_index = "1105";
                break;
            case "1106":
            case "supermanfragment":
                Item_index = "1106";
                break;

            case "20001":
            case "petjeep":
                Item_index = "20001";
                break;
            case "20002":
            case "firepetjeep":
                Item_index = "20002";
                break;
            case "20003":
            case "icepetjeep":
                Item_index = "20003";
                break;
            case "20004":
            case "muzzypetbee":
                Item_index = "20004";
                break;
            case "20005":
            case "sweetpetbee":
                Item_index = "20005";
                break;
            case "20006":
            case "divingpetjeep":
                Item_index = "20006";
                break;
            default:
                break;
        }

        // The prefix is always added, so the result is a sprite name even for unknown input.
        return "icon_" + Item_index;
    }

    /// <summary>
    /// 判断道具是什么宠物
    /// </summary>
    public static bool IsPetIdName(string name)
    {
        // Only case is normalized here and "icon_" is not stripped, so "icon_20001" returns false.
        switch (name.ToLower())
        {
            case "20001":
            case "20002":
            case "20003":
            case "20004":
            case "20005":
            case "20006":
            case "petjeep":
            case "firepetjeep":
            case "icepetjeep":
            case "muzzypetbee":
            case "sweetpetbee":
            case "divingpetjeep":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    ///  判断道具是什么碎片
    /// </summary>
    public static bool IsFragmentIdName(string name)
    {
        // This list includes the character fragments 1100 to 1106, so every name that
        // IsCharFragmentIdName accepts is accepted here too.
        switch (name.ToLower())
        {
            case "1011":
            case "1012":
            case "1013":
            case "1014":
            case "1100":
            case "1101":
            case "1102":
            case "1103":
            case "1105":
            case "1106":
            case "magnetfragment":
            case "spinagefragment":
            case "spinachfragment":
            case "planefragment":
            case "aircraftfragment":
            case "shieldfragment":
            case "protectivecapfragment":
            case "popeyefragment":
            case "captainfragment":
            case "bowfragment":
            case "americanfragment":
            case "lolfragment":
            case "supermanfragment":
                return true;
            default: 
                return false;
        }
    }

    /// <summary>
    ///  判断道具是否为角色碎片
    /// </summary>
    public static bool IsCharFragmentIdName(string name)
    {
        switch (name.ToLower())
        {
            case "1100":
            case "popeyefragment":
            case "1101":
            case "captainfragment":
            case "1102":
            case "bowfragment":
            case "1103":
            case "americanfragment":
            case "1105":
            case "lolfragment":
            case "1106":
            case "supermanfragment":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// 计算充值不足时自动购买
    /// </summary>
    public static void CurrencyMinShortageTips(CurrencyType type)
    {
        // Hands the package that the shop config returns for this currency to the common recharge
        // prompt below.
        RechargeData data = ShopModule.Instance.diamondConfig.GetMinData(type);
        CurrencyShortageTips(data);
    }

    /// <summary>
    /// 充值提示
    /// </summary>
    public static void CurrencyShortageTips(RechargeData data)
    {
        // Stored before the purchase starts, because RechargeCurrencySuccess and
        // GetRechargeSuccessNum read this field later to know what was bought.
        PlayerModule.Instance.CurrentRechargeData = data;

        // The SDK price is passed through FenToYuan for the message text and through ToYuan for
        // the purchase call.
        int price = SDKManager.Instance.GetCashPrice(data.cashID);
        string currencyName = ItemModule.Instance.GetItemName(data.item);

        LanguageManager ui = LanguageManager.Instance;
        string message = ui.XMLGetText("Recharge_Buy_Tip");
        // The text template marks the price with "@@" and the amount with "XX", e.g. 60 plus the
        // currency name.
        message = message.Replace("@@", CommonFuns.FenToYuan(price));
        message = message.Replace("XX", data.item.num.ToString() + currencyName);

        // In this branch Purchase gets true and a UMPurchaseEvent is reported; in the other branch
        // Purchase gets false and OnConfirmPurchase is called right after it. Only Diamond and
        // Gold packages start a purchase; in this branch the event is sent for any item type.
        if (!GameDataManager.LmPayment || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (data.item.type == (int)ItemModule.GameItemType.Diamond)
            {
                PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyDiamond, data.item.num, CommonFuns.ToYuan(price),
                        0, message, true, data.iapID);
            }
            else if (data.item.type == (int)ItemModule.GameItemType.Gold)
            {
                PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyGold, data.item.num, CommonFuns.ToYuan(price),
                    0, message, true, data.iapID);
            }

            SDKManager.Instance.UMPurchaseEvent((IAPItem)data.iapID, true);
        }
        else
        {
            if (data.item.type == (int)ItemModule.GameItemType.Diamond)
            {
                PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyDiamond, data.item.num, CommonFuns.ToYuan(price),
                    0, message, false, data.iapID);
            }
            else if (data.item.type == (int)ItemModule.GameItemType.Gold)
            {
                PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyGold, data.item.num, CommonFuns.ToYuan(price),
                    0, message, false, data.iapID);
            }
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }
    /// <summary>
    /// 金币及钻石不足时，弹出购买对话框
    /// </summary>
    public static void CurrencyShortageTips(CurrencyType type, int number)
    {
        //金币
        if (type == 0)
        {
            // The shortfall is the amount needed minus the amount held. The branch is taken when
            // type equals the enum's zero value. A gold shortfall up to 10000 picks package 13 and
            // anything above picks 14; a shortfall of zero or less also gets package 13.
            if (number - PlayerModule.Instance.GetGold() <= 10000)
            {
                RechargeData data = ShopModule.Instance.diamondConfig.GetRechargeData(CurrencyType.Gold, 13);
                CurrencyShortageTips(data);
            }
            else if (number - PlayerModule.Instance.GetGold() > 10000)
            {
                RechargeData data = ShopModule.Instance.diamondConfig.GetRechargeData(CurrencyType.Gold, 14);
                CurrencyShortageTips(data);
            }
        }

        //钻石
        else if (type == CurrencyType.Diamond)
        {
            // Diamond shortfalls are tiered: up to 70 gives package 10, 71 to 140 gives 11, and
            // above 140 gives 12. For example, needing 200 while holding 100 gives a shortfall of
            // 100 and package 11. Other currency types open nothing.
            if (number - PlayerModule.Instance.GetDiamond() <= 70)
            {
                RechargeData data = ShopModule.Instance.diamondConfig.GetRechargeData(CurrencyType.Diamond, 10);
                CurrencyShortageTips(data);
            }
            else if (number - PlayerModule.Instance.GetDiamond() > 70 
                && number - PlayerModule.Instance.GetDiamond() <= 140)
            {
                RechargeData data = ShopModule.Instance.diamondConfig.GetRechargeData(CurrencyType.Diamond, 11);
                CurrencyShortageTips(data);
            }
            else if (number - PlayerModule.Instance.GetDiamond() > 140)
            {
                RechargeData data = ShopModule.Instance.diamondConfig.GetRechargeData(CurrencyType.Diamond, 12);
                CurrencyShortageTips(data);
            }
        }
    }
    /// <summary>
    /// 充值成功获得道具,连续购买到钱
    /// </summary>
    public static void RechargeCurrencySuccess()
    {
        RechargeData data = PlayerModule.Instance.CurrentRechargeData;
        // With no package stored by CurrencyShortageTips, nothing is credited.
        if (data == null)
            return;

        int num = data.item.num;
        //获取充值促销活动奖励分享奖励
        if (ActivityModule.Instance.IsActivityOpen(ActivityType.RechargeSaleActivity))
        {
            //充值促销
            ShopDiscountActivity shopDiscountActivity = (ActivityModule.Instance.GetActivity(ActivityType.RechargeSaleActivity) as ShopDiscountActivity);
            // A positive value from GetDiscountState is added as a bonus: a 60-unit package with a
            // result of 6 credits 66. Zero or less leaves the package amount unchanged.
            int propID = shopDiscountActivity.GetDiscountState(data.cashID);
            if (propID > 0)
            {
                num = num + propID;
            }
        }
        //添加资源并保存
        if (data.item.type == (int)ItemModule.GameItemType.Gold)
            PlayerModule.Instance.HandleGold(num, true);
        else if (data.item.type == (int)ItemModule.GameItemType.Diamond)
            PlayerModule.Instance.HandleDiamond(num, true);
        //更新顶层Canvas货币数量
        UISystem.Instance.topStatusUIMgr.UpdateCurrency();
        //购买道具连续购买
        if (UISystem.Instance.gameUIMgr.bEnterBuyProps)
        {
            UISystem.Instance.gameUIMgr.ClickBuyContinueBtn(null);
        }
    }

    /// <summary>
    /// 充值和道具的数量
    /// </summary>
    /// <returns></returns>
    public static int GetRechargeSuccessNum()
    {
        // Repeats the amount calculation of RechargeCurrencySuccess without crediting anything, so
        // a change to the bonus rule must be made in both.
        RechargeData data = PlayerModule.Instance.CurrentRechargeData;
        if (data == null)
            return 0;

        int num = data.item.num;
        //获取充值促销活动奖励分享奖励
        if (ActivityModule.Instance.IsActivityOpen(ActivityType.RechargeSaleActivity))
        {
            //充值促销
            ShopDiscountActivity shopDiscountActivity = (ActivityModule.Instance.GetActivity(ActivityType.RechargeSaleActivity) as ShopDiscountActivity);
            int propID = shopDiscountActivity.GetDiscountState(data.cashID);
            if (propID > 0)
            {
                num = num + propID;
            }
        }
        return num;
    }

    /// <summary>
    /// 购买建筑宠物
    /// </summary>
    public static void BuyItem(string message, PurchaseHelper.CallType type, int id, int price)
    {
        // Follows the same payment split as CurrencyShortageTips, but with no platform check and
        // no cashID; the false branch confirms right away.
        if (!GameDataManager.LmPayment)
        {
            PurchaseHelper.Instance.Purchase(type, id, CommonFuns.ToYuan(price), 0, message, true);
        }
        else
        {
            PurchaseHelper.Instance.Purchase(type, id, CommonFuns.ToYuan(price), 0, message, false);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }
    /// <summary>
    /// 打开充值界面
    /// </summary>
    public static void ShowTopStatusUI(GameObject uiRootOjbect, EnterRechargeShop type, Action backEvent = null, Action toRechargeShopEvent = null)
    {
        // Shows the top status UI, places it by depth relative to the given root, records how the
        // recharge shop was entered and registers the back and to-shop callbacks.
        UISystem.Instance.ShowUI(TopStatusUI.UIName);
        UISystem.Instance.topStatusUIMgr.SetPanelDepth(uiRootOjbect);
        UISystem.Instance.rechargeShopUIMgr.EnterRechargeShopType = type;
        UISystem.Instance.topStatusUIMgr.SetBackRechargeEvent(backEvent, toRechargeShopEvent);
    }

    /// <summary>
    /// 不足时弹出不足提示框
    /// </summary>
    public static void MsgBoxForCurrencyLess(PurchaseHelper.CallType type, bool isDiaomd = true)
    {
        LanguageManager lang = LanguageManager.Instance;
        string message = lang.XMLGetText("Tip_Currency_Less");
        if (isDiaomd)
        {
            // The "@@" in the template is replaced with the localized currency name, diamond by
            // default.
            message = message.Replace("@@", lang.XMLGetText("Currency_Diamond"));
        }
        else
        {
            message = message.Replace("@@", lang.XMLGetText("Currency_Gold"));
        }

        // Id, price and the next value are passed as zero, and the remaining arguments keep their
        // defaults.
        PurchaseHelper.Instance.Purchase(type, 0, 0, 0, message);
    }

    /// <summary>
    /// 获取购买提示描述
    /// </summary>
    public static string GetBuyTipDesc(string price, string languageID, bool rmb = true)
    {
        string description = LanguageManager.Instance.XMLGetText(languageID);
        string message = LanguageManager.Instance.XMLGetText("Recharge_Buy_Tip");
        // Setting rmb to false switches to the diamond-price template; both templates get "@@" for
        // the price and "XX" for the localized description.
        if (!rmb)
        {
            message = LanguageManager.Instance.XMLGetText("Diamond_Buy_Tip");
        }

        message = message.Replace("@@", price);
        message = message.Replace("XX", description);
        return message;
    }

    /// <summary>
    /// 获取图片
    /// </summary>
    public static IEnumerator GetProfileImage(string url, UITexture texture)
    {
        // This is a coroutine and does nothing unless it is run with StartCoroutine. An empty or
        // null url ends it at once and leaves the texture as it was.
        if (!string.IsNullOrEmpty(url))
        {
            WWW www = new WWW(url);
            yield return www;

            try
            {
                // The texture is assigned only when the download reports no error and returned a
                // texture; an exception is logged and the old texture stays.
                Texture2D downloaded = www.error == null ? www.texture : null;
                if (downloaded != null)
                {
                    texture.mainTexture = downloaded;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("ImageLoadError : " + ex.ToString());
            }
            finally
            {
                www.Dispose();
            }
        }
    }

    /// <summary>
    /// 结算界面显示Buff状态
    /// </summary>
    /// <param name="buffParent"></param>
    public static void SetResultBuffState(Transform buffParent)
    {
        // Children are removed from last to first with DestroyImmediate, so each GetChild index
        // stays valid and the old entries are gone before the new slots are created.
        for (int i = buffParent.childCount; i > 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(buffParent.GetChild(i - 1).gameObject);
        }

        int number = 0;
        Dictionary<int, BuffItem> buffDic = new Dictionary<int, BuffItem>();
        // Three hidden slots are built up front, one for each possible boost. Slots that receive
        // no boost stay inactive.
        for (int i = 0; i < 3; i++)
        {
            GameObject buffObj = CommonFuns.InstantiateObject(Resources.Load("UI/Item/" + BuffItem.Name) as GameObject, buffParent);
            BuffItem buffItem = buffObj.GetComponent<BuffItem>();
            buffDic.Add(i, buffItem);
            buffObj.SetActive(false);
        }
        // The number value is the next free slot, so active boosts fill slots 0, 1, 2 in this
        // order with no gaps: the LuckyHamburger fragment boost, the SpinachGold gold boost, then
        // the activity gold boost.
        if (PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.LuckyHamburger))
        {
            ActiveBuffItem(buffDic[number], CurrencyType.Fragment, number);
            number++;
        }
        if (PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.SpinachGold))
        {
            ActiveBuffItem(buffDic[number], CurrencyType.Gold, number);
            number++;
        }
        if (ActivityModule.Instance.IsActivityOpen(ActivityType.GameBuffActivity))
        {
            GameBuffActivity buffActivity = ActivityModule.Instance.GetActivity(ActivityType.GameBuffActivity) as GameBuffActivity;
            float value = buffActivity.GetGameBuff(GameBuffType.GoldBuff).buffValue;
            // The multiplier is shown as an extra percentage: 1.5 gives 50. A value of 1 or less
            // shows no entry. A value of exactly 2.0 gives 100 and so uses the plain 100 percent
            // template in ActiveBuffItem.
            if (value > 1)
            {
                float sub = value - 1;
                float mua = sub * 100;
                ActiveBuffItem(buffDic[number], CurrencyType.Gold, number, Mathf.RoundToInt(mua));
            }
        }
    }

    /// <summary>
    /// 结算界面开启Buff显示
    /// </summary>
    private static void ActiveBuffItem(BuffItem script, CurrencyType type, int index, int percent = 100)
    {
        int height = -80;

        string message;
        string desc;
        if (type == CurrencyType.Fragment)
        {
            desc = LanguageManager.Instance.XMLGetText("Currency_Fragment");
        }
        else
        {
            desc = LanguageManager.Instance.XMLGetText("Currency_Gold");
        }

        // At 100 percent, Buff_Info_Tip is filled with only the currency name; any other percent
        // uses Buff_Info_Tip_01 with the name and the number.
        if (percent == 100)
        {
            message = LanguageManager.Instance.XMLGetText("Buff_Info_Tip");
            message = string.Format(message, desc);
        }
        else
        {
            message = LanguageManager.Instance.XMLGetText("Buff_Info_Tip_01");
            message = string.Format(message, desc,percent.ToString());
        }

        script.Init(type, message, percent);
        script.gameObject.SetActive(true);
        // Entries stack downward 80 units apart: index 0 sits at y 0, index 1 at -80 and index 2
        // at -160.
        script.transform.localPosition = new Vector3(0f, height * index, 0f);
    }
}
