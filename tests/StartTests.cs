// The start: Boot to the main menu and the menu's own jobs: settings, exit, more games, scene change, analytics, back key.
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootShowsTheLogosThenTheUpdateCheckDownloadsWhatTheServerLists()
    {
        if (Isolated.Run()) return;
        Harness.Start();
        // The boot sets 50 frames per second, and the shader LOD is 201 with effects off ("Efx" 0)
        // and 211 otherwise.
        Assert.Equal(50, Application.targetFrameRate);
        Assert.Equal(PlayerPrefs.GetInt("Efx") == 0 ? 201 : 211, Shader.globalMaximumLOD);
        // The text table is loaded at boot, so "help" is already found.
        Assert.Equal("帮助", LanguageManager.Instance.XMLGetText("help"));
        Assert.NotNull(Harness.Find("LogoUI/Logo_01"));
        // RunUntil returns true once its condition holds within the given limit; the logos give
        // way to the update check.
        Assert.True(Harness.RunUntil(() => Harness.Find("CheckUpdateUI") != null, 4));
        Assert.Null(Harness.Find("LogoUI"));
        Assert.True(Harness.RunUntil(() => Harness.Find("LoginUI") != null, 5));
        Assert.True(CheckUpdateModule.Instance.CheckUpdateDone);
        // The update check saved the file byte for byte as the server lists it.
        Assert.Equal(File.ReadAllBytes(Path.Combine(GameServer.Server.DataFolder, "res", "Android", "AB_UpdateNote.unity3d")),
            File.ReadAllBytes(VersionManager.Instance.GetFilePath("AB_UpdateNote.unity3d")));
    }

    [Fact]
    public void LoginLoadsTheModulesAndTheServerConfigThenTheMenuOpensOnTheLobby()
    {
        if (Isolated.Run()) return;
        Harness.Start();
        // The login waits until the resources are loaded and the progress label says so.
        Assert.True(Harness.RunUntil(() => Harness.Find("LoginUI/LoadProgress/UpdateResProgress") != null
            && Harness.Text("LoginUI/LoadProgress/UpdateResProgress") == "资源加载完成", 30));
        Assert.Equal(1f, Harness.Find("LoginUI/LoadProgress/Progress Bar").GetComponent<UIProgressBar>().value);
        Assert.NotNull(CharacterModule.Instance.GetCharacter(10001));
        // The notice and the service text come from the server's config.
        Assert.Equal("欢迎", GameDataManager.Instance.noticeList[0].sTitle);
        Assert.Equal("遇到问题请在游戏内反馈，我们会尽快处理。", GameDataManager.Instance.serviceContent);
        Assert.True(Harness.RunUntil(() => Harness.Find("MenuUI") != null, 5));
        EngineLoop.Run(3);
        // A new player starts with 3000 gold, no diamonds, level 1-1 and a best endless run of 0
        // m.
        Assert.Equal("3000", Harness.Text("MenuUI/Menu/TopBar/GoldButton/Label"));
        Assert.Equal("0", Harness.Text("MenuUI/Menu/TopBar/DiamondButton/Label"));
        Assert.Equal("关卡进度：1-1", Harness.Text("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton/Record"));
        Assert.Equal("最佳成绩：0米", UISystem.Instance.menuUIMgr.menuUI.endlessRecordLabel.text);
        Assert.NotNull(GameObject.Find("SceneObjectRoot/Scene_main"));
        Assert.NotNull(GameObject.Find("Boot/TeamManager"));
        // A new player's first entry belongs to the tutorial: no notice until it is finished (or the server turns it off).
        Assert.NotNull(Harness.Find("Tutorial_101"));
        Assert.Null(Harness.Find("NoticeUI"));
        // The starting gold is also reported to analytics.
        Assert.Contains("event PlayerGold 3000", ChannelSdk.Analytics.Lines);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void WithNoServerTheStartStillReachesTheMenuWithoutTheServerConfig()
    {
        if (Isolated.Run()) return;
        Harness.Start();
        // Port 1 on the local host takes no connection, so both the server and the download
        // requests fail.
        GameDataManager.Instance.resDownloadUrl = GameDataManager.Instance.SERVER_URL = "http://127.0.0.1:1";
        Assert.True(Harness.RunUntil(() => Harness.Find("MenuUI") != null, 60));
        EngineLoop.Run(3);
        // Without the server, no update is downloaded, no notice is loaded and the About button is
        // missing.
        Assert.False(CheckUpdateModule.Instance.CheckUpdateDone);
        Assert.False(File.Exists(VersionManager.Instance.GetFilePath("AB_UpdateNote.unity3d")));
        Assert.Empty(GameDataManager.Instance.noticeList);
        Assert.Null(Harness.Find("MenuUI/Menu/TopBar/AboutButton"));
    }

    [Fact]
    public void ANoticeWithoutATitleStillLetsTheMenuOpen()
    {
        if (Isolated.Run()) return;
        string config = Path.Combine(Path.GetTempPath(), "program-tests", "GameConfig_UntitledNotice.json");
        Directory.CreateDirectory(Path.GetDirectoryName(config));
        // Removing the title entry leaves the notice without a title.
        File.WriteAllText(config, File.ReadAllText(Path.Combine(GameServer.Server.DataFolder, "GameConfig.json")).Replace("\"Title\": \"欢迎\",", ""));
        GameServer.Server.ConfigFile = config;
        try
        {
            Harness.ToMenu();
        }
        finally
        {
            GameServer.Server.ConfigFile = "GameConfig.json";
        }
        // A missing title is read as an empty string.
        Assert.Equal("", GameDataManager.Instance.noticeList[0].sTitle);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void ATestVersionStopsAtTheLoginPanelWhoseButtonQuits()
    {
        if (Isolated.Run()) return;
        // The test-version config stops the start at the login panel; finally sets the default
        // config back.
        GameServer.Server.ConfigFile = "GameConfig_TestVersion.json";
        try
        {
            Harness.Start();
            Assert.True(Harness.RunUntil(() => Harness.Find("LoginUI/TestVersionPanel") != null, 30));
            EngineLoop.Run(2);
            Assert.Null(Harness.Find("MenuUI"));
            Harness.Click("LoginUI/TestVersionPanel/ConfirmButton");
            Assert.True(EngineLoop.QuitRequested);
        }
        finally
        {
            GameServer.Server.ConfigFile = "GameConfig.json";
        }
    }

    [Fact]
    public void WithTheTutorialOffTheFirstEntryShowsTheNoticesAndTheBackKeyGoesToTheScreenThatSetIt()
    {
        if (Isolated.Run()) return;
        // With the tutorial off, the first entry shows the notice and then the attendance screen.
        ToMenuWithoutTutorial();
        Assert.Equal("欢迎", Harness.Text("NoticeUI/Animation/ItemsParent/NoticeItem(Clone)/Title/Label"));
        // Each back press closes the screen on top: notice, attendance, help, about.
        Back();
        Assert.Null(Harness.Find("NoticeUI"));
        Assert.NotNull(Harness.Find("FreshAttendanceUI"));
        Assert.Contains("event GenlClick_CloseNotice", ChannelSdk.Analytics.Lines);
        Back();
        Assert.Null(Harness.Find("FreshAttendanceUI"));
        Harness.Click("MenuUI/Menu/TopBar/SettingBar/StackOnButton");
        Harness.Click("MenuUI/Menu/TopBar/SettingBar/HelpButton");
        Back();
        Assert.Null(Harness.Find("MenuUI/Help"));
        Harness.Click("MenuUI/Menu/TopBar/AboutButton");
        Assert.Equal(GameDataManager.Instance.serviceContent, Harness.Text("MenuUI/About/Anim/Label"));
        Back();
        Assert.Null(Harness.Find("MenuUI/About"));
        // On the bare menu, the back key opens the exit panel, and the next press closes it.
        Back();
        Assert.NotNull(Harness.Find("MenuUI/Exit"));
        Back();
        Assert.Null(Harness.Find("MenuUI/Exit"));
        // Opens the exit panel again, which stays under the message box shown next.
        Back();
        bool confirmed = false;
        UISystem.Instance.ShowMsgBox("", () => confirmed = true);   // a one-button box: the back key presses its button
        Back();
        Assert.True(confirmed);
        Assert.Null(Harness.Find("MsgBoxUI"));
        Back();                                                     // closed, the box leaves the back key to the screen below
        Assert.Null(Harness.Find("MenuUI/Exit"));
        // Reopens the exit panel, whose Confirm asks the engine to quit.
        Back();
        Harness.Click("MenuUI/Exit/Confirm");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void OnTheMiguChannelMoreGamesAndTheExitGoThroughTheChannelSdk()
    {
        if (Isolated.Run()) return;
        // The channel must be set before the start, since the menu reads it there.
        ChannelSdk.Device.Channel = "Migu";
        ToMenuWithoutTutorial();
        Harness.Click("NoticeUI/Animation/ConfirmButton");
        Harness.Click("FreshAttendanceUI/Animation/CloseButton");
        Harness.Click("MenuUI/Menu/TopBar/MoreGameBtn");
        // On this channel the back key shows no exit panel; the channel SDK is asked to exit and
        // the game quits.
        Back();
        Assert.Null(Harness.Find("MenuUI/Exit"));
        // The SDK gets exactly these two calls, in this order.
        Assert.Equal(new[] { "moregames", "exit" }, ChannelSdk.Shell.Calls);
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void ASceneChangeShowsTheLoadingScreenWithATip()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        // Changing to the menu state in endless mode loads a scene, and one step is enough for the
        // loading screen to show its tip.
        ModeSelector.GetInstance().Mode = ParkourMode.Endless;
        Boot.Instance.stateMachine.ChangeState(MenuState.StateName);
        EngineLoop.Step();
        Assert.NotEqual("", Harness.Text("LoadSceneUI/Anchor/GameTips"));
        // Once the scene is loaded, the loading screen closes and the menu opens.
        Assert.True(Harness.RunUntil(() => Harness.Find("LoadSceneUI") == null && Harness.Find("MenuUI") != null, 5));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void ASecondStartReadsBackWhatTheFirstSavedAndDownloadsNothingAgain()
    {
        // Both starts share this folder, so the second reads what the first saved.
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", System.Guid.NewGuid().ToString("N"));
        Isolated.Invoke(typeof(StartTests), nameof(EarnGoldAndTurnTheSoundAndEffectsOff), dir);
        string download = Path.Combine(dir, "sailerman", "Assetbundles", "AB_UpdateNote.unity3d");
        // The download's write time is set back; if the second start wrote the file again, the
        // time would change.
        File.SetLastWriteTimeUtc(download, new System.DateTime(2000, 1, 1));
        // 3500 is the starting 3000 plus the 500 signed for. Music and effects are off, LOD 201
        // follows effects off, the notice shows and the back key opens the exit panel.
        Assert.Equal("3500 True True 201 notice exit", Isolated.Invoke(typeof(StartTests), nameof(GoldAndSettingsOnTheMenu), dir));
        Assert.Equal(2000, File.GetLastWriteTimeUtc(download).Year);
    }

    static void EarnGoldAndTurnTheSoundAndEffectsOff(string dir)
    {
        Harness.ToMenu(dir);
        Harness.Click("MenuUI/Menu/CenterBar/EveryDaySignBtn");
        // The first attendance day gives 500 gold.
        Harness.Click("FreshAttendanceUI/Animation/Day01/AttendanceDay");   // today's 500 gold
        // A tutorial record of 30 ends the tutorial, so the second start shows the notice.
        PlayerModule.Instance.SetTutorialRecord(30);    // as the new-player tutorial's last step records
        Harness.Click("MenuUI/Menu/TopBar/SettingBar/StackOnButton");
        // The effects button toggles, so it is clicked only when effects are on and ends off
        // either way.
        if (PlayerPrefs.GetInt("Efx") == 1)
            Harness.Click("MenuUI/Menu/TopBar/SettingBar/EfxButton");
        Harness.Click("MenuUI/Menu/TopBar/SettingBar/MusicOffButton");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
    }

    static string GoldAndSettingsOnTheMenu(string dir)
    {
        Harness.ToMenu(dir);
        Assert.Empty(Harness.Errors);
        // Records whether the notice opened on this start.
        string notice = Harness.Find("NoticeUI") != null ? " notice" : "";
        Harness.Click("NoticeUI/Animation/ConfirmButton");     // today is signed: the menu takes the back key again
        Back();
        notice += Harness.Find("MenuUI/Exit") != null ? " exit" : "";
        Back();
        Harness.Click("MenuUI/Menu/TopBar/SettingBar/StackOnButton");
        // Joins the gold label, whether the music and effects "Off" marks show, the shader LOD and
        // the notes into one string, e.g. "3500 True True 201 notice exit".
        return Harness.Text("MenuUI/Menu/TopBar/GoldButton/Label") + " " + (Harness.Find("MenuUI/Menu/TopBar/SettingBar/MusicOffButton/Off") != null)
            + " " + (Harness.Find("MenuUI/Menu/TopBar/SettingBar/EfxButton/Off") != null) + " " + Shader.globalMaximumLOD + notice;
    }

    // Starts with the server's config but the new-player tutorial switched off.
    static void ToMenuWithoutTutorial()
    {
        // A fixed name is used, so each call writes the same file again.
        string config = Path.Combine(Path.GetTempPath(), "program-tests", "GameConfig_NoTutorial.json");
        Directory.CreateDirectory(Path.GetDirectoryName(config));
        File.WriteAllText(config, File.ReadAllText(Path.Combine(GameServer.Server.DataFolder, "GameConfig.json"))
            .Replace("\"EnableTutorial\": true", "\"EnableTutorial\": false"));
        GameServer.Server.ConfigFile = config;
        try
        {
            Harness.ToMenu();
        }
        finally
        {
            GameServer.Server.ConfigFile = "GameConfig.json";
        }
    }

    static void Back()
    {
        // Escape is the back key; one frame run lets the screen react.
        EngineLoop.PressKey(KeyCode.Escape);
        EngineLoop.Run(1);
    }
}
