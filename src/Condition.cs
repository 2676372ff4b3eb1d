//通关条件
public class Condition
{
	/// <summary>
	/// Static, so every condition shares this one flag; it starts false.
	/// </summary>
	public static bool ReachEndline = false;//玩家是否到达终点

	public Condition(int needCount, ConditionType type)
	{
		target.count = needCount;
		target.type = type;
		keyName = type.ToString();

		//特殊类型处理
		if(type == ConditionType.UseTime)
		{
			// UseTime passes when the counter is at or below the target, and only after the finish
			// line; other types keep the default Greater.
			compareType = CompareType.Less;
			bMustReachEndline = true;
		}
	}

	protected bool bMustReachEndline;
	protected bool bFinished;
	protected CompareType compareType;//比较方式
	protected string keyName;
	protected string desc;

	public TargetCondition target;

	public bool Check()
	{
		//没到终点直接返回false
		if(bMustReachEndline && !ReachEndline)
			return false;

		// Once true, the result is kept, so a later change in the counter never undoes completion.
		if(!bFinished)
		{
			bFinished = Finish();
		}
		return bFinished;
	}

	bool Finish()
	{
		//判断比较类型是大于还是小于
		if(compareType == CompareType.Greater)
			return GameEvent.GetInt(keyName) >= target.count;
		else
			return GameEvent.GetInt(keyName) <= target.count;
	}

	public int GetNowCount()
	{
		return GameEvent.GetInt(keyName);
	}

	public string GetProgress()
	{
		return "目标: " + target.type.ToString() + " 目标数值: " + target.count.ToString() + " 当前数值: " + GameEvent.GetInt(keyName).ToString();
	}

	public enum CompareType
	{
		Greater,
		Less,
		Equal,
	}
}
