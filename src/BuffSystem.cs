using System;

/// <summary>
/// 游戏中的buff系统
/// 作用：buff有时间性，如果在时间范围内玩家会拥有所获得的buff，
/// 不在时间内该buff则无效。再或则使用宝箱开到时间性的buff物品。
/// 
/// </summary>
public class BuffSystem
{

    /// <summary>
    /// buff系统额外带的附加条件
    /// </summary>
    [Flags]
    public enum ExtraCondition
    {
        /// <summary>角色等级</summary>
        CharacterLevel=0,
        VipLevel,
        Mission,
        

    }
    /// <summary>
    /// buff的开始时间
    /// </summary>
    public DateTime startDate;

    /// <summary>
    /// buff的结束时间
    /// </summary>
    public DateTime endDate;

    /// <summary>
    /// 记录buff的类型，有物攻，物防，暴击率等等等
    /// </summary>
    public GameBuffType buffType;

    /// <summary>
    /// buff的值大小
    /// </summary>
    public float buffValue;

    /// <summary>
    /// 额外的条件
    /// </summary>
    public string extraCondition;


    public BuffSystem()
    {

    }
    

    
	
	
}
