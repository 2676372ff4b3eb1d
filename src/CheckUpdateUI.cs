/*
 * Holds the update screen's widgets, found by child name under the scene root registered for this
 * type; the progress bar sits inside UpdateResPanel.
 */
using System;

public class CheckUpdateUI {
    // 更新界面
    public UnityEngine.Transform updateResPanel;
    public UIProgressBar updateResProgress;
    public UILabel updateResLabel;

    #region 背景
    public UITexture background;
    #endregion

    public CheckUpdateUI() {
        var mainCanvasUiTF = UISystem.Instance.FindSceneRoot(UIName);

        // 背景
        background = mainCanvasUiTF.FindChild("Background").GetComponent<UITexture>();
        updateResLabel = mainCanvasUiTF.Find("UpdateResTips").GetComponent<UILabel>();

        updateResPanel = mainCanvasUiTF.Find("UpdateResPanel").transform;
        updateResProgress = updateResPanel.Find("Progress Bar").GetComponent<UIProgressBar>();
    }

    /// <summary>
    /// The class name serves both to find the scene root and as the UI registration key.
    /// </summary>
    public static string UIName {
        get {
            return typeof(CheckUpdateUI).Name;
        }
    }
}
