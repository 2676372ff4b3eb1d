/*
 * Drives the scene-loading screen: Init stretches the background and ties the thumb to the bar,
 * callers push whole percentages and tips, and Close resets the bar to zero.
 */
using UnityEngine;
using System;

public class LoadSceneUIMgr : BaseUIMgr
{
    LoadSceneUI loadSceneUI;
    float currentProgress = 0f;
    float maxTmpProgress = 0f;

    public LoadSceneUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(LoadSceneUI.UIName, this);
    }

    public override void Init()
    {
        loadSceneUI = new LoadSceneUI();
        UISystem.Instance.SetSpriteFullScreen(loadSceneUI.background);
        // The thumb's x is value times 505, so 0.5 puts it at 252.5.
        loadSceneUI.progressBar.onChange.Add(new EventDelegate(()=>{
            loadSceneUI.progressBar.transform.FindChild("Foreground/thumb").transform.localPosition = new Vector3(loadSceneUI.progressBar.value * 505, 0, 0);
        }));
    }

    /// <summary>
    /// 设置进度条，0~100%
    /// </summary>
    /// <param name="progress"></param>
    public void SetLoadProgress(int progress)
    {
        // A whole percent is divided by 100, so 45 sets the bar to 0.45.
        loadSceneUI.progressBar.value = Convert.ToSingle(progress) / 100;
    }

    public override void Close()
    {
        loadSceneUI.progressBar.value = 0f;
    }

    /// <summary>
    /// 设置Tips
    /// </summary>
    /// <param name="text"></param>
    public void SetTips(string text)
    {
        loadSceneUI.tipsLabel.text = text;
    }
}
