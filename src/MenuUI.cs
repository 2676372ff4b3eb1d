/*
 * Holds references to the main menu's NGUI objects: the panels, the top-bar and centre-bar
 * buttons, the game-entry buttons, and the rank, achievement, month-card, help, about and exit
 * panels. The constructor resolves them once from the scene root that UISystem finds under UIName.
 * It first takes the large child panels, then searches below them with slash-separated relative
 * paths. The class has no behaviour, only public fields for other code to read and change. Every
 * path must match the scene hierarchy exactly, because a lookup that finds nothing returns null
 * and the following .gameObject or GetComponent call throws inside the constructor.
 */
using UnityEngine;

/// <summary>
/// MenuUI类
/// </summary>
public class MenuUI
{
    /// <summary>
    /// Derived from the class's own type name, so it reads MenuUI and follows any rename of the
    /// class; the constructor uses it to find the scene root.
    /// </summary>
    public static string UIName
    {
        get
        {
            return typeof(MenuUI).Name;
        }
    }

    /// <summary>
    /// The scene root object itself; most of the panel fields below are named direct children of
    /// it.
    /// </summary>
    public GameObject menuUIPanel;
    public GameObject menuPanel;
    public GameObject rankPanel;
    public GameObject achievementPanel;
    public GameObject broadcastPanel;
    public GameObject helpPanel;
    public GameObject aboutPanel;
    public GameObject exitPanel;

    // TopBar奖励
    public GameObject playerInfoBtn;
    /// <summary>
    /// Of the buttons grouped here, moreGameBtn, rankingBtn and the gold and diamond controls come
    /// from Menu/TopBar, while the others are found under Menu/CenterBar.
    /// </summary>
    public GameObject broadcastBtn;
    /// <summary>
    /// Text labels inside the GoldButton and DiamondButton objects that bt_addgold and
    /// bt_adddiamond refer to.
    /// </summary>
    public UILabel lb_Gold;
    public UILabel lb_diamond;
    public GameObject bt_addgold;
    public GameObject bt_adddiamond;
    public GameObject moreGameBtn;
    public GameObject everyDaySignBtn;
    public GameObject achvBtn;
    public GameObject vipBtn;
    public GameObject exchangeGiftBtn;
    public GameObject lotteryBtn;
    public GameObject rankingBtn;

    /// <summary>
    /// obj_ActivityEffect is the Effect child of this button.
    /// </summary>
    public GameObject activityBtn;

    // 记录副本进入
    public GameObject endlessEnterGameBtn;
    /// <summary>
    /// The endless and mission entry buttons are siblings under Menu/BottomBar/EnterGame, and each
    /// record label is a Record child of its own entry button.
    /// </summary>
    public GameObject endlessNoEnterBtn;
    public GameObject missionEnterGameBtn;

    // 外观与宠物选择
    public GameObject characterBtn;
    /// <summary>
    /// The character, pet and prop buttons also sit under Menu/BottomBar/EnterGame.
    /// </summary>
    public GameObject petBtn;
    public GameObject propBtn;

    // 闯关模式的通知心跳
    public GameObject missionEnterGameXin_01;
    /// <summary>
    /// Xin_01 and Xin_02 are children of the mission entry button, so they move and hide with it.
    /// </summary>
    public GameObject missionEnterGameXin_02;
    
    // 历史最高分
    public UILabel endlessRecordLabel;
    public UILabel missionRecordLabel;

    // 对应的关闭按钮
    public GameObject rankCloseBtn;
    // 记录摆放位置
    public Transform selfRankParent;
    /// <summary>
    /// allRankParent is the UIGrid inside the Scroll View that scrollView wraps, while
    /// selfRankParent is a separate SelfRank child of the rank Anim object.
    /// </summary>
    public Transform allRankParent;
    public UIScrollView scrollView;
    /// <summary>
    /// The Shadow is a direct child of the rank panel, outside the Anim object that holds the close
    /// button and the lists.
    /// </summary>
    public UISprite rankShadowSprite;

