/*
 * Lazily created singleton that owns the shop configuration objects and records purchases. Init
 * must run before the other members are used, since it creates the configs they read; it also
 * initialises the fragment, item and blessing modules. UpdateRechargeRecord adds a price to the
 * VIP running total and saves it. It then reports the purchase to the SDK and device managers and
 * appends a dated entry to the player's recharge history.
 */
using System;

public class ShopModule
{
    public VipConfig vipConfig;
    public LotteryConfig lotteryConfig;
    public DiamondConfig diamondConfig;
    public GoodGiftConfig goodGiftConfig;
    public MonthCardConfig monthCardConfig;/// 新增月卡数据

    public ShopModule() { }
    private static ShopModule instance = null;
    public static ShopModule Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ShopModule();
            }
            return instance;
        }
    }
    public void Init()
    {
        vipConfig = new VipConfig();
        lotteryConfig = new LotteryConfig();
        diamondConfig = new DiamondConfig();
        monthCardConfig = new MonthCardConfig();
        goodGiftConfig = new GoodGiftConfig();
        FragmentModule.GetInstance().Init();
        ActiveItemModule.Instance.Init();
        PassiveItemModule.GetInstance().Init();
        LuckyBlessingModule.GetInstance().Init();
    }

    /// <summary>
    /// 返回剩余月卡可领取天数
    /// </summary>
    /// <returns></returns>
    public int GetMonthCardDays()
    {
        // Reads the field directly, so it returns the value computed by LoadPlayerPrefs or last
        // assigned, without reading PlayerPrefs again.
        return monthCardConfig.monthCardDays;
    }

    public void SetLastLandTime(string timeText)
    {
        goodGiftConfig.ILastLandingTime = timeText;
    }
    /// <summary>
    /// 更新累计充值记录信息.
    /// </summary>  
    /// <param name="cashProductID">IAP Item Enum's int.</param>  
    /// <param name="cashPrice">Price paid for the IAP item.</param>  
    public void UpdateRechargeRecord(int cashProductID, float cashPrice,int payPlatform = 21)
    {
        VipConfig.RechargeRecord tempRecharge = vipConfig.GetRechargeRecord;

        // GetRechargeRecord hands back the config's own record object, so this addition already
        // changes the in-memory total before UpdateRechargeRecord saves it to the file.
        tempRecharge.count += cashPrice;
        vipConfig.UpdateRechargeRecord(tempRecharge);
        SDKManager.Instance.UMPurchaseEvent((IAPItem)cashProductID, false);
        DeviceManager.Instance.PurchaseEventReport((IAPItem)cashProductID, cashPrice, GetPurchaseGoldNum((IAPItem)cashProductID), payPlatform);
        PlayerModule.Instance.rechargeRecordSystem.AddRechargeRecord(DateTime.Now.Date, cashProductID, cashPrice);
    }

    /// <summary>
    /// 获得每个充值点可以获得的金币数量
    /// </summary>
    /// <param name="iapItem"></param>
    /// <returns></returns>
    int GetPurchaseGoldNum(IAPItem iapItem)
    {
        // Only these purchase items report a gold amount, taken from the gold-pack or gift-centre
        // helpers; every other item reports 0.
        if (iapItem == IAPItem.Buy10000Gold || iapItem == IAPItem.Buy50000Gold)
        {
            return gFunction.GetRechargeSuccessNum();
        }
        else if (iapItem == IAPItem.BuyTeHuiGift)
        {
            return UISystem.Instance.giftCenterUIMgr.GetWithYouAddGoldNum();
        }
        else if (iapItem == IAPItem.BuyJiSuGift)
        {
            return UISystem.Instance.giftCenterUIMgr.GetInvincibleAddGoldNum();
        }
        else
        {
            return 0;
        }
    }
}
