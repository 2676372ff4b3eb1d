/*
 * Caches the character gift screen's buttons, labels and title banner by child path under this
 * screen's registered scene root. Player is used only as a parent transform, and the player field
 * stays null until the manager instantiates a model under it.
 */
using UnityEngine;

public class GoodGiftPlayerUI
{
    public GameObject getBtn;
    public GameObject exitBtn;
    public Transform playerRoot;
    public GameObject player;
    public UILabel getBtnLabel;
    public UILabel titleLabel;
    public GameObject titleBg;
    public UILabel titleBgValueLabel;

    public GoodGiftPlayerUI()
    {
        Transform sceneRoot = UISystem.Instance.FindSceneRoot(UIName);
        getBtn = sceneRoot.Find("GetBtn").gameObject;
        exitBtn = sceneRoot.Find("ExitBtn").gameObject;
        playerRoot = sceneRoot.Find("Player").transform;
        getBtnLabel = sceneRoot.Find("GetBtn/Value").GetComponent<UILabel>();
        titleLabel = sceneRoot.Find("Title/Value").GetComponent<UILabel>();
        titleBg = sceneRoot.Find("Title_Bg").gameObject;
        titleBgValueLabel = sceneRoot.Find("Title_Bg/Value").GetComponent<UILabel>();
    }

    //界面名称
    public static string UIName
    {
        get
        {
            return typeof(GoodGiftPlayerUI).Name;
        }
    }
}
