// The run: the Parkour scene's objects are built as the scene would hold them, then a run is driven by frames and keys.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays whole runs of the game end to end through Harness and EngineLoop, acting as the player and
/// checking what the UI and the modules record. Each test sets up the player's state from the menu,
/// in singletons such as PlayerModule and MissionModule or in PlayerPrefs, and then picks a mode or
/// walks through the tutorial. Launch, Guided and EnterMission all reach BuildParkour, which
/// rebuilds the Parkour scene's objects by hand once the menu scene has unloaded. From there the
/// helpers stand in for input: Die passes an obstacle straight to
/// PlayerController.HandleColliderElement, Catch spawns a pick-up and steers to it with
/// SteerUntil's A and D presses, and Guide and SwipeAt click or drag past tutorial prompts. Every
/// test returns at once when Isolated.Run() is true, and every test ends by requiring
/// Harness.Errors to be empty.
/// </summary>
public class GameplayTests
{
    // The Parkour scene: built right after it activates (the scene stand-in is empty, and the menu's objects go), before
    // LoadSceneFinish starts the mode.
    static InGameScriptCS BuildParkour()
    {
        GameObject menuScene = new GameObject("menu scene");
        // The menu scene's object is used as a load signal: Unity's overloaded == reports a
        // destroyed object as null, so the condition turns true only after the Parkour load has
        // torn down the menu scene; if that never happens within 30 seconds, the assertion fails
        // and prints the logged errors.
        Assert.True(Harness.RunUntil(() => menuScene == null, 30), "Parkour never loaded: " + string.Join("\n", Harness.Errors));
        new GameObject("Main Camera", typeof(Camera), typeof(CameraControllerCS));
        GameObject player = new GameObject("Player");
        // The hierarchy mirrors the player prefab: Player holds PlayerRotation (with PlayerMesh
        // under it) and PlayerEffect (with the Eff_Spinach01 effect under it); the chained
        // assignment on the next line parents both children to Player in one statement.
        Transform rotation = new GameObject("PlayerRotation").transform, effect = new GameObject("PlayerEffect").transform;
        rotation.parent = effect.parent = player.transform;
        new GameObject("PlayerMesh").transform.parent = rotation;
        new GameObject("Eff_Spinach01").transform.parent = effect;
        // All the run's controller components go on the one Player object in this array order, so
        // GetComponent calls from any of them find the others on the same GameObject.
        foreach (Type t in new[] { typeof(InGameScriptCS), typeof(ControllerScriptCS), typeof(SwipeControllerCS), typeof(PowerupsMainControllerCS),
            typeof(CharacterEffectController), typeof(PatchesRandomizerCS), typeof(PlayerController), typeof(TutorialController) })
            player.AddComponent(t);
        new GameObject("Pet", typeof(PetController));
        new GameObject("PlayerFrontCollider", typeof(PlayerFrontColliderScriptCS));
        new GameObject("Boss", typeof(BossGuy));
        // The returned InGameScriptCS is the handle every caller uses to poll isGameRun and
        // isCountDownEnd and to reach the sibling components.
        return player.GetComponent<InGameScriptCS>();
    }

    // The menu, for a player past the guides: the first-play swipe guide is done and the server has tutorials off.
    static void ToMenuPastTheGuides()
    {
        Harness.ToMenu();
        // A value of 1 marks the first-play swipe guide as seen, so the run does not stop for it.
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        GameDataManager.EnableTutorial = false;
    }

    // Builds the run's scene and plays up to the end of the 3-2-1.
    static InGameScriptCS Launch()
    {
        InGameScriptCS game = BuildParkour();
        // Both flags are needed, since the countdown can be over while the game is not yet
        // running; the test fails if the run has not started within 10 seconds.
        Assert.True(Harness.RunUntil(() => game.isCountDownEnd() && game.isGameRun(), 10), "the countdown never ended: " + string.Join("\n", Harness.Errors));
        return game;
    }

