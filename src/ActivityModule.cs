/*
 * The server-driven activities. Init reads the "Activities" array of the game config (see
 * LoginModule.GetGameConfig) and keeps the activities that are running now, one per kind, in
 * activityList (what the activity screen lists). The reward screens' kinds (TotalRechargeReward ...),
 * GBA and the recharge shop's App.LogicMecro.ActivityType.ShopDiscount find the same activity as
 * their base kind. Without a config (no server answer) there is no activity.
 *
 * One activity in the config:
 * { "Id": 1, "Type": "TotalRencharge", "StartDate": "2024-01-01", "EndDate": "2030-12-31",
 *   "Picture": "Activity_TotalRencharge",
 *   "Rewards": [ { "Grade": 1, "Limit": 6, "Items": [ { "Type": 2, "Id": 0, "Num": 60 } ] } ],
 *   "Buffs": [ { "Type": "GoldBuff", "Value": 1.5 } ],
 *   "Discounts": [ { "CashId": 3, "Bonus": 6 } ] }
 * Rewards is read by SignInCount, TotalRencharge and TotalConsume, Buffs by GameBuffActivity and
 * Discounts by RechargeSaleActivity. An EndDate without a time of day lasts to the end of that day.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ActivityModule
{
    private static ActivityModule _Instance;

    public static ActivityModule Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ActivityModule();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// 正在进行的活动
    /// </summary>
    public List<BaseActivity> activityList = new List<BaseActivity>();

    private Dictionary<ActivityType, BaseActivity> activityDict = new Dictionary<ActivityType, BaseActivity>();

    private ActivityModule()
    {
    }

    /// <summary>
    /// 由服务器配置初始化活动
    /// </summary>
    public void Init(JSONObject json)
    {
        activityList.Clear();
        activityDict.Clear();

        if (!json || json.list == null) return;

        for (int i = 0; i < json.list.Count; ++i)
        {
            JSONObject o = json.list[i];
            if (!o) continue;

            string typeName = CommonFuns.GetValue<string>(o, "Type", null);
            ActivityType type;
            if (string.IsNullOrEmpty(typeName) || !Enum.TryParse<ActivityType>(typeName, out type))
            {
                Debug.LogWarning("ActivityModule: unknown activity type " + typeName);
                continue;
            }
            type = GetBaseType(type);

            BaseActivity activity = CreateActivity(type);
            if (activity == null)
            {
                Debug.LogWarning("ActivityModule: unknown activity type " + typeName);
                continue;
            }

            activity.activityType = type;
            activity.id = CommonFuns.GetValue<int>(o, "Id", 0);
            activity.startDate = ParseDate(CommonFuns.GetValue<string>(o, "StartDate", null), DateTime.MinValue, false);
            activity.endDate = ParseDate(CommonFuns.GetValue<string>(o, "EndDate", null), DateTime.MaxValue, true);
            activity.picture = CommonFuns.GetValue<string>(o, "Picture", null);
            activity.Init(o);

            if (!activity.IsOpen() || activityDict.ContainsKey(type)) continue;

            activityDict.Add(type, activity);
            activityList.Add(activity);
        }
    }

    /// <summary>
    /// 是否有正在进行的活动
    /// </summary>
    public bool IsActivityOpen()
    {
        return activityList.Find(o => o.IsOpen()) != null;
    }

    /// <summary>
    /// 该类活动是否正在进行
    /// </summary>
    public bool IsActivityOpen(ActivityType type)
    {
        BaseActivity activity = GetActivity(type);
        return activity != null && activity.IsOpen();
    }

    public bool IsActivityOpen(App.LogicMecro.ActivityType type)
    {
        return IsActivityOpen(GetBaseType(type));
    }

    /// <summary>
    /// 取该类活动, 没有时为 null
    /// </summary>
    public BaseActivity GetActivity(ActivityType type)
    {
        BaseActivity activity;
        activityDict.TryGetValue(GetBaseType(type), out activity);
        return activity;
    }

    public BaseActivity GetActivity(App.LogicMecro.ActivityType type)
    {
        return GetActivity(GetBaseType(type));
    }

    public T GetActivity<T>(ActivityType type) where T : BaseActivity
    {
        return GetActivity(type) as T;
    }

    /// <summary>
    /// 活动的宣传图
    /// </summary>
    public Texture GetActivityPicture(ActivityType type)
    {
        BaseActivity activity = GetActivity(type);
        string picture = (activity != null && !string.IsNullOrEmpty(activity.picture))
            ? activity.picture : "Activity_" + GetBaseType(type).ToString();
        return Resources.Load("UI/Texture/Activity/" + picture, typeof(Texture)) as Texture;
    }

    private static ActivityType GetBaseType(ActivityType type)
    {
        switch (type)
        {
            case ActivityType.GBA:
                return ActivityType.GameBuffActivity;
            case ActivityType.SignInCountReward:
                return ActivityType.SignInCount;
            case ActivityType.TotalRechargeReward:
                return ActivityType.TotalRencharge;
            case ActivityType.TotalConsumeReward:
                return ActivityType.TotalConsume;
            default:
                return type;
        }
    }

    private static ActivityType GetBaseType(App.LogicMecro.ActivityType type)
    {
        switch (type)
        {
            case App.LogicMecro.ActivityType.ShopDiscount:
                return ActivityType.RechargeSaleActivity;
            default:
                return ActivityType.None;
        }
    }

    private static BaseActivity CreateActivity(ActivityType type)
    {
        switch (type)
        {
            case ActivityType.GameBuffActivity:
                return new GameBuffActivity();
            case ActivityType.RechargeSaleActivity:
                return new ShopDiscountActivity();
            case ActivityType.SignInCount:
                return new SignInCountActivity();
            case ActivityType.TotalRencharge:
                return new TotalRechargeActivity();
            case ActivityType.TotalConsume:
                return new TotalConsumeActivity();
            default:
                return null;
        }
    }

    /// <summary>
    /// 解析日期(如 2024-01-01 或 2024-01-01 12:00:00); 结束日期只有日期时到当天结束
    /// </summary>
    private static DateTime ParseDate(string text, DateTime defaultValue, bool isEnd)
    {
        DateTime date;
        if (string.IsNullOrEmpty(text)
            || !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            return defaultValue;
        }
        if (isEnd && date.TimeOfDay == TimeSpan.Zero)
        {
            date = date.AddDays(1).AddSeconds(-1);
        }
        return date;
    }
}
