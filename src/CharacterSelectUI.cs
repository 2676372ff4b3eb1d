/*
 * Binds the character-select screen to its scene hierarchy. The constructor asks UISystem for the
 * root registered under UIName, then walks fixed slash-separated child paths and caches the
 * GameObjects, UILabels and a SelectPointCreater in public fields. All lookups happen once, at
 * construction, so the root must already exist when an instance is created. Moving or renaming any
 * node means updating its path string here.
 */
using UnityEngine;

public class CharacterSelectUI
{
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject upgradeBtn;
    public GameObject upgradeBtnIcon;
    public GameObject tip;
    public GameObject character;
    public GameObject lifeOne;
    public GameObject lifeTwo;
    public GameObject lifeThree;
    public GameObject lifeFour;
    public GameObject lifeFive;
    public GameObject charFragment;
    public GameObject allPowerful;

    public GameObject charGiftBtn;
    public GameObject life;
    public GameObject infoPanel1;
    public GameObject infoPanel2;

    public GameObject getBtn;

    public Transform UpgradeInfo;

    public GameObject playerguide;
    public GameObject playerguideBg;




    public UILabel characterNameLabel;
    public UILabel characterLevelLabel;
    public UILabel characterAdditionOneCountLabel;
    public UILabel characterAdditionTwoCountLabel;
    public UILabel characterCanUpgradeLevelCountLabel;
    public UILabel characterSkillDesLabel;
    public UILabel upgradeBtnLabel;
    public UILabel upgradeBtnLabel2;
    public UILabel upgradeBtnLabel3;
    public UILabel upgradeBtnLabel5;
    /// <summary>
    /// upgradeDiamondNum and upgradeBtnLabel4 point at the same DiamondNum node under UpgradeBtn,
    /// one as the GameObject and one as its UILabel.
    /// </summary>
    public GameObject    upgradeDiamondNum;
    public GameObject    upgradeDiamond;
    public UILabel upgradeBtnLabel4;
    public UILabel fragmentLabel;
    public UILabel allPowerfulLabel;

    public UILabel charGiftBtnLabel;
    public UILabel getBtnLabel;
    public UILabel charGiftNameLabel;
    public UILabel charGiftDescLabel;
    /// <summary>
    /// getBtnLabelObj is the same node as getBtnLabel, and getBtnDiamondNum is the same node as
    /// getBtnDiamondNumLabel. Each pair holds the object for toggling and the label for text.
    /// </summary>
    public GameObject getBtnLabelObj;
    public GameObject getBtnDiamondNum;
    public GameObject getBtnDiamond;
    public UILabel getBtnDiamondNumLabel;
    public GameObject getBtnTimeLabel;

    public GameObject mainRoot;
    /// <summary>
    /// Taken from the Bottom/IconList node. It is null if that node carries no SelectPointCreater
    /// component.
    /// </summary>
    public SelectPointCreater hPointCreater; 