    // 按钮NGUI自带的动画tween
    public GameObject rankAnim;

    /// <summary>
    /// achievementAnim follows the rank layout: an Anim child with a CloseButton and a Scroll View
    /// whose UIGrid holds the entries, plus a Shadow sprite beside Anim.
    /// </summary>
    public GameObject achievementAnim;
    public GameObject achievementCloseBtn;
    public Transform allAchievementParent;
    public UISprite ACHVshadowSprite;

    /// <summary>
    /// The success sub-panel lives inside achievementAnim, so it is carried with the achievement
    /// Anim object; its own list is the UIGrid under its Scroll View.
    /// </summary>
    public GameObject achievementSuccessPanel;
    public GameObject achievementSuccessBtn;
    public Transform allACHVSuccessParent;
    public UILabel scheduleLabel;// 成就进度显示
    public UIScrollView sv_Achievement;

    //--------------------月卡
    public GameObject monthCardPanel;
    /// <summary>
    /// monthCardPanel is found directly under the root as MonthCard; its Anim child holds the
    /// month-card controls below, and objMonthCardShadow is the Shadow beside it.
    /// </summary>
    public GameObject monthCardAnim;
    public GameObject monthCardCloseButton;
    public GameObject monthCardGetButton;
    /// <summary>
    /// monthCardGetButton and monthCardGetUIButton refer to the same GetButton object, one as a
    /// GameObject and one as its UIButton component; monthCardGetButtonValue is its Value label.
    /// </summary>
    public UIButton monthCardGetUIButton;
    public UILabel monthCardGetButtonValue;
    //--------------------领取奖励界面
    public GameObject getSuccess;
    /// <summary>
    /// getSuccess is a child of monthCardAnim, and its shadow, tip, reward label and confirm button
    /// are looked up beneath it.
    /// </summary>
    public UISprite getSuccessShadowSprite;
    public UILabel getSuccessRewardTips;
    public UILabel getSuccessReward;
    public GameObject getSuccessConfirmButton;

    //--------------------月卡内界面
    public UISprite buyGetCapSprite;
    /// <summary>
    /// Both cap sprites sit under RewardBg/TopReward/RewardPet, alongside Char_002 and Have.
    /// </summary>
    public UISprite havaGetCapSprite;
    public UILabel monthCardDayLabel;
    /// <summary>
    /// monthCardDayValue and monthCardDayValueLabel are the same Value object, and monthCardDay is
    /// the MonthCardDay object whose UILabel is monthCardDayLabel.
    /// </summary>
    public GameObject monthCardDayValue;
    public UILabel monthCardDayValueLabel;
    public GameObject rewardPetHave;
    public GameObject topSignValue;
    public GameObject monthCardDay;
    public GameObject monthCardChar_002;
    public Transform allMonthCardReward;

    /// <summary>
    /// The setting controls come from SettingBar, which the constructor takes from under
    /// Menu/TopBar, while aboutButton is looked up directly in TopBar.
    /// </summary>
    public GameObject stackOnButton;
    public GameObject helpButton;
    public GameObject aboutButton;
    public GameObject exitButton;
    public GameObject musicOffButton;
    /// <summary>
    /// musicOffIcon and efxOffIcon are the Off children of their buttons.
    /// </summary>
    public GameObject musicOffIcon;
    public GameObject efxButton;
    public GameObject efxOffIcon;
    public GameObject exchangeBtn;

    /// <summary>
    /// Read with GetComponent from the matching buttons; GetComponent gives null rather than
    /// throwing when a button has no TweenPosition.
    /// </summary>
    public TweenPosition helpButtonTween;
    public TweenPosition aboutButtonTween;
    public TweenPosition musicOffButtonTween;
    public TweenPosition efxButtonTween;
    public TweenPosition exchangeButtonTween;

    /// <summary>
    /// The IconBg child of the VIP button; messageTip is likewise the IconBg child of the
    /// achievement button.
    /// </summary>
    public GameObject vipIcon;

