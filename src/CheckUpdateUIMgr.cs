/*
 * Shows resource-update progress. Init builds the view and stretches the background, and Open sets
 * the starting text. The UpdateResProgress overloads and ShowUpdatePanel then reveal and update
 * the label and bar as downloads proceed.
 */
using UnityEngine;

// 游戏更新mgr
public class CheckUpdateUIMgr : BaseUIMgr {
    CheckUpdateUI checkUpdateUI;

    #region 构造
    public CheckUpdateUIMgr() {
        UISystem.Instance.RegisterUIMgr(CheckUpdateUI.UIName, this);
    }
    #endregion

    public override void Init() {
        checkUpdateUI = new CheckUpdateUI();
        UISystem.Instance.SetSpriteFullScreen(checkUpdateUI.background);
    }

    // 每次打开时调用
    public override void Open() {
        checkUpdateUI.updateResLabel.text = "游戏初始化中,请稍后...";
    }

    // 更新进度条
    public void UpdateResProgress(int maxFileNum, int nowFileNum, float progress) {
        if (!checkUpdateUI.updateResLabel.gameObject.activeSelf) {
            checkUpdateUI.updateResLabel.gameObject.SetActive(true);
        }

        checkUpdateUI.updateResLabel.text = string.Format("文件总数:{0} 正在下载第{1}个文件", maxFileNum, nowFileNum);

        checkUpdateUI.updateResProgress.value = Mathf.Clamp01(progress);
    }

    // 更新进度条
    public void UpdateResProgress(string tips) {
        if (!checkUpdateUI.updateResLabel.gameObject.activeSelf) {
            checkUpdateUI.updateResLabel.gameObject.SetActive(true);
        }

        checkUpdateUI.updateResLabel.text = tips;
    }

    // 显示更新面板
    public void ShowUpdatePanel() {
        checkUpdateUI.updateResPanel.gameObject.SetActive(true);
        UpdateResProgress("准备下载资源");
    }
}
