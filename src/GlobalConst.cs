/*
 * Holds the game's fixed settings as compile-time constants: asset and UI folder paths, screen and
 * list-item prefab names, config file names, scene and music names, request paths, text separators
 * and default ids. Other code reads them by name, and because they are const, their values are
 * copied into that code when it compiles. A second type, Nullable, converts to bool by a null
 * test.
 */
using UnityEngine;

public class GlobalConst
{
    public const int VER_CODE = 1;
    public const bool SHOW_FPS = false;
    public const bool VERIFY_VERSION = true;
    public const bool WECHAT_SHALL = false;
    public const bool DOWNLOADWITHCHECK = true;

    // 资源目录
    public const string DIR_AUDIO = "Audio/";
    /// <summary>
    /// Folder names end with a slash so a file name can be appended directly; for example, DIR_XML
    /// + XML_DIR_CHARACTER gives "Xml/CharacterConfig".
    /// </summary>
    public const string DIR_XML = "Xml/";
    public const string DIR_OTHER = "Other/";
    public const string DIR_CHARACTERS = "Characters/";
    public const string DIR_PETS = "Pet/";
    public const string DIR_SCENEOBJECTS = "SceneObjects/";
    public const string DIR_TEXTURE = "Texture/";
    public const string DIR_MATERIAL = "Material/";
    public const string DIR_ANDROID = "Android/";
    public const string DIR_IPHONE = "Iphone/";
    public const string DIR_EDITOR = "Editor/";
    public const string ASSETSLISTNAME = "AssetsList.xml";

    public const string DIR_DOWNLOAD_ASSET = "sailerman/Assetbundles/";

    //Http 请求
    public const string GetGameConfig = "/logic/getGameConfig";
    /// <summary>
    /// These request paths, like GetGameConfig above, start with a slash, so they join a server
    /// address that has no trailing slash of its own.
    /// </summary>
    public const string GetExchangeCode = "/logic/getCodeReward";
    public const string GetAdBoxConfig = "/logic/getAdvertiseConfig";

    // 系统预制目录
    public const string UI_DIR_SYSTEM = "UI/UISystem";
    /// <summary>
    /// UI_DIR_SYSTEM above has no trailing slash, unlike these, so joining a name to it needs a
    /// separator added.
    /// </summary>
    public const string UI_DIR_SCENE = "UI/Scene/";
    public const string UI_DIR_ITEM = "UI/Item/";
    public const string UI_DIR_ATLAS = "UI/Atlas/";
    public const string UI_DIR_EFFECT = "EffectObjects/";

    // UI预制件
    public const string UI_NAME_CHARACTERUPGRADE = "CharacterUpgradeUI";
    public const string UI_NAME_MESSAGE = "MessageUI";
    public const string UI_NAME_SELECTLEVEL = "SelectLevelUI";
    public const string UI_NAME_LEVELCONDITION = "LevelConditionUI";
    public const string UI_NAME_CHARGIFT = "CharGiftUI";
    public const string UI_NAME_PETGIFT = "PetGiftUI";
    public const string UI_NAME_INTENSIFY = "IntensifyUI";
    public const string UI_NAME_MONTHCARDTIP = "MonthCardTipUI";
    public const string UI_NAME_GOODGIFTONEUI = "GoodGiftOneUI";
    public const string UI_NAME_GOODGIFTTWOUI = "GoodGiftTwoUI";
    public const string UI_NAME_GOODGIFTTHREEUI = "GoodGiftThreeUI";
    public const string UI_NAME_GOODGIFTPLAYERUI = "GoodGiftPlayerUI";
    public const string UI_NAME_GOODGIFTPETUI = "GoodGiftPetUI";

    // 界面元素预制
    public const string UI_NAME_ITEM_RANK = "PartnerRankItem";
    public const string UI_NAME_ITEM_MESSAGE = "MessageItem";
    public const string UI_NAME_ITEM_ACHIEVEMENT = "AchievementItem";
    public const string UI_NAME_ITEM_ACHV_REWARD = "ACHVRewardItem";
    public const string UI_NAME_ITEM_REWARD = "RewardItem";
    public const string UI_NAME_ITEM_NPCSCORE = "ComboScore";
    public const string UI_NAME_ITEM_PETSKILL = "PetSkill";
    public const string UI_NAME_ITEM_REVESUPERMAN = "Reve_superman";
    public const string UI_NAME_ITEM_REVEMONTHCARD = "Reve_monthcard";
    public const string UI_NAME_ITEM_REVELUCKY = "Reve_lucky";
    public const string UI_NAME_ITEM_GIFTBOXSIGN = "Sign";
    public const string UI_NAME_ITEM_ACTIVITY = "ActivityItem";
    public const string UI_NAME_ITEM_LEVEL = "LevelItem";
    public const string UI_NAME_ITEM_ADVENTURE = "AdventureItem";
    public const string UI_NAME_ITEM_MONTHCARD = "MonthCardItem";
    public const string UI_NAME_ITEM_REWARDVALUE = "RewardValue";
    public const string UI_NAME_ITEM_PROMPTTEXT = "PromptText";
    public const string UI_NAME_ITEM_MONTHCARDVALUE = "MonthCardValue";
    public const string UI_NAME_ITEM_LOTTERY_PRIZE = "LotteryPrizeItem";
    public const string UI_NAME_ITEM_MONTHCARDREWARD = "MonthCardReward";
    public const string UI_NAME_ITEM_INTENSIFY = "IntensifyItem";
    // 游戏配置XML
    public const string XML_DIR_CHARACTER = "CharacterConfig";
    public const string XML_DIR_ENDLESS_MAP = "EndlessMap";
    public const string XML_DIR_ENDLESS = "EndlessConfig";
    public const string XML_DIR_MISSION_MAP = "MissionMap";
    public const string XML_DIR_MISSION = "MissionConfig";
    public const string XML_DIR_CONDITION = "Condition";