    /// <summary>
    /// The help panel's Anim child; the two help labels are read from its Title/Label and
    /// More/Description.
    /// </summary>
    public GameObject helpAnim;//Panel
    public GameObject helpCloseBtn;
    public GameObject messageTip;

    /// <summary>
    /// The about panel's Anim child; lb_AboutInfo is its Label and lb_AboutTitle is its
    /// Title/Label.
    /// </summary>
    public GameObject aboutAnim;//prefab
    public GameObject aboutCloseBtn;//prefab

    /// <summary>
    /// Confirm and Cancel are direct children of the exit panel, with no Anim layer between.
    /// </summary>
    public GameObject exitGameSureButton;
    public GameObject exitGameCancelButton;

    public UILabel broadcastBtnLabel;
    public UILabel monthcardBtnLabel;
    public UILabel exchangeGiftBtnLabel;
    public UILabel lotteryBtnLabel;
    public UILabel achvBtnLabel;
    public UILabel rankBtnLabel;

    public UILabel helpPanelTitleLabel;
    public UILabel helpPanelDescLabel;

    public UILabel achvTitleLabel;
    public UILabel achvSuccessPanelTitleLabel;
    public UILabel achvSuccessPanelConfirmBtnLabel;

    public GameObject objMonthCardShadow;
    public GameObject obj_ActivityEffect;

    public UILabel lb_AboutInfo;
    public UILabel lb_AboutTitle;

