/*
 * Login state that shows the login UI, initializes the SDK and drives a simulated loading bar. On
 * the Qihoo360, XiaoMi and XYPaPa SDK platforms it starts the SDK login and polls every 0.1
 * seconds until DeviceManager reports a result; other platforms go straight to EnterLoginUI. Once
 * the UI is marked as shown, Update advances the progress by a random step each frame up to
 * randProgressMax, and on reaching 100 it fires OnProgressFinish once.
 */
using UnityEngine;
using Assets.Script.Common;

/// <summary>
/// 최초 다운로드 후 로그인 창 띄우는 상태 클래스.
/// </summary>
public class LoginState : State
{
    public delegate void ProgressFinish();
    public static ProgressFinish OnProgressFinish = null;

    /// <summary>
    /// Cap for the random progress; with a value under 100 the bar stops at that value and never
    /// reaches the finish branch.
    /// </summary>
    public static int randProgressMax;
    /// <summary>
    /// Static, so the progress value carries over between instances of this state.
    /// </summary>
    private static int currentProgress = 0;
    private bool loginDone = false;
    private bool loginUIShow = false;

    /// <summary>
    /// 상태 이름을 외부에서 호출하기 위해 생성한 프로퍼티
    /// </summary>
    public static string StateName
    {
        get { return typeof(LoginState).Name; }
    }

    public override void Create()
    {
        CommonFuns.EnableShaderKeyword();
    }

    public override void Enter()
    {
        UISystem.Instance.ShowUI(LoginUI.UIName);

        Scheduler.Instance.AddTimer(0.1f, false, () =>
        {
            SDKManager.Instance.Init();
         
            UISystem.Instance.loginUIMgr.SetLoadProgress(false);

            if (SDKManager.Instance.sdkPlatform == SDKPlatform.Qihoo360
                || SDKManager.Instance.sdkPlatform == SDKPlatform.XiaoMi
                || SDKManager.Instance.sdkPlatform == SDKPlatform.XYPaPa)
            {
                SDKManager.Instance.Login();

                // Repeating timer; WaitLoginResult removes it once the login result arrives.
                Scheduler.Instance.AddTimer(0.1f, true, WaitLoginResult);
            }
            else
            {
                UISystem.Instance.loginUIMgr.SetLoadProgress(true);

                EnterLoginUI();
            }
        });
    }

    void WaitLoginResult()
    {
        if (DeviceManager.Instance.GetLoginResult)
        {
            Scheduler.Instance.RemoveTimer(WaitLoginResult);

            Scheduler.Instance.AddTimer(0.1f, false, () =>
            {
                UISystem.Instance.loginUIMgr.SetLoadProgress(true);

                EnterLoginUI();
            });
        }
    }

    public override void Update()
    {
        if (loginDone || loginUIShow == false) return;

        if (currentProgress < randProgressMax)
        {
            // Random.Range with int bounds excludes the upper bound, so each frame adds 0 or 1,
            // and reaching 100 takes about 200 frames on average.
            int rand = Random.Range(0, 2);
            currentProgress = currentProgress + rand;
        }

        // Clamps to 100 and sets loginDone, so the finish text and callback happen only once.
        if (currentProgress >= 100)
        {
            currentProgress = 100;
            UISystem.Instance.loginUIMgr.UpdateProgressText("资源加载完成");

            if (OnProgressFinish != null)
            {
                OnProgressFinish.Invoke();
            }
            loginDone = true;
        }

        // For example, a currentProgress of 45 gives 0.45 for the bar.
        float percentage = System.Convert.ToSingle(currentProgress) / System.Convert.ToSingle(100);
        UISystem.Instance.loginUIMgr.UpdateProgressBar(percentage);
    }

    public override void Exit()
    {
        UISystem.Instance.DelUI(LoginUI.UIName);
    }

    /// <summary>
    /// 계정기능이 요구되는 채널인지 판단 후 로그인 UI 활성화
    /// </summary>
    private void EnterLoginUI()
    {
        Boot.Instance.StartCoroutine(LoginModule.Instance.LoginResource());
        UISystem.Instance.ShowUI(LoginUI.UIName);

        loginUIShow = true;
        LoginModule.Instance.Init();
    }
}