    public CharacterSelectUI()
    {
        // The root is looked up by the class name. If FindSceneRoot yields null, reading
        // root.gameObject throws a NullReferenceException before any field is set.
        Transform root = UISystem.Instance.FindSceneRoot(UIName);
        mainRoot = root.gameObject;

        // A path that matches no child makes Find return null, so the following .gameObject or
        // GetComponent call throws. Construction stops at the first missing node.
        playerguide = root.Find("PlayerGuide").gameObject;
        playerguideBg = root.Find("PlayerGuide/bg").gameObject;
        // Find and FindChild resolve relative paths the same way here. Caching bottomBar makes the
        // later paths relative to BottomBar rather than to the root.
        Transform bottomBar = root.FindChild("BottomBar");
        getBtn = bottomBar.Find("GetBtn").gameObject;
        getBtnLabel = bottomBar.Find("GetBtn/Label").GetComponent<UILabel>();
        getBtnTimeLabel = bottomBar.Find("GetBtn/LabelTime").gameObject;
        getBtnLabelObj = bottomBar.Find("GetBtn/Label").gameObject;
        getBtnDiamond = bottomBar.FindChild("GetBtn/Diamond").gameObject;
        getBtnDiamondNum = bottomBar.FindChild("GetBtn/DiamondNum").gameObject;
        getBtnDiamondNumLabel = bottomBar.FindChild("GetBtn/DiamondNum").GetComponent<UILabel>(); 

        upgradeBtn = bottomBar.FindChild("Bottom/UpgradeBtn").gameObject;
        upgradeBtnLabel = bottomBar.Find("Bottom/UpgradeBtn/Label").GetComponent<UILabel>();
        upgradeBtnLabel2 = bottomBar.Find("Bottom/UpgradeBtn/Label2").GetComponent<UILabel>();
        upgradeBtnLabel3 = bottomBar.Find("Bottom/UpgradeBtn/Label3").GetComponent<UILabel>();
        upgradeBtnLabel5 = bottomBar.Find("Bottom/UpgradeBtn/Label5").GetComponent<UILabel>();
        upgradeBtnIcon = bottomBar.Find("Bottom/UpgradeBtn/TopIcon").gameObject;
        characterCanUpgradeLevelCountLabel = bottomBar.Find("Bottom/UpgradeBtn/TopIcon/UpgradeCountLabel").GetComponent<UILabel>();
        upgradeDiamondNum = bottomBar.FindChild("Bottom/UpgradeBtn/DiamondNum").gameObject;
        upgradeDiamond = bottomBar.FindChild("Bottom/UpgradeBtn/Diamond").gameObject;
        upgradeBtnLabel4 =    bottomBar.FindChild("Bottom/UpgradeBtn/DiamondNum").GetComponent<UILabel>();

        //UpgradeInfo
        UpgradeInfo = bottomBar.FindChild("Bottom/UpgradeBtn/UpgradeInfo");
        // CharFragment sits directly under UpgradeBtn, while AllPowerfulFragment sits inside
        // UpgradeInfo. Deactivating the UpgradeInfo transform therefore hides the all-powerful
        // fragment but not the character fragment.
        charFragment = bottomBar.Find("Bottom/UpgradeBtn/CharFragment/icon").gameObject;
        allPowerful = bottomBar.Find("Bottom/UpgradeBtn/UpgradeInfo/AllPowerfulFragment/AllPowerful").gameObject;
        allPowerfulLabel = bottomBar.Find("Bottom/UpgradeBtn/UpgradeInfo/AllPowerfulFragment/Value").GetComponent<UILabel>();
        fragmentLabel = bottomBar.Find("Bottom/UpgradeBtn/CharFragment/Value").GetComponent<UILabel>();

        //hPointCreater

        hPointCreater = bottomBar.Find("Bottom/IconList").gameObject.GetComponent<SelectPointCreater>();

        // Everything from here to the life icons is resolved relative to the Middle node.
        Transform middleBar = root.FindChild("Middle");
        infoPanel1 = middleBar.Find("Info/InfoPanel").gameObject;
        infoPanel2 = middleBar.Find("Info/InfoPanel2").gameObject;
        leftBtn = middleBar.FindChild("LeftBtn").gameObject;
        rightBtn = middleBar.FindChild("RightBtn").gameObject;

        characterNameLabel = middleBar.Find("Info/InfoPanel/CharacterNameLabel").GetComponent<UILabel>();
        characterAdditionOneCountLabel = middleBar.Find("Info/InfoPanel/CharacterAdditionOneCountLabel").GetComponent<UILabel>();   
        characterAdditionTwoCountLabel = middleBar.Find("Info/InfoPanel/CharacterAdditionTwoCountLabel").GetComponent<UILabel>();
        characterSkillDesLabel = middleBar.Find("Info/InfoPanel/CharacterSkillDesLabel").GetComponent<UILabel>();
        characterLevelLabel = middleBar.Find("Info/InfoPanel/CharacterLevelLabel").GetComponent<UILabel>();

        // life is the parent of all five icons, so deactivating it hides every icon regardless of
        // their own active state.
        life = middleBar.Find("Info/InfoPanel/Life").gameObject;
        lifeOne = middleBar.Find("Info/InfoPanel/Life/LifeGroup/bg1/icon1").gameObject;
        lifeTwo = middleBar.Find("Info/InfoPanel/Life/LifeGroup/bg2/icon2").gameObject;
        lifeThree = middleBar.Find("Info/InfoPanel/Life/LifeGroup/bg3/icon3").gameObject;
        lifeFour = middleBar.Find("Info/InfoPanel/Life/LifeGroup/bg4/icon4").gameObject;
        lifeFive = middleBar.Find("Info/InfoPanel/Life/LifeGroup/bg5/icon5").gameObject;

        // InfoPanel2 reuses the child names CharacterNameLabel and CharacterSkillDesLabel. Only
        // the panel prefix in the path keeps these apart from the InfoPanel labels above.
        charGiftNameLabel = middleBar.Find("Info/InfoPanel2/CharacterNameLabel").GetComponent<UILabel>();
        charGiftDescLabel = middleBar.Find("Info/InfoPanel2/CharacterSkillDesLabel").GetComponent<UILabel>();

        // tip and character are resolved from the root rather than from a bar, while charGiftBtn
        // goes back to BottomBar/Bottom.
        tip = root.Find("Tips/Tip").gameObject;
        character = root.Find("Character/Model").gameObject;
        charGiftBtn = bottomBar.Find("Bottom/CharsGiftBtn").gameObject;
        charGiftBtnLabel = bottomBar.Find("Bottom/CharsGiftBtn/Label").GetComponent<UILabel>();        
        

    }



    /// <summary>
    /// Returns the type's name, "CharacterSelectUI", as the scene-root key. Renaming the class
    /// changes the key the constructor looks up.
    /// </summary>
    static public string UIName
    {
        get
        {
            return typeof(CharacterSelectUI).Name;
        }
    }


}