    // The player runs into the next obstacle on the track (contacts come from colliders, which do not run here),
    // then the death plays out up to the Revive panel.
    static void Die()
    {
        Transform player = GameObject.Find("Player").transform;
        // Array.Find returns the first BaseObstacle in the Patches hierarchy whose x lies past the
        // player's, which is the obstacle handed to the collision handler below.
        BaseObstacle obstacle = Array.Find(GameObject.Find("Patches").GetComponentsInChildren<BaseObstacle>(), o => o.transform.position.x > player.position.x);
        // The collision is delivered by calling the handler directly, the same entry point Kick
        // uses for a boss bomb.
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
        // The pick-up is placed ahead of the player along x, at ground height, at the z that
        // LaneToZ gives for the lane; the tests use lanes -1, 0 and 1. For example, with the
        // player at x 500 and ahead 100, it lies at x 600.
        PowerupScriptCS pickUp = patches.SpawnObject(SceneObject.PowerUp, powerUpId, new Vector3(player.position.x + ahead, 0, patches.LaneToZ(lane)), 0)
            .GetComponent<PowerupScriptCS>();
        // A pick-up counts as caught once its state leaves PUState.Listen; the player must reach
        // it within 10 seconds.
        Assert.True(SteerUntil(run, lane, () => pickUp.state != PUState.Listen, 10), "the player never caught " + pickUp.name);
    }

    // Runs frames, steering into that lane with A and D, until done.
    static bool SteerUntil(ControllerScriptCS run, int lane, Func<bool> done, float seconds)
    {
        return Harness.RunUntil(() =>
        {
            // Only one key is pressed per frame, and only while the lane differs. For example,
            // from lane 1 towards lane -1, A is pressed on one frame and again on a later frame
            // while the lane is still 0, and then pressing stops.
            if (lane != run.LanePosition)
                EngineLoop.PressKey(lane < run.LanePosition ? KeyCode.A : KeyCode.D);
            // The done condition is checked after the steering key of that frame, so the player
            // keeps steering until the condition holds or the time runs out.
            return done();
        }, seconds);
    }

    // Past that place, the player steers into that lane and runs until an aircraft of the track lifts it.
    static void FlyIn(int lane, float from)
    {
        ControllerScriptCS run = GameObject.Find("Player").GetComponent<ControllerScriptCS>();
        // The player first runs without steering until it passes x = from, so the lane change
        // happens close to the aircraft, within 60 seconds.
        Assert.True(Harness.RunUntil(() => run.transform.position.x > from, 60));
        Assert.True(SteerUntil(run, lane, () => run.GetComponent<PowerupsMainControllerCS>().isPowerupActive(PowerUps.Aircraft), 60),
            "no aircraft: " + string.Join("\n", Harness.Errors));
    }

    /// <summary>
    /// Reads a numeric label by stripping any trailing 米 characters and parsing the rest as an
    /// integer; int.Parse throws if anything else is left in the text.
    /// </summary>
    static int Number(string path)
    {
        return int.Parse(Harness.Text(path).TrimEnd('米'));
    }

    // With the tutorial on (the server's default), for a player who has passed the levels before that one and done those
    // guides: the menu's guides lead to the map, the clicks from there into the run, whose scene is then built.
    static InGameScriptCS Guided(int level, int[] guidesDone, params string[] clicks)
    {
        Harness.ToMenu();
        // Clicks the first menu guide page; the records and mission statuses below are set only
        // after this click.
        Harness.Click("Tutorial_101/Pages/Page_0");
        foreach (int guide in guidesDone)
            PlayerModule.Instance.SetTutorialRecord(guide);
        // Marks chapter 1's missions 1 to level - 1 with status 3. For level 4 that covers
        // missions 1, 2 and 3; for level 1 the loop does not run.
        for (int mission = 1; mission < level; mission++)
            MissionModule.GetInstance().UpdateMissionStatus(MissionModule.GetInstance().GetMissionData(1, mission), 3);
        if (level > 1)
            PlayerPrefs.SetInt("IsFirstPlay", 1);   // as level 1's guides of the moves saved it
        // This click on Tutorial_0 leads to the map.
        Harness.Click("Tutorial_0/Pages/Page_0", 6);
        // Each click except the last is followed by the 3 argument; the last one, which starts the
        // run, gets 0, so BuildParkour can build the scene right away.
        for (int i = 0; i < clicks.Length; i++)
            Harness.Click(clicks[i], i < clicks.Length - 1 ? 3 : 0);
        return BuildParkour();
    }

    // A guide of the run (Tutorial_<id>) shows when the player reaches its place; the player clicks it.
    static void Guide(int id)
    {
        // A run guide may sit far down the track, so the wait allows up to 80 seconds; half a
        // second then passes before the page is clicked.
        Assert.True(Harness.RunUntil(() => Harness.Find("Tutorial_" + id) != null, 80), "no guide " + id + ": " + string.Join("\n", Harness.Errors));
        EngineLoop.Run(0.5f);
        Harness.Click("Tutorial_" + id + "/Pages/Page_0", 0);
    }

