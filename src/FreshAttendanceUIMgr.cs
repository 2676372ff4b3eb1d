/*
 * Runs the attendance screen. FreshAttendanceUI looks up the panels, buttons and prize widgets
 * under its scene root. FreshAttendanceUIMgr wires the buttons, plays the opening animation and
 * fills the success panel. Both close paths hand control back to the menu tutorial and restore the
 * menu's back-key handling.
 */
using UnityEngine;

public class FreshAttendanceUI
{
    public GameObject animPanel;
    public GameObject successPanel;

    public GameObject bt_Close;
    public GameObject bt_SuccessConfirm;

    public UISprite sp_SuccessPrizeIcon;
    public UISprite sp_SucPrizeQuality;
    public UILabel lb_SuccessPrizeNum;
    public UILabel lb_SuccessPrizeName;

    public FreshAttendanceUI()
    {
        // Node paths are fixed; a missing child leaves .gameObject or GetComponent called on null,
        // which throws here.
        Transform trans = UISystem.Instance.FindSceneRoot(UIName);
        animPanel = trans.Find("Animation").gameObject;
        successPanel = trans.Find("SuccessPanel").gameObject;

        bt_Close = trans.FindChild("Animation/CloseButton").gameObject;
        bt_SuccessConfirm = trans.FindChild("SuccessPanel/ConfirmButton").gameObject;

        sp_SucPrizeQuality = trans.FindChild("SuccessPanel/PrizeInfo/Background").GetComponent<UISprite>();
        sp_SuccessPrizeIcon = trans.FindChild("SuccessPanel/PrizeInfo/Icon").GetComponent<UISprite>();
        lb_SuccessPrizeNum = trans.FindChild("SuccessPanel/PrizeInfo/Label").GetComponent<UILabel>();
        lb_SuccessPrizeName = trans.FindChild("SuccessPanel/PrizeInfo/Name").GetComponent<UILabel>();
    }
    /// <summary>
    /// The class name is both the scene root's name and the key the manager registers under.
    /// </summary>
    public static string UIName { get { return typeof(FreshAttendanceUI).Name; } }
}

public class FreshAttendanceUIMgr : BaseUIMgr
{
    public FreshSignConfig freshSignConfig;
    FreshAttendanceUI freshAttendanceUI;

    public FreshAttendanceUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(FreshAttendanceUI.UIName, this);
    }

    public override void Init()
    {
        freshAttendanceUI = new FreshAttendanceUI();

        UIEventListener.Get(freshAttendanceUI.bt_Close).onClick = CloseAttendance;
        UIEventListener.Get(freshAttendanceUI.bt_SuccessConfirm).onClick=CloseSuccessPanel;
    }

    public override void Open()
    {
        // The config is created on first opening and kept for later ones.
        if (freshSignConfig == null)
        {
            freshSignConfig = new FreshSignConfig();
        }

        // While open, the back key acts like the close button; null is passed because the handler
        // ignores its argument.
        DeviceManager.Instance.AndroidBackEvent = () => CloseAttendance(null);
        freshAttendanceUI.animPanel.SetActive(true);
        // Bounces the panel in over 0.4 s from 400 units left of its resting position.
        CommonFuns.PlayTweenBounceInAnim(freshAttendanceUI.animPanel, 0.4f, new Vector3(-400, 0, 0), new Vector3(0, 0, 0));
    }

    void CloseAttendance(GameObject btn)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        UISystem.Instance.DelUI(FreshAttendanceUI.UIName);

        TutorialManager.Instance.MenuTutorial();
        UISystem.Instance.menuUIMgr.SetAndroidBack();
    }

    /// <summary>
    /// Fills the panel from the item's id and count, e.g. a count of 5 shows as "x5".
    /// MakePixelPerfect resizes each sprite to its new image.
    /// </summary>
    public void ShowSuccessPanel(int daily, SignInItem item)
    {
        GameItem tempItem = item.item;
        freshAttendanceUI.sp_SucPrizeQuality.spriteName = gFunction.GetQualitySpriteName(tempItem.id.ToString());
        freshAttendanceUI.sp_SucPrizeQuality.MakePixelPerfect();
        freshAttendanceUI.sp_SuccessPrizeIcon.spriteName = gFunction.GetIconSpriteName(tempItem.id.ToString());
        freshAttendanceUI.sp_SuccessPrizeIcon.MakePixelPerfect();
        freshAttendanceUI.lb_SuccessPrizeName.text = ItemModule.Instance.GetItemName(tempItem);
        freshAttendanceUI.lb_SuccessPrizeNum.text = "x" + tempItem.num;

        freshAttendanceUI.successPanel.SetActive(true);
    }

    /// <summary>
    /// Hides only the success panel and leaves the attendance UI open, then resumes the menu
    /// tutorial and back-key handling as the close path does.
    /// </summary>
    void CloseSuccessPanel(GameObject btn)
    {
        freshAttendanceUI.successPanel.SetActive(false);
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);

        TutorialManager.Instance.MenuTutorial();
        UISystem.Instance.menuUIMgr.SetAndroidBack();
    }

    public override void Close()
    {

    }

    public override void Destroy()
    {

    }
}
