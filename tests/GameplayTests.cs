// The run (jobs 37-44): the Parkour scene's objects are built as the scene would hold them, then a run is driven by frames and keys.
using System;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    // The Parkour scene: built right after it activates (the scene stand-in is empty, and the menu's objects go), before
    // LoadSceneFinish starts the mode.
    static InGameScriptCS BuildParkour()
    {
        GameObject menuScene = new GameObject("menu scene");
        Assert.True(Harness.RunUntil(() => menuScene == null, 30), "Parkour never loaded: " + string.Join("\n", Harness.Errors));
        new GameObject("Main Camera", typeof(Camera), typeof(CameraControllerCS));
        GameObject player = new GameObject("Player");
        Transform rotation = new GameObject("PlayerRotation").transform, effect = new GameObject("PlayerEffect").transform;
        rotation.parent = effect.parent = player.transform;
        new GameObject("PlayerMesh").transform.parent = rotation;
        new GameObject("Eff_Spinach01").transform.parent = effect;
        foreach (Type t in new[] { typeof(InGameScriptCS), typeof(ControllerScriptCS), typeof(SwipeControllerCS), typeof(PowerupsMainControllerCS),
            typeof(CharacterEffectController), typeof(PatchesRandomizerCS), typeof(PlayerController), typeof(TutorialController) })
            player.AddComponent(t);
        new GameObject("Pet", typeof(PetController));
        new GameObject("PlayerFrontCollider", typeof(PlayerFrontColliderScriptCS));
        new GameObject("Boss", typeof(BossGuy));
        return player.GetComponent<InGameScriptCS>();
    }

    // The menu, for a player past the guides: the first-play swipe guide is done and the server has tutorials off.
    static void ToMenuPastTheGuides()
    {
        Harness.ToMenu();
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        GameDataManager.EnableTutorial = false;
    }

    // Builds the run's scene and plays up to the end of the 3-2-1.
    static InGameScriptCS Launch()
    {
        InGameScriptCS game = BuildParkour();
        Assert.True(Harness.RunUntil(() => game.isCountDownEnd() && game.isGameRun(), 10), "the countdown never ended: " + string.Join("\n", Harness.Errors));
        return game;
    }

    // The player runs into the next obstacle on the track (contacts come from colliders, which do not run here),
    // then the death plays out up to the Revive panel.
    static void Die()
    {
        Transform player = GameObject.Find("Player").transform;
        BaseObstacle obstacle = Array.Find(GameObject.Find("Patches").GetComponentsInChildren<BaseObstacle>(), o => o.transform.position.x > player.position.x);
        player.GetComponent<PlayerController>().HandleColliderElement(obstacle);
        Assert.True(Harness.RunUntil(() => Harness.Find("GameUI/Revive") != null, 5), "no Revive panel: " + string.Join("\n", Harness.Errors));
    }

    // Lays a pick-up on the track (as the patches and the boss do) ahead of the player, in that lane, then steers into its
    // lane with A and D and runs until the player catches it.
    static void Catch(int powerUpId, float ahead, int lane)
    {
        Transform player = GameObject.Find("Player").transform;
        ControllerScriptCS run = player.GetComponent<ControllerScriptCS>();
        PatchesRandomizerCS patches = player.GetComponent<PatchesRandomizerCS>();
        PowerupScriptCS pickUp = patches.SpawnObject(SceneObject.PowerUp, powerUpId, new Vector3(player.position.x + ahead, 0, patches.LaneToZ(lane)), 0)
            .GetComponent<PowerupScriptCS>();
        Assert.True(Harness.RunUntil(() =>
        {
            if (lane != run.LanePosition)
                EngineLoop.PressKey(lane < run.LanePosition ? KeyCode.A : KeyCode.D);
            return pickUp.state != PUState.Listen;
        }, 10), "the player never caught " + pickUp.name);
    }

    static int Number(string path)
    {
        return int.Parse(Harness.Text(path).TrimEnd('米'));
    }

    [Fact]
    public void AnEndlessRunEndsInTheEndlessResultWhichSavesItsRecord()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        int gold = PlayerModule.Instance.GetGold();
        ModeSelector.GetInstance().SelectEndless();
        Launch();
        EngineLoop.Run(3);
        Die();
        Harness.Click("GameUI/Revive/CancelBtn", 6);
        int distance = Number("EndlessResultUI/Success/Middle/Distance/Label"), won = Number("EndlessResultUI/Success/Middle/Gold/Label");
        Assert.InRange(distance, 250, 300);
        Assert.Equal("最佳纪录：" + distance + "米", Harness.Text("EndlessResultUI/Success/Bottom/BestDistance"));
        Assert.Equal(distance, PlayerModule.Instance.GetBestDistanceRecord());
        Assert.Equal(distance, RankListManager.GetInstance().GetPlayerInfo().iDistance);
        Assert.Equal(gold + won, PlayerModule.Instance.GetGold());
        Assert.Null(Harness.Find("EndlessResultUI/ShareBtn"));

        Harness.Click("EndlessResultUI/RestartBtn", 0);
        InGameScriptCS game = Launch();
        EngineLoop.Run(1);
        Assert.True(game.isGameRun() && game.GetComponent<ControllerScriptCS>().getCurrentMileage() > 50);
        Die();
        Harness.Click("GameUI/Revive/CancelBtn", 6);
        Harness.Click("EndlessResultUI/BackBtn", 3);
        Assert.NotNull(Harness.Find("MenuUI"));
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void ADeathOffersARevivePaidWithAFreeReviveOrDiamonds()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        PlayerModule.Instance.SetFreeReveiveCount(1);
        PlayerModule.Instance.HandleDiamond(30, true);
        ModeSelector.GetInstance().SelectEndless();
        InGameScriptCS game = Launch();
        Die();
        Assert.False(game.isGameRun());
        Assert.Equal("1", Harness.Text("GameUI/Revive/Cost2"));
        Harness.Click("GameUI/Revive/ConfirmBtn", 4);
        Assert.True(game.isGameRun() && Harness.Find("GameUI/Revive") == null);
        Assert.Equal(0, PlayerModule.Instance.GetFreeReveiveCount());

        Die();
        Assert.NotNull(Harness.Find("GameUI/Revive/Cost"));
        Harness.Click("GameUI/Revive/ConfirmBtn", 4);
        Assert.True(game.isGameRun());
        Assert.Equal(10, PlayerModule.Instance.GetDiamond());

        Die();
        Harness.Click("GameUI/Revive/ConfirmBtn");
        Assert.False(game.isGameRun());
        Assert.Equal(10, PlayerModule.Instance.GetDiamond());
        Harness.Click("MsgBoxUI/MsgBox/Cancel");
        Harness.Click("GameUI/Revive/CancelBtn");
        Assert.NotNull(Harness.Find("EndlessResultUI"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void PauseHoldsTheRunUntilContinueAndBackWithItsConfirmReturnsToTheMenu()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        int gold = PlayerModule.Instance.GetGold();
        ModeSelector.GetInstance().SelectEndless();
        ControllerScriptCS run = Launch().GetComponent<ControllerScriptCS>();
        Assert.Null(Harness.Find("GameUI/Countdown"));
        Assert.True(Harness.Find("GameUI/Stats/PauseBtn").GetComponent<UIButton>().isEnabled);
        Harness.Click("GameUI/Stats/PauseBtn");
        float mileage = run.getCurrentMileage();
        EngineLoop.Run(2);
        Assert.Equal(mileage, run.getCurrentMileage());
        Harness.Click("GameUI/Pause/UI/ContinueBtn");
        Assert.Null(Harness.Find("GameUI/Pause"));
        Assert.True(run.getCurrentMileage() > mileage + 50);

        Harness.Click("GameUI/Stats/PauseBtn");
        Harness.Click("GameUI/Pause/UI/BackBtn");
        Harness.Click("GameUI/Pause/UI/TwoConfirm/Two/CancelBtn");
        Assert.Null(Harness.Find("GameUI/Pause/UI/TwoConfirm"));
        Harness.Click("GameUI/Pause/UI/BackBtn");
        Harness.Click("GameUI/Pause/UI/TwoConfirm/Two/ConfirmBtn", 3);
        Assert.NotNull(Harness.Find("MenuUI"));
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(gold, PlayerModule.Instance.GetGold());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void ThePropsBarUsesAPropOrBuysOneForGoldWhenNoneIsLeft()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Magnet, 1);
        ModeSelector.GetInstance().SelectEndless();
        PowerupsMainControllerCS powerups = Launch().GetComponent<PowerupsMainControllerCS>();
        Assert.Equal("x1", Harness.Text("GameUI/Props/Magnet/NumBg/Num"));
        Harness.Click("GameUI/Props/Magnet/MagnetBtn");
        Assert.True(powerups.isPowerupActive(PowerUps.Magnetism));
        Assert.NotNull(Harness.Find("GameUI/Props/Magnet/MagnetShadow"));
        Assert.Equal(0, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet));
        Assert.Equal("500", Harness.Text("GameUI/Props/Magnet/TotalGold/Gold"));

        Harness.Click("GameUI/Props/Helmet/HelmetBtn");
        Assert.True(powerups.isProtectiveCapActive());
        Assert.Equal(3000 - 500, PlayerModule.Instance.GetGold());
        Assert.Equal(0, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.ProtectiveCap));

        PlayerModule.Instance.HandleGold(799 - PlayerModule.Instance.GetGold(), true);
        InGameScriptCS game = powerups.GetComponent<InGameScriptCS>();
        Assert.Equal("800", Harness.Text("GameUI/Props/Invincible/TotalGold/Gold"));
        Harness.Click("GameUI/Props/Invincible/InvincibleBtn");
        Assert.False(game.isGameRun());
        Harness.Click("MsgBoxUI/MsgBox/Cancel");
        Assert.True(game.isGameRun());
        Assert.False(powerups.isPowerupActive(PowerUps.Ghost));
        Assert.Equal(799, PlayerModule.Instance.GetGold());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void CoinsPowerUpsAndGiftBoxesCaughtInTheRunArePaidOnceAtItsEnd()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        ModeSelector.GetInstance().SelectEndless();
        PowerupsMainControllerCS powerups = Launch().GetComponent<PowerupsMainControllerCS>();
        EngineLoop.Run(1.5f);
        Assert.Equal(4, powerups.getCurrencyUnits());
        Assert.Equal("4", Harness.Text("GameUI/Stats/Currency/Value"));
        Catch(1, 100, 1);
        Assert.True(powerups.isPowerupActive(PowerUps.Magnetism));
        Catch(5, 100, -1);
        Catch(5, 100, 0);
        Catch(5, 100, 1);
        EngineLoop.Run(0.5f);
        Assert.Equal("x3", Harness.Text("GameUI/Stats/GiftBox/Value"));
        Assert.Equal(powerups.getCurrencyUnits() + 30, Number("GameUI/Stats/Currency/Value"));

        int[] props = Array.ConvertAll(new[] { 1001, 1002, 1003, 1004 }, id => ActiveItemModule.Instance.GetCurrentNum((ActiveItemType)id));
        Die();
        UnityEngine.Random.seed = 1;
        Harness.Click("GameUI/Revive/CancelBtn", 6);
        BoxRewardItem prop = GamingRewardModule.GetInstance().GetRewardItemList().Find(i => i.type == GameRewardItemType.Item);
        Assert.Equal(1, prop.count);
        Harness.Click("EndlessResultUI/BackBtn", 3);
        for (int id = 1001; id <= 1004; id++)
            Assert.Equal(props[id - 1001] + (id == prop.id ? 1 : 0), ActiveItemModule.Instance.GetCurrentNum((ActiveItemType)id));
        Assert.Empty(Harness.Errors);
    }

    // From the menu over the map and the level's briefing into that mission's run.
    static InGameScriptCS EnterMission(int level)
    {
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
        Harness.Click("SelectLevelUI/Scroll View/UIGrid/LevelItem" + level.ToString("D2"));
        Harness.Click("LevelConditionUI/LevelCondition/EnterGameBtn", 0);
        return BuildParkour();
    }

    [Fact]
    public void AMissionRunShowsItsGoalCountdownProgressAndStarsAndItsEndOpensTheResultWhichSavesIt()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        CharacterModule.Instance.CharacterUpgradeToMaxLevel(10001);   // 20 % more gold from a run
        InGameScriptCS game = EnterMission(1);
        ControllerScriptCS run = game.GetComponent<ControllerScriptCS>();
        Assert.True(Harness.RunUntil(() => Harness.Find("GameLevelUI/LevelGoal") != null, 1));
        Assert.Equal("跑到", Harness.Text("GameLevelUI/LevelGoal/Info/GoalBg/Value"));
        Assert.Equal("x1000", Harness.Text("GameLevelUI/Game/EvaluateStar/Star/TargetNum_03"));
        Assert.Null(Harness.Find("GameUI/Countdown"));
        foreach (string number in new[] { "3", "2", "1" })
            Assert.True(Harness.RunUntil(() => Harness.Find("GameUI/Countdown/Num_0" + number) != null, 3), "no " + number);
        Assert.Equal(0, run.getCurrentMileage());
        Assert.True(Harness.RunUntil(() => game.isGameRun(), 2));
        EngineLoop.PressKey(KeyCode.A);   // the first coins lie in the left lane
        Assert.True(Harness.RunUntil(() => Harness.Find("GameLevelUI/Game/EvaluateStar/Star/Fg_01") != null, 10));
        Assert.InRange(run.getCurrentMileage(), 300, 320);
        Assert.Null(Harness.Find("GameLevelUI/Game/EvaluateStar/Star/Fg_02"));
        Assert.InRange(Number("GameUI/Stats/DistanceBg/Distance"), 290, 320);
        Assert.InRange(Number("GameUI/Stats/ScoreBg/Score"), 580, 640);
        Assert.Equal("AAA", Harness.Text("GameUI/Stats/Life/Fg_01"));
        int coins = game.GetComponent<PowerupsMainControllerCS>().getCurrencyUnits();
        Assert.True(coins >= 4);
        Assert.Equal(coins.ToString(), Harness.Text("GameUI/Stats/Currency/Value"));

        int gold = PlayerModule.Instance.GetGold();
        Assert.True(Harness.RunUntil(() => Harness.Find("MissionResultUI") != null, 20));
        Assert.InRange(run.getCurrentMileage(), 1200, 1230);
        coins = MoneyAndScoreControll.GetInstance().GetGoldForUI();   // the run's gold as the GameUI counted it
        EngineLoop.Run(5);
        Assert.NotNull(Harness.Find("MissionResultUI/Success/Middle/Star_03"));
        Assert.NotNull(Harness.Find("MissionResultUI/Bottom/Reward/Star_03/StateY"));
        int won = Number("MissionResultUI/Bottom/Gold/Num");
        Assert.Equal(coins + (int)Math.Round(coins * 0.2) + 200 + 400 + 800, won);
        Assert.Equal(gold + won, PlayerModule.Instance.GetGold());
        Assert.Equal(3, MissionModule.GetInstance().GetMissionPreview(1, 1).currentStar);
        Harness.Click("MissionResultUI/ContinueBtn", 4);
        Assert.Null(Harness.Find("MissionResultUI"));
        Assert.Null(Harness.Find("SelectLevelUI/Scroll View/UIGrid/LevelItem02/UnLock"));
        Assert.NotNull(Harness.Find("SelectLevelUI/Scroll View/UIGrid/LevelItem01/Star/StarFg_03"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AUseTimeMissionEarnsItsStarsAtTheFinish()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        for (int level = 1; level <= 15; level++)   // as the results of the levels before 2-6 record them
            MissionModule.GetInstance().UpdateMissionStatus(MissionModule.GetInstance().GetMissionData(1 + level / 11, 1 + (level - 1) % 10), 3);
        EnterMission(6);
        Assert.Equal(206UL, ((MissionMode)ModeSelector.GetInstance().CurrentMode).GetMission().uid);
        Assert.True(Harness.RunUntil(() => Harness.Find("MissionResultUI") != null, 40));
        Assert.InRange(GameEvent.GetInt("UseTime"), 20, 26);   // in time for three stars
        EngineLoop.Run(5);
        Assert.NotNull(Harness.Find("MissionResultUI/Success/Middle/Star_03"));
        Assert.Equal(3, MissionModule.GetInstance().GetMissionPreview(2, 6).currentStar);
        Assert.Empty(Harness.Errors);
    }
}
