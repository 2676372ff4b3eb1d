/*
 * Looks up the pet screen's widgets once, in the constructor, by fixed paths under the scene root
 * named after the class, and exposes them as public fields for a manager to drive. "Middle" holds
 * the info panels, the call button with its effects, and the left/right select arrows.
 * "BottomBar/Bottom" holds the two bottom buttons and a row of pet icons, and "BottomBar/getBtn"
 * is a separate get button with its own price labels. Each lookup dereferences its result
 * directly, so a missing or renamed node throws during construction.
 */
using UnityEngine;

public class PetUI
{

    public GameObject panel;
    public GameObject bottom;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject leftSelectButton;
    public GameObject rightSelectButton;
    public GameObject callButton;
    public UILabel curPetNameLabel;
    public UILabel curMoneyAdditionLabel;
    public UILabel curScoreAdditionLabel;
    public UILabel curPetSkillLabel;
    
    public UILabel leftBtnLabel;
    public UILabel leftBtnLabel2;
    public UILabel leftBtnLabel3;

    public GameObject leftBtnIcon;
    public UILabel leftBtnIconLabel;
    public UILabel rightBtnLabel;
    public GameObject tip1;
    public GameObject tip2;

    public GameObject tipIcon1;
    public UILabel leaveLevel;

    public GameObject yellowPetIcon;
    public GameObject redPetIcon;
    public GameObject bluePetIcon;
    public GameObject mifengmPetIcon;
    public GameObject mifengwPetIcon;
    public GameObject qianshuiPetIcon;
    public GameObject petGiftIcon;


    /// <summary>
    /// Each TweenPosition comes from its icon's own GameObject. GetComponent gives null if an icon
    /// has none, and that only fails later, when the field is used.
    /// </summary>
    public TweenPosition yellowPetIconPosition;
    public TweenPosition redPetIconPosition;
    public TweenPosition bluePetIconPosition;
    public TweenPosition mifengmPetIconPosition;
    public TweenPosition mifengwPetIconPosition;
    public TweenPosition qianshuiPetIconPosition;
    public TweenPosition petGiftIconPosition;

    public GameObject leftBtnLabelObj;
    public GameObject leftBtnDiamond;
    public GameObject leftBtnDiamondNum;
    public UILabel leftBtnDiamondLabel;

    public GameObject infoPanel;
    public GameObject infoPanel2;

    public GameObject getBtn;
    public GameObject getBtnIos;
    public GameObject getBtnLabelObj;
    public UILabel getBtnLabelValue;

	public UILabel getBtnIosLabel;

    public GameObject leftButtonXin_01;
    public GameObject leftButtonXin_02;


    public Transform uiRoot;

    public GameObject effectSprite;
    public GameObject effect;

    public UILabel lb_GetBtnPrice;

