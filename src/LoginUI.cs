/*
 * Finds the login screen root by the class name and caches its background, the resource-loading
 * panel with its progress bar, label and thumb, and the test-version panel with its confirm button
 * and shadow, for LoginUIMgr.
 */
using UnityEngine;

public class LoginUI
{
    public UITexture background;
    public GameObject loadResPanel;
    public UILabel updateResLabel;
    public UIProgressBar progressBar;
    public UISprite thumbSprite;
    public GameObject testVerPanel;
    public GameObject testVerConfirmBtn;
    public UISprite testVerShadow;
    public LoginUI()
    {
        Transform login = UISystem.Instance.FindSceneRoot(UIName);
        background = login.FindChild("Background").GetComponent<UITexture>();
        loadResPanel = login.FindChild("LoadProgress").gameObject;
        progressBar = login.FindChild("LoadProgress/Progress Bar").GetComponent<UIProgressBar>();
        updateResLabel = login.Find("LoadProgress/UpdateResProgress").GetComponent<UILabel>();
        thumbSprite = login.FindChild("LoadProgress/Progress Bar/Foreground/thumb").GetComponent<UISprite>();
        testVerPanel = login.FindChild("TestVersionPanel").gameObject;
        // The confirm button and shadow are looked up under testVerPanel, not the screen root.
        testVerConfirmBtn = testVerPanel.transform.FindChild("ConfirmButton").gameObject;
        testVerShadow = testVerPanel.transform.FindChild("Shadow").GetComponent<UISprite>();
    }
    public static string UIName { get { return typeof(LoginUI).Name; } }
}
