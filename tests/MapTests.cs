// The mission map, the level briefing, the endless start and the guides on those screens (jobs 32, 34, 36, 45).
using System.IO;
using UnityEngine;
using Xunit;

public class MapTests
{
    const string Map = "SelectLevelUI/", Levels = "SelectLevelUI/Scroll View/UIGrid/", Brief = "LevelConditionUI/LevelCondition/";

    [Fact]
    public void TheMapShowsLocksAndSavedStarsAndOpensTheNextChapterOnceItsStarsAreEarned()
    {
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", System.Guid.NewGuid().ToString("N"));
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
        Harness.Click(Levels + "LevelItem02");
        Assert.Equal("通关上一关卡解锁", Harness.Find(Map).GetComponentInChildren<PromptText>().GetComponentInChildren<UILabel>().text);
        Assert.Null(Harness.Find("LevelConditionUI"));
        Harness.Click(Map + "SelectScene/Scene_02/Bg_03");
        Assert.Equal(1, UISystem.Instance.selectLevelUIMgr.getScene());
        Drag(2000);
        Assert.Equal(1, UISystem.Instance.selectLevelUIMgr.getScene());
        Assert.Equal("获得24颗星星且通关上一章解锁", Harness.Find(Map).GetComponentInChildren<PromptText>().GetComponentInChildren<UILabel>().text);
        Harness.Click(Map + "Top/ExitBtn");
        Assert.Null(Harness.Find("SelectLevelUI"));
        Assert.NotNull(Harness.Find("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton"));
        Assert.False(GameDataManager.Instance.missionMap[0].activeSelf);
        for (int mission = 1; mission <= 10; mission++)   // as the results of ten runs record them
            MissionModule.GetInstance().UpdateMissionStatus(MissionModule.GetInstance().GetMissionData(1, mission), mission < 9 ? 3 : 1);
        Assert.Empty(Harness.Errors);
    }

    static void TheMapWithChapterOneCleared(string dir)
    {
        ToMap(dir);
        Assert.Equal("x26", Harness.Text(Map + "SelectScene/Scene_01/Bg_02/Explain/Star/Value"));
        Assert.NotNull(Harness.Find(Levels + "LevelItem08/Star/StarFg_03"));
        Assert.Null(Harness.Find(Levels + "LevelItem09/Star/StarFg_02"));
        Assert.Null(Harness.Find(Levels + "LevelItem10/UnLock"));
        Harness.Click(Map + "SelectScene/Scene_02/Bg_01");
        Assert.Equal("机械船舱", Harness.Text(Map + "Top/SceneTitle/Value"));
        Assert.True(GameDataManager.Instance.missionMap[1].activeSelf);
        Assert.Null(Harness.Find(Levels + "LevelItem01/UnLock"));
        Assert.NotNull(Harness.Find(Levels + "LevelItem02/UnLock"));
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
        Assert.Null(Harness.Find("MenuUI/Menu/BottomBar/EnterGame/EndlessEnterButton"));
        MissionModule.GetInstance().UpdateMissionStatus(MissionModule.GetInstance().GetMissionData(1, 3), 1);
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
        Harness.Click(Map + "Top/ExitBtn", 2);
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/EndlessEnterButton");
        Assert.Null(Harness.Find("MenuUI"));
        Harness.Click("StartEndlessUI/Anim/Start", 0.1f);
        Assert.Null(Harness.Find("StartEndlessUI"));
        Assert.IsType<EndlessMode>(ModeSelector.GetInstance().CurrentMode);
        Assert.NotNull(GameObject.Find("Bruto(Clone)"));
        Assert.NotNull(GameObject.Find("main_help"));
        Assert.True(Harness.RunUntil(() => SceneManager.Instance.currentSceneName == "Parkour", 5));
        Assert.Null(GameObject.Find("main_help"));
        Assert.Empty(Harness.Errors);
    }

    // The map, for a player the guides leave alone.
    static void ToMap(string dir)
    {
        Harness.ToMenu(dir);
        GameDataManager.EnableTutorial = false;
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
    }

    // A finger drags the map down the screen by that many pixels.
    static void Drag(float pixels)
    {
        EngineLoop.Drag(new Vector3(0, pixels, 0), Vector3.zero, 1);
        EngineLoop.Run(1);
    }
}
