/*
 * Achievement kinds, states and reward kinds, and the kinds of mailbox messages. AchievementState
 * is saved by member name in Achievement.xml and MessageBoxType by member name in MessageBox.xml,
 * so those names must not change. AchievementConfig maps its Chinese Type strings to AchievementType.
 */

/// <summary>
/// 成就类型
/// </summary>
public enum AchievementType
{
    player_seaman = 0,  //人物_水手
    player_captain,     //人物_船长
    player_cowboy,      //人物_牛仔
    player_american,    //人物_队长
    player_picheng,     //人物_皮城
    player_superman,    //人物_超人
    player_characters,  //人物_拥有角色数量
    game_distance,      //关卡_距离
    game_score,         //关卡_分数
    game_fail,          //关卡_失败
    game_hinder,        //关卡_障碍
    pet_jeep,           //宠物_jeep
    pet_fire,           //宠物_火焰
    pet_ice,            //宠物_寒冰
    pet_mifengm,        //宠物_蜂小呆
    pet_mifengw,        //宠物_蜂小萌
    pet_qinshui,        //宠物_潜水
    pet_totalnum,       //宠物_拥有宠物数量
    item_money,         //物品_钱
    item_xitieshi,      //物品_吸铁石
    item_anquanmao,     //物品_护盾
    item_bocai,         //物品_菠菜
    item_feixingqi,     //物品_飞行器
    item_hanbao,        //物品_汉堡
    item_gold_bocai     //物品_黄金菠菜币
}

/// <summary>
/// 成就状态
/// </summary>
public enum AchievementState
{
    NoAccess = 0,       //未达成
    AccessButNoGet,     //已达成未领取
    Get                 //已领取
}

/// <summary>
/// 成就奖励类型
/// </summary>
public enum AchievementRewardType
{
    money = 0,
    diamond,
    item
}

/// <summary>
/// 消息类型
/// </summary>
public enum MessageBoxType
{
    Achievement = 0,    //成就
    Activities,         //活动
    Reward              //奖励
}
