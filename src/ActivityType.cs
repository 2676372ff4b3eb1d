/*
 * Kinds of the server-driven activities. The game config names an activity by the member name of
 * its kind (GameBuffActivity, RechargeSaleActivity, SignInCount, TotalRencharge, TotalConsume).
 * GBA is the short name of GameBuffActivity; the *Reward members name the reward screens of the
 * reward activities (GameRewardItem looks up its tip node by that name) and find the same activity
 * in ActivityModule. App.LogicMecro.ActivityType.ShopDiscount is the recharge shop's name for
 * RechargeSaleActivity.
 */

/// <summary>
/// 活动类型
/// </summary>
public enum ActivityType
{
    None = 0,
    GameBuffActivity,       //游戏buff(金币加成)
    GBA,                    //同 GameBuffActivity
    RechargeSaleActivity,   //充值促销(商店折扣)
    SignInCount,            //累计签到
    SignInCountReward,      //累计签到奖励
    TotalRencharge,         //累计充值
    TotalRechargeReward,    //累计充值奖励
    TotalConsume,           //累计消费
    TotalConsumeReward      //累计消费奖励
}

namespace App.LogicMecro
{
    /// <summary>
    /// 充值商店使用的活动类型
    /// </summary>
    public enum ActivityType
    {
        ShopDiscount = 0    //商店折扣, 即 RechargeSaleActivity
    }
}
