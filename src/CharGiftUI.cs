/*
 * Caches the character gift pop-up's widgets under the scene root that UISystem registers for
 * UIName. Everything except the root is found below the "Anim" child, which the manager animates,
 * so these paths must match the prefab.
 */
using UnityEngine;

public class CharGiftUI
{
    public GameObject closeBtn;
    public GameObject buyBtn;
    public GameObject shadow;
    public GameObject label;
    public UILabel titleLabel;
    public UILabel buyBtnLabel;
    public Transform uiRoot;
    public GameObject giftAnim;

    public GameObject buyBtnLabel2Obj;
    public GameObject tipsObj;

    public GameObject buyBtnDiamond;
    public GameObject buyBtnDiamondNum;
    public UILabel buyBtnDiamondNumLabel;

    public CharGiftUI()
    {
        uiRoot = UISystem.Instance.FindSceneRoot(UIName);

        giftAnim = uiRoot.Find ("Anim").gameObject;
        closeBtn = giftAnim.transform.Find ("CloseButton").gameObject;
        buyBtn = giftAnim.transform.Find ("BuyBtn").gameObject;
        shadow = giftAnim.transform.Find ("Shadow2").gameObject;
        label = giftAnim.transform.Find ("BuyBtn/Label").gameObject;
        titleLabel = giftAnim.transform.Find ("Title/Label").GetComponent<UILabel>();
        // buyBtnLabel and buyBtnLabel2Obj both point at "BuyBtn/Label2". Likewise,
        // buyBtnDiamondNum and buyBtnDiamondNumLabel both point at "BuyBtn/DiamondNum".
        buyBtnLabel = giftAnim.transform.Find ("BuyBtn/Label2").GetComponent<UILabel>();

        buyBtnLabel2Obj = giftAnim.transform.Find ("BuyBtn/Label2").gameObject;
        tipsObj = giftAnim.transform.Find ("Tips").gameObject;
        buyBtnDiamond = giftAnim.transform.Find ("BuyBtn/Diamond").gameObject;
        buyBtnDiamondNum = giftAnim.transform.Find ("BuyBtn/DiamondNum").gameObject;
        buyBtnDiamondNumLabel = giftAnim.transform.Find ("BuyBtn/DiamondNum").GetComponent<UILabel>();
    }

    /// <summary>
    /// Returns "CharGiftUI", the same string the manager passes literally to DelUI.
    /// </summary>
    public static string UIName
    {
        get{ return typeof(CharGiftUI).Name; }
    }

}
