/*
 * Binds the character-upgrade screen to its scene objects. The constructor finds the screen's root
 * transform through UISystem and resolves each child GameObject and UILabel by a fixed hierarchy
 * path into public fields, which other code can then read or toggle. It also fills four lists with
 * the five "life" slots of the current and next level panels. All lookups run once, so the scene
 * root must already exist when the object is constructed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterUpgradeUI
{
    public GameObject panel;
    public GameObject bottom;
    public GameObject upgradeBtn;
    public GameObject upgradeToMaxBtn;
    public GameObject greyBtn;
    public GameObject tip;
    public GameObject charFragment;
    public GameObject allPowerful;
    public GameObject next;
    public GameObject TipIcon;
    public GameObject playerguide;
    public GameObject playerguideBg;

    public UILabel curLevelLabel;
    public UILabel nextLevelLabel;
    public UILabel curItemLabel;
    public UILabel nextItemLabel;
    public UILabel curGoldLabel;
    public UILabel nextGoldLabel;
    public UILabel upgradeBtnLabel;
    public UILabel upgradeBtnLabel2;
    public UILabel costLabel;
    public UILabel allPowerfulLabel;
    public UILabel leaveLevel;
    public UILabel maxlevelLabel;
    public UILabel godNormalBtnLabel;
    public UILabel godGreyBtnLabel;
    public UISprite progressSprite;
    public GameObject mainRoot;

    /// <summary>
    /// These lists start empty and are filled only by the constructor loop, so each ends up with
    /// exactly five entries.
    /// </summary>
    public List<GameObject> obj_CurLifeList = new List<GameObject>();
    public List<GameObject> obj_CurLifeActiveList = new List<GameObject>();
    public List<GameObject> obj_NextLifeList = new List<GameObject>();
    public List<GameObject> obj_NextLifeActiveList = new List<GameObject>();

    /// <summary>
    /// Evaluates to the string "CharacterUpgradeUI". It is the key passed to FindSceneRoot, so
    /// renaming the class changes which scene root is looked up.
    /// </summary>
    public static string UIName => nameof(CharacterUpgradeUI);

    public CharacterUpgradeUI()
    {
        // If a path below is missing, Transform.Find returns null and the following .gameObject or
        // GetComponent call throws, so the hierarchy names must match the scene exactly.
        var mainTransfrom = UISystem.Instance.FindSceneRoot(UIName);
        mainRoot = mainTransfrom.gameObject;
        playerguide = mainTransfrom.Find("PlayerGuide").gameObject;
        playerguideBg = mainTransfrom.Find("PlayerGuide/bg").gameObject;
        panel = mainTransfrom.Find("UpgradePanel/Panel").gameObject;
        bottom = mainTransfrom.Find("BottomBar/Bottom").gameObject;
        curLevelLabel = mainTransfrom.Find("UpgradePanel/Panel/Current/Level").GetComponent<UILabel>();
        nextLevelLabel = mainTransfrom.Find("UpgradePanel/Panel/Next/Level").GetComponent<UILabel>();
        curItemLabel = mainTransfrom.Find("UpgradePanel/Panel/Current/PropAdd/Label").GetComponent<UILabel>();
        nextItemLabel = mainTransfrom.Find("UpgradePanel/Panel/Next/PropAdd/Label").GetComponent<UILabel>();
        curGoldLabel = mainTransfrom.Find("UpgradePanel/Panel/Current/GoldAdd/Label").GetComponent<UILabel>();
        nextGoldLabel = mainTransfrom.Find("UpgradePanel/Panel/Next/GoldAdd/Label").GetComponent<UILabel>();
        upgradeBtn = mainTransfrom.Find("BottomBar/Bottom/UpgradeButton").gameObject;
        upgradeToMaxBtn = mainTransfrom.Find("BottomBar/Bottom/GodButton").gameObject;
        godNormalBtnLabel = mainTransfrom.Find("BottomBar/Bottom/GodButton/Label").GetComponent<UILabel>();
        greyBtn = mainTransfrom.Find("BottomBar/Bottom/GreyButton").gameObject;
        godGreyBtnLabel = mainTransfrom.Find("BottomBar/Bottom/GreyButton/Label").GetComponent<UILabel>();
        upgradeBtnLabel = mainTransfrom.Find("BottomBar/Bottom/UpgradeButton/Label").GetComponent<UILabel>();
        upgradeBtnLabel2 = mainTransfrom.Find("BottomBar/Bottom/UpgradeButton/Label2").GetComponent<UILabel>();
        // This cost label sits inside charFragment, so hiding charFragment also hides the cost
        // text.
        costLabel = mainTransfrom.Find("BottomBar/Bottom/UpgradeButton/charFragment/Label").GetComponent<UILabel>();
        maxlevelLabel = mainTransfrom.Find("BottomBar/Bottom/UpgradeButton/Label3").GetComponent<UILabel>();
        charFragment = mainTransfrom.Find("BottomBar/Bottom/UpgradeButton/charFragment").gameObject;
        tip = mainTransfrom.Find("Tips/Tip").gameObject;
        // mainTransfrom.transform is the same transform, so these two lookups resolve from the
        // root just like the others.
        allPowerful = mainTransfrom.transform.FindChild("UpgradeBar/AllPowerful").gameObject;
        allPowerfulLabel = mainTransfrom.transform.Find("UpgradeBar/allPowerfulFragment/Label").GetComponent<UILabel>();
        next = mainTransfrom.Find("UpgradePanel/Panel/Next").gameObject;
        TipIcon = mainTransfrom.Find("BottomBar/Bottom/UpgradeButton/TipIcon").gameObject;
        leaveLevel = mainTransfrom.Find("BottomBar/Bottom/UpgradeButton/TipIcon/Label").GetComponent<UILabel>();

        // Slot names are one-based. For example, i = 0 loads "bg1" and "bg1/icon", and i = 4 loads
        // "bg5".
        for (int i = 0; i < 5; i++)
        {
            // The four lists stay index-aligned. Entry i of a background list and entry i of its
            // matching icon list belong to the same slot, so code using them should share one
            // index.
            obj_CurLifeList.Add(mainTransfrom.Find("UpgradePanel/Panel/Current/LifeGroup/bg" + (i + 1)).gameObject);
            obj_NextLifeList.Add(mainTransfrom.Find("UpgradePanel/Panel/Next/LifeGroup/bg" + (i + 1)).gameObject);
            obj_CurLifeActiveList.Add(mainTransfrom.Find("UpgradePanel/Panel/Current/LifeGroup/bg" + (i + 1) + "/icon").gameObject);
            obj_NextLifeActiveList.Add(mainTransfrom.Find("UpgradePanel/Panel/Next/LifeGroup/bg" + (i + 1) + "/icon").gameObject);
        }
    }
}
