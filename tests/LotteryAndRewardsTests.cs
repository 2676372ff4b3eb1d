// Lottery, gift codes, activities, star rewards and the reward service.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the lottery, gift-code, activity, map star-reward and direct reward-granting flows
/// through the UI as a player would, and checks labels, holdings and the XML logs the game writes
/// to its save folder. Most tests call Isolated.Run first, so their body runs in a fresh load of
/// the game, and then use Harness to reach the main menu, click paths and run frames. The gift-code
/// and every-kind tests instead call Isolated.Invoke twice on one save folder, so the second load
/// sees only what the first one saved. Expected amounts build on the 3000 gold and 0 diamonds a new
/// player holds, as the before-snapshot in the every-kind test asserts.
/// </summary>
public class LotteryAndRewardsTests
{
    /// <summary>
    /// Reads the whole lottery log from the persistent data folder. The tests search it as text for
    /// the Count attribute of the single-draw and ten-draw records instead of parsing the XML.
    /// </summary>
    static string LotteryLog()
    {
        return File.ReadAllText(CommonFuns.GetPersistentDataPath("/LotteryLog.xml"));
    }

    /// <summary>
    /// Clicks the child at that index under parent, for list entries whose names repeat as clones.
    /// The assert fails the test when nothing answers the click, and the second of frames lets the
    /// opened screen settle before the next lookup.
    /// </summary>
    static void ClickChild(string parent, int index)
    {
        Assert.True(UICamera.Click(Harness.Find(parent).transform.GetChild(index).gameObject));
        EngineLoop.Run(1);
    }