    public const string XML_DIR_BOSS_BEHAVIOR = "BossBehavior";
    public const string XML_DIR_SCENE_OBJECTS = "SceneObjects";

    public const string XML_DIR_PET = "PetConfig";
    public const string XML_DIR_FRAGMENT = "FragmentConfig";
	public const string XML_DIR_TIPS = "Tips";
	public const string XML_DIR_ACHIEVEMENT = "AchievementConfig";
    public const string XML_DIR_PETCONSTSKILL = "PetConstSkillConfig";
    public const string XML_DIR_PETADDSKILL = "PetAddSkillConfig";

    public const string XML_DIR_VIP = "VipConfig";
    public const string XML_DIR_LOTTERY = "LotteryConfig";
    public const string XML_DIR_LOGIN_REWARD = "LoginReward";
    public const string XML_DIR_RECHARGE_GIFT = "RechargeGift";
    public const string XML_DIR_MONTHCARD = "MonthCard";
    public const string XML_DIR_ACTIVE_ITEM = "ActiveItemConfig";
    public const string XML_DIR_PASSIVE_ITEM = "PassiveItemConfig";
	public const string XML_DIR_DIAMOND = "DiamondConfig";
	public const string XML_DIR_DIAMOND_IOS = "DiamondConfig_IOS";
	public const string XML_DIR_ACTIVITY = "ActivityConfig";
	public const string XML_DIR_STAR_REWARD = "StarRewardConfig";

    // 场景名称
    public const string SCENE_BOOT = "Boot";
    public const string SCENE_MENU = "Menu";
    public const string SCENE_GAME = "Parkour";
    public const string SCENE_OBJECT_MENU = "Scene_main";

    // BGM名称
    public const string BGM_LOGO = "bgm_mainmenu";
    /// <summary>
    /// Holds the same track name as BGM_LOGO, so both constants resolve to bgm_mainmenu.
    /// </summary>
    public const string BGM_MENU = "bgm_mainmenu";
    public const string BGM_GAME_FOREST = "bgm_ingame_forest";
    public const string BGM_GAME_SHIP = "bgm_ingame_ship";
    public const string BGM_BOSS = "bgm_boss";
    public const string BGM_SEAGAME = "bgm_seagame";
    public const string BGM_AIRCRAFT = "bgm_aircraft";

    // 资源前缀
    public const string PRE_AB = "AB_";
    public const string SUF_AB_UNITY3D = ".unity3d";
    public const string PRE_ICON = "icon_";
    // Assets Descript
    public const string XML_NODE_ID = "Id";
    public const string XML_NODE_UID = "Uid";
    public const string XML_NODE_LEVEL = "Level";
    public const string XML_NODE_CF = "CF";
    //游戏内使用常量
    public const string STR_SPIT_PARAM = ";";
    public const string STR_SPIT_KV = ":";
    public const string STR_SPIT_KVPAIR = ",";
    public const string STR_SPIT_V = "_";
    public const string STR_SPIT_SLASH = "/";
    public const string STR_NUM_PRE = "x";

    public const string CHAR_ADD = "+";
    public const string CHAR_PERCENT = "%";
    /// <summary>
    /// These are non-ASCII characters, so the file must be saved in an encoding such as UTF-8 for
    /// them to survive.
    /// </summary>
    public const string CHAR_RMB = "¥";
    public const string CHAR_CN_TON = "、";

    public const int ACTIVEITEMPRECENT = 70;
    public const int FRAGMENTPRECENT = 50;

    /// <summary>
    /// Fragment ids run from 1100 to 1103, then 1105 and 1106; 1104 has no constant here.
    /// </summary>
    public const int POPEYEFRAGMENTID = 1100;
    public const int CAPTAINFRAGMENTID = 1101;
    public const int COWBOYFRAGMENTID = 1102;
    public const int AMERICANFRAGMENTID = 1103;
    public const int PICHENGFRAGMENTID = 1105;
	public const int SUPERMANFRAGMENTID = 1106;

	/// <summary>
	/// 3 × 24 × 3600 = 259200, the number of seconds in three days, folded into a single constant
	/// when compiled.
	/// </summary>
	public const int CHARGIFT_RESERVE_TIME = 3 * 24 * 3600;
    /// <summary>
    /// Default character and pet ids sit in separate ranges, starting at 10001 and 20001.
    /// </summary>
    public const int ID_DEF_CHRACTER = 10001;
    public const int ID_DEF_PET = 20001;
}
/// <summary>
/// Lets an instance of this type, or of a type deriving from it, stand directly as a condition.
/// </summary>
public class Nullable
{
	/// <summary>
	/// The type defines no == or != operator, so this is a reference comparison, and if (obj) is
	/// true for any non-null instance.
	/// </summary>
	public static implicit operator bool (Nullable o)
	{
		return o != null;
	}
}
