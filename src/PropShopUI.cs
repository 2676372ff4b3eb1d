/*
 * Collects references to the prop shop screen's widgets so the controller can drive them without
 * searching the hierarchy again. The constructor finds the screen's root through UISystem under
 * the name from UIName. It then resolves every field from fixed child paths below "Animation", so
 * the screen must already be loaded when it runs and its hierarchy must match these paths.
 */
using UnityEngine;

/// <summary>
/// 道具商店界面UI数据结构
/// </summary>
public class PropShopUI
{
    /// <summary>
    /// Returns the class name, "PropShopUI", which is the key used both to find this screen's root
    /// and to register and show its controller; renaming the class changes the key.
    /// </summary>
    public static string UIName
    {
        get { return typeof(PropShopUI).Name; }
    }

    /// <summary>
    /// Parent under which the controller instantiates one row per active item; it resolves to the
    /// same node as obj_ActivePanel.
    /// </summary>
    public Transform tf_ActiveParent;
    public GameObject obj_Main;
    public GameObject obj_Animation;
    public GameObject obj_ActivePanel;
    public GameObject obj_PassivePanel;
    public GameObject obj_PassiveWarn;
    public GameObject obj_UpgradeAnim;
    /// <summary>
    /// Shown in place of the first slot's buy button once that passive item is owned;
    /// obj_PassiveItemSecondMax plays the same role for the second slot.
    /// </summary>
    public GameObject obj_PassiveItemFirstMax;
    public GameObject obj_PassiveItemSecondMax;
    public GameObject bt_TopActive;
    public GameObject bt_TopPassive;
    public GameObject bt_PassiveItemFirst;
    public GameObject bt_PassiveItemSecond;
    /// <summary>
    /// Each purchase slot also has a separate iOS button; the controller shows either these or the
    /// plain buy buttons, not both at once.
    /// </summary>
    public GameObject bt_PassiveItemFirstIos;
    public GameObject bt_PassiveItemSecondIos;
    public UILabel lb_Title;
    public UILabel lb_TopActive;
    public UILabel lb_TopPassive;
    public UILabel lb_PassiveItemFirst;
    public UILabel lb_PassiveItemSecond;
    public UILabel lb_PassiveItemFirstIos;
    public UILabel lb_PassiveItemSecondIos;
    public UILabel lb_PassiveItemFirstMax;
    public UILabel lb_PassiveItemSecondMax;

    public PropShopUI()
    {
        // Transform.FindChild returns null for a missing path, so any renamed node makes the
        // following .gameObject or GetComponent chain throw here, during construction.
        Transform sceneRoot = UISystem.Instance.FindSceneRoot(UIName);
        tf_ActiveParent = sceneRoot.FindChild("Animation/ActivePanel");
        obj_Main = sceneRoot.gameObject;
        obj_Animation = sceneRoot.FindChild("Animation").gameObject;
        obj_ActivePanel = sceneRoot.FindChild("Animation/ActivePanel").gameObject;
        obj_PassivePanel = sceneRoot.FindChild("Animation/PassivePanel").gameObject;
        obj_PassiveWarn = sceneRoot.FindChild("Animation/PassiveButton/Warn").gameObject;
        obj_PassiveItemFirstMax = sceneRoot.FindChild("Animation/PassivePanel/Item01/MaxButton").gameObject;
        obj_PassiveItemSecondMax = sceneRoot.FindChild("Animation/PassivePanel/Item02/MaxButton").gameObject;
        bt_TopActive = sceneRoot.FindChild("Animation/ActiveButton").gameObject;
        bt_TopPassive = sceneRoot.FindChild("Animation/PassiveButton").gameObject;
        bt_PassiveItemFirst = sceneRoot.FindChild("Animation/PassivePanel/Item01/BuyButton").gameObject;
        bt_PassiveItemSecond = sceneRoot.FindChild("Animation/PassivePanel/Item02/BuyButton").gameObject;
        bt_PassiveItemFirstIos = sceneRoot.FindChild("Animation/PassivePanel/Item01/BuyButtonIos").gameObject;
        bt_PassiveItemSecondIos = sceneRoot.FindChild("Animation/PassivePanel/Item02/BuyButtonIos").gameObject;
        lb_Title = sceneRoot.FindChild("Animation/Title").GetComponent<UILabel>();
        lb_TopActive = sceneRoot.FindChild("Animation/ActiveButton/Label").GetComponent<UILabel>();
        lb_TopPassive = sceneRoot.FindChild("Animation/PassiveButton/Label").GetComponent<UILabel>();
        lb_PassiveItemFirst = sceneRoot.FindChild("Animation/PassivePanel/Item01/BuyButton/Label").GetComponent<UILabel>();
        lb_PassiveItemSecond = sceneRoot.FindChild("Animation/PassivePanel/Item02/BuyButton/Label").GetComponent<UILabel>();
        lb_PassiveItemFirstIos = sceneRoot.FindChild("Animation/PassivePanel/Item01/BuyButtonIos/Label").GetComponent<UILabel>();
        lb_PassiveItemSecondIos = sceneRoot.FindChild("Animation/PassivePanel/Item02/BuyButtonIos/Label").GetComponent<UILabel>();
        lb_PassiveItemFirstMax = sceneRoot.FindChild("Animation/PassivePanel/Item01/MaxButton/Label").GetComponent<UILabel>();
        lb_PassiveItemSecondMax = sceneRoot.FindChild("Animation/PassivePanel/Item02/MaxButton/Label").GetComponent<UILabel>();
    }
}
