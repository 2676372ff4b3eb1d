/*
 * Looks up the in-game HUD widgets once, in the constructor, and stores them in public fields that
 * other code reads and drives. All paths are fixed strings under the scene root that UISystem
 * returns for "GameUI". Most lookups go through the pause, revive and buy-props subtrees. If a
 * path is missing, reading gameObject from the null result throws during construction, while a
 * missing component leaves the field null. The class has no behaviour beyond these lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUI
{
    public UILabel distanceLabel;
    public UILabel currrencyLabel;
    public UILabel scoreLabel;

    /// <summary>
    /// One background label and two foreground labels, all under Stats/Life.
    /// </summary>
    public UILabel LifeLabelBg;
    public UILabel LifeLabelFg_01;
    public UILabel LifeLabelFg_02;

    /// <summary>
    /// fpsObj and fpsLabel resolve the same Stats/FPS node, as the object itself and its Value
    /// child; timeObj and useTimeLabel pair up the same way under Stats/Time.
    /// </summary>
    public GameObject fpsObj;
    public GameObject timeObj;

    public UILabel fpsLabel;
    public UILabel useTimeLabel;

    public UILabel giftBoxLabel;
    public GameObject scoreBg;
    public GameObject giftBox;
    public UISprite giftBoxSprite;

    /// <summary>
    /// The three number objects are found relative to countdownObj, not relative to the root.
    /// </summary>
    public GameObject countdownObj;
    public GameObject countdownNum_03;
    public GameObject countdownNum_02;
    public GameObject countdownNum_01;

    public GameObject pauseBtn;
    /// <summary>
    /// pauseUI is the "UI" child of pause. The continue and back buttons, the counters and the
    /// TwoConfirm dialog all sit under it, so deactivating pauseUI hides all of them.
    /// </summary>
    public GameObject pause;
    public GameObject pauseUI;
    public GameObject continueBtn;
    public GameObject backBtn;
    public UILabel pauseCurrentCoinNum;
    public UILabel pauseCurrentGiftBoxNum;   

    //二次确认界面
    public UISprite twoConfirmBackground;
    /// <summary>
    /// The sure and cancel buttons are found under the "Two" child, while the background sprite
    /// sits directly under twoConfirm.
    /// </summary>
    public GameObject twoConfirm;
    public GameObject twoConfirmUI;
    public GameObject twoConfirmSureBtn;
    public GameObject twoConfirmCancelBtn;

    /// <summary>
    /// These are siblings under the same ObtainGiftBox node that holds pauseCurrentGiftBoxNum.
    /// </summary>
    public GameObject pauseRedPacket;
    public GameObject pauseGiftBox;

    //复活界面
    public GameObject revive;
    /// <summary>
    /// Found as "Cost" and "Cost2" directly under Revive.
    /// </summary>
    public UILabel costLabel;
    public UILabel costLabel2;

    public GameObject confirmBtn;
    public GameObject cancelBtn;
    public UILabel reviveCurrentCoinNum;
    public UILabel reviveCurrentGiftBoxNum;
    public UILabel bestLabel;
    public GameObject costSign;
    public UILabel nowDistance;
    public UILabel nowGrades;
    /// <summary>
    /// This is looked up after confirmBtn, because the lookup starts from that button's transform.
    /// </summary>
    public UILabel confirmBtnLabel;
    public GameObject confirmXin_01;
    public GameObject confirmXin_02;
    public GameObject reviveRedPacket;
    public GameObject reviveGiftBox;
    public GameObject props;
    /// <summary>
    /// Read from the Props object, so it is null if that object has no Props component.
    /// </summary>
    public Props propScript;

    //游戏购买道具界面
    public GameObject buyProps;
    public UILabel buyMagnetNum;
    public UILabel buyInvincibleNum;
    public UILabel buyHelmetNum;
    /// <summary>
    /// The field name is spelled as it stands, but it points to BuyMagnet/BuyBtn.
    /// </summary>
    public GameObject buyMangetBtn;
    public GameObject buyInvincibleBtn;
    public GameObject buyHelmetBtn;
    public GameObject buyPropsContinueBtn;

    /// <summary>
    /// Guide/Up, Down, Left, Right and Finger under the root.
    /// </summary>
    public GameObject up;
    public GameObject down;
    public GameObject left;
    public GameObject right;
    public GameObject finger;
    public GameObject root;
    //npc比分
    public GameObject npcScore;
    /// <summary>
    /// NpcScoreParent and npcScore resolve the same Stats/NpcScore node, one as a Transform and one
    /// as a GameObject.
    /// </summary>
    public Transform NpcScoreParent;
    //宠物技能
    public Transform petSkillParent;


    //新手引导
    public GameObject playerguideOne;//道具购买新手引导界面
    public GameObject playerguideOneBg; //下一步按钮
    public GameObject playerguideTwo;//使用道具新手引导界面
    public GameObject playerguideTwoBg; //下一步按钮
    public GameObject playerguidefinger;//手指
    /// <summary>
    /// The constructor fills this with exactly two labels in a fixed order: the revive panel's coin
    /// name first, then the pause panel's.
    /// </summary>
    public List<UILabel> lb_GoldNameList = new List<UILabel>();
    public UIButton ub_PauseBtn;


    /// <summary>
    /// Computed on each access and always returns "GameUI".
    /// </summary>
    public static string UIName { get { return typeof(GameUI).Name; } }

    public GameUI()
    {
        // If FindSceneRoot returns null, reading gameObject on the next line throws before any
        // field is set.
        Transform rootTran = UISystem.Instance.FindSceneRoot(UIName);
        root = rootTran.gameObject;

        distanceLabel = rootTran.Find("Stats/DistanceBg/Distance").GetComponent<UILabel>();
        currrencyLabel = rootTran.Find("Stats/Currency/Value").GetComponent<UILabel>();
        scoreLabel = rootTran.Find("Stats/ScoreBg/Score").GetComponent<UILabel>();

        LifeLabelBg = rootTran.Find("Stats/Life/Bg").GetComponent<UILabel>();
        LifeLabelFg_01 = rootTran.Find("Stats/Life/Fg_01").GetComponent<UILabel>();
        LifeLabelFg_02 = rootTran.Find("Stats/Life/Fg_02").GetComponent<UILabel>();

        countdownObj = rootTran.Find("Countdown").gameObject;
        countdownNum_03 = countdownObj.transform.Find("Num_03").gameObject;
        countdownNum_02 = countdownObj.transform.Find("Num_02").gameObject;
        countdownNum_01 = countdownObj.transform.Find("Num_01").gameObject;

        fpsObj = rootTran.Find("Stats/FPS").gameObject;
        timeObj = rootTran.Find("Stats/Time").gameObject;

        fpsLabel = rootTran.Find("Stats/FPS/Value").GetComponent<UILabel>();
        useTimeLabel = rootTran.Find("Stats/Time/Value").GetComponent<UILabel>();
        giftBoxLabel = rootTran.Find("Stats/GiftBox/Value").GetComponent<UILabel>();

        // FindChild and Find both take slash-separated paths relative to the transform they are
        // called on.
        giftBox = rootTran.FindChild("Stats/GiftBox").gameObject;
        scoreBg = rootTran.Find("Stats/ScoreBg").gameObject;
        giftBoxSprite = rootTran.Find("Stats/GiftBox/gift").GetComponent<UISprite>();

        pauseBtn = rootTran.Find("Stats/PauseBtn").gameObject;
        pause = rootTran.Find("Pause").gameObject;
        pauseUI = pause.transform.Find("UI").gameObject;
        // These paths are relative to pauseUI, not to the root.
        continueBtn = pauseUI.transform.FindChild("ContinueBtn").gameObject;
        backBtn = pauseUI.transform.FindChild("BackBtn").gameObject;

        pauseCurrentCoinNum = pauseUI.transform.FindChild("ObtainBg/ObtainCoin/Value").GetComponent<UILabel>();
        pauseCurrentGiftBoxNum = pauseUI.transform.FindChild("ObtainBg/ObtainGiftBox/Value").GetComponent<UILabel>();

        twoConfirm = pauseUI.transform.FindChild("TwoConfirm").gameObject;
        twoConfirmUI = twoConfirm.transform.FindChild("Two").gameObject;
        twoConfirmBackground = twoConfirm.transform.FindChild("Background").GetComponent<UISprite>();
        twoConfirmSureBtn = twoConfirmUI.transform.FindChild("ConfirmBtn").gameObject;
        twoConfirmCancelBtn = twoConfirmUI.transform.FindChild("CancelBtn").gameObject;

        pauseRedPacket = pauseUI.transform.FindChild("ObtainBg/ObtainGiftBox/RedPacket").gameObject;
        pauseGiftBox = pauseUI.transform.FindChild("ObtainBg/ObtainGiftBox/GiftBox").gameObject;

        revive = rootTran.Find("Revive").gameObject;
        costLabel = revive.transform.FindChild("Cost").GetComponent<UILabel>();
        costLabel2 = revive.transform.FindChild("Cost2").GetComponent<UILabel>();
        nowDistance = revive.transform.FindChild("GradesBg/distance_la").GetComponent<UILabel>();
        nowGrades = revive.transform.FindChild("GradesBg/grades/Label").GetComponent<UILabel>();
        bestLabel = revive.transform.FindChild("GradesBg/moneky/best_la").GetComponent<UILabel>();

        confirmBtn = revive.transform.FindChild("ConfirmBtn").gameObject;
        cancelBtn = revive.transform.FindChild("CancelBtn").gameObject;
        reviveCurrentCoinNum = revive.transform.FindChild("ObtainBg/ObtainCoin/Value").GetComponent<UILabel>();
        reviveCurrentGiftBoxNum = revive.transform.FindChild("ObtainBg/ObtainGiftBox/Value").GetComponent<UILabel>();
        costSign = revive.transform.FindChild("CostSign").gameObject;


        props = rootTran.Find("Props").gameObject;
        propScript = props.GetComponent<Props>();

        confirmBtnLabel = confirmBtn.transform.FindChild("Value").GetComponent<UILabel>();
        reviveRedPacket = revive.transform.FindChild("ObtainBg/ObtainGiftBox/RedPacket").gameObject;
        reviveGiftBox = revive.transform.FindChild("ObtainBg/ObtainGiftBox/GiftBox").gameObject;

        confirmXin_01 = revive.transform.FindChild("ConfirmBtn/Xin_01").gameObject;
        confirmXin_02 = revive.transform.FindChild("ConfirmBtn/Xin_02").gameObject;

        up = rootTran.Find("Guide/Up").gameObject;
        down = rootTran.Find("Guide/Down").gameObject;
        left = rootTran.Find("Guide/Left").gameObject;
        right = rootTran.Find("Guide/Right").gameObject;
        finger = rootTran.Find("Guide/Finger").gameObject;

        NpcScoreParent = rootTran.Find("Stats/NpcScore");
        npcScore = rootTran.Find("Stats/NpcScore").gameObject;
        //宠物技能
        petSkillParent = rootTran.Find("Stats/PetSkill");

        buyProps = rootTran.Find("BuyProps").gameObject;
        buyMagnetNum = buyProps.transform.FindChild("BuyMagnet/Num").GetComponent<UILabel>();
        buyInvincibleNum = buyProps.transform.FindChild("BuyInvincible/Num").GetComponent<UILabel>();
        buyHelmetNum = buyProps.transform.FindChild("BuyHelmet/Num").GetComponent<UILabel>();
        buyMangetBtn = buyProps.transform.FindChild("BuyMagnet/BuyBtn").gameObject;
        buyInvincibleBtn = buyProps.transform.FindChild("BuyInvincible/BuyBtn").gameObject;
        buyHelmetBtn = buyProps.transform.FindChild("BuyHelmet/BuyBtn").gameObject;
        buyPropsContinueBtn = buyProps.transform.FindChild("ContinueBtn").gameObject;

        // The first guide node sits inside the BuyProps subtree, while the second is found
        // directly under the root.
        playerguideOne = rootTran.Find("BuyProps/PlayerGuide").gameObject;
        playerguideOneBg = rootTran.Find("BuyProps/PlayerGuide/bg").gameObject;
        playerguideTwo = rootTran.Find("PlayerGuide").gameObject;
        playerguideTwoBg = rootTran.Find("PlayerGuide/bg").gameObject;
        playerguidefinger = rootTran.Find("PlayerGuide/Dommy").gameObject;

        lb_GoldNameList.Add(rootTran.FindChild("Revive/ObtainBg/ObtainCoin/Name").GetComponent<UILabel>());//废墟里面复活的金币
        lb_GoldNameList.Add(rootTran.FindChild("Pause/UI/ObtainBg/ObtainCoin/Name").GetComponent<UILabel>());//暂停面板里面复活的金币
        // pauseBtn must already be set by this point, because the UIButton is read from it.
        ub_PauseBtn = pauseBtn.GetComponent<UIButton>();
       
    }
}
