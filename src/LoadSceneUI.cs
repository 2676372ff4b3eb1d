/*
 * Finds the loading screen root by the class name and caches its background texture, tip label and
 * progress bar for LoadSceneUIMgr.
 */
using UnityEngine;

public class LoadSceneUI
{
    public UILabel tipsLabel;
    public UITexture background;
    public UIProgressBar progressBar;

    public LoadSceneUI()
    {
        Transform branch = UISystem.Instance.FindSceneRoot(UIName);
        background = branch.FindChild("Background").GetComponent<UITexture>();
        tipsLabel = branch.Find("Anchor/GameTips").GetComponent<UILabel>();
        progressBar = branch.Find("Anchor/Progress Bar").GetComponent<UIProgressBar>();
    }

    public static string UIName { get { return typeof(LoadSceneUI).Name; } }
}
