/*
 * Finds the GoodGiftThree screen's buy and close buttons, its price label and its title label
 * under the registered scene root, and keeps the root for the reward popup.
 */
using UnityEngine;

public class GoodGiftThreeUI
{
    public GameObject getBtn;
    public GameObject cancelBtn;
    public UILabel getBtnLabel;
    public Transform uiRoot;
    public UILabel lb_Title;

    public GoodGiftThreeUI()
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
            return typeof(GoodGiftThreeUI).Name;
        }
    }
}
