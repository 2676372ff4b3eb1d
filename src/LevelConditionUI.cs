/*
 * Caches the level condition panel's widgets by looking up fixed child paths under the scene root
 * found as LevelConditionUI. Most paths sit under the "LevelCondition" child, grouped into the
 * upper star, goal and quest area (UpBg), the lower reward area (DownBg), and the buttons. Each
 * lookup is dereferenced at once, so a renamed or missing node makes the constructor throw. The
 * fields are public and carry no logic of their own.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡条件界面
/// </summary>
public class LevelConditionUI
{
	public static string UIName { get { return typeof(LevelConditionUI).Name; } }

	/// <summary>
	/// Holds the three star target labels in star order, index 0 for Bg_01 through index 2 for
	/// Bg_03.
	/// </summary>
	public List<UILabel> lb_StarTarget = new List<UILabel>();
	public Transform uiRoot;
	/// <summary>
	/// This is the scene root's own GameObject, not the LevelCondition child, which is kept
	/// separately as tLevelCondition.
	/// </summary>
	public GameObject levelCondition;			// levelCondition根节点
	// 动画主节点
	public GameObject background;
	public GameObject enterGameBtn;
	public GameObject intensifyBtn;
	
	/// <summary>
	/// The Fg and Bg objects come in matching triples, one per star, numbered 01 to 03.
	/// </summary>
	public GameObject evaluateStarFg_01;
	public GameObject evaluateStarFg_02;
	public GameObject evaluateStarFg_03;
	
	public GameObject evaluateStarBg_01;
	public GameObject evaluateStarBg_02;
	public GameObject evaluateStarBg_03;
	
	public UISprite questTitleFg;
	
	public GameObject levelConditionClose;		// 关闭按钮
	
	public GameObject downBg;	
	public GameObject Ad;
	public UILabel reward_Star01;	// 评星1奖励
	public UILabel reward_Star02;	// 评星2奖励
	public UILabel reward_Star03;	// 评星3奖励
	public GameObject rewardStateY_01;	// 已达成特效
	public GameObject rewardStateY_02;
	public GameObject rewardStateY_03;

	
	public UILabel currentGoal;  // 当前关卡目标对象
	public UISprite backgroundSprite;
	public UILabel enterGameValue; // 进入游戏标签
	public Transform tLevelCondition;
	public GameObject upBgObj;
	
	public GameObject intensifyXin_01;
	public GameObject intensifyXin_02;

	/// <summary>
	/// The fill sprite inside the star schedule bar.
	/// </summary>
	public UISprite sp_Progress;
	public UILabel lb_LevelTitle;
	public UILabel lb_QuestTitle;
	public LevelConditionUI()
	{
		// UIName is the class name, so the root is looked up under "LevelConditionUI".
		uiRoot = UISystem.Instance.FindSceneRoot(UIName);
		levelCondition = uiRoot.gameObject;		
		tLevelCondition = uiRoot.FindChild("LevelCondition");
		background = uiRoot.FindChild("Shadow").gameObject;
		backgroundSprite = background.transform.GetComponent<UISprite>();
		enterGameBtn = uiRoot.FindChild("LevelCondition/EnterGameBtn").gameObject;
		intensifyBtn = uiRoot.FindChild("LevelCondition/IntensifyBtn").gameObject;
		evaluateStarFg_01 = uiRoot.FindChild("LevelCondition/UpBg/Star/Fg_01").gameObject;
		evaluateStarFg_02 = uiRoot.FindChild("LevelCondition/UpBg/Star/Fg_02").gameObject;
		evaluateStarFg_03 = uiRoot.FindChild("LevelCondition/UpBg/Star/Fg_03").gameObject;
		evaluateStarBg_01 = uiRoot.FindChild("LevelCondition/UpBg/Star/Bg_01").gameObject;
		evaluateStarBg_02 = uiRoot.FindChild("LevelCondition/UpBg/Star/Bg_02").gameObject;
		evaluateStarBg_03 = uiRoot.FindChild("LevelCondition/UpBg/Star/Bg_03").gameObject;
		questTitleFg = uiRoot.FindChild("LevelCondition/UpBg/QuestTitle/Fg").GetComponent<UISprite>();
		downBg = uiRoot.FindChild("LevelCondition/DownBg").gameObject;
		Ad = uiRoot.FindChild("LevelCondition/Ad").gameObject;
		reward_Star01 = uiRoot.FindChild("LevelCondition/DownBg/Reward/Star01/Coin/Value").GetComponent<UILabel>();
		reward_Star02 = uiRoot.FindChild("LevelCondition/DownBg/Reward/Star02/Coin/Value").GetComponent<UILabel>();
		reward_Star03 = uiRoot.FindChild("LevelCondition/DownBg/Reward/Star03/Coin/Value").GetComponent<UILabel>();
		rewardStateY_01 = uiRoot.FindChild("LevelCondition/DownBg/Reward/Star01/StateY").gameObject;
		rewardStateY_02 = uiRoot.FindChild("LevelCondition/DownBg/Reward/Star02/StateY").gameObject;
		rewardStateY_03 = uiRoot.FindChild("LevelCondition/DownBg/Reward/Star03/StateY").gameObject;
		currentGoal = uiRoot.FindChild("LevelCondition/UpBg/QuestTitle/CurrentGold").GetComponent<UILabel>();
		levelConditionClose = uiRoot.FindChild("LevelCondition/CloseBtn").gameObject;
		enterGameValue = uiRoot.FindChild("LevelCondition/EnterGameBtn/Label").GetComponent<UILabel>();
		intensifyXin_01 = uiRoot.FindChild("LevelCondition/IntensifyBtn/Xin_01").gameObject;
		intensifyXin_02 = uiRoot.FindChild("LevelCondition/IntensifyBtn/Xin_02").gameObject;
		upBgObj = uiRoot.FindChild("LevelCondition/UpBg").gameObject;
		sp_Progress = uiRoot.FindChild("LevelCondition/UpBg/Star/Schedule_bg/Schedule_fg").GetComponent<UISprite>();
		// Paths use a two-digit suffix: i = 0 gives "Goal/Bg_01/Value" and i = 2 gives
		// "Goal/Bg_03/Value".
		for (int i = 0; i < 3; i++) {
			lb_StarTarget.Add(uiRoot.FindChild("LevelCondition/UpBg/Goal/Bg_" + (i+1).ToString("D2") + "/Value").GetComponent<UILabel>());
		}
		lb_LevelTitle = uiRoot.FindChild("LevelCondition/Title/Label").GetComponent<UILabel>();
		lb_QuestTitle = uiRoot.FindChild("LevelCondition/UpBg/QuestTitle/Value").GetComponent<UILabel>();
	}
}
