/*
 * The activities that ActivityModule builds from the game config. Each has its kind, its id and
 * its running time; StartActivity opens its screen from the activity list. The reward activities
 * (累计签到 SignInCount, 累计充值 TotalRecharge, 累计消费 TotalConsume) have reward grades: a grade
 * whose limit the current record reaches can be received once (NoComplete -> Receive -> Completed);
 * the received grades are kept in PlayerPrefs per activity run. The records are the login days in
 * the period (PlayerPrefs), the money recharged and the diamonds spent in the period (RechargeRecord).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动基类
/// </summary>
public class BaseActivity
{
    /// <summary>
    /// Together with activityType and startDate, the id makes up every PlayerPrefs key of this run,
    /// so two configured runs only share records when all three match.
    /// </summary>
    public int id;
    public ActivityType activityType;
    /// <summary>
    /// Both bounds are inclusive in IsOpen; ActivityModule moves a date-only end to 23:59:59 of
    /// that day.
    /// </summary>
    public DateTime startDate;
    public DateTime endDate;
    /// <summary>
    /// 宣传图名, 空时用 "Activity_" + 类型名
    /// </summary>
    public string picture;

    /// <summary>
    /// 读取该类活动自己的配置
    /// </summary>
    public virtual void Init(JSONObject json)
    {
    }

    /// <summary>
    /// 现在是否在活动时间内
    /// </summary>
    public bool IsOpen()
    {
        // Uses local device time, so changing the clock changes whether the activity counts as
        // open.
        DateTime now = DateTime.Now;
        return now >= startDate && now <= endDate;
    }

    /// <summary>
    /// 打开活动界面
    /// </summary>
    public virtual void StartActivity()
    {
    }

    /// <summary>
    /// 本次活动在 PlayerPrefs 中的键
    /// </summary>
    protected string GetPrefsKey(string name)
    {
        // Because the start day (yyyyMMdd) is part of the key, the same activity run again with a
        // new start day begins with no login days and no received grades, e.g.
        // "Activity_SignInCount_3_<start day>_Days".
        return "Activity_" + activityType.ToString() + "_" + id + "_" + startDate.ToString("yyyyMMdd") + "_" + name;
    }
}

/// <summary>
/// 有档位奖励的活动
/// </summary>
public abstract class RewardActivity : BaseActivity
{
    /// <summary>
    /// Each entry is one grade, with its limit, its items and its current RewardState.
    /// </summary>
    public List<RewardItems> rewardItemsList = new List<RewardItems>();

    public override void Init(JSONObject json)
    {
        rewardItemsList.Clear();

        JSONObject rewards = json.GetField("Rewards");
        // With no "Rewards" field the list stays empty and Refresh is skipped; GetProgress then
        // returns 0.
        if (!rewards) return;

        // A missing Grade falls back to its position plus one, and a missing Limit to 0, so a
        // grade with no Limit can be received at once.
        for (int i = 0; i < rewards.list.Count; ++i)
        {
            JSONObject r = rewards.list[i];
            List<GameItem> items = new List<GameItem>();
            JSONObject itemsJson = r.GetField("Items");
            if (itemsJson)
            {
                for (int j = 0; j < itemsJson.list.Count; ++j)
                {
                    JSONObject it = itemsJson.list[j];
                    items.Add(new GameItem(CommonFuns.GetValue<int>(it, "Type", 0),
                        CommonFuns.GetValue<int>(it, "Id", 0),
                        CommonFuns.GetValue<int>(it, "Num", 0)));
                }
            }
            rewardItemsList.Add(RewardItems.Create(CommonFuns.GetValue<int>(r, "Grade", i + 1),
                CommonFuns.GetValue<int>(r, "Limit", 0), RewardState.NoComplete, items.ToArray()));
        }
        // Sorted before Refresh; GetProgress walks the grades in this list order.
        rewardItemsList.Sort();

        // Applies the received flags saved in PlayerPrefs, so grades received in an earlier
        // session show as Completed straight after loading.
        Refresh();
    }

    /// <summary>
    /// 当前记录(签到天数/充值金额/消费钻石)
    /// </summary>
    public abstract int GetCurrentRecord();

    /// <summary>
    /// 按当前记录和已领取记录刷新各档状态
    /// </summary>
    public void Refresh()
    {
        int record = GetCurrentRecord();
        foreach (RewardItems item in rewardItemsList)
        {
            // The saved received flag wins over the record, so a received grade never turns back
            // to Receive.
            if (PlayerPrefs.GetInt(GetRewardKey(item.grade), 0) == 1)
                item.state = RewardState.Completed;
            else if (record >= item.limit)
                item.state = RewardState.Receive;
            else
                item.state = RewardState.NoComplete;
        }
    }

    /// <summary>
    /// 领取该档奖励, 每档只领一次
    /// </summary>
    public void GetReward(int grade)
    {
        // An unknown grade does nothing; if two entries share a grade, only the first is found.
        RewardItems item = rewardItemsList.Find(o => o.grade == grade);
        if (item == null) return;

        // State is recomputed here rather than trusted, because the screen may have been open
        // across a change in the record or a new day.
        Refresh();
        if (item.state != RewardState.Receive) return;

        // 先记下已领取, 再发奖励
        PlayerPrefs.SetInt(GetRewardKey(grade), 1);
        // The flag is written to disk before any item is granted, so a restart cannot offer the
        // grade again.
        PlayerPrefs.Save();
        item.state = RewardState.Completed;

        foreach (GameItem gameItem in item.items)
        {
            ItemModule.Instance.AddItem(gameItem);
        }
    }

    /// <summary>
    /// 进度条的值: 各档在进度条上等距, 档之间按记录线性
    /// </summary>
    public float GetProgress()
    {
        // Grades sit at equal steps on the bar. With limits 10, 30, 60 and a record of 20: grade 0
        // is passed, lastLimit becomes 10; at grade 1, part is (20-10)/(30-10) = 0.5, giving
        // (1+0.5)/3 = 0.5.
        int count = rewardItemsList.Count;
        if (count == 0) return 0f;

        int record = GetCurrentRecord();
        int lastLimit = 0;
        for (int i = 0; i < count; i++)
        {
            int limit = rewardItemsList[i].limit;
            if (record < limit)
            {
                // When two limits are equal, the guard gives 0 instead of dividing by zero;
                // Clamp01 keeps the part inside its step.
                float part = limit > lastLimit ? (float)(record - lastLimit) / (limit - lastLimit) : 0f;
                return (i + Mathf.Clamp01(part)) / count;
            }
            lastLimit = limit;
        }
        // The record has reached every limit, so the bar is full.
        return 1f;
    }

    private string GetRewardKey(int grade)
    {
        return GetPrefsKey("Reward" + grade);
    }

    /// <summary>
    /// 关闭活动列表, 打开奖励界面
    /// </summary>
    protected void ShowRewardUI(string uiName)
    {
        // Refreshes first, because the screen reads the grade states when it loads.
        Refresh();
        UISystem.Instance.CloseUI(ActivityUI.UIName);
        // 界面在加载时(Init)读取活动, 先删掉旧的
        UISystem.Instance.DelUI(uiName);
        UISystem.Instance.ShowUI(uiName);
    }
}

/// <summary>
/// 累计签到: 活动期间登录的天数
/// </summary>
public class SignInCountActivity : RewardActivity
{
    public override void Init(JSONObject json)
    {
        // Counts today's login before base.Init runs Refresh, so the first day's grade can already
        // show as receivable.
        SignToday();
        base.Init(json);
    }

    public override int GetCurrentRecord()
    {
        // Also counts here, so a session left open past midnight gains the new day when the record
        // is next read.
        SignToday();
        return PlayerPrefs.GetInt(GetPrefsKey("Days"), 0);
    }

    public override void StartActivity()
    {
        ShowRewardUI(SignCountActivityUI.UIName);
    }

    /// <summary>
    /// 活动期间每天第一次登录时天数加1
    /// </summary>
    private void SignToday()
    {
        // No day is counted outside the activity period.
        if (!IsOpen()) return;

        string today = DateTime.Now.ToString("yyyy-MM-dd");
        // Compares the local calendar date with the last counted day, so each day adds at most
        // one.
        if (PlayerPrefs.GetString(GetPrefsKey("LastDay"), string.Empty) == today) return;

        PlayerPrefs.SetInt(GetPrefsKey("Days"), PlayerPrefs.GetInt(GetPrefsKey("Days"), 0) + 1);
        PlayerPrefs.SetString(GetPrefsKey("LastDay"), today);
        PlayerPrefs.Save();
    }
}

/// <summary>
/// 累计充值: 活动期间充值的金额(元)
/// </summary>
public class TotalRechargeActivity : RewardActivity
{
    public override int GetCurrentRecord()
    {
        RechargeRecord record = PlayerModule.Instance.rechargeRecordSystem;
        if (record == null) return 0;
        // Counts from the start of the start day up to the exact endDate; the cast to int drops
        // any fraction of money.
        return (int)record.CalRechargeMoney(startDate.Date, endDate);
    }

    public override void StartActivity()
    {
        // TotalRewardUI serves both recharge and consume, so the shared manager is told which
        // reward kind to show before the screen loads.
        UISystem.Instance.totalRewardUIMgr.SetActivityType = ActivityType.TotalRechargeReward;
        ShowRewardUI(TotalRewardUI.UIName);
    }
}

/// <summary>
/// 累计消费: 活动期间消耗的钻石(与累计充值共用 TotalRewardUI)
/// </summary>
public class TotalConsumeActivity : TotalRechargeActivity
{
    public override int GetCurrentRecord()
    {
        RechargeRecord record = PlayerModule.Instance.rechargeRecordSystem;
        if (record == null) return 0;
        // Only diamonds spent (ConsumeType.UseDiamond) in the period count.
        return record.CalConsumeCurrency(startDate.Date, endDate, ConsumeType.UseDiamond);
    }

    public override void StartActivity()
    {
        UISystem.Instance.totalRewardUIMgr.SetActivityType = ActivityType.TotalConsumeReward;
        ShowRewardUI(TotalRewardUI.UIName);
    }
}

/// <summary>
/// 游戏buff活动(如金币加成)
/// </summary>
public class GameBuffActivity : BaseActivity
{
    private List<BuffSystem> buffList = new List<BuffSystem>();

    public override void Init(JSONObject json)
    {
        buffList.Clear();

        JSONObject buffs = json.GetField("Buffs");
        if (!buffs) return;

        for (int i = 0; i < buffs.list.Count; ++i)
        {
            JSONObject b = buffs.list[i];
            GameBuffType buffType;
            // Buff entries whose Type is not a GameBuffType member are skipped.
            if (!Enum.TryParse<GameBuffType>(CommonFuns.GetValue<string>(b, "Type", string.Empty), out buffType))
                continue;

            JSONObject value = b.GetField("Value");
            BuffSystem buff = new BuffSystem();
            buff.buffType = buffType;
            // A buff with no Value gets 1, i.e. no bonus.
            buff.buffValue = value ? value.n : 1f;
            buff.startDate = startDate;
            buff.endDate = endDate;
            buffList.Add(buff);
        }
    }

    /// <summary>
    /// 取该类buff; 没有配置时倍数为1(无加成)
    /// </summary>
    public BuffSystem GetGameBuff(GameBuffType type)
    {
        // If a type was configured twice, the first entry is used.
        BuffSystem buff = buffList.Find(o => o.buffType == type);
        if (buff == null)
        {
            // The fallback is built on each call and never stored, so callers always get a
            // non-null buff with multiplier 1.
            buff = new BuffSystem();
            buff.buffType = type;
            buff.buffValue = 1f;
            buff.startDate = startDate;
            buff.endDate = endDate;
        }
        return buff;
    }
}

/// <summary>
/// 充值促销: 指定充值档位额外赠送
/// </summary>
public class ShopDiscountActivity : BaseActivity
{
    private Dictionary<int, int> discountDict = new Dictionary<int, int>();

    public override void Init(JSONObject json)
    {
        discountDict.Clear();

        JSONObject discounts = json.GetField("Discounts");
        if (!discounts) return;

        for (int i = 0; i < discounts.list.Count; ++i)
        {
            JSONObject d = discounts.list[i];
            // Indexing rather than Add means a repeated CashId keeps the last bonus; a missing
            // CashId is stored under 0.
            discountDict[CommonFuns.GetValue<int>(d, "CashId", 0)] = CommonFuns.GetValue<int>(d, "Bonus", 0);
        }
    }

    /// <summary>
    /// 该充值档位的额外赠送数量, 没有时为0
    /// </summary>
    public int GetDiscountState(int cashId)
    {
        int bonus;
        if (discountDict.TryGetValue(cashId, out bonus))
            return bonus;
        return 0;
    }

    public override void StartActivity()
    {
        UISystem.Instance.CloseUI(ActivityUI.UIName);
        // Set before ShowUI so the recharge shop opens in its discount mode.
        UISystem.Instance.rechargeShopUIMgr.EnterRechargeShopType = EnterRechargeShop.ShopDiscountActivity;
        UISystem.Instance.ShowUI(RechargeShopUI.UIName);
    }
}
