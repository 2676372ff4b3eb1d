/*
 * Finds the strengthen screen's scene root through UISystem under the class name, and caches its
 * background sprite, close button, scroll view and the grid that holds the item rows. A missing
 * child path makes the constructor throw.
 */
using UnityEngine;

public class IntensifyUI
{
    public static string UIName { get { return typeof(IntensifyUI).Name; } }

    public Transform propsParent;
    public UISprite background;
    public GameObject closeBtn;
    public GameObject mainRoot;
    public UIScrollView scrollView;

    public IntensifyUI()
    {
        Transform uiRoot = UISystem.Instance.FindSceneRoot(UIName);
        mainRoot = uiRoot.gameObject;
        background = uiRoot.transform.FindChild("Background").GetComponent<UISprite>();
        propsParent = uiRoot.transform.FindChild("Scroll View/UIGrid");
        scrollView = uiRoot.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        closeBtn = uiRoot.transform.FindChild("CloseBtn").gameObject;
    }
}
