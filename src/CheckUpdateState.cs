/*
 * Update-check state: Enter waits 0.3 seconds, then shows the update UI and initializes
 * CheckUpdateModule, and two frames later it starts VersionManager's update so the UI is up first;
 * Exit removes the UI.
 */
using UnityEngine;
using Assets.Script.Common;

/// <summary>
/// 다운로드 체크 상태 클래스.
/// </summary>
public class CheckUpdateState : State
{
    /// <summary>
    /// 상태 이름을 외부에서 호출하기 위해 생성한 프로퍼티
    /// </summary>
    public static string StateName
    {
        get { return typeof(CheckUpdateState).Name; }
    }

    public override void Create()
    {

    }

    public override void Enter()
    {
        //페이드인 동작 먼저 하고..
        Scheduler.Instance.AddTimer(0.3f, false, () =>
        {
            //Dictionary 매니저를 불러온 다음 싱글턴이 들어있는 부분 호출.
            UISystem.Instance.ShowUI(CheckUpdateUI.UIName);
            CheckUpdateModule.Instance.Init();

            Scheduler.Instance.AddFrame(2, false, StartCheckUpdate);
        });
    }

    void StartCheckUpdate()
    {
        VersionManager.Instance.StartUpdate();
    }

    public override void Exit()
    {
        UISystem.Instance.DelUI(CheckUpdateUI.UIName);
    }
}
