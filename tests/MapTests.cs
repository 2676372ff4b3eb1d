// The mission map, the level briefing, the endless start and the guides on those screens.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the mission map, a level's briefing, the way into endless mode and the new-player guides
/// on those screens by clicking through them. The map tests use ToMap, which switches the guides
/// off. The guide tests keep the guides on and set the tutorial record and mission stars directly
/// in place of progress a player would have made. Stars are recorded through
/// MissionModule.UpdateMissionStatus instead of played runs. The chapter test splits over two
/// isolated loads of one save folder, so the second map is built from saved progress.
/// </summary>
public class MapTests
{
    /// <summary>
    /// Path prefixes for the map, its level grid and the briefing panel; Harness.Find puts
    /// UISystem/Root/ in front of each.
    /// </summary>
    const string Map = "SelectLevelUI/", Levels = "SelectLevelUI/Scroll View/UIGrid/", Brief = "LevelConditionUI/LevelCondition/";

    [Fact]
    public void TheMapShowsLocksAndSavedStarsAndOpensTheNextChapterOnceItsStarsAreEarned()
    {
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", System.Guid.NewGuid().ToString("N"));
        // The first load checks a new player's map and records chapter one's stars. The second
        // load, on the same folder, sees the map built from them.
        Isolated.Invoke(typeof(MapTests), nameof(ANewPlayersMap), dir);
        Isolated.Invoke(typeof(MapTests), nameof(TheMapWithChapterOneCleared), dir);
    }

    static void ANewPlayersMap(string dir)
    {
        ToMap(dir);
        Assert.Equal("梦幻游轮上", Harness.Text(Map + "Top/SceneTitle/Value"));
        Assert.Null(Harness.Find(Levels + "LevelItem01/UnLock"));
        Assert.NotNull(Harness.Find(Levels + "LevelItem01/GuidePost(Clone)"));
        Assert.NotNull(Harness.Find(Levels + "LevelItem10/UnLock"));
        // The short wait reads the prompt before its 0.8 seconds run out. Clicking locked level 2
        // must not open the briefing.
        Harness.Click(Levels + "LevelItem02", 0.1f);
        Assert.Equal("通关上一关卡解锁", Prompt());
        Assert.Null(Harness.Find("LevelConditionUI"));
        // A second of frames lets the prompt fade, so the next check cannot read a stale one.
        EngineLoop.Run(1);
        Harness.Click(Map + "SelectScene/Scene_02/Bg_03", 0.1f);
        Assert.Equal("获得24颗星星且通关上一章解锁", Prompt());
        EngineLoop.Run(1);
        // Dragging past the map's end must give the same lock prompt and leave the scene at 1,
        // because chapter two is still locked.
        DragToTheMapsEnd();
        Assert.Equal("获得24颗星星且通关上一章解锁", Prompt());
        Assert.Equal(1, UISystem.Instance.selectLevelUIMgr.getScene());
        Harness.Click(Map + "Top/ExitBtn");
        Assert.Null(Harness.Find("SelectLevelUI"));
        Assert.NotNull(Harness.Find("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton"));
        Assert.False(GameDataManager.Instance.missionMap[0].activeSelf);
        // Missions 1 to 8 get 3 stars and missions 9 and 10 get 1: 8 × 3 + 2 = 26 stars, past the
        // 24 the lock prompt asks for, with every level of chapter one cleared.
        for (int mission = 1; mission <= 10; mission++)   // as the results of ten runs record them
            MissionModule.GetInstance().UpdateMissionStatus(MissionModule.GetInstance().GetMissionData(1, mission), mission < 9 ? 3 : 1);
        Assert.Empty(Harness.Errors);
    }

