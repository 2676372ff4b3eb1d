/*
 * Caches the widgets of the ad box scene root, which is found by the class name. There are two
 * subtrees. "Animation" holds the offer: title, description, texture, and confirm and cancel
 * buttons. "SuccessPanel" holds the result: reward icon, count, name and its own confirm button.
 * The class has no behaviour of its own. Callers fill in texts and show or hide the two subtrees
 * through these public fields.
 */
using UnityEngine;

public class AdBoxUI
{

    #region Property

    public static string UIName { get { return typeof(AdBoxUI).Name; } }

    #endregion Property

    #region Public Member

    public GameObject obj_Animation;
    public GameObject obj_Success;
    public GameObject bt_Confirm;
    public GameObject bt_Cancel;
    public GameObject bt_SuccessConfirm;
	public UIPanel pl_Main;
    public UITexture tex_Info;
    public UISprite sp_RewardIcon;
    public UILabel lb_Title;
    public UILabel lb_Confirm;
    public UILabel lb_Cancel;
    public UILabel lb_SuccessConfirm;
    public UILabel lb_RewardNum;
    public UILabel lb_RewardName;
    public UILabel lb_Desc;

    #endregion Public Member

    #region Constructor && Destructor

    public AdBoxUI()
    {
        Transform uiRoot = UISystem.Instance.FindSceneRoot(UIName);
        // Every lookup uses a fixed child path. If a node in the prefab is renamed, the matching
        // FindChild returns null and the .gameObject or GetComponent after it throws inside this
        // constructor.
        obj_Animation = uiRoot.FindChild("Animation").gameObject;
        obj_Success = uiRoot.FindChild("SuccessPanel").gameObject;
        bt_Confirm = uiRoot.FindChild("Animation/ButtonConfirm").gameObject;
        bt_Cancel = uiRoot.FindChild("Animation/ButtonCancel").gameObject;
        bt_SuccessConfirm = uiRoot.FindChild("SuccessPanel/ButtonConfirm").gameObject;
		// The UIPanel is read from the root object itself, not from one of its children.
		pl_Main = uiRoot.GetComponent<UIPanel>();
        tex_Info = uiRoot.FindChild("Animation/TextureInfo").GetComponent<UITexture>();
        sp_RewardIcon = uiRoot.FindChild("SuccessPanel/Reward/Icon").GetComponent<UISprite>();
        lb_Desc = uiRoot.FindChild("Animation/Desciption").GetComponent<UILabel>();
        lb_Title = uiRoot.FindChild("Animation/Title/Label").GetComponent<UILabel>();
        lb_Confirm = uiRoot.FindChild("Animation/ButtonConfirm/Label").GetComponent<UILabel>();
        lb_Cancel = uiRoot.FindChild("Animation/ButtonCancel/Label").GetComponent<UILabel>();
        lb_SuccessConfirm = uiRoot.FindChild("SuccessPanel/ButtonConfirm/Label").GetComponent<UILabel>();
        lb_RewardNum = uiRoot.FindChild("SuccessPanel/Reward/Num").GetComponent<UILabel>();
        lb_RewardName = uiRoot.FindChild("SuccessPanel/Reward/Name").GetComponent<UILabel>();
    }

    #endregion Constructor && Destructor
}
