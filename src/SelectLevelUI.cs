/*
 * Holds references to the level-select screen's objects: scene pages, their background panels,
 * star labels, the tips popup, the gift bag button and the star-reward bar. The constructor
 * resolves every field through fixed child paths under the root UISystem finds by UIName.
 * Transform lookups return null for a missing path, so a renamed or moved child makes the
 * following .gameObject or GetComponent call throw. The class holds no logic beyond these lookups.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 选择关卡界面UI
/// </summary>
public class SelectLevelUI  {
	
	/// <summary>
	/// The type's own name, used as the key when asking UISystem for the scene root.
	/// </summary>
	public static string UIName
	{
		get{ return typeof(SelectLevelUI).Name; }
	}
	
	//Gameobject
	public GameObject background;
	public GameObject levelBtn1;
	public GameObject levelBtn2;
	public GameObject levelBtn3;

	public GameObject exitBtn;
	public GameObject enterEndlessBtn;
	/// <summary>
	/// Points at the same "Scroll View/UIGrid" node as levelUIGrid, held as a Transform instead of
	/// a GameObject.
	/// </summary>
	public Transform  levelParent;//清空的父节点
	
	public UISprite sceneTitleSprite;
	public GameObject sceneTitle;
	public UILabel sceneTitleLabel;
	
	/// <summary>
	/// Each button GameObject and its UIButton component come from the same object.
	/// </summary>
	public GameObject leftBtn;
	public UIButton leftBtnButton;
	public GameObject rightBtn;
	public UIButton rightBtnButton;

	public GameObject levelScrollView;
	public GameObject levelUIGrid;

	public GameObject selectLevelPanel;

	/// <summary>
	/// Resolves the same "Top/SceneTitle/Value" label as sceneTitleLabel, just as sceneTitle and
	/// sceneTitleSprite share "Top/SceneTitle".
	/// </summary>
	public UILabel sceneTitleValue;
	
	//选择关卡界面
	public GameObject selectScenePanel;
	public GameObject levelScene_01;
	public GameObject levelScene_02;
	public GameObject levelScene_03;
	public GameObject levelScene_04;
	// 以下为Object名
	// 每个场景存在Background和Explain为场景的底版和说明面板
	public GameObject scene01_Bg01;
	public GameObject scene01_Bg02;
	public GameObject scene02_Bg01;
	public GameObject scene02_Bg02;
	public GameObject scene02_Bg03;
	public GameObject scene03_Bg01;
	public GameObject scene03_Bg02;
	public GameObject scene03_Bg03;
	public GameObject scene04_Bg01;
	public GameObject scene04_Bg02;
	public GameObject scene04_Bg03;
	
	public GameObject waitingBg;


	/// <summary>
	/// Star and TipsValue objects under Bg_03 are kept only for scenes 03 and 04.
	/// </summary>
	public GameObject scene03_Bg03Star;
	public GameObject scene04_Bg03Star;
	public GameObject scene03_Bg03TipsValue;
	public GameObject scene04_Bg03TipsValue;

	/// <summary>
	/// Star value labels for the Bg_01 and Bg_02 panels; the Bg_03 star labels live in
	/// lb_SceneUnLockStar instead.
	/// </summary>
	public UILabel scene01Bg01SatrValue;
	public UILabel scene01Bg02SatrValue;
	public UILabel scene02Bg01SatrValue;
	public UILabel scene02Bg02SatrValue;
	public UILabel scene03Bg01SatrValue;
	public UILabel scene03Bg02SatrValue;
	public UILabel scene04Bg01SatrValue;
	public UILabel scene04Bg02SatrValue;
	/// <summary>
	/// Indexed by scene: 0 to 3 map to Scene_01 to Scene_04, filled in the constructor.
	/// </summary>
	public List<UILabel> lb_SceneUnLockStar = new List<UILabel> ();

	public GameObject tipsPanel;
	public GameObject tipsConfirmBtn;
	public UILabel 	tipsDescLabel;
	public UISprite starRewardIcon;
	public UISprite sp_starRewardQuality;
	public UILabel 	starRewardNum;

	public GameObject giftBagBtn;		//新手大礼包按钮

	//星星达成奖励
	public Transform tf_StarRewardParent;	//奖励Parent
	public GameObject obj_StarReward;		//星星奖励阶段
	public GameObject bt_StarRewardRev;		//领取按钮
	public UISprite sp_StarRewardBtn;		//领取按钮底层颜色
	public UILabel lb_StarRewardTarget;		//目标总星星数
	public UILabel lb_StarRewardBtn;		//领取按钮上文本内容
	public UISlider sd_StarRewardProgress;	//奖励当前的进度

	public SelectLevelUI(){
		
		Transform root = UISystem.Instance.FindSceneRoot(UIName);
		selectLevelPanel = root.gameObject;

		levelParent = root.transform.FindChild ("Scroll View/UIGrid");

		background = root.FindChild ("Background").gameObject;
		
		exitBtn = root.FindChild ("Top/ExitBtn").gameObject;
		enterEndlessBtn = root.FindChild ("Top/EnterEndlessBtn").gameObject;
		
		sceneTitleSprite = root.FindChild ("Top/SceneTitle").GetComponent<UISprite> ();
		sceneTitleLabel = root.FindChild ("Top/SceneTitle/Value").GetComponent<UILabel> ();
		
		leftBtn = root.FindChild ("LeftBtn").gameObject;
		rightBtn = root.FindChild ("RightBtn").gameObject;
       
		leftBtnButton = leftBtn.transform.GetComponent<UIButton> ();
		rightBtnButton = rightBtn.transform.GetComponent<UIButton> ();

		levelScrollView = root.transform.FindChild ("Scroll View").gameObject;
		levelUIGrid = root.transform.FindChild ("Scroll View/UIGrid").gameObject;

		sceneTitleValue = root.transform.FindChild("Top/SceneTitle/Value").GetComponent<UILabel>();
		sceneTitle =  root.transform.FindChild ("Top/SceneTitle").gameObject;

		// Find and FindChild are used interchangeably here; both take slash-separated paths
		// relative to the transform.
		selectScenePanel = root.transform.Find ("SelectScene").gameObject;
		levelScene_01 = selectScenePanel.transform.FindChild ("Scene_01").gameObject;
		levelScene_02 = selectScenePanel.transform.FindChild ("Scene_02").gameObject;
		levelScene_03 = selectScenePanel.transform.FindChild ("Scene_03").gameObject;
		levelScene_04 = selectScenePanel.transform.FindChild ("Scene_04").gameObject;
		scene01_Bg01 = levelScene_01.transform.FindChild ("Bg_01").gameObject;
		scene01_Bg02 = levelScene_01.transform.FindChild ("Bg_02").gameObject;
		scene02_Bg01 = levelScene_02.transform.FindChild ("Bg_01").gameObject;
		scene02_Bg02 = levelScene_02.transform.FindChild ("Bg_02").gameObject;
		scene02_Bg03 = levelScene_02.transform.FindChild ("Bg_03").gameObject;
		scene03_Bg01= levelScene_03.transform.FindChild ("Bg_01").gameObject;
		scene03_Bg02 = levelScene_03.transform.FindChild ("Bg_02").gameObject;
		scene03_Bg03 = levelScene_03.transform.FindChild ("Bg_03").gameObject;
		scene04_Bg01= levelScene_04.transform.FindChild ("Bg_01").gameObject;
		scene04_Bg02= levelScene_04.transform.FindChild ("Bg_02").gameObject;
		scene04_Bg03= levelScene_04.transform.FindChild ("Bg_03").gameObject;

		scene03_Bg03Star = levelScene_03.transform.FindChild ("Bg_03/Explain/Star").gameObject;
		scene04_Bg03Star = levelScene_04.transform.FindChild ("Bg_03/Explain/Star").gameObject;
		scene03_Bg03TipsValue = levelScene_03.transform.FindChild ("Bg_03/Explain/TipsValue").gameObject;
		scene04_Bg03TipsValue = levelScene_04.transform.FindChild ("Bg_03/Explain/TipsValue").gameObject;

		waitingBg = root.transform.Find ("WaitingBg").gameObject;

		scene01Bg01SatrValue = scene01_Bg01.transform.FindChild ("Explain/Star/Value").GetComponent<UILabel> ();
		scene01Bg02SatrValue = scene01_Bg02.transform.FindChild ("Explain/Star/Value").GetComponent<UILabel> ();
		scene02Bg01SatrValue = scene02_Bg01.transform.FindChild ("Explain/Star/Value").GetComponent<UILabel> ();
		scene02Bg02SatrValue = scene02_Bg02.transform.FindChild ("Explain/Star/Value").GetComponent<UILabel> ();
		scene03Bg01SatrValue = scene03_Bg01.transform.FindChild ("Explain/Star/Value").GetComponent<UILabel> ();
		scene03Bg02SatrValue = scene03_Bg02.transform.FindChild ("Explain/Star/Value").GetComponent<UILabel> ();
		scene04Bg01SatrValue = scene04_Bg01.transform.FindChild ("Explain/Star/Value").GetComponent<UILabel> ();
		scene04Bg02SatrValue = scene04_Bg02.transform.FindChild ("Explain/Star/Value").GetComponent<UILabel> ();
		// "D2" pads the number to two digits: i = 0 builds
		// "SelectScene/Scene_01/Bg_03/Explain/Star/Value", and i = 3 builds the Scene_04 path, so
		// list order follows scene order.
		for (int i = 0; i < 4; ++i) 
		{
			lb_SceneUnLockStar.Add (root.transform.Find ("SelectScene/Scene_" + (i + 1).ToString ("D2") + "/Bg_03/Explain/Star/Value").GetComponent<UILabel>());
		}

		tipsPanel = root.FindChild ("TipsPanel").gameObject;
		tipsConfirmBtn = tipsPanel.transform.FindChild ("ConfirmButton").gameObject;
		tipsDescLabel = tipsPanel.transform.FindChild ("Description").GetComponent<UILabel> ();
		// starRewardIcon is the RewardIcon sprite itself; its children supply the quality sprite
		// and the Num label.
		sp_starRewardQuality = tipsPanel.transform.FindChild("RewardIcon/Sprite").GetComponent<UISprite>();
		starRewardIcon = tipsPanel.transform.FindChild("RewardIcon").GetComponent<UISprite>();
		starRewardNum = tipsPanel.transform.FindChild("RewardIcon/Num").GetComponent<UILabel>();

		giftBagBtn = root.Find ("GiftBagBtn").gameObject;

		//星星达成奖励
		tf_StarRewardParent = root.Find ("StarReward/Reward");
		obj_StarReward = root.Find ("StarReward").gameObject;
		bt_StarRewardRev = root.Find ("StarReward/ConfirmBtn").gameObject;
		sp_StarRewardBtn = root.Find ("StarReward/ConfirmBtn/Background").gameObject.GetComponent <UISprite>();
		lb_StarRewardTarget = root.Find ("StarReward/Label").gameObject.GetComponent <UILabel>();
		lb_StarRewardBtn = root.Find ("StarReward/ConfirmBtn/Label").gameObject.GetComponent <UILabel>();
		sd_StarRewardProgress = root.Find ("StarReward/ProgressBar").gameObject.GetComponent <UISlider>();
	}
}
