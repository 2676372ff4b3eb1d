/*
 * Mission goals. A ConditionType's name is the GameEvent key its condition reads
 * (Condition: GameEvent.GetInt(type.ToString())), and its number is the row Id in Xml/Condition
 * and the "Icon_sign_<n>" sprite; MissionConfig's Target attributes give a name or a number.
 * The keys are those counted during a run: Distance and the Collect... keys by ControllerScriptCS and
 * PowerupsMainControllerCS, UseTime by InGameScriptCS, DeathCount by PlayerController, Kick... by
 * Npc, Avoid..., Break... and ObstacleCount by BaseObstacle (with Npc.NpcType and BaseObstacle.ObstacleType
 * names appended).
 */

/// <summary>
/// 关卡目标类型
/// </summary>
public enum ConditionType
{
    Distance = 0,           // 跑到的距离(米)
    UseTime = 1,            // 到终点的用时(秒), 越少越好
    CollectCurrency = 2,    // 收集金币
    CollectRedPacket = 3,   // 收集红包(礼盒)
    CollectCrystal = 4,     // 收集水晶
    CollectBumbersoll = 5,  // 踩到弹簧蘑菇
    KickNpc = 6,            // 踢飞NPC
    AvoidObstacle = 7,      // 躲过障碍
    BreakObject = 8,        // 撞碎障碍
    ObstacleCount = 9,      // 撞碎障碍(连击计分)
    DeathCount = 10,        // 死亡次数

    KickMonkey = 11,
    KickSexGirl = 12,
    KickWaiter = 13,
    KickFatguy = 14,
    KickOriginal = 15,
    KickSquirrel = 16,
    KickSeagull = 17,
    KickOther = 18,

    AvoidBox = 19,
    AvoidBarrel = 20,
    AvoidBrokenTree = 21,
    AvoidWaterpipe = 22,
    AvoidCabinDoor = 23,
    AvoidOther = 24,

    BreakBox = 25,
    BreakBarrel = 26,
    BreakBrokenTree = 27,
    BreakWaterpipe = 28,
    BreakCabinDoor = 29,
    BreakOther = 30,
}

/// <summary>
/// One star's goal of a mission: reach count of type. A struct, because Condition fills the
/// fields of its never-assigned target field.
/// </summary>
public struct TargetCondition
{
    public ConditionType type;
    public int count;
}
