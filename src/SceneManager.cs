/*
 * Switches Unity scenes asynchronously behind a loading view and runs hooks around each switch.
 * ChangeScene refuses to start while a load is in progress; otherwise it shows HintManager's
 * loading view, schedules a half-second minimum and starts the LoadScene coroutine. That coroutine
 * waits on the LoadPrepare hook, then holds activation until both the minimum time has passed and
 * progress reaches 0.9. It then activates the scene, fires LoadSceneFinish and plays music, and
 * only after that resets loadSceneState so the next change can start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Common;

public class SceneManager : MonoBehaviour
{
    [HideInInspector]
    public string currentSceneName; //현재 Scene이름.
    [HideInInspector]
    public string previousSceneName; // 이전의 Scene 이름.
    public AsyncOperation loadingState; //비동기 로딩 상태 확인 클래스.
    /// <summary>
    /// Guards ChangeScene; it becomes Loading once the async load begins and returns to NotLoading
    /// at the very end of LoadScene.
    /// </summary>
    private LoadSceneState loadSceneState = LoadSceneState.NotLoading; // 로딩 여부를 확인.

    //로딩이 끝난 후 호출될 델리게이트.
    public delegate void LoadSceneOver(string sceneName);

    //씬 로드 전에 불리는 delegate.
    public delegate bool LoadScenePrepare();

    //enum으로 상태 관리 
    public enum LoadSceneState
    {
        NotLoading,
        Loading,
        LoadingFinish
    }

    //enum이나 델리게이트 등은 필요한 부분에 include 할 수도 있지만 수정하기 용이 하도록 이곳에서 관리한다.
    public LoadScenePrepare LoadPrepare;
    public LoadSceneOver LoadSceneFinish;

    private bool minLoadTimePassed = false;

    private static SceneManager _instance = null;

    public static SceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Creates the host GameObject on first use and parents it under the object named
                // Boot, which must exist in the scene at that moment.
                _instance = new GameObject(typeof(SceneManager).ToString(), typeof(SceneManager)).GetComponent<SceneManager>();
                _instance.transform.parent = GameObject.Find("Boot").transform;

                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    public void MinLoadTimePassed()
    {
        minLoadTimePassed = true;
    }

    public void Init()
    {
        currentSceneName = null;
        previousSceneName = null;
    }

    private bool CanSceneChange(string changeSceneName)
    {
        //조건 추가 필요시 여기에 추가.
        if (string.IsNullOrEmpty(changeSceneName))
            return false;

        return true;
    }

    public void ChangeScene(string changeSceneName, LoadSceneOver ChangeOver = null)
    {
        if (loadSceneState != LoadSceneState.NotLoading || !CanSceneChange(changeSceneName))
            return;

        minLoadTimePassed = false;
        loadingState = null;
        // ChangeOver is added here and removed after it fires in LoadScene, so a per-call callback
        // runs once; handlers added directly to LoadSceneFinish stay until their owner removes
        // them.
        LoadSceneFinish += ChangeOver;

        AudioManager.Instance.StopMusic();

        //로딩
        HintManager.Instance.OpenLoad();
        // Sets minLoadTimePassed after 0.5 seconds, so the loading view stays up at least that
        // long even when the load is fast.
        Scheduler.Instance.AddTimer(0.5f, false, MinLoadTimePassed);
        StartCoroutine(LoadScene(changeSceneName, ChangeOver));

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    //씬을 로드하는 부분. ChangeScene 함수에서 불러옴.
    IEnumerator LoadScene(string sceneName, LoadSceneOver ChangeOver)
    {
        if (LoadPrepare != null)
        {
            // Polls the prepare hook once per frame until it returns true; with several
            // subscribers only the last one's return value counts. The hook is then cleared, so
            // each subscriber must subscribe again for the next load.
            while (!LoadPrepare())
            {
                yield return 0;
            }
            LoadPrepare = null;
        }

        // 번들이 초기화된것 이라고 가정.
        loadingState = Application.LoadLevelAsync(sceneName);

        //실시간으로 업데이트 해서, allow = true일 경우에만 작동함.
        loadingState.allowSceneActivation = false;

        if (loadingState == null)
            yield break;

        previousSceneName = currentSceneName;
        currentSceneName = sceneName;

        loadSceneState = LoadSceneState.Loading;

        //최단 로딩 시간이 지나지 않았으면 계속 돌림.
        while (!minLoadTimePassed)
        {
            yield return 0;
        }

        //로딩 정도가 설정치(90%)을 넘었는지 검사.
        while (loadingState.progress < 0.9f)
        {
            // While activation is held back, Unity's progress stops at 0.9, so reaching it means
            // the scene is ready to activate.
            yield return 0;
        }

        //로딩이 90%가 넘으면 여기까지 오게 됨.
        loadingState.allowSceneActivation = true;

        HintManager.Instance.FinishLoad();

        //로딩 완료 때까지 돌림.
        while (!loadingState.isDone)
        {
            yield return 0;
        }

        //로딩이 끝난 후 각 소환될 스크립트에 대한 정의.
        if (LoadSceneFinish != null)
        {
            // Handlers run after the new scene is active, so they can find its objects.
            LoadSceneFinish.Invoke(sceneName);
            LoadSceneFinish -= ChangeOver;
        }

        PlaySceneMusic(sceneName);

        loadingState = null;
        // Resetting the state last keeps new ChangeScene calls out until the handlers and the
        // music have run.
        loadSceneState = LoadSceneState.NotLoading;
        HintManager.Instance.CloseLoad();
    }

    private void PlaySceneMusic(string sceneName)
    {
        // Parkour and unlisted scenes start no music, and ChangeScene has already stopped the
        // previous track.
        switch (sceneName)
        {
            case "Boot":
                {
                    AudioManager.Instance.PlayMusic("bgm_mainmenu");
                }
                break;
            case "Menu":
                {
                    AudioManager.Instance.PlayMusic("bgm_mainmenu");
                }
                break;
            case "Parkour":
                break;
        }
    }
}
