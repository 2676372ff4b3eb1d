/*
 * Ids of characters, pets and pet skills that the code names. The numbers are the ids of
 * CharacterConfig (Id), PetConfig (Id) and PetConstSkillConfig (SkillId), which the code compares
 * them with.
 */

/// <summary>
/// 角色ID
/// </summary>
public enum CharacterType
{
    GeneralChar = 10001,    //水手，可升级的默认角色
    WuShuang = 10002        //船长，模型带望远镜
}

/// <summary>
/// 宠物ID
/// </summary>
public enum PetID
{
    Jeep = 20001,
    JeepFire = 20002,
    JeepIce = 20003,
    BeeMuzzy = 20004,
    BeeSweet = 20005,
    JeepDiving = 20006
}

/// <summary>
/// 宠物固有技能ID（PetConstSkillConfig 的 SkillId，PetConfig 的 ConstSkillID；0 为无技能）
/// </summary>
public enum PetConstSkillType
{
    xitieshi = 1,   //每隔SkillNum米吸铁
    protectCap = 2, //每隔SkillNum米护盾
    flyStart = 3,   //开局飞行
    addOneLife = 4, //复活一条命
    addTwoLife = 5  //复活两条命
}
