/*
 * What the map files place on the track. A patch is one 600 m stretch of track (PatchesRandomizerCS
 * lays them one after another); its layout (SceneLayout) comes from MissionMap_<chapter> or
 * EndlessMap, whose rows carry the numbers of these enums: Loc = PatchLocation, Lv = PatchLevel,
 * Tp = SceneObject. SceneObjects (Type) uses the SceneObject numbers too, BossBehavior the
 * SceneObject names, EndlessConfig the PatchLocation, PatchLevel and TargetFactor numbers.
 */
using UnityEngine;

/// <summary>
/// 地图块的场景位置 (Loc). MapManager picks the background music by it; the BossOn... places are
/// where the boss fights.
/// </summary>
public enum PatchLocation
{
    Fresh = 0,          // 新手
    Boat = 1,           // 船上
    BoatToCabin = 2,
    Cabin = 3,          // 船舱
    CabinToBoat = 4,
    BoatReverse = 5,
    Forest = 6,         // 森林
    BoatToForest = 7,
    ForestToBoat = 8,
    Reward = 9,         // 奖励关
    BossOnBoat = 10,
    BossOnForest = 11,
    BossOnBoatOld = 12,
    BossOnCabin = 13,
    _LocationMax = 14,
}

/// <summary>
/// 地图块难度 (Lv). The three steps match the boss's attackSimple/attackMedium/attackHard.
/// </summary>
public enum PatchLevel : byte
{
    Simple = 0,
    Medium = 1,
    Hard = 2,
}

/// <summary>
/// 物件类型 (Tp, SceneObjects Type). Each kind is a prefab placed on the track.
/// </summary>
public enum SceneObject
{
    Obstacle = 0,       // 障碍 (BaseObstacle and subclasses)
    Weapon = 1,         // boss的炸弹, 可踢回 (AttackBossProjectile)
    Battle = 2,         // boss战用的物件
    Npc = 3,            // NPC
    Trigger = 4,        // 触发器 (BaseTrigger subclasses)
    Driver = 5,         // 载具
    Currency = 6,       // 金币/水晶 (Crystal, TCurrency)
    PowerUp = 7,        // 道具 (PowerupScriptCS subclasses)
    Scenery = 8,        // 布景
}

/// <summary>
/// Endless target factor (EndlessConfig Factor): how a target's stretch is run.
/// </summary>
public enum TargetFactor : byte
{
    Normal = 0,
    SpeedUp = 1,        // 该段加速
}

/// <summary>
/// One placed object of a patch, as read from a map row: the layout uid, the object's type and id
/// in SceneObjects, the patch's level and location, its group, its position in the patch (x along
/// the run, from the patch start; z across the lanes; y up) and its turn about y. A struct with
/// fields, because the map configs fill the fields of one reused value and add copies of it.
/// </summary>
public struct ObjectLayout
{
    public int id;
    public SceneObject type;
    public int itemId;
    public PatchLevel level;
    public PatchLocation location;
    public int groupId;
    public Vector3 v3Pos;
    public float rotationY;
}

/// <summary>
/// An object the boss throws (BossBehavior CreateObstacle/CreateWeapon): its type and its id in
/// SceneObjects.
/// </summary>
public class MapObject
{
    public SceneObject type;
    public int uid;
}
