/*
 * Caches the single-gift popup's buy button, the button's label, the close button and the title
 * label. It finds them by fixed paths under the scene root named by UIName, which is the class
 * name.
 */
using UnityEngine;

public class GoodGiftOneUI 
{

    public Transform uiRoot;
    /// <summary>
    /// 名字
    /// </summary>
    public UILabel lb_Title;
    /// <summary>
    /// 购买按钮
    /// </summary>
    public GameObject getBtn;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public GameObject cancelBtn;
    /// <summary>
    /// 购买按钮文字
    /// </summary>
    public UILabel getBtnLabel;

    public GoodGiftOneUI()
    {
        uiRoot = UISystem.Instance.FindSceneRoot(UIName);
        getBtn = uiRoot.Find("BuyBtn").gameObject;
        cancelBtn = uiRoot.Find("CloseButton").gameObject;
        getBtnLabel = uiRoot.Find("BuyBtn/Label").GetComponent<UILabel>();
        lb_Title = uiRoot.Find("Title/Label").GetComponent<UILabel>();
    }

    public static string UIName
    {
        get
        {
            return typeof(GoodGiftOneUI).Name;
        }
    }
}
