/*
 * Holds references to the check-in screen's widgets, which the manager reads and writes directly.
 * Each widget is found once by its path under the scene root that UISystem registers for UIName.
 * The paths must match the prefab hierarchy: if a child is missing, FindChild yields null and the
 * following .gameObject or GetComponent access throws.
 */
using UnityEngine;

public class AttendanceUI
{
	public Transform tf_RewardParent;
	public GameObject obj_Animation;
	public GameObject obj_SuccessPanel;

	public GameObject bt_Close;
	public GameObject bt_SuccessConfirm;

	public UISprite sp_SuccessPrizeIcon;
	public UISprite sp_SucPrizeQuality;

	public UILabel lb_Title;
    public UILabel lb_Tip;
    public UILabel lb_FirstAddReward;
    public UILabel lb_SuccessTitle;
    public UILabel lb_SuccessPrizeNum;
    public UILabel lb_SuccessPrizeName;
    public UILabel lb_SuccessConfirm;

    public TweenAlpha ta_FirstAddReward;

	public AttendanceUI()
	{
        Transform root = UISystem.Instance.FindSceneRoot (UIName);
		tf_RewardParent = root.FindChild ("Animation/RewardParent");
        obj_Animation = root.FindChild ("Animation").gameObject;
		obj_SuccessPanel = root.FindChild ("SuccessPanel").gameObject;

		bt_Close=root.FindChild("Animation/CloseButton").gameObject;
		bt_SuccessConfirm=root.FindChild("SuccessPanel/ConfirmButton").gameObject;

		sp_SucPrizeQuality = root.FindChild ("SuccessPanel/PrizeInfo/Background").GetComponent<UISprite> ();
		sp_SuccessPrizeIcon = root.FindChild ("SuccessPanel/PrizeInfo/Icon").GetComponent<UISprite> ();

        lb_Title=root.FindChild("Animation/Title").GetComponent<UILabel>();
        lb_Tip=root.FindChild("Animation/Tip/Lable").GetComponent<UILabel>();
		lb_SuccessTitle=root.FindChild("SuccessPanel/Title/Label").GetComponent<UILabel>();
		// lb_FirstAddReward and ta_FirstAddReward come from the same child, so the notice label
		// and its fade tween act on one object.
		lb_FirstAddReward=root.FindChild("SuccessPanel/FirstAddReward").GetComponent<UILabel>();
		lb_SuccessPrizeNum=root.FindChild("SuccessPanel/PrizeInfo/Label").GetComponent<UILabel>();
		lb_SuccessPrizeName=root.FindChild("SuccessPanel/PrizeInfo/Name").GetComponent<UILabel>();
		lb_SuccessConfirm=root.FindChild("SuccessPanel/ConfirmButton/Label").GetComponent<UILabel>();

		ta_FirstAddReward=root.FindChild("SuccessPanel/FirstAddReward").GetComponent<TweenAlpha>();
	}

    /// <summary>
    /// Returns the class name. The manager registers under this key and FindSceneRoot looks it up.
    /// </summary>
    public static string UIName
    {
        get{ return  typeof(AttendanceUI).Name; }
    }
}