    public PetUI()
    {
        uiRoot = UISystem.Instance.FindSceneRoot(UIName);

		// panel is the Anchor node that parents callButton, infoPanel and infoPanel2. Deactivating
		// it hides all of them as well.
		panel = uiRoot.Find("Middle/Panel/Anchor").gameObject;

		// bottom is the parent of leftButton, rightButton and the pet icon row, so toggling it
		// affects all of them.
		bottom = uiRoot.Find("BottomBar/Bottom").gameObject;
        leftButton = uiRoot.Find("BottomBar/Bottom/LeftBtn").gameObject;
        rightButton = uiRoot.Find("BottomBar/Bottom/RightBtn").gameObject;
		leftSelectButton = uiRoot.Find("Middle/LeftBtn").gameObject;
		rightSelectButton = uiRoot.Find("Middle/RightBtn").gameObject;
        callButton = uiRoot.Find("Middle/Panel/Anchor/CallBtn").gameObject;

        // Both effect objects are children of CallBtn, so they move and hide with the call button.
        effectSprite = uiRoot.Find("Middle/Panel/Anchor/CallBtn/effectSprite").gameObject;
        effect = uiRoot.Find("Middle/Panel/Anchor/CallBtn/Eff_petui_01").gameObject;

        curPetNameLabel = uiRoot.Find("Middle/Panel/Anchor/InfoPanel/PetNameLabel").GetComponent<UILabel>();


		// LeftBtn carries three separate text labels besides its icon, diamond, tip and Xin
		// children. leftBtnLabel and leftBtnLabelObj point to the same Label node, one as a
		// component and one as a GameObject.
		leftBtnLabel = uiRoot.Find("BottomBar/Bottom/LeftBtn/Label").GetComponent<UILabel>();
        leftBtnLabel2 = uiRoot.Find("BottomBar/Bottom/LeftBtn/Label2").GetComponent<UILabel>();
        leftBtnLabel3 = uiRoot.Find("BottomBar/Bottom/LeftBtn/Label3").GetComponent<UILabel>();
        rightBtnLabel = uiRoot.Find("BottomBar/Bottom/RightBtn/Label").GetComponent<UILabel>();

		leftBtnIcon = uiRoot.Find("BottomBar/Bottom/LeftBtn/Sprite").gameObject;
        leftBtnIconLabel = uiRoot.Find("BottomBar/Bottom/LeftBtn/Sprite/Label").GetComponent<UILabel>();

		leftBtnLabelObj = uiRoot.Find("BottomBar/Bottom/LeftBtn/Label").gameObject;
		leftBtnDiamond = uiRoot.FindChild("BottomBar/Bottom/LeftBtn/Diamond").gameObject;
		leftBtnDiamondNum = uiRoot.FindChild("BottomBar/Bottom/LeftBtn/DiamondNum").gameObject;
		// leftBtnDiamondNum and leftBtnDiamondLabel are the same node, so hiding the object hides
		// the label text.
		leftBtnDiamondLabel = uiRoot.FindChild("BottomBar/Bottom/LeftBtn/DiamondNum").GetComponent<UILabel>();


		curMoneyAdditionLabel = uiRoot.Find("Middle/Panel/Anchor/InfoPanel/PetAdditionGoldCountLabel").GetComponent<UILabel>();
		curScoreAdditionLabel = uiRoot.Find("Middle/Panel/Anchor/InfoPanel/PetAdditionScoreCountLabel").GetComponent<UILabel>();
		curPetSkillLabel = uiRoot.Find("Middle/Panel/Anchor/InfoPanel/CharacterSkillDesLabel").GetComponent<UILabel>();

		// The tips sit directly under the root, outside the bottom bar, so hiding bottom doesn't
		// hide them.
		tip1 = uiRoot.FindChild("Tips/tip1").gameObject;
		tip2 = uiRoot.FindChild("Tips/tip2").gameObject;
		tipIcon1 = uiRoot.Find("BottomBar/Bottom/LeftBtn/TipIcon").gameObject;
		// leaveLevel lives inside TipIcon, so deactivating tipIcon1 hides that label too.
		leaveLevel = uiRoot.Find("BottomBar/Bottom/LeftBtn/TipIcon/Label").GetComponent<UILabel>();

		yellowPetIcon = uiRoot.Find("BottomBar/Bottom/Icon/yellow").gameObject;
		redPetIcon = uiRoot.Find("BottomBar/Bottom/Icon/red").gameObject;
		bluePetIcon = uiRoot.Find("BottomBar/Bottom/Icon/blue").gameObject;
		mifengmPetIcon = uiRoot.Find("BottomBar/Bottom/Icon/mifengm").gameObject;
		mifengwPetIcon = uiRoot.Find("BottomBar/Bottom/Icon/mifengw").gameObject;
		qianshuiPetIcon = uiRoot.Find("BottomBar/Bottom/Icon/qianshui").gameObject;
        petGiftIcon = uiRoot.Find("BottomBar/Bottom/Icon/gift").gameObject;


		yellowPetIconPosition = yellowPetIcon.GetComponent<TweenPosition>();
		redPetIconPosition = redPetIcon.GetComponent<TweenPosition>();
		bluePetIconPosition = bluePetIcon.GetComponent<TweenPosition>();
		mifengmPetIconPosition = mifengmPetIcon.GetComponent<TweenPosition>();
		mifengwPetIconPosition = mifengwPetIcon.GetComponent<TweenPosition>();
		qianshuiPetIconPosition = qianshuiPetIcon.GetComponent<TweenPosition>();
        petGiftIconPosition = petGiftIcon.GetComponent<TweenPosition>();

		infoPanel = uiRoot.Find("Middle/Panel/Anchor/InfoPanel").gameObject;

		infoPanel2 = uiRoot.Find("Middle/Panel/Anchor/InfoPanel2").gameObject;

		// getBtn is a sibling of Bottom, not its child, so it stays visible when bottom is hidden.
		getBtn = uiRoot.Find("BottomBar/getBtn").gameObject;
        getBtnLabelObj = getBtn.transform.Find("Label").gameObject;
        // getBtnLabelObj and getBtnLabelValue are the same Label node.
        getBtnLabelValue = getBtn.transform.Find("Label").GetComponent<UILabel>();
		getBtnIos = getBtn.transform.FindChild("IOS").gameObject;
		// The IOS child's DiamondNum label is a different node from the Price label read into
		// lb_GetBtnPrice, though both sit under getBtn.
		getBtnIosLabel = getBtnIos.transform.FindChild("DiamondNum").GetComponent<UILabel>();

		leftButtonXin_01 = uiRoot.Find("BottomBar/Bottom/LeftBtn/Xin_01").gameObject;
		leftButtonXin_02 = uiRoot.Find("BottomBar/Bottom/LeftBtn/Xin_02").gameObject;

		lb_GetBtnPrice = uiRoot.Find("BottomBar/getBtn/Price").GetComponent<UILabel>();
    }

    /// <summary>
    /// The class name serves both as the registration key and as the scene root the constructor
    /// searches.
    /// </summary>
    public static string UIName { get { return typeof(PetUI).Name; } }
}
