/*
 * The kinds of items the shop and the rewards deal in. The numbers of ActiveItemType,
 * PassiveItemType and FragmentType are the item ids of the data files (ItemType="1001" in
 * ActiveItemConfig, ItemType="2001" in PassiveItemConfig, ID="1011" in FragmentConfig) and of the
 * reward ids in MonthCard, AchievementConfig and LoginReward, so they must not change.
 */

/// <summary>
/// 主动道具类型（ID与ActiveItemConfig的ItemType一致）
/// Magnet..Aircraft are consecutive: rewards roll Random.Range(Magnet, _MaxType), and
/// ActiveItemModule.AddActiveItem(int, int) drops ids of _MaxType and above.
/// </summary>
public enum ActiveItemType
{
    Magnet = 1001,          //吸铁石
    Spinach = 1002,         //菠菜
    ProtectiveCap = 1003,   //安全帽（护盾）
    Aircraft = 1004,        //飞行器
    _MaxType
}

/// <summary>
/// 被动道具类型（ID与PassiveItemConfig的ItemType一致）
/// Every member needs a PassiveItem in PassiveItemConfig: the first save seeds one entry per member.
/// </summary>
public enum PassiveItemType
{
    LuckyHamburger = 2001,  //幸运汉堡，碎片加成
    SpinachGold = 2002      //黄金菠菜币，金币加成
}

/// <summary>
/// 被动道具持续类型
/// </summary>
public enum DurationType
{
    Forever = 0,    //购买后永久有效
    Once            //只在一局游戏内有效
}

/// <summary>
/// 碎片类型（ID与FragmentConfig的ID一致，名字与奖励字符串一致）
/// </summary>
public enum FragmentType
{
    MagnetFragment = 1011,
    SpinachFragment = 1012,
    ProtectiveCapFragment = 1013,
    AircraftFragment = 1014,
    PopeyeFragment = 1100,
    CaptainFragment = 1101,
    BowFragment = 1102,
    AmericanFragment = 1103,
    LolFragment = 1105,
    SuperManFragment = 1106
}

/// <summary>
/// 碎片属性：碎片用来升级什么
/// </summary>
public enum FragmentAttribute
{
    ActiveItem = 0, //升级主动道具
    Character       //升级角色
}

/// <summary>
/// 物品品质，由低到高
/// </summary>
public enum ItemQuality
{
    Green = 0,
    Blue,
    Purple,
    Orange
}

/// <summary>
/// 消费记录的货币类型
/// </summary>
public enum ConsumeType
{
    UseGold = 0,
    UseDiamond
}

/// <summary>
/// 商品的支付货币：Virtue 是游戏内的虚拟货币（金币），用它买的道具才上报友盟的消耗统计
/// </summary>
public static class ProductCurosity
{
    public const CurrencyType Virtue = CurrencyType.Gold;
}