    [Fact]
    public void ASingleDrawTakes1000GoldAndGrantsTheShownPrize()
    {
        // Outside an isolated load this call reruns the whole test in a fresh one and returns
        // true, so the rest of the body runs only inside that load; most tests below open the same
        // way.
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/CenterBar/LotteryButton");
        // Unity's random state is global, so the seed is set just before the click. Any other
        // random draw between seeding and the buy would shift the rolled prize.
        UnityEngine.Random.seed = 1; // the draw rolls 500 gold
        Harness.Click("LotteryUI/Animation/Single/BuyButton", 2);
        Assert.Equal("金币", Harness.Text("LotteryUI/SuccessPanel/Name"));
        Assert.Equal("x500", Harness.Text("LotteryUI/SuccessPanel/RewardParent/LotteryPrizeItem01/Num"));
        // 3000 starting gold, minus the 1000 the draw costs, plus the 500 won, gives 2500. The top
        // bar's gold label must show the same value.
        Assert.Equal(2500, PlayerModule.Instance.GetGold());
        Assert.Equal("2500", Harness.Text("TopStatusUI/Bar/GoldButton/Label"));
        Assert.Contains("<SingleRecord Count=\"1\"", LotteryLog());
        UnityEngine.Random.seed = 12; // the second draw rolls the fire jeep
        // Again draws a second time without closing the panel. The remaining 2500 gold still
        // covers it, and the single-draw count in the log moves from 1 to 2.
        Harness.Click("LotteryUI/SuccessPanel/AgainButton", 2);
        Assert.Equal("火焰吉普", Harness.Text("LotteryUI/SuccessPanel/Name"));
        Assert.True(PetModule.Instance.HasPet(20002));
        Assert.Contains("<SingleRecord Count=\"2\"", LotteryLog());
        Harness.Click("LotteryUI/SuccessPanel/ConfirmButton");
        Assert.Null(Harness.Find("LotteryUI/SuccessPanel"));
        // Errors holds every error or exception the game logged since Start, so an empty list
        // means the whole flow ran without a logged failure.
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void OnAPhoneSetToFrenchTheMenuOpensAndADrawGrants()
    {
        if (Isolated.Run()) return;
        // The culture is saved here and restored in finally, because CurrentCulture belongs to the
        // running thread and would otherwise carry into whatever runs on it next.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");     // a quarter is "0,25" there, "0.25" in the lottery's config
        try
        {
            Harness.ToMenu();
            Harness.Click("MenuUI/Menu/CenterBar/LotteryButton");
            UnityEngine.Random.seed = 1; // the draw rolls 500 gold
            Harness.Click("LotteryUI/Animation/Single/BuyButton", 2);
            Assert.Equal("x500", Harness.Text("LotteryUI/SuccessPanel/RewardParent/LotteryPrizeItem01/Num"));
            Assert.Empty(Harness.Errors);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ShortOfGoldOffersTheGoldPackAndOnlyAPaidTenDrawGrants()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        // Leaves 3000 − 2500 = 500 gold, below the 1000 a single draw costs, so the buy opens the
        // gold-pack offer instead of drawing.
        PlayerModule.Instance.HandleGold(-2500, false);
        Harness.Click("MenuUI/Menu/CenterBar/LotteryButton");
        Harness.Click("LotteryUI/Animation/Single/BuyButton");
        Assert.Contains("10000金币", Harness.Text("MsgBoxUI/MsgBox/Content"));
        Harness.Click("MsgBoxUI/MsgBox/Cancel");
        // Cancelling the offer must neither charge nor draw: gold stays at 500 and no success
        // panel appears.
        Assert.Equal(500, PlayerModule.Instance.GetGold());
        Assert.Null(Harness.Find("LotteryUI/SuccessPanel"));

        // The ten-draw is bought with money. Confirming places an order with ChannelSdk.Billing,
        // which records it in Orders as unpaid while Paid is false, so nothing is drawn and the
        // ten-draw count stays 0.
        Harness.Click("LotteryUI/Animation/More/BuyButton");
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
        Assert.Contains("4002 MM4002 unpaid", ChannelSdk.Billing.Orders);
        Assert.Null(Harness.Find("LotteryUI/SuccessPanel"));
        Assert.Contains("<MoreRecord Count=\"0\"", LotteryLog());

        // Once Billing reports payment the same purchase goes through. The five-second wait gives
        // the ten prizes time to appear, one child of RewardParent each.
        ChannelSdk.Billing.Paid = true;
        Harness.Click("LotteryUI/Animation/More/BuyButton");
        Harness.Click("MsgBoxUI/MsgBox/Confirm", 5);
        Assert.Equal(10, Harness.Find("LotteryUI/SuccessPanel/RewardParent").transform.childCount);
        Assert.Contains("<MoreRecord Count=\"1\"", LotteryLog());
    }

    [Fact]
    public void AGiftCodeGrantsItsItemsOnceAndABadCodeShowsTheServersError()
    {
        // Both loads share this save folder, so the second run starts from what the first
        // redemption saved.
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", System.Guid.NewGuid().ToString("N"));
        Isolated.Invoke(typeof(LotteryAndRewardsTests), nameof(RedeemGiftCodes), dir, true);
        GameServer.Server.Stop();   // the player's process ends, and the server with it; the next start starts it anew
        Isolated.Invoke(typeof(LotteryAndRewardsTests), nameof(RedeemGiftCodes), dir, false);
    }

    /// <summary>
    /// Runs inside an isolated load. With first true it redeems the lowercase code and checks 3000
    /// + 1000 = 4000 gold and 20 diamonds. Both runs then try each code in answers, and every one
    /// must leave the input box open behind a message and grant nothing.
    /// </summary>
    static void RedeemGiftCodes(string dir, bool first)
    {
        Harness.ToMenu(dir);
        // StackOnButton is clicked before ExchangeBtn, because Harness.Find is built on
        // GameObject.Find and reaches only active objects.
        Harness.Click("MenuUI/Menu/TopBar/SettingBar/StackOnButton");
        if (first)
        {
            Harness.Click("MenuUI/Menu/TopBar/SettingBar/ExchangeBtn");
            Harness.Find("SerialCodeUI/InputBox/Animation/Input").GetComponent<UIInput>().value = "welcome2016";
            Harness.Click("SerialCodeUI/InputBox/Animation/ConfirmBtn");
            Assert.Equal("x1000", Harness.Text("SerialCodeUI/Success/Reward/LotteryPrizeItem01/Num"));
            Assert.Equal("x20", Harness.Text("SerialCodeUI/Success/Reward/LotteryPrizeItem02/Num"));
            Assert.Equal(4000, PlayerModule.Instance.GetGold());
            Assert.Equal(20, PlayerModule.Instance.GetDiamond());
            Harness.Click("SerialCodeUI/Success/ConfirmBtn");
        }

        // The uppercase form of the code redeemed in the first run must be refused as already
        // claimed, even after the server restart, and an empty code must get the wrong-code
        // message.
        Dictionary<string, string> answers = new Dictionary<string, string> { { "WELCOME2016", "已经领取过该礼包" }, { "", "兑换码错误" } };
        foreach (KeyValuePair<string, string> answer in answers)
        {
            Harness.Click("MenuUI/Menu/TopBar/SettingBar/ExchangeBtn");
            Harness.Find("SerialCodeUI/InputBox/Animation/Input").GetComponent<UIInput>().value = answer.Key;
            Harness.Click("SerialCodeUI/InputBox/Animation/ConfirmBtn");
            Assert.Equal(answer.Value, Harness.Text("MsgBoxUI/MsgBox/Content"));
            Harness.Click("MsgBoxUI/MsgBox/Confirm");
            Assert.NotNull(Harness.Find("SerialCodeUI/InputBox"));
            Harness.Click("SerialCodeUI/InputBox/Animation/CloseBtn");
        }
        // Gold still at 4000 shows that no refused code granted anything. In the second run that
        // amount comes only from the saved file.
        Assert.Equal(4000, PlayerModule.Instance.GetGold());
    }

    [Fact]
    public void EachActivityOpensItsOwnScreenAndGrantsAReachedRewardOnce()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        const string list = "ActivityUI/Anim/Scroll View/UIGrid";
        Harness.Click("MenuUI/Menu/CenterBar/ActivityButton");
        // The list must hold exactly the three activities that the blocks below open by index:
        // sign-in count, total recharge, total consume.
        Assert.Equal(3, Harness.Find(list).transform.childCount);

        // sign-in count: the first login day reaches grade 1 (10 diamonds)
        ClickChild(list, 0);
        const string sign = "SignCountActivityUI/Anim/Scroll View/UIGrid/GameRewardItem(Clone)";
        Harness.Click(sign + "/Receive");
        Assert.Equal(10, PlayerModule.Instance.GetDiamond());
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
        Harness.Click("SignCountActivityUI/Anim/CloseButton");
        // Reopening the sign-in activity must show grade 1 as completed with no receive button, so
        // it cannot be claimed a second time.
        ClickChild(list, 0);
        Assert.NotNull(Harness.Find(sign + "/Completed"));
        Assert.Null(Harness.Find(sign + "/Receive"));
        Harness.Click("SignCountActivityUI/Anim/CloseButton");

        // total recharge: nothing paid yet
        ClickChild(list, 1);
        Assert.Equal("累计充值奖励", Harness.Text("TotalRewardUI/Animation/Title/Label"));
        Assert.Equal("0元", Harness.Text("TotalRewardUI/Animation/TopInfo/Count/Recharge"));
        Harness.Click("TotalRewardUI/Animation/ButtonClose");

        // total consume: spending the 10 diamonds reaches grade 1 (1000 gold), taken from its star
        PlayerModule.Instance.HandleDiamond(-10, false);
        ClickChild(list, 2);
        Assert.Equal("累计消费奖励", Harness.Text("TotalRewardUI/Animation/Title/Label"));
        Assert.Equal("10", Harness.Text("TotalRewardUI/Animation/TopInfo/Count/Consume/Label"));
        // The star on the progress bar claims the reached grade: 3000 + 1000 = 4000 gold, its
        // sprite turns to star_got, and the grade's receive button in the list below is gone.
        Harness.Click("TotalRewardUI/Animation/TopInfo/Progress/Target/TotalRewardStar(Clone)");
        Assert.Equal(4000, PlayerModule.Instance.GetGold());
        Assert.Equal("star_got", Harness.Find("TotalRewardUI/Animation/TopInfo/Progress/Target/TotalRewardStar(Clone)/Sprite").GetComponent<UISprite>().spriteName);
        Assert.Null(Harness.Find("TotalRewardUI/Animation/BottomInfo/ItemsParent/GameRewardItem(Clone)/Receive"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void WithNoActivityTheActivityButtonIsGreyedOut()
    {
        if (Isolated.Run()) return;
        // GameServer stays shared across isolated loads, so the config file is swapped only while
        // the menu is built and is restored in finally. The menu keeps what it read, and later
        // tests get the normal config back.
        string config = GameServer.Server.ConfigFile;
        GameServer.Server.ConfigFile = "GameConfig_NoActivities.json";
        try
        {
            Harness.ToMenu();
        }
        finally
        {
            GameServer.Server.ConfigFile = config;
        }
        // UICamera.Click returns false when nothing answers, so the button must be both inert and
        // tinted away from white.
        Assert.False(UICamera.Click(Harness.Find("MenuUI/Menu/CenterBar/ActivityButton")));
        Assert.NotEqual(Color.white, Harness.Find("MenuUI/Menu/CenterBar/ActivityButton").GetComponent<UISprite>().color);
    }

    [Fact]
    public void AReachedStarRewardOnTheMapIsGrantedOnceAndSaved()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        MissionModule missions = MissionModule.GetInstance();
        missions.UpdateMissionStatus(missions.GetMissionData(1, 1), 3);   // as two won levels record their stars
        missions.UpdateMissionStatus(missions.GetMissionData(1, 2), 2);
        // 3 + 2 stars from levels 1 and 2 make 5, which the label shows against the first target
        // of 5.
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 5);
        Assert.Equal("5/5", Harness.Text("SelectLevelUI/StarReward/Label"));
        // Claiming adds 1000 to the 3000 gold and writes State True for Count 5 in
        // StarRewardLog.xml. The label then moves to the next target of 10, which 5 stars don't
        // reach, so the button no longer answers.
        Harness.Click("SelectLevelUI/StarReward/ConfirmBtn");
        Assert.Equal(4000, PlayerModule.Instance.GetGold());
        Assert.Equal("x1000", Harness.Text("SelectLevelUI/TipsPanel/RewardIcon/Num"));
        Assert.Contains("Count=\"5\" State=\"True\"", File.ReadAllText(CommonFuns.GetPersistentDataPath("/StarRewardLog.xml")));
        Assert.Equal("5/10", Harness.Text("SelectLevelUI/StarReward/Label"));
        Assert.False(UICamera.Click(Harness.Find("SelectLevelUI/StarReward/ConfirmBtn")));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void EveryKindOfRewardIsGrantedAndSaved()
    {
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", System.Guid.NewGuid().ToString("N"));
        // GrantEveryKind returns the holdings read before any grant. Holdings then runs in a
        // second, fresh load on the same folder, so its string shows what was saved rather than
        // what was held in memory.
        string before = (string)Isolated.Invoke(typeof(LotteryAndRewardsTests), nameof(GrantEveryKind), dir);
        Assert.Equal("3000 0 0 0/0/0 False False 0 0 0", before);
        // In the expected strings gold rises from 3000 to 3600, which is the 100 of the first item
        // plus the Gold 500 reward. Diamonds rise from 0 to 25, which is the 5 of the second item
        // plus Diamond 20.
        Assert.Equal("3600 25 3 3/4/2 True True 3 1 1", Isolated.Invoke(typeof(LotteryAndRewardsTests), nameof(Holdings), dir));
    }

    /// <summary>
    /// Grants through both entry points after taking the snapshot: ItemModule.AddItem with (kind,
    /// id, count) triples, and RewardTools.AddSingleRewardInfo with a type name and an amount.
    /// </summary>
    static string GrantEveryKind(string dir)
    {
        Harness.ToMenu(dir);
        string before = Holdings(null);
        int[][] items = { new[] { 1, 0, 100 }, new[] { 2, 0, 5 }, new[] { 3, 0, 2 }, new[] { 4, 1100, 3 }, new[] { 5, 10002, 1 },
            new[] { 6, 20002, 1 }, new[] { 7, 1001, 2 }, new[] { 8, 2001, 1 } };
        foreach (int[] i in items)
            ItemModule.Instance.AddItem(new GameItem(i[0], i[1], i[2]));
        string[] rewards = { "Gold 500", "Diamond 20", "ReviveTimes 1", "CowboyFragment 2", "Magnet 1", "Spinage 1", "MagnetFragment 4" };
        foreach (string r in rewards)
            RewardTools.AddSingleRewardInfo(new RewardInfo { type = r.Split(' ')[0], num = int.Parse(r.Split(' ')[1]) });
        return before;
    }

    /// <summary>
    /// Joins by spaces, in this order: gold, diamonds, free revives, three fragment counts joined
    /// by slashes, whether character 10002 and pet 20002 are owned, magnet and spinach counts, and
    /// the lucky-hamburger count. A null dir reads the current load without starting the game
    /// again.
    /// </summary>
    static string Holdings(string dir)
    {
        if (dir != null)
            Harness.ToMenu(dir);
        PlayerModule p = PlayerModule.Instance;
        Dictionary<int, FragmentData> f = FragmentModule.GetInstance().FragmentDic;
        return string.Join(" ", p.GetGold(), p.GetDiamond(), p.iFreeReveiveCount,
            f[1100].currentNum + "/" + f[1011].currentNum + "/" + f[1102].currentNum,
            CharacterModule.Instance.FindCharacter(10002), PetModule.Instance.HasPet(20002),
            ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet), ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Spinach),
            PassiveItemModule.GetInstance().ItemDataDic[PassiveItemType.LuckyHamburger].currentNum);
    }
}