    // A guide of a move (a GameUI sign or a Tutorial_<id>) holds the run at its place until the player swipes that way.
    static void SwipeAt(string guide, Vector3 way)
    {
        Assert.True(Harness.RunUntil(() => Harness.Find(guide) != null, 30), "no " + guide + ": " + string.Join("\n", Harness.Errors));
        EngineLoop.Run(0.5f);
        // The drag starts at screen point (300, 300) and moves 100 pixels the given way over 0.1
        // seconds. For Vector3.up it ends at (300, 400, 0).
        EngineLoop.Drag(new Vector3(300, 300, 0), new Vector3(300, 300, 0) + way * 100, 0.1f);
        // The guide must be gone as soon as the drag ends, which shows that the swipe itself
        // released the hold.
        Assert.Null(Harness.Find(guide));
    }

    [Fact]
    public void AnEndlessRunEndsInTheEndlessResultWhichSavesItsRecord()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        // Gold is read before the run, so the check after the result can require exactly the
        // amount the result shows as won.
        int gold = PlayerModule.Instance.GetGold();
        ModeSelector.GetInstance().SelectEndless();
        Launch();
        // Three seconds of running before the death put the distance in the 250 to 300 range
        // asserted below.
        EngineLoop.Run(3);
        Die();
        // Declining the revive ends the run and opens the endless result.
        Harness.Click("GameUI/Revive/CancelBtn", 6);
        int distance = Number("EndlessResultUI/Success/Middle/Distance/Label"), won = Number("EndlessResultUI/Success/Middle/Gold/Label");
        Assert.InRange(distance, 250, 300);
        Assert.Equal("最佳纪录：" + distance + "米", Harness.Text("EndlessResultUI/Success/Bottom/BestDistance"));
        // The result's distance has to be saved both as the player's best distance and in the rank
        // list's player info.
        Assert.Equal(distance, PlayerModule.Instance.GetBestDistanceRecord());
        Assert.Equal(distance, RankListManager.GetInstance().GetPlayerInfo().iDistance);
        Assert.Equal(gold + won, PlayerModule.Instance.GetGold());
        // No share button is expected on this result.
        Assert.Null(Harness.Find("EndlessResultUI/ShareBtn"));

        Harness.Click("EndlessResultUI/RestartBtn", 0);
        InGameScriptCS game = Launch();
        EngineLoop.Run(1);
        // After only one second of the restarted run the mileage already passes 50, which shows
        // that Restart leads straight into a new running game.
        Assert.True(game.isGameRun() && game.GetComponent<ControllerScriptCS>().getCurrentMileage() > 50);
        Die();
        Harness.Click("GameUI/Revive/CancelBtn", 6);
        // Back on the endless result leaves the run: the menu UI and the Menu scene are both
        // checked.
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
        // One free revive is set and 30 diamonds are added, so the first revive uses the free one
        // and the second uses diamonds.
        PlayerModule.Instance.SetFreeReveiveCount(1);
        PlayerModule.Instance.HandleDiamond(30, true);
        ModeSelector.GetInstance().SelectEndless();
        InGameScriptCS game = Launch();
        Die();
        Assert.False(game.isGameRun());
        // Cost2 shows the single free revive while one is available.
        Assert.Equal("1", Harness.Text("GameUI/Revive/Cost2"));
        Harness.Click("GameUI/Revive/ConfirmBtn", 4);
        Assert.True(game.isGameRun() && Harness.Find("GameUI/Revive") == null);
        // Confirming the revive used the free one, leaving a count of 0.
        Assert.Equal(0, PlayerModule.Instance.GetFreeReveiveCount());

        Die();
        // With no free revive left, the panel shows the Cost element, which is the diamond price.
        Assert.NotNull(Harness.Find("GameUI/Revive/Cost"));
        Harness.Click("GameUI/Revive/ConfirmBtn", 4);
        Assert.True(game.isGameRun());
        // The diamond revive leaves 10 diamonds.
        Assert.Equal(10, PlayerModule.Instance.GetDiamond());

