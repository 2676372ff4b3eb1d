/*
 * Holds references to the widgets of the prop upgrade dialog, resolved once in the constructor
 * from fixed paths under the "Animation" node of the scene root UISystem returns for UIName. The
 * fields are plain public references, so whoever builds this object reads and drives them. The
 * screen must be loaded first and each path must exist, because a missing node makes the
 * constructor throw.
 */
using UnityEngine;

/// <summary>
/// 道具升级界面UI数据结构
/// </summary>
public class PropUpgradeUI
{
    /// <summary>
    /// The class name "PropUpgradeUI" is the key for this dialog; PropShopUIMgr opens the dialog
    /// with it.
    /// </summary>
    public static string UIName
    {
        get { return typeof(PropUpgradeUI).Name; }
    }

    public GameObject obj_Animation;
    public GameObject obj_UpgradeAnim;
    public GameObject obj_RemainLevel;
    public GameObject obj_MaxLevel;
    public GameObject bt_Upgrade;
    public GameObject bt_Close;
    /// <summary>
    /// sp_Quality is the sprite on the Icon node itself and sp_Icon the sprite on its child
    /// "Sprite", so the two are layered.
    /// </summary>
    public UISprite sp_Quality;
    public UISprite sp_Icon;
    public UILabel lb_Name;
    public UILabel lb_Level;
    public UILabel lb_Title;
    public UILabel lb_CurrentDesc;
    public UILabel lb_Fragment;
    public UILabel lb_Upgrade;
    public UILabel lb_RemainLevel;
    public UILabel lb_MaxLevel;
    public UILabel lb_NextEffectDesc;
    public UILabel lb_NextEffectTitle;
    public UIButton ub_Upgrade;
    /// <summary>
    /// The upgrade button is reached three ways, as a GameObject, its UIButton and its BoxCollider,
    /// so its look and its clickability can be set separately.
    /// </summary>
    public BoxCollider bc_Upgrade;
    public UISpriteAnimation sa_UpgradeAnim;
    /// <summary>
    /// One LevelUp node under UpgradeAnim carries both a fade tween and a move tween.
    /// </summary>
    public TweenAlpha ta_LevelUp;
    public TweenPosition tp_LevelUp;
    /// <summary>
    /// Slider inside the Fragment group, beside the lb_Fragment label.
    /// </summary>
    public UISlider sd_ProgressBar;

    public PropUpgradeUI()
    {
        Transform sceneRoot = UISystem.Instance.FindSceneRoot(UIName);
        obj_Animation = sceneRoot.FindChild("Animation").gameObject;
        obj_MaxLevel = sceneRoot.FindChild("Animation/MaxLevel").gameObject;
        obj_UpgradeAnim = sceneRoot.FindChild("Animation/UpgradeAnim").gameObject;
        obj_RemainLevel = sceneRoot.FindChild("Animation/RemainLevel").gameObject;
        bt_Close = sceneRoot.FindChild("Animation/CloseButton").gameObject;
        bt_Upgrade = sceneRoot.FindChild("Animation/UpgradeButton").gameObject;
        sp_Quality = sceneRoot.FindChild("Animation/Icon").GetComponent<UISprite>();
        sp_Icon = sceneRoot.FindChild("Animation/Icon/Sprite").GetComponent<UISprite>();
        lb_Name = sceneRoot.FindChild("Animation/Name").GetComponent<UILabel>();
        lb_Level = sceneRoot.FindChild("Animation/Level").GetComponent<UILabel>();
        lb_Title = sceneRoot.FindChild("Animation/Title/Label").GetComponent<UILabel>();
        lb_CurrentDesc = sceneRoot.FindChild("Animation/CurrentDesc").GetComponent<UILabel>();
        lb_Fragment = sceneRoot.FindChild("Animation/Fragment/Label").GetComponent<UILabel>();
        lb_MaxLevel = sceneRoot.FindChild("Animation/MaxLevel/Label").GetComponent<UILabel>();
        lb_Upgrade = sceneRoot.FindChild("Animation/UpgradeButton/Label").GetComponent<UILabel>();
        lb_RemainLevel = sceneRoot.FindChild("Animation/RemainLevel/Label").GetComponent<UILabel>();
        lb_NextEffectDesc = sceneRoot.FindChild("Animation/NextEffect/Desc").GetComponent<UILabel>();
        lb_NextEffectTitle = sceneRoot.FindChild("Animation/NextEffect/Title").GetComponent<UILabel>();
        ta_LevelUp = sceneRoot.FindChild("Animation/UpgradeAnim/LevelUp").GetComponent<TweenAlpha>();
        tp_LevelUp = sceneRoot.FindChild("Animation/UpgradeAnim/LevelUp").GetComponent<TweenPosition>();
        ub_Upgrade = sceneRoot.FindChild("Animation/UpgradeButton").GetComponent<UIButton>();
        bc_Upgrade = sceneRoot.FindChild("Animation/UpgradeButton").GetComponent<BoxCollider>();
        sd_ProgressBar = sceneRoot.FindChild("Animation/Fragment/ProgressBar").GetComponent<UISlider>();
        sa_UpgradeAnim = sceneRoot.FindChild("Animation/UpgradeAnim/Animation").GetComponent<UISpriteAnimation>();
    }
}