    static void TheMapWithChapterOneCleared(string dir)
    {
        ToMap(dir);   // opens on the chapter just unlocked
        Assert.Equal("机械船舱", Harness.Text(Map + "Top/SceneTitle/Value"));
        Assert.True(GameDataManager.Instance.missionMap[1].activeSelf);
        Assert.Null(Harness.Find(Levels + "LevelItem01/UnLock"));
        Assert.NotNull(Harness.Find(Levels + "LevelItem02/UnLock"));
        // Chapter one's tile shows those 26 stars. Opening it stores LastScene 1, and the saved
        // stars show: three on level 8, one on level 9.
        Assert.Equal("x26", Harness.Text(Map + "SelectScene/Scene_01/Bg_01/Explain/Star/Value"));
        Harness.Click(Map + "SelectScene/Scene_01/Bg_01", 2);
        Assert.Equal("梦幻游轮上", Harness.Text(Map + "Top/SceneTitle/Value"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastScene"));
        Assert.NotNull(Harness.Find(Levels + "LevelItem08/Star/StarFg_03"));
        Assert.Null(Harness.Find(Levels + "LevelItem09/Star/StarFg_02"));
        Assert.Null(Harness.Find(Levels + "LevelItem10/UnLock"));
        // Dragging to the end of chapter one now turns to chapter two and stores LastScene 2.
        DragToTheMapsEnd();
        EngineLoop.Run(1);
        Assert.Equal("机械船舱", Harness.Text(Map + "Top/SceneTitle/Value"));
        Assert.Equal(2, PlayerPrefs.GetInt("LastScene"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void ALevelsBriefingShowsItsGoalsClosesBackToTheMapAndItsEnterButtonStartsTheMission()
    {
        if (Isolated.Run()) return;
        ToMap(null);
        Harness.Click(Levels + "LevelItem01");
        Assert.Equal("第一关", Harness.Text(Brief + "Title/Label"));
        Assert.Equal("跑到300米就能获得1星奖励", Harness.Text(Brief + "UpBg/QuestTitle/CurrentGold"));
        Assert.Equal("x1000", Harness.Text(Brief + "UpBg/Goal/Bg_03/Value"));
        Assert.Equal("x 800", Harness.Text(Brief + "DownBg/Reward/Star03/Coin/Value"));
        Harness.Click(Brief + "CloseBtn");
        Assert.Null(Harness.Find("LevelConditionUI"));
        Harness.Click(Levels + "LevelItem01");
        // 0.2 seconds is enough for the switch to the Parkour scene. The mode must then be mission
        // 101, with a play count of 1.
        Harness.Click(Brief + "EnterGameBtn", 0.2f);
        Assert.Null(Harness.Find("SelectLevelUI"));
        Assert.Equal("Parkour", SceneManager.Instance.currentSceneName);
        Assert.Equal(101UL, ((MissionMode)ModeSelector.GetInstance().CurrentMode).GetMission().uid);
        Assert.Equal(1, GameDataManager.Instance.PlayTimesCount);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void EndlessOpensOnceMissionOneThreeHasAStarAndItsStartPlaysTheIntroThenTheRun()
    {
        if (Isolated.Run()) return;
        ToMap(null);
        Harness.Click(Map + "Top/ExitBtn");
        // With no star on mission 1-3 the endless button is absent, and its locked counterpart
        // answers with the message instead.
        Assert.Null(Harness.Find("MenuUI/Menu/BottomBar/EnterGame/EndlessEnterButton"));
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/EndlessNoEnterButton");
        Assert.Equal("需要完成关卡模式前三关才能进入", Harness.Text("MsgBoxUI/MsgBox/Content"));
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
        // One star on mission 1-3 is recorded. The test goes to the map and back, and only then
        // expects the menu's endless button.
        MissionModule.GetInstance().UpdateMissionStatus(MissionModule.GetInstance().GetMissionData(1, 3), 1);
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
        Harness.Click(Map + "Top/ExitBtn", 2);
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/EndlessEnterButton");
        Assert.Null(Harness.Find("MenuUI"));
        Harness.Click("StartEndlessUI/Anim/Start", 0.1f);
        Assert.Null(Harness.Find("StartEndlessUI"));
        Assert.IsType<EndlessMode>(ModeSelector.GetInstance().CurrentMode);
        // Bruto(Clone) and main_help exist right after the start. Within five seconds the scene
        // switches to Parkour and main_help is gone.
        Assert.NotNull(GameObject.Find("Bruto(Clone)"));
        Assert.NotNull(GameObject.Find("main_help"));
        Assert.True(Harness.RunUntil(() => SceneManager.Instance.currentSceneName == "Parkour", 5));
        Assert.Null(GameObject.Find("main_help"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void TheNewPlayersGuideLeadsFromTheMenuOverTheMapAndTheBriefingIntoLevelOne()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Assert.Equal("选择一个关卡开始冒险吧！", Harness.Text("Tutorial_101/Pages/Page_0/Message/Description"));
        Harness.Click("Tutorial_101/Pages/Page_0");
        Assert.NotNull(Harness.Find("Tutorial_0/Pages/Page_0/Target/MissionEnterButton(Clone)"));
        // Six seconds of frames cover the move from the menu to the map.
        Harness.Click("Tutorial_0/Pages/Page_0", 6);
        Assert.Null(Harness.Find("MenuUI"));
        Harness.Click("Tutorial_102/Pages/Page_0");
        Assert.NotNull(Harness.Find("Tutorial_2/Pages/Page_0/Target/LevelItem01(Clone)"));
        // While the guide points at level 1, the map's own guide post on that level is absent.
        Assert.Null(Harness.Find(Levels + "LevelItem01/GuidePost(Clone)"));
        Harness.Click("Tutorial_2/Pages/Page_0");
        Assert.Equal("第一关", Harness.Text(Brief + "Title/Label"));
        Assert.NotNull(Harness.Find("Tutorial_108/Pages/Page_0/Target/UpBg(Clone)"));
        Harness.Click("Tutorial_108/Pages/Page_0");
        Harness.Click("Tutorial_3/Pages/Page_0", 0.2f);
        Assert.Null(Harness.Find("Tutorial_3"));
        Assert.Equal(101UL, ((MissionMode)ModeSelector.GetInstance().CurrentMode).GetMission().uid);
        Assert.Equal("Parkour", SceneManager.Instance.currentSceneName);
        // The record lists each guide in the order it was finished, each followed by a slash.
        Assert.Equal("Tuto_101/Tuto_0/Tuto_102/Tuto_2/Tuto_108/Tuto_3/", PlayerModule.Instance.GetTutorialRecord());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void OnceLevelThreeIsClearedTheGuideLeadsFromTheMapBackToTheMenuAndIntoEndless()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("Tutorial_101/Pages/Page_0");
        PlayerModule.Instance.SetTutorialRecord(102);   // as the first visit of the map did, before levels 1-3 were played
        for (int mission = 1; mission <= 3; mission++)
            MissionModule.GetInstance().UpdateMissionStatus(MissionModule.GetInstance().GetMissionData(1, mission), 1);
        Harness.Click("Tutorial_0/Pages/Page_0", 6);
        Harness.Click("Tutorial_106/Pages/Page_0");
        Assert.NotNull(Harness.Find("Tutorial_15/Pages/Page_0/Target/ExitBtn(Clone)"));
        Harness.Click("Tutorial_15/Pages/Page_0", 3);
        Assert.NotNull(Harness.Find("Tutorial_17/Pages/Page_0/Target/EndlessEnterButton(Clone)"));
        Harness.Click("Tutorial_17/Pages/Page_0");
        Assert.NotNull(Harness.Find("Tutorial_18/Pages/Page_0/Target/Start(Clone)"));
        Harness.Click("Tutorial_18/Pages/Page_0", 0.1f);
        Assert.IsType<EndlessMode>(ModeSelector.GetInstance().CurrentMode);
        // Tuto_102 comes before Tuto_0 here because it was set before the map button was clicked.
        Assert.Equal("Tuto_101/Tuto_102/Tuto_0/Tuto_106/Tuto_15/Tuto_17/Tuto_18/", PlayerModule.Instance.GetTutorialRecord());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void OnceLevelOneIsClearedTheMapsGuidePointsAtLevelTwo()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("Tutorial_101/Pages/Page_0");
        foreach (int guide in new[] { 102, 2, 108, 3 })   // as the first visit and level 1 recorded them
            PlayerModule.Instance.SetTutorialRecord(guide);
        MissionModule.GetInstance().UpdateMissionStatus(MissionModule.GetInstance().GetMissionData(1, 1), 2);
        Harness.Click("Tutorial_0/Pages/Page_0", 6);
        Assert.NotNull(Harness.Find("Tutorial_5/Pages/Page_0/Target/LevelItem02(Clone)"));   // a level without the guide post
        Harness.Click("Tutorial_5/Pages/Page_0");
        Assert.Equal("第二关", Harness.Text(Brief + "Title/Label"));
        Assert.NotNull(Harness.Find("Tutorial_6/Pages/Page_0/Target/EnterGameBtn(Clone)"));
        Assert.Empty(Harness.Errors);
    }

    // The map, for a player the guides leave alone.
    static void ToMap(string dir)
    {
        Harness.ToMenu(dir);
        // The switch is static, but each test runs in its own load, so turning it off here does
        // not reach the guide tests.
        GameDataManager.EnableTutorial = false;
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
    }

    // A finger drags the map down the screen, to its far end and on: the next chapter's turn.
    static void DragToTheMapsEnd()
    {
        EngineLoop.Drag(new Vector3(0, 2000, 0), Vector3.zero, 0.3f);
    }

    // The map's prompt line, shown for 0.8 s.
    static string Prompt()
    {
        PromptText prompt = Harness.Find(Map).GetComponentInChildren<PromptText>();
        // Null when no PromptText is left under the map, that is, once the prompt has gone.
        return prompt != null ? prompt.GetComponent<UILabel>().text : null;
    }
}