    /// <summary>
    /// 这里不要使用直接findChild方式，这个方法比较慢，使用FindChild(Component.FindChild只能查找直接子成员)
    /// 先找到最大的子成员，再进行Find查找
    /// </summary>
    public MenuUI()
    {
        // 找到根目录
        Transform root = UISystem.Instance.FindSceneRoot(UIName);
        menuUIPanel = root.gameObject;
        // These panel objects are assigned first because the rank, achievement, help, about and
        // exit lookups further down start from them.
        menuPanel = root.FindChild("Menu").gameObject;
        rankPanel = root.FindChild("Rank").gameObject;
        achievementPanel = root.FindChild("Achievement").gameObject;
        helpPanel = root.FindChild("Help").gameObject;
        aboutPanel = root.FindChild("About").gameObject;
        exitPanel = root.FindChild("Exit").gameObject;

        // TopBar奖励
        Transform tsubTransform = root.FindChild("Menu/TopBar");
        aboutButton = tsubTransform.Find("AboutButton").gameObject;
        lb_Gold = tsubTransform.Find("GoldButton/Label").GetComponent<UILabel>();
        bt_addgold = tsubTransform.Find("GoldButton").gameObject;
        lb_diamond = tsubTransform.Find("DiamondButton/Label").GetComponent<UILabel>();
        bt_adddiamond = tsubTransform.Find("DiamondButton").gameObject;

        Transform ssubTransform = root.FindChild("Menu/CenterBar");
        // The setting bar is searched under tsubTransform, the TopBar, not under the CenterBar
        // transform found just above.
        Transform settingTrans = tsubTransform.Find("SettingBar");

        activityBtn = ssubTransform.Find("ActivityButton").gameObject;
        // Find and FindChild are both called with slash-separated paths relative to the transform
        // they are called on.
        obj_ActivityEffect = ssubTransform.FindChild("ActivityButton/Effect").gameObject;

        exchangeGiftBtn = ssubTransform.FindChild("ExchangeGiftButton").gameObject;
        vipBtn = ssubTransform.FindChild("VipButton").gameObject;
        vipIcon = ssubTransform.FindChild("VipButton/IconBg").gameObject;

        stackOnButton = settingTrans.Find("StackOnButton").gameObject;
        helpButton = settingTrans.Find("HelpButton").gameObject;
        musicOffButton = settingTrans.Find("MusicOffButton").gameObject;
        musicOffIcon = settingTrans.Find("MusicOffButton/Off").gameObject;
        exchangeBtn = settingTrans.Find("ExchangeBtn").gameObject;
        efxButton = settingTrans.Find("EfxButton").gameObject;
        efxOffIcon = settingTrans.Find("EfxButton/Off").gameObject;

        moreGameBtn = tsubTransform.Find("MoreGameBtn").gameObject;
        everyDaySignBtn = ssubTransform.FindChild("EveryDaySignBtn").gameObject;
        rankingBtn = tsubTransform.FindChild("RankButton").gameObject;
        broadcastBtn = ssubTransform.FindChild("BroadcastButton").gameObject;

        messageTip = ssubTransform.FindChild("AchvButton/IconBg").gameObject;

        playerInfoBtn = ssubTransform.FindChild("PlayerButton").gameObject;
        achvBtn = ssubTransform.FindChild("AchvButton").gameObject;
        lotteryBtn = ssubTransform.FindChild("LotteryButton").gameObject;

        // These must run after the buttons are assigned, because each reads its component from a
        // button field set above; moving them earlier would dereference null fields.
        helpButtonTween = helpButton.GetComponent<TweenPosition>();
        aboutButtonTween = aboutButton.GetComponent<TweenPosition>();
        musicOffButtonTween = musicOffButton.GetComponent<TweenPosition>();
        efxButtonTween = efxButton.GetComponent<TweenPosition>();
        exchangeButtonTween = exchangeBtn.GetComponent<TweenPosition>();

        // 记录副本进入
        Transform esubTransform = root.FindChild("Menu/BottomBar");
        characterBtn = esubTransform.Find("EnterGame/CharacterButton").gameObject;
        petBtn = esubTransform.Find("EnterGame/PetButton").gameObject;
        propBtn = esubTransform.Find("EnterGame/PropButton").gameObject;
        endlessEnterGameBtn = esubTransform.FindChild("EnterGame/EndlessEnterButton").gameObject;
        endlessNoEnterBtn = esubTransform.FindChild("EnterGame/EndlessNoEnterButton").gameObject;
        missionEnterGameBtn = esubTransform.FindChild("EnterGame/MissionEnterButton").gameObject;
        missionEnterGameXin_01 = esubTransform.FindChild("EnterGame/MissionEnterButton/Xin_01").gameObject;
        missionEnterGameXin_02 = esubTransform.FindChild("EnterGame/MissionEnterButton/Xin_02").gameObject;
        endlessRecordLabel = esubTransform.FindChild("EnterGame/EndlessEnterButton/Record").GetComponent<UILabel>();
        missionRecordLabel = esubTransform.FindChild("EnterGame/MissionEnterButton/Record").GetComponent<UILabel>();

        // The rank lists, scroll view and close button are all searched under rankAnim, so they
        // depend on the Anim child existing beneath the Rank panel.
        rankAnim = rankPanel.transform.FindChild("Anim").gameObject;
        rankShadowSprite = rankPanel.transform.FindChild("Shadow").GetComponent<UISprite>();
        rankCloseBtn = rankAnim.transform.FindChild("CloseButton").gameObject;
        selfRankParent = rankAnim.transform.FindChild("SelfRank");
        allRankParent = rankAnim.transform.FindChild("Scroll View/UIGrid");
        scrollView = rankAnim.transform.FindChild("Scroll View").GetComponent<UIScrollView>();

        //-----------------------成就---------------------//-----------------------成就---------------------
        achievementAnim = achievementPanel.transform.FindChild("Anim").gameObject;
        ACHVshadowSprite = achievementPanel.transform.FindChild("Shadow").GetComponent<UISprite>();
        achievementCloseBtn = achievementAnim.transform.FindChild("CloseButton").gameObject;
        sv_Achievement = achievementAnim.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        allAchievementParent = achievementAnim.transform.FindChild("Scroll View/UIGrid");
        achievementSuccessPanel = achievementAnim.transform.FindChild("SuccessPanel").gameObject;
        achievementSuccessBtn = achievementAnim.transform.FindChild("SuccessPanel/SuccessBtn").gameObject;
        allACHVSuccessParent = achievementAnim.transform.FindChild("SuccessPanel/Scroll View/UIGrid");
        scheduleLabel = achievementAnim.transform.FindChild("Schedule").GetComponent<UILabel>();

        achvTitleLabel = achievementAnim.transform.Find("Title/Label").GetComponent<UILabel>();
        achvSuccessPanelTitleLabel = achievementAnim.transform.Find("SuccessPanel/Name").GetComponent<UILabel>();
        achvSuccessPanelConfirmBtnLabel = achievementAnim.transform.FindChild("SuccessPanel/SuccessBtn/Vaule").GetComponent<UILabel>();

        //-----------------------月卡---------------------//-----------------------月卡-------------------
        monthCardPanel = root.FindChild("MonthCard").gameObject;
        monthCardAnim = monthCardPanel.transform.FindChild("Anim").gameObject;
        objMonthCardShadow = monthCardPanel.transform.FindChild("Shadow").gameObject;
        #region  monthCardAnimAchievement
        monthCardGetButton = monthCardAnim.transform.FindChild("GetButton").gameObject;
        monthCardGetUIButton = monthCardAnim.transform.FindChild("GetButton").GetComponent<UIButton>();
        monthCardGetButtonValue = monthCardAnim.transform.FindChild("GetButton/Value").GetComponent<UILabel>();
        monthCardCloseButton = monthCardAnim.transform.FindChild("CloseButton").gameObject;


        buyGetCapSprite = monthCardAnim.transform.FindChild("RewardBg/TopReward/RewardPet/HintBg").GetComponent<UISprite>();
        havaGetCapSprite = monthCardAnim.transform.FindChild("RewardBg/TopReward/RewardPet/HaveGet").GetComponent<UISprite>();
        monthCardDayLabel = monthCardAnim.transform.FindChild("MonthCardDay").GetComponent<UILabel>();
        monthCardDayValue = monthCardAnim.transform.FindChild("MonthCardDay/Value").gameObject;
        monthCardDayValueLabel = monthCardAnim.transform.FindChild("MonthCardDay/Value").GetComponent<UILabel>();
        allMonthCardReward = monthCardAnim.transform.FindChild("RewardBg/TopReward/RewardProps");
        getSuccess = monthCardAnim.transform.FindChild("GetSuccess").gameObject;
        getSuccessShadowSprite = getSuccess.transform.FindChild("GetSuccessShadow").GetComponent<UISprite>();
        getSuccessRewardTips = getSuccess.transform.FindChild("RewardTips").GetComponent<UILabel>();
        getSuccessReward = getSuccess.transform.FindChild("Reward").GetComponent<UILabel>();
        getSuccessConfirmButton = getSuccess.transform.FindChild("ConfirmButton").gameObject;

        monthCardChar_002 = monthCardAnim.transform.FindChild("RewardBg/TopReward/RewardPet/Char_002").gameObject;
        rewardPetHave = monthCardAnim.transform.FindChild("RewardBg/TopReward/RewardPet/Have").gameObject;
        topSignValue = monthCardAnim.transform.FindChild("TopSign/Value").gameObject;
        monthCardDay = monthCardAnim.transform.FindChild("MonthCardDay").gameObject;
        #endregion

        helpAnim = helpPanel.transform.FindChild("Anim").gameObject;
        helpCloseBtn = helpAnim.transform.FindChild("CloseButton").gameObject;

        helpPanelTitleLabel = helpAnim.transform.FindChild("Title/Label").GetComponent<UILabel>();
        helpPanelDescLabel = helpAnim.transform.FindChild("More/Description").GetComponent<UILabel>();

        aboutAnim = aboutPanel.transform.FindChild("Anim").gameObject;
        aboutCloseBtn = aboutAnim.transform.FindChild("CloseButton").gameObject;
        lb_AboutInfo = aboutAnim.transform.FindChild("Label").GetComponent<UILabel>();
        lb_AboutTitle = aboutAnim.transform.FindChild("Title/Label").GetComponent<UILabel>();
        exitGameSureButton = exitPanel.transform.Find("Confirm").gameObject;
        exitGameCancelButton = exitPanel.transform.Find("Cancel").gameObject;
    }
}
