/*
 * Holds references into the recharge shop's scene objects, resolved once in the constructor by
 * child paths under the root UISystem finds by this class's name; RechargeShopUIMgr fills
 * tf_RewardParent with item cards.
 */
using UnityEngine;

/// <summary>
/// 充值界面
/// </summary>
public class RechargeShopUI
{
	//Gameobject
	public UnityEngine.Transform tf_RewardParent;       //道具ParentGameojbect
	public UnityEngine.GameObject obj_Main;             //UI主体Object
	public UnityEngine.GameObject obj_Animation;		//动画Object

	//Label
	public UILabel lb_Title;
	public UILabel lb_Tip;



	public static string UIName
	{
		get{ return typeof(RechargeShopUI).Name; }
	}

	public RechargeShopUI()
	{
		Transform root = UISystem.Instance.FindSceneRoot(RechargeShopUI.UIName);
		tf_RewardParent = root.FindChild ("Animation/RewardParent");
		obj_Main = root.gameObject;
		obj_Animation = root.FindChild ("Animation").gameObject;
		lb_Title = root.FindChild ("Animation/Title").GetComponent<UILabel>();
		lb_Tip = root.FindChild ("Animation/TipLable").GetComponent<UILabel>();
	}
}
