/*
 * Rewards and buffs: the box rewards of a run, the state of an activity's reward grade, the lucky
 * blessings (parsed by member name from LuckyBlessingConfig), the activity buffs and the lottery
 * draw kinds.
 */

/// <summary>
/// 结算宝箱的奖励种类
/// </summary>
public enum GameRewardItemType
{
    Fragment = 0,           //碎片，id为碎片ID
    ActiveItem = 1,         //主动道具，id为ActiveItemType
    Item = ActiveItem,      //道具：GamingRewardModule 给主动道具用这个名字，结算界面按 ActiveItem 取名
    Money1 = 2              //金币
}

/// <summary>
/// 结算宝箱的一项奖励
/// </summary>
public class BoxRewardItem
{
    public GameRewardItemType type;
    public int id;
    public int count;
}

/// <summary>
/// 活动奖励档位的状态；默认值 NoComplete 为未达成
/// </summary>
public enum RewardState
{
    NoComplete = 0, //未达成
    Completed,      //已领取
    Receive         //已达成，可领取
}

/// <summary>
/// 幸运祝福类型（LuckyBlessingConfig 的 Type 写成员名）
/// </summary>
public enum LuckyBlessingType
{
    IncreaseGold = 0,   //金币加成
    IncreaseScore,      //分数加成
    Rebirth,            //复活次数
    Life                //生命
}

/// <summary>
/// 活动buff类型
/// </summary>
public enum GameBuffType
{
    GoldBuff = 0    //金币倍数
}

/// <summary>
/// 抽奖类型
/// </summary>
public enum ELotteryType
{
    None = 0,
    Single,     //单抽
    More        //十连抽
}