        Die();
        // With 10 diamonds the confirm does not revive: the run stays stopped, the diamonds are
        // unchanged, and a message box opens, which is cancelled before the revive is declined.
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
        // The pause button must be enabled as soon as the countdown is gone.
        Assert.True(Harness.Find("GameUI/Stats/PauseBtn").GetComponent<UIButton>().isEnabled);
        Harness.Click("GameUI/Stats/PauseBtn");
        float mileage = run.getCurrentMileage();
        EngineLoop.Run(2);
        // While paused, two seconds of frames leave the mileage exactly as it was.
        Assert.Equal(mileage, run.getCurrentMileage());
        Harness.Click("GameUI/Pause/UI/ContinueBtn");
        Assert.Null(Harness.Find("GameUI/Pause"));
        // After Continue, the mileage has to rise by more than 50 within the frames the click
        // runs.
        Assert.True(run.getCurrentMileage() > mileage + 50);

        run.SendMessage("OnApplicationPause", false);   // the phone brings the game back from the background: paused again
        Assert.NotNull(Harness.Find("GameUI/Pause"));
        mileage = run.getCurrentMileage();
        EngineLoop.Run(1);
        Assert.Equal(mileage, run.getCurrentMileage());
        Harness.Click("GameUI/Pause/UI/BackBtn");
        // Cancelling the two-step confirm closes only the confirm, and the pause panel stays open.
        Harness.Click("GameUI/Pause/UI/TwoConfirm/Two/CancelBtn");
        Assert.Null(Harness.Find("GameUI/Pause/UI/TwoConfirm"));
        Harness.Click("GameUI/Pause/UI/BackBtn");
        Harness.Click("GameUI/Pause/UI/TwoConfirm/Two/ConfirmBtn", 3);
        Assert.NotNull(Harness.Find("MenuUI"));
        Assert.Equal("Menu", Application.loadedLevelName);
        // Leaving from the pause menu pays no gold for the run.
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
        // The prop bar shows the one magnet that was added.
        Assert.Equal("x1", Harness.Text("GameUI/Props/Magnet/NumBg/Num"));
        Harness.Click("GameUI/Props/Magnet/MagnetBtn");
        Assert.True(powerups.isPowerupActive(PowerUps.Magnetism));
        Assert.NotNull(Harness.Find("GameUI/Props/Magnet/MagnetShadow"));
        Assert.Equal(0, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet));
        // Once no magnet is left, the button shows its gold price of 500 instead of a count.
        Assert.Equal("500", Harness.Text("GameUI/Props/Magnet/TotalGold/Gold"));

        Harness.Click("GameUI/Props/Helmet/HelmetBtn");
        Assert.True(powerups.isProtectiveCapActive());
        // With no helmet in stock, the click buys and uses one directly: the 3000 starting gold
        // drops by its 500 price and the stock stays at 0.
        Assert.Equal(3000 - 500, PlayerModule.Instance.GetGold());
        Assert.Equal(0, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.ProtectiveCap));

        // HandleGold is given the difference to 799, which leaves gold one short of the 800 the
        // invincible prop costs. From the 2500 left after the helmet, the delta is 799 - 2500 =
        // -1701.
        PlayerModule.Instance.HandleGold(799 - PlayerModule.Instance.GetGold(), true);
        InGameScriptCS game = powerups.GetComponent<InGameScriptCS>();
        Assert.Equal("800", Harness.Text("GameUI/Props/Invincible/TotalGold/Gold"));
        Harness.Click("GameUI/Props/Invincible/InvincibleBtn");
        // Being short of gold stops the run and opens a message box; Cancel resumes the run.
        Assert.False(game.isGameRun());
        Harness.Click("MsgBoxUI/MsgBox/Cancel");
        Assert.True(game.isGameRun());
        Harness.Click("GameUI/Props/Invincible/InvincibleBtn");
        Harness.Click("MsgBoxUI/MsgBox/Confirm");   // the billing answers unpaid: the buy-props panel waits for Continue
        Assert.False(game.isGameRun());
        Harness.Click("GameUI/BuyProps/ContinueBtn");
        Assert.True(game.isGameRun() && Harness.Find("GameUI/BuyProps") == null);
        // The invincible prop was not granted, as the Ghost power-up is not active, and the gold
        // stays at 799.
        Assert.False(powerups.isPowerupActive(PowerUps.Ghost));
        Assert.Equal(799, PlayerModule.Instance.GetGold());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AVipPlayersAircraftAndBlessingOffersCountDownEachOnItsOwnAndTheGoldBlessingRaisesTheRunsGold()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        ShopModule.Instance.UpdateRechargeRecord(8, 60);   // VIP 2: the blessing offer, and 8 % more gold
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Aircraft, 1);
        ModeSelector.GetInstance().SelectEndless();
        Launch();
        EngineLoop.Run(2);
        // Two seconds into the run, the aircraft offer and the blessing offer each show their own
        // countdown at 3.
        Assert.Equal("3", Harness.Text("GameUI/Props/Aerocraft/CountdownAerocraft"));
        Assert.Equal("3", Harness.Text("GameUI/Props/Blessing/LuckBlessing/CountdownBlessing"));
        UnityEngine.Random.seed = 1;   // the roll draws the gold blessing, 20 %
        LanguageManager.Instance.lanType = LanguageManager.LanguageType.ENG;   // a build set to English
        LanguageManager.Instance.SetLanguage();
        Harness.Click("GameUI/Props/Blessing/LuckBlessing/BlessingBtn", 0);
        Assert.True(Harness.RunUntil(() => Harness.Find("GameUI/Props/Blessing/blessingTitle") != null, 5));
        // The title is checked in English, which is why the language was switched just before the
        // click.
        Assert.Equal("Lucky blessing: +20% gold this run", Harness.Text("GameUI/Props/Blessing/blessingTitle"));
        Catch(5, 100, 0);   // a gift box's 10 gold
        Die();
        Harness.Click("GameUI/Revive/CancelBtn", 6);
        int coins = MoneyAndScoreControll.GetInstance().GetGoldForUI();   // the run's gold as the GameUI counted it
        Assert.True(coins >= 14);   // the first coins and the box
        // Math.Round rounds halves to even. For example, with 14 coins, 14 × 0.08 = 1.12 rounds to
        // 1, so paid is 15; then 15 × 0.2 = 3, so the result must show 18.
        int paid = coins + (int)Math.Round(coins * 0.08);   // with VIP 2's 8 %, then the blessing's 20 % of that
        Assert.Equal(paid + (int)Math.Round(paid * 0.2), Number("EndlessResultUI/Success/Middle/Gold/Label"));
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
        // In 1.5 seconds of running the player picks up the first 4 coins, and the stats label
        // shows the same count.
        Assert.Equal(4, powerups.getCurrencyUnits());
        Assert.Equal("4", Harness.Text("GameUI/Stats/Currency/Value"));
        // Pick-up 1 turns on Magnetism; the next three calls lay pick-up 5, a gift box, in each of
        // the three lanes.
        Catch(1, 100, 1);
        Assert.True(powerups.isPowerupActive(PowerUps.Magnetism));
        Catch(5, 100, -1);
        Catch(5, 100, 0);
        Catch(5, 100, 1);
        EngineLoop.Run(0.5f);
        Assert.Equal("x3", Harness.Text("GameUI/Stats/GiftBox/Value"));
        // The three boxes add 10 gold each, so the currency label reads 30 above the collected
        // coin units.
        Assert.Equal(powerups.getCurrencyUnits() + 30, Number("GameUI/Stats/Currency/Value"));

        // The counts of item types 1001 to 1004 are kept, indexed by id - 1001, so the check after
        // the result can find the one extra item.
        int[] props = Array.ConvertAll(new[] { 1001, 1002, 1003, 1004 }, id => ActiveItemModule.Instance.GetCurrentNum((ActiveItemType)id));
        Die();
        // Unity's random is seeded just before declining the revive, so the result's rewards are
        // drawn the same way on every run of the test.
        UnityEngine.Random.seed = 1;
        Harness.Click("GameUI/Revive/CancelBtn", 6);
        BoxRewardItem prop = GamingRewardModule.GetInstance().GetRewardItemList().Find(i => i.type == GameRewardItemType.Item);
        Assert.Equal(1, prop.count);
        Harness.Click("EndlessResultUI/BackBtn", 3);
        // Exactly the item type matching the reward's id must have gained 1, and every other type
        // must be unchanged.
        for (int id = 1001; id <= 1004; id++)
            Assert.Equal(props[id - 1001] + (id == prop.id ? 1 : 0), ActiveItemModule.Instance.GetCurrentNum((ActiveItemType)id));
        Assert.Empty(Harness.Errors);
    }

    // From the menu over the map and the level's briefing into that mission's run.
    static InGameScriptCS EnterMission(int level)
    {
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
        // Level items are named with two digits, so level 6 is looked up as LevelItem06.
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
        // The goal panel shows before the countdown, and the countdown stays hidden while the
        // panel is up.
        Assert.True(Harness.RunUntil(() => Harness.Find("GameLevelUI/LevelGoal") != null, 1));
        Assert.Equal("跑到", Harness.Text("GameLevelUI/LevelGoal/Info/GoalBg/Value"));
        Assert.Equal("x1000", Harness.Text("GameLevelUI/Game/EvaluateStar/Star/TargetNum_03"));
        Assert.Null(Harness.Find("GameUI/Countdown"));
        // The countdown digits must appear in the order 3, 2, 1, each within 3 seconds, and the
        // mileage stays 0 until the run begins.
        foreach (string number in new[] { "3", "2", "1" })
            Assert.True(Harness.RunUntil(() => Harness.Find("GameUI/Countdown/Num_0" + number) != null, 3), "no " + number);
        Assert.Equal(0, run.getCurrentMileage());
        Assert.True(Harness.RunUntil(() => game.isGameRun(), 2));
        EngineLoop.PressKey(KeyCode.A);   // the first coins lie in the left lane
        // The first star fills at about 300 m, while the second is still empty.
        Assert.True(Harness.RunUntil(() => Harness.Find("GameLevelUI/Game/EvaluateStar/Star/Fg_01") != null, 10));
        Assert.InRange(run.getCurrentMileage(), 300, 320);
        Assert.Null(Harness.Find("GameLevelUI/Game/EvaluateStar/Star/Fg_02"));
        Assert.InRange(Number("GameUI/Stats/DistanceBg/Distance"), 290, 320);
        // The score range is twice the distance range, 580 to 640 against 290 to 320.
        Assert.InRange(Number("GameUI/Stats/ScoreBg/Score"), 580, 640);
        Assert.Equal("AAA", Harness.Text("GameUI/Stats/Life/Fg_01"));
        int coins = game.GetComponent<PowerupsMainControllerCS>().getCurrencyUnits();
        Assert.True(coins >= 4);
        Assert.Equal(coins.ToString(), Harness.Text("GameUI/Stats/Currency/Value"));

        int gold = PlayerModule.Instance.GetGold();
        Assert.True(Harness.RunUntil(() => Harness.Find("MissionResultUI") != null, 80));
        Assert.InRange(run.getCurrentMileage(), 9000, 9040);   // the start of the last of its 16 maps
        coins = MoneyAndScoreControll.GetInstance().GetGoldForUI();   // the run's gold as the GameUI counted it
        EngineLoop.Run(5);
        // The finished mission shows three stars, and the reward for the third is marked as
        // reached.
        Assert.NotNull(Harness.Find("MissionResultUI/Success/Middle/Star_03"));
        Assert.NotNull(Harness.Find("MissionResultUI/Bottom/Reward/Star_03/StateY"));
        int won = Number("MissionResultUI/Bottom/Gold/Num");
        // The result's gold is the run's coins plus 20 % of them, rounded, plus 200, 400 and 800
        // for the three stars. For example, 50 coins give 50 + 10 + 1400 = 1460.
        Assert.Equal(coins + (int)Math.Round(coins * 0.2) + 200 + 400 + 800, won);
        Assert.Equal(gold + won, PlayerModule.Instance.GetGold());
        // Three stars are saved for chapter 1, mission 1.
        Assert.Equal(3, MissionModule.GetInstance().GetMissionPreview(1, 1).currentStar);
        Harness.Click("MissionResultUI/ContinueBtn", 4);
        Assert.Null(Harness.Find("MissionResultUI"));
        // The lock node of level 2 is gone, and level 1 now shows its third star on the map.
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

    [Fact]
    public void ANewPlayersFirstLevelHoldsForTheGoalTheMovesAndTheMagnetAndGoesOnToItsEnd()
    {
        if (Isolated.Run()) return;
        InGameScriptCS game = Guided(1, new int[0], "Tutorial_102/Pages/Page_0", "Tutorial_2/Pages/Page_0", "Tutorial_108/Pages/Page_0",
            "Tutorial_3/Pages/Page_0");
        // The game is frozen while this guide's target is shown, with timeScale at 0, and clicking
        // the page restores it to 1.
        Assert.True(Harness.RunUntil(() => Harness.Find("Tutorial_109/Pages/Page_0/Target/Info(Clone)") != null, 5));
        Assert.Equal(0, Time.timeScale);
        Harness.Click("Tutorial_109/Pages/Page_0");
        Assert.Equal(1, Time.timeScale);
        // The four move guides come in this order: up, down, right, left.
        SwipeAt("GameUI/Guide/Up", Vector3.up);
        SwipeAt("GameUI/Guide/Down", Vector3.down);
        SwipeAt("GameUI/Guide/Right", Vector3.right);
        SwipeAt("GameUI/Guide/Left", Vector3.left);
        Guide(113);
        Guide(123);
        Assert.InRange(game.transform.position.x, 8540, 8550);
        Assert.False(game.isGameRun());   // held on for the next guide
        Guide(22);
        // Clicking the last guide resumes the run with the magnet active, and the level then runs
        // on to its result.
        Assert.True(game.isGameRun() && game.GetComponent<PowerupsMainControllerCS>().isPowerupActive(PowerUps.Magnetism));
        Assert.True(Harness.RunUntil(() => Harness.Find("MissionResultUI") != null, 10));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void LevelTwosGuidesGrantAPetAndACapAtItsStartAndHoldTheRunAt1300m()
    {
        if (Isolated.Run()) return;
        // The guidesDone list holds the level 1 guides already done, plus 103, so only level 2's
        // own guides appear.
        InGameScriptCS game = Guided(2, new[] { 102, 2, 108, 3, 109, 113, 123, 22, 103 }, "Tutorial_5/Pages/Page_0", "Tutorial_6/Pages/Page_0");
        Guide(118);
        // The pet granted by the first guide appears as a clone under the Pet object.
        Assert.NotNull(GameObject.Find("Pet/pet_001(Clone)"));
        Guide(115);
        Guide(20);
        Assert.True(game.GetComponent<PowerupsMainControllerCS>().isProtectiveCapActive());
        Guide(110);
        // The run is held at about 1300 m until the player acts.
        Assert.InRange(game.transform.position.x, 1300, 1305);
        FlyIn(-1, 3000);   // the aircraft at 3300 m, in the left lane
        SwipeAt("Tutorial_111", Vector3.right);
        // After the swipe out of the first aircraft, the player is at about 3505 to 3530 m.
        Assert.InRange(game.transform.position.x, 3505, 3530);
        FlyIn(1, 8400);   // the one at 8700 m, in the right lane
        SwipeAt("Tutorial_112", Vector3.left);
        Assert.InRange(game.transform.position.x, 8825, 8855);
        Assert.True(Harness.RunUntil(() => Harness.Find("MissionResultUI") != null, 10));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void LevelFoursGuidesTeachJumpDuckAndTheMagnetWhichAPlayerShortOfGoldGetsFree()
    {
        if (Isolated.Run()) return;
        InGameScriptCS game = Guided(4, new[] { 102, 108, 109, 106, 15, 17, 18 }, "SelectLevelUI/Scroll View/UIGrid/LevelItem04",
            "LevelConditionUI/LevelCondition/EnterGameBtn");
        ControllerScriptCS run = game.GetComponent<ControllerScriptCS>();
        // Gold is set to 100 through its difference, which is below the magnet's price, so buying
        // it opens the free-magnet guide.
        PlayerModule.Instance.HandleGold(100 - PlayerModule.Instance.GetGold(), true);
        SwipeAt("Tutorial_121", Vector3.up);
        // The jump guide's swipe resumes the run with the player in the air, at y above 0; the
        // duck guide's swipe puts it in the duck state.
        Assert.True(game.isGameRun() && game.transform.position.y > 0);
        SwipeAt("Tutorial_122", Vector3.down);
        Assert.True(game.isGameRun() && run.InDuckState);

        Harness.Click("GameUI/Props/Magnet/MagnetBtn");   // none left, and 100 gold is short of its 500
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
        Harness.Click("GameUI/BuyProps/PlayerGuide/bg");   // a free magnet
        // The guide's placeholder must be shown, and the buy-props panel stays open after the
        // first click on the guide.
        Assert.NotNull(Harness.Find("GameUI/PlayerGuide/Dommy"));
        Harness.Click("GameUI/PlayerGuide/bg");
        Assert.NotNull(Harness.Find("GameUI/BuyProps"));
        Harness.Click("GameUI/PlayerGuide/bg");   // used at once
        Assert.True(game.isGameRun() && game.GetComponent<PowerupsMainControllerCS>().isPowerupActive(PowerUps.Magnetism));
        Assert.Null(Harness.Find("GameUI/BuyProps"));
        // The free magnet is used at once, so the stock stays at 0; 20 fragments with id 1100 are
        // counted afterwards.
        Assert.Equal(0, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet));
        Assert.Equal(20, FragmentModule.GetInstance().GetCurrentFragmentNum(1100));

        Guide(117);
        // The run is held at about 7100 m for the next guide.
        Assert.InRange(game.transform.position.x, 7100, 7110);
        Guide(21);
        Assert.True(Harness.RunUntil(() => Harness.Find("MissionResultUI") != null, 10));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void TheFirstEndlessResultsGuideLeadsBackToTheMenu()
    {
        if (Isolated.Run()) return;
        // Only guides 102 and 104 are recorded, so the run passes through guides 106, 15, 17 and
        // 18 on its way in.
        Guided(4, new[] { 102, 104 }, "Tutorial_106/Pages/Page_0", "Tutorial_15/Pages/Page_0", "Tutorial_17/Pages/Page_0", "Tutorial_18/Pages/Page_0");
        Assert.True(Harness.RunUntil(() => GameObject.Find("Player").GetComponent<InGameScriptCS>().isGameRun(), 10));
        Die();
        Harness.Click("GameUI/Revive/CancelBtn");
        // After the first endless death, Tutorial_124 points at the result's back button; clicking
        // it leads to Tutorial_30, which points at the menu's mission entry.
        Assert.True(Harness.RunUntil(() => Harness.Find("Tutorial_124/Pages/Page_0/Target/BackBtn(Clone)") != null, 10));
        Harness.Click("Tutorial_124/Pages/Page_0", 3);
        Assert.NotNull(Harness.Find("Tutorial_30/Pages/Page_0/Target/MissionEnterButton(Clone)"));
        Assert.Empty(Harness.Errors);
    }

    // The player kicks a bomb that lies just ahead back at the boss.
    static void Kick(PlayerController player)
    {
        // The bomb is weapon 1, spawned 30 units ahead of the player and passed straight to the
        // collision handler, as Die does with an obstacle.
        GameObject bomb = player.GetComponent<PatchesRandomizerCS>().SpawnObject(SceneObject.Weapon, 1, player.transform.position + new Vector3(30, 0, 0), 0);
        player.HandleColliderElement(bomb.GetComponent<AttackBossProjectile>());
    }

    [Fact]
    public void TheBossFightsInItsPlaceAndItsDefeatLeavesThePlayerVulnerable()
    {
        if (Isolated.Run()) return;
        ToMenuPastTheGuides();
        ModeSelector.GetInstance().SelectEndless();
        PlayerController player = Launch().GetComponent<PlayerController>();
        BossGuy boss = GameObject.Find("Boss").GetComponent<BossGuy>();
        Assert.True(Harness.RunUntil(() => boss.IsFighting(), 60));   // the boss's place, 4200-6600 m
        // Past 6610 m the first boss stage has ended and the boss is no longer fighting.
        Assert.True(Harness.RunUntil(() => player.transform.position.x > 6610, 30));
        Assert.False(boss.IsFighting());

        Assert.True(Harness.RunUntil(() => boss.IsFighting(), 60));   // the next, from 10200 m
        // The player kicks a bomb every 0.7 seconds until the boss is dead.
        while (!boss.IsBossDead())
        {
            Kick(player);
            EngineLoop.Run(0.7f);
        }
        // One more kick after the defeat finds the player a ghost, and the boss then stops
        // fighting within 3 seconds.
        Kick(player);
        Assert.True(PowerupsMainControllerCS.IsGhost);
        Assert.True(Harness.RunUntil(() => !boss.IsFighting(), 3));
        EngineLoop.Run(3);   // the defeat's view
        // Once the defeat has played out, time runs at normal speed and the ghost state is off.
        Assert.Equal(1, Time.timeScale);
        Assert.False(PowerupsMainControllerCS.IsGhost);
        Assert.True(Harness.RunUntil(() => player.transform.position.x > 12000, 30));   // obstacles again, out of the boss's place
        // Dying to an obstacle after the fight shows that the player is no longer protected.
        Die();
        Assert.Empty(Harness.Errors);
    }
}
