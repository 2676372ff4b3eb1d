/*
 * Where a screen was opened from, so that closing it returns there, and the tabs of the prop shop.
 */

/// <summary>
/// 进入礼包界面的入口
/// </summary>
public enum EnterGoodGift
{
    None = 0,
    Menu,           //主菜单
    SelectLevel,    //选关
    Username        //登录
}

/// <summary>
/// 进入抽奖界面的入口
/// </summary>
public enum EnterLottery
{
    None = 0,
    Menu,
    Pet,
    SelectLevel
}

/// <summary>
/// 进入充值商店的入口
/// </summary>
public enum EnterRechargeShop
{
    None = 0,
    CharaterSelect,
    CharaterUpgrade,
    Intensify,
    Pet,
    PropShop,
    ShopDiscountActivity,
    StartEndlessPrepare,
    TotalReward,
    Vip
}

/// <summary>
/// 进入VIP界面的入口
/// </summary>
public enum EnterVip
{
    Menu = 0,
    Pet
}

/// <summary>
/// 道具商店的页签
/// </summary>
public enum PropShopType
{
    Active = 0,     //主动道具
    Passive         //被动道具
}
