/*
 * Connects VersionManager's update callbacks to logging, the update UI and the boot state machine.
 * Init initializes VersionManager and then registers a handler for each callback. With no network,
 * or when the version check fails, the state is set straight to Done so the game goes on without
 * updating. Mobile data and WiFi both move on to the resource update, which shows the update
 * panel. Progress is forwarded to that panel. When VersionManager reports completion with true,
 * the boot state machine switches to the login state.
 */
using UnityEngine;

public class CheckUpdateModule {

    private static CheckUpdateModule _instance = null;

    public static CheckUpdateModule Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CheckUpdateModule();
            }
            return _instance;
            
        }
    }

    public void Init()
    {
        // VersionManager is initialized before the handlers are assigned.
        VersionManager.Instance.Init();
        VersionManager.Instance.UpdateCheckNetwork = new VersionManager.UpdateFileSchedule(UpdateCheckNetwork);
        VersionManager.Instance.UpdateCheckVersion = new VersionManager.UpdateFileSchedule(UpdateCheckVersion);
        VersionManager.Instance.UpdateVersion = new VersionManager.UpdateFileSchedule(UpdateVersion);
        VersionManager.Instance.UpdateRes = new VersionManager.UpdateFileSchedule(UpdateResource);
        VersionManager.Instance.UpdateCheckVerisonFail = new VersionManager.UpdateFileSchedule(UpdateCheckVersionFail);
        VersionManager.Instance.UpdateResProgress = new System.Action<int,int,float>(UpdateResProgress);
        VersionManager.Instance.UpdateResDone = new VersionManager.UpdateFileSchedule(UpdateResDone);
    }

    /// <summary>
    /// Reports VersionManager's resource-check flag directly.
    /// </summary>
    public bool CheckUpdateDone
    {
        get
        {
            return VersionManager.Instance.CheckResourceDone;
        }
    }

    private void UpdateCheckNetwork(object obj)
    {
        // With no network, the update is skipped by moving straight to Done.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("网络无连接，直接进入游戏");
			VersionManager.Instance.SetUpdateFileState(VersionManager.UpdateFileState.Done);
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("3G网络");
            VersionManager.Instance.SetUpdateFileState(VersionManager.UpdateFileState.UpdateResource);
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Debug.Log("Wifi网络");
            VersionManager.Instance.SetUpdateFileState(VersionManager.UpdateFileState.UpdateResource);
        }
 
    }

    private void UpdateCheckVersion(object isCheck)
    {
        Debug.Log("下载资源更新列表");
    }

    private void UpdateVersion(object isUpdate)
    {
        Debug.Log("检测到新版本");
    }

    private void UpdateResource(object res)
    {
        Debug.Log("开始更新资源");
        // The update panel appears when the resource update starts, before any progress arrives.
        UISystem.Instance.checkUpdateUIMgr.ShowUpdatePanel();
    }

    private void UpdateCheckVersionFail(object result)
    {
        Debug.LogError("更新检测失败");
        // A failed check does not block the game: the state moves to Done, the same as having no
        // network.
        VersionManager.Instance.SetUpdateFileState(VersionManager.UpdateFileState.Done);
    }

    private void UpdateResProgress(int fileCount ,int currentFile,float fileProgress)
    {
        UISystem.Instance.checkUpdateUIMgr.UpdateResProgress(fileCount, currentFile, fileProgress);
    }

    private void UpdateResDone(object isDone)
    {
        Debug.Log("更新结束，进入游戏");
        UISystem.Instance.checkUpdateUIMgr.UpdateResProgress("更新完成，等待进入游戏");
        // The argument must be a boxed bool, or the cast throws. Only true moves on to the login
        // state.
        bool isOver = (bool)isDone;
        if(isOver)
            Boot.Instance.stateMachine.ChangeState(LoginState.StateName);
    }

    
}
