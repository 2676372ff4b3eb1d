/*
 * Runs a pop-up that offers a reward for downloading a file or opening a link. Init builds the
 * AdBoxUI view, sets its localized labels and wires its three buttons. Each Open randomly swaps
 * the confirm and cancel buttons and slides the panel in from the left or the right. The
 * m_bAnimFinish flag is cleared on Open and set when the bounce tween ends, so every button and
 * the Android back key do nothing until the entrance finishes. Confirm shows the loading UI and
 * starts the download, then waits three seconds and grants the reward only if the device reports
 * state 1.
 */
using UnityEngine;
using System;
using System.Collections;

public class AdBoxUIMgr:BaseUIMgr
{
	/// <summary>
	/// Created in Init. Open and every handler dereference it, so Init must run before any of them.
	/// </summary>
	AdBoxUI adBoxUI ;
    bool m_bAnimFinish;

    /// <summary>
    /// Registering here lets UISystem find this manager under AdBoxUI.UIName.
    /// </summary>
    public AdBoxUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(AdBoxUI.UIName, this);
    }

    public override void Init ()
    {
        adBoxUI = new AdBoxUI ();

        adBoxUI.lb_Cancel.text = LanguageManager.Instance.XMLGetText ("Item_Cancel");
        adBoxUI.lb_Desc.text = LanguageManager.Instance.XMLGetText ("Download_Gift_Desc");
        adBoxUI.lb_Confirm.text = LanguageManager.Instance.XMLGetText ("Item_Get_Diamond");
        adBoxUI.lb_Title.text = LanguageManager.Instance.XMLGetText ("Download_Gift_Title");
        adBoxUI.lb_SuccessConfirm.text = LanguageManager.Instance.XMLGetText ("Item_Confirm");

        UIEventListener.Get (adBoxUI.bt_Confirm).onClick = ButtonConfirmClicked;
        UIEventListener.Get (adBoxUI.bt_Cancel).onClick = CloseAdBoxUI;
        UIEventListener.Get (adBoxUI.bt_SuccessConfirm).onClick = CloseAdBoxUI;
        CommonFuns.SetBtnLabelSpaceX (ref adBoxUI.lb_Confirm);
    }

    public override void Open ()
    {
        // The back key is routed to the parameterless CloseAdBoxUI, which ignores it until the
        // entrance tween has finished.
        DeviceManager.Instance.AndroidBackEvent = CloseAdBoxUI;
        m_bAnimFinish = false;
        RandomButtonPos ();
        Boot.Instance.StartCoroutine (PlayEnterAnim ());
    }

    public override void Close ()
    {
    }

    public override void Destroy ()
    {
    }

    private IEnumerator PlayEnterAnim()
    {
        yield return new WaitForSeconds (0.001f);
        // The integer Range(0, 2) returns 0 or 1, so the start offset is -400 or 400 and the panel
        // enters from the left or the right.
        float fOffsetX = -400 + 800 * UnityEngine.Random.Range (0, 2);
        CommonFuns.PlayTweenBounceInAnim (adBoxUI.obj_Animation, 0.4f, new Vector3 (fOffsetX, -10f, 0f), new Vector3 (0, -10f, 0f), AnimationFinish);
    }

    private void AnimationFinish()
    {
        m_bAnimFinish = true;
        Boot.Instance.StopCoroutine ("PlayEnterAnim");
    }

    //事件处理
    private void ButtonConfirmClicked(GameObject btn)
    {
        // Taps made during the entrance tween are ignored.
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound ( AudioManager.AudioName.se_button, false, 0 );
        // The back handler is cleared so the panel cannot be closed during the download wait.
        // DownloadEvent restores it afterwards.
        DeviceManager.Instance.AndroidBackEvent = null;
        UISystem.Instance.ShowUI (LoadingUI.UIName);
        Boot.Instance.StartCoroutine (DownloadEvent ());
    }

    private void CloseAdBoxUI()
    {
        CloseAdBoxUI (null);
    }

    private void CloseAdBoxUI(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound ( AudioManager.AudioName.se_button, false, 0 );
        UISystem.Instance.DelUI (AdBoxUI.UIName);
        UISystem.Instance.menuUIMgr.SetAndroidBack ();
    }

    private void RandomButtonPos()
    {
        // The two slots mirror each other around x = 0. For example, nBt1 = 1 puts confirm at
        // (140, -400) and cancel at (-140, -400).
        Vector3[] posVectors=new Vector3[2]{ new Vector3(-140f, -400f, 0f),new Vector3(140f, -400f, 0f) };
        int nBt1 = UnityEngine.Random.Range (0, 2);
        adBoxUI.bt_Confirm.transform.localPosition = posVectors [nBt1];
        adBoxUI.bt_Cancel.transform.localPosition = posVectors [1 - nBt1];
    }

    //事件处理
    private IEnumerator DownloadEvent()
    {
        DeviceManager.Instance.DownloadFileOrOpenUrl (AdBoxModule.Instance.GetDownloadUrl ());

        // The state is read after a fixed three seconds, while the loading UI covers the panel.
        yield return new WaitForSeconds (3f);

        UISystem.Instance.DelUI (LoadingUI.UIName);

        // Only state 1 counts as success. Any other value leaves the offer panel open with no
        // reward.
        bool isSuccess = DeviceManager.Instance.GetDownloadOpenState () == 1 ? true : false;
        if (isSuccess)
        {
            SetRewardInfo ();
            adBoxUI.obj_Success.SetActive (true);
            AdBoxModule.Instance.SetFinishClicked ();
        }
        DeviceManager.Instance.AndroidBackEvent = CloseAdBoxUI;
    }

    /// <summary>
    /// Fills the success panel from AdBoxModule's reward and then credits it through RewardTools,
    /// so each call both displays and grants the reward. The icon lookup uses the lower-cased type.
    /// </summary>
    private void SetRewardInfo()
    {
        RewardInfo reward = AdBoxModule.Instance.GetBoxReward ();
        adBoxUI.lb_RewardNum.text = reward.num.ToString ();
        adBoxUI.lb_RewardName.text = RewardTools.GetSingleRewardName(reward.type);
        adBoxUI.sp_RewardIcon.spriteName = gFunction.GetIconSpriteName (reward.type.ToLower ());
        adBoxUI.sp_RewardIcon.MakePixelPerfect ();

        RewardTools.AddSingleRewardInfo (reward);
    }

}
