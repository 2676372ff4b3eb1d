/*
 * Holds references to a message box's cancel and confirm buttons and its labels. It finds them
 * once, under the MsgBox child of the scene root named after this type. It has no behaviour of its
 * own.
 */
using UnityEngine;
/// <summary>
/// 提示框.
/// </summary>
public class MsgBoxUI
{
    public Transform msgBox;
    public GameObject cancelBtn;
    public GameObject confirmBtn;

    public UILabel confirmBtnLabel;
    public UILabel cancelBtnLabel;
    public UILabel contentLabel;

    public MsgBoxUI()
    {
        // Unlike the other panels, the root path adds "/MsgBox" to the type name.
        msgBox = UISystem.Instance.FindSceneRoot(UIName + "/MsgBox");
        cancelBtn = msgBox.Find("Cancel").gameObject;
        confirmBtn = msgBox.Find("Confirm").gameObject;

        confirmBtnLabel = msgBox.Find("Confirm/Label").GetComponent<UILabel>();
        cancelBtnLabel = msgBox.Find("Cancel/Label").GetComponent<UILabel>();

        contentLabel = msgBox.Find("Content").GetComponent<UILabel>();
    }

    public static string UIName
    {
        get
        {
            return typeof(MsgBoxUI).Name;
        }
    }
}
