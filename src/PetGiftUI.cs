/*
 * Holds references to the pet gift window's widgets, found by path under the scene root named
 * after the class, for PetGiftUIMgr to read and write. Every path below the root goes through the
 * "Anim" child, which the manager tweens in as a whole.
 */
using UnityEngine;

public class PetGiftUI
{


	public GameObject closeBtn = null;
	public GameObject buyBtn = null;
	public GameObject shadow;
	public UILabel titleLabel = null;
	public UILabel buyBtnLabel = null;
	public Transform uiRoot;
	public GameObject petGiftAnim;

	public GameObject buyBtnLabel2Obj;
	public UILabel buyBtnLabel2Value;
	public GameObject buyBtnDiamond;
	public GameObject buyBtnDiamondNum;
	public UILabel buyBtnDiamondNumLabel;

    public PetGiftUI()
	{
		uiRoot = UISystem.Instance.FindSceneRoot(UIName);

		petGiftAnim = uiRoot.transform.Find("Anim").gameObject;

		closeBtn = petGiftAnim.transform.Find("CloseButton").gameObject;
		buyBtn = petGiftAnim.transform.Find("BuyBtn").gameObject;
		shadow = petGiftAnim.transform.Find("Shadow2").gameObject;

		titleLabel = petGiftAnim.transform.Find("Title/Label").GetComponent<UILabel>();
		// buyBtnLabel, buyBtnLabel2Obj and buyBtnLabel2Value all point to the same BuyBtn/Label2
		// node, so writing text through either label field changes the same text.
		buyBtnLabel = petGiftAnim.transform.Find("BuyBtn/Label2").GetComponent<UILabel>();

		buyBtnLabel2Obj = petGiftAnim.transform.Find("BuyBtn/Label2").gameObject;
		buyBtnLabel2Value = petGiftAnim.transform.Find("BuyBtn/Label2").GetComponent<UILabel>();
		buyBtnDiamond = petGiftAnim.transform.Find("BuyBtn/Diamond").gameObject;
		buyBtnDiamondNum = petGiftAnim.transform.Find("BuyBtn/DiamondNum").gameObject;
		buyBtnDiamondNumLabel = petGiftAnim.transform.Find("BuyBtn/DiamondNum").GetComponent<UILabel>();

	}

    public static string UIName { get { return typeof(PetGiftUI).Name; } }
}
