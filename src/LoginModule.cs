/*
 * Runs the login sequence. Init hooks StartGame to the login progress finish. The LoginResource
 * coroutine then initializes each game module in turn, raising LoginState.randProgressMax in
 * random steps. Once audio is ready, it either fetches the server settings through GetGameConfig
 * or skips them. It waits on the shared loginConfigDone flag before letting progress reach 100.
 * StartGame then leaves the login UI for the menu, unless the server marked a test build.
 * EveryDayDo arms a looping three-day character gift cooldown, whose start time is kept in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginModule
{
    public LoginModule() { }
    /// <summary>
    /// Set by one of the audio callback branches or by the server reply; LoginResource cannot
    /// finish until it is true, and nothing here resets it, so a second pass would not wait again.
    /// </summary>
    private bool loginConfigDone = false;
    
    private static LoginModule _instance = null;
    public static LoginModule Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new LoginModule();
            }
            return _instance;
        }
    }

    public void Init()
    {
        // Cleared here so the build counts as a normal one until the server reply in GetGameConfig
        // says otherwise.
        GameDataManager.TestVersion = false;
        // StartGame is private, so this delegate is the only way the login flow reaches it; Init
        // has to run before progress can finish.
        LoginState.OnProgressFinish = StartGame;
    }
    
    public IEnumerator LoginResource()
    {
        // Each stage raises the progress cap to a random value inside its own band (10 to 19, 20
        // to 29 and so on, since Random.Range with ints excludes the upper bound), and the short
        // waits let frames render between heavy initializations.
        LoginState.randProgressMax = Random.Range(10, 20);
        PlayerModule.Instance.Init();
        yield return new WaitForSeconds(0.1f);
        
        LoginState.randProgressMax = Random.Range(20, 30);
        CharacterModule.Instance.Init();				//人物初始化方法
        PetModule.Instance.Init();						//宠物初始化方法
        TeamManager.Instance.Init();					//战队初始化方法
        yield return new WaitForSeconds(0.1f);

        LoginState.randProgressMax = Random.Range(30, 40);
        // Builds the scene-object and boss tables from XML, which MapModule.GetBoss and
        // GetMaxBossLevel need before use.
        MapModule.Instance.Init();
        MissionModule.GetInstance().Init();
        yield return new WaitForSeconds(0.1f);

        LoginState.randProgressMax = Random.Range(40, 50);
        ShopModule.Instance.Init();
        yield return new WaitForSeconds(0.1f);

        LoginState.randProgressMax = Random.Range(50, 60);
        AchievementModlue.GetInstance().Init();
        yield return new WaitForSeconds(0.1f);

        LoginState.randProgressMax = Random.Range(60, 70);
        RankListManager.GetInstance().Init();
        yield return new WaitForSeconds(0.1f);

        LoginState.randProgressMax = Random.Range(70, 80);
        VersionManager.Instance.LoadAssetBundlesFromWWW();
        yield return new WaitForSeconds(0.1f);

        LoginState.randProgressMax = Random.Range(80, 90);
        HintManager.Instance.Init();
        // The callback fetches server settings only when the update check has finished; otherwise
        // the flag is set at once and login goes on without them.
        AudioManager.Instance.Init(delegate(PelroLix.ResultEventArgs arg, object obj)
        {
            if (CheckUpdateModule.Instance.CheckUpdateDone)
            {
                GetGameConfig();
            }
            else
            {
                loginConfigDone = true;
            }
        });
        yield return new WaitForSeconds(0.1f);

        // Polls once per frame; if neither callback ever sets the flag, the cap stays below 100
        // and the coroutine never ends.
        while (!loginConfigDone)
        {
            yield return null;
        }

        LoginState.randProgressMax = 100;
    }

    void GetGameConfig()
    {
        // The request sends the user id, OS type, SDK platform, client version and FreshSign.
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Uid", PlayerModule.Instance.sUserID);
        param.Add("OSType", DeviceManager.GetOSType());
        param.Add("Platform", SDKManager.Instance.sdkPlatform.ToString());
        param.Add("Version", PlayerModule.Instance.sVersion);
        param.Add("FreshSign", PlayerModule.Instance.FreshSign.ToString());
        NetworkUtil.Instance.WebConnect("/logic/getGameConfig", param, 
            delegate(PelroLix.ResultEventArgs arg, object obj)
            {
                // On failure no settings are applied, but the flag below is still set, so a failed
                // request does not hold up login.
                if (arg.Result)
                {
                    JSONObject jsonObj = (JSONObject)obj;
                    GameDataManager.EnableTutorial = CommonFuns.GetValue<bool>(jsonObj, "EnableTutorial", true);
                    GameDataManager.TestVersion = CommonFuns.GetValue<bool>(jsonObj, "TestVersion", false);
                    GameDataManager.LmPayment = CommonFuns.GetValue<bool>(jsonObj,"DirectPayment",false);
                    GameDataManager.CheckVersion = CommonFuns.GetValue<bool>(jsonObj, "CheckVersion", false);
                    GameDataManager.Instance.apkDownloadUrl = CommonFuns.GetValue<string>(jsonObj, "ApkDownloadUrl", null);
                    GameDataManager.Instance.resDownloadUrl = CommonFuns.GetValue<string>(jsonObj, "ResDownloadUrl", null);

                    GameDataManager.Instance.InitNotice(jsonObj.GetField("Notices"));      // 初始化公告
                    GameDataManager.Instance.InitService(jsonObj.GetField("Service"));     // 初始化客服
                    GameDataManager.Instance.InitSign(jsonObj.GetField("SignInItems"));    // 报名内容填充
                    ActivityModule.Instance.Init(jsonObj.GetField("Activities"));               // 活动初始化
                }

                loginConfigDone = true;
            }
        );
    }
    
    /// <summary>
    /// 资源加载完毕时进入游戏
    /// </summary>
    void StartGame() 
    {
        // TestVersion comes from the server settings; when true, the player stays on the login
        // screen with the test-version panel instead of entering the menu.
        if (!GameDataManager.TestVersion)
        {
            // The switch runs from a 0.01-second scheduler timer rather than inline: the team is
            // checked and lobby objects preloaded before the login UI is removed and the menu
            // state set, then currency totals are reported and the daily work and music start.
            Assets.Script.Common.Scheduler.Instance.AddTimer((float)0.01, false,
            delegate() {
                TeamManager.Instance.CheckTeam();
                GameDataManager.Instance.PreloadLobbyObject();
                UISystem.Instance.DelUI(LoginUI.UIName);
                UISystem.Instance.ShowUI(MenuUI.UIName);
                Boot.Instance.stateMachine.SetCurrentState(MenuState.StateName);
                DeviceManager.Instance.CurrencyEventReport(UMEventName.PlayerGold, PlayerModule.Instance.GetGold());
                DeviceManager.Instance.CurrencyEventReport(UMEventName.PlayerDiamond, PlayerModule.Instance.GetDiamond());
                EveryDayDo();
                AudioManager.Instance.PlayLoginBGM();
            }
            ); 

        }
        else
        {
            UISystem.Instance.loginUIMgr.ShowTestVersionPanel();
        }
    }

    public void EveryDayDo()
    {
        // Today's date at 23:59:59, handed to the shop as a string in the current culture's
        // default format.
        System.DateTime today = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 23, 59, 59);
        ShopModule.Instance.SetLastLandTime(today.ToString());
       
        // GetInt returns 0 for a key never stored, so a first run takes this branch, starts a full
        // three-day cooldown (1000*60*60*24*3 = 259,200,000 ms) and records its start.
        if (PlayerPrefs.GetInt("FirstCharGift") == 0)
        {
            ScheduleData<int> obj = Schedule<int>.Schedule_CD("CharGift", 1000 * 60 * 60 * 24 * 3, new TimeCallBack<int>(OnCoolDownFinish), 1, ScheduleUpdateType.HalfSecond);
            obj.IsLoop = true;
            obj.LoopTime = -1;

            PlayerPrefs.SetInt("FirstCharGift", 1);
            PlayerPrefs.SetString("LastTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerPrefs.Save();
        }
        else
        {
            int iDis = 0;
            // Now is formatted and parsed back so it drops fractions of a second like the stored
            // LastTime; iDis is then compared as seconds.
            iDis = CommonFuns.CheckDateDistance(System.DateTime.Parse(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                    System.DateTime.Parse(PlayerPrefs.GetString("LastTime")));
            // Three days or more since LastTime starts a fresh full cooldown and moves LastTime to
            // now.
            if (iDis >= 3*60*60*24)
            {
                ScheduleData<int> obj = Schedule<int>.Schedule_CD("CharGift", 1000 * 60 * 60 * 24 * 3, new TimeCallBack<int>(OnCoolDownFinish), 1, ScheduleUpdateType.HalfSecond);
                obj.IsLoop = true;
                obj.LoopTime = -1;

                PlayerPrefs.SetString("LastTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                PlayerPrefs.Save();
            }
            else
            {
                // Otherwise only the remainder runs: with iDis = 86400 (one day), 259,200,000
                // minus 86,400,000 leaves 172,800,000 ms, two days.
                ScheduleData<int> obj = Schedule<int>.Schedule_CD("CharGift", ((3 * 1000 * 60 * 60 * 24) - (iDis * 1000)), new TimeCallBack<int>(OnCoolDownFinish), 1, ScheduleUpdateType.HalfSecond);
                obj.IsLoop = true;
                obj.LoopTime = -1;
            }
        }
    }
    private void OnCoolDownFinish(int time)
    {
        // Timers are refreshed only while the character gift window is showing.
        if (UISystem.Instance.IsOpening(CharGiftUI.UIName))
            Boot.Instance.StartCoroutine(CharGiftUpdate());
    }
    private IEnumerator CharGiftUpdate()
    {
        // Both the gift panel and the character-select panel restart their timers two seconds
        // after the cooldown fires.
        yield return new WaitForSeconds(2f);
        UISystem.Instance.charGiftUIMgr.RestartTimeInfo();
        UISystem.Instance.characterSelectUIMgr.RestartTimeInfo();
    } 
}
