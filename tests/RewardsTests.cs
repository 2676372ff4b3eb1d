// Daily rewards and the player's records from the main menu: sign-in, new-player sign-in, month card, VIP, messages,
// achievements, rank list.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the daily rewards and records opened from the main menu by clicking through them, and
/// checks amounts, the player's holdings and the XML files saved in the data folder. Tests that
/// need an earlier save write it into a folder from NewSaveDir before calling ToMenu. The
/// achievement test splits over two isolated loads of one folder to check what survives a restart.
/// Paid purchases go through ChannelSdk.Billing, whose Paid flag decides whether an order is
/// granted, and amounts build on a new player's 3000 gold and 0 diamonds.
/// </summary>
public class RewardsTests
{
    const string Achievements = "MenuUI/Achievement/Anim/Scroll View/UIGrid";

    /// <summary>
    /// Creates the folder up front, so save files can be written into it before the game starts
    /// there; Harness.Start leaves an existing folder as it is.
    /// </summary>
    static string NewSaveDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void DailySignInGrantsTheNextDayOnceADay()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        PlayerModule.Instance.FreshSign = true;    // past the new player's first week
        Harness.Click("MenuUI/Menu/CenterBar/EveryDaySignBtn");
        string tile = "AttendanceUI/Animation/RewardParent/AtdShopItem0";
        Harness.Click(tile + "2/AttendanceDay");    // day 2 before day 1: refused
        Assert.Null(Harness.Find("AttendanceUI/SuccessPanel"));
        Harness.Click(tile + "1/AttendanceDay");
        Assert.Equal("x500", Harness.Text("AttendanceUI/SuccessPanel/PrizeInfo/Label"));
        // 3000 + 500 = 3500, and the sign record now counts one day.
        Assert.Equal(3500, PlayerModule.Instance.GetGold());
        Assert.Equal(1, new LoginRewardConfig().GetSignRecord.count);
        Assert.Equal("首次签到额外奖励", Harness.Text("AttendanceUI/SuccessPanel/FirstAddReward"));
        Assert.Equal(2, PlayerModule.Instance.GetFreeReveiveCount());    // the first sign-in's bonus, once
        Assert.False(PlayerModule.Instance.IsFirstAttendance);
        Harness.Click("AttendanceUI/SuccessPanel/ConfirmButton");
        Assert.Null(Harness.Find("AttendanceUI"));

        // Reopened on the same day, day 1 shows as received and inert, and day 2 still grants
        // nothing, so gold stays 3500.
        Harness.Click("MenuUI/Menu/CenterBar/EveryDaySignBtn");
        Assert.NotNull(Harness.Find(tile + "1/Received"));
        Assert.False(UICamera.Click(Harness.Find(tile + "1/AttendanceDay")));
        Harness.Click(tile + "2/AttendanceDay");    // one a day
        Assert.Null(Harness.Find("AttendanceUI/SuccessPanel"));
        Assert.Equal(3500, PlayerModule.Instance.GetGold());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void NewPlayerSignsTodayAndResignsAMissedDayForTenDiamonds()
    {
        if (Isolated.Run()) return;
        string dir = NewSaveDir();
        // The week began yesterday and its first day was missed: the log as FreshSignConfig writes it.
        string log = "<Login>";
        for (int day = 1; day <= 7; day++)
            log += string.Format("<Item Day=\"{0}\" State=\"false\" Type=\"1\" Id=\"1\" Num=\"{1}\" SignDate=\"{2}\" />",
                day, day * 500, DateTime.Now.Date.AddDays(day - 2));
        File.WriteAllText(Path.Combine(dir, "FreshSignLog.xml"), log + "</Login>");
        Harness.ToMenu(dir);
        Harness.Click("MenuUI/Menu/CenterBar/EveryDaySignBtn");
        string day0 = "FreshAttendanceUI/Animation/Day0";
        Harness.Click(day0 + "2/AttendanceDay");
        Assert.Equal("x1000", Harness.Text("FreshAttendanceUI/SuccessPanel/PrizeInfo/Label"));
        // Signing today's day 2 gives 3000 + 1000 = 4000.
        Assert.Equal(4000, PlayerModule.Instance.GetGold());
        Harness.Click("FreshAttendanceUI/SuccessPanel/ConfirmButton");

        Harness.Click(day0 + "1/Resign");           // no diamonds: the recharge offer, nothing granted
        Assert.NotNull(Harness.Find("MsgBoxUI"));
        Harness.Click("MsgBoxUI/MsgBox/Cancel");
        Assert.Equal(4000, PlayerModule.Instance.GetGold());
        Assert.Null(Harness.Find(day0 + "1/Received"));

        // Exactly the 10 diamonds a resign costs. Afterwards 0 diamonds remain, and day 1's 500
        // brings gold to 4500.
        PlayerModule.Instance.HandleDiamond(10, true);
        Harness.Click(day0 + "1/Resign");
        Assert.Equal(0, PlayerModule.Instance.GetDiamond());
        Assert.Equal(4500, PlayerModule.Instance.GetGold());
        Assert.NotNull(Harness.Find(day0 + "1/Received"));
        Assert.Null(Harness.Find(day0 + "1/Resign"));
        // Splitting on State="True" gives one more piece than there are matches, so 2 means days 1
        // and 2 are both saved as signed; the seeded lowercase false values don't match.
        Assert.Equal(2, File.ReadAllText(Path.Combine(dir, "FreshSignLog.xml")).Split("State=\"True\"").Length - 1);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void MonthCardIsBoughtThroughPaymentThenClaimedOnceADay()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/CenterBar/PlayerButton");
        Transform icons = Harness.Find("MenuUI/MonthCard/Anim/RewardBg/TopReward/RewardProps").transform;
        Assert.Equal(3, icons.childCount);          // gold, diamonds, magnet; the captain has his own picture
        Assert.Equal("icon_diamond", icons.GetChild(1).Find("Value").GetComponent<UISprite>().spriteName);

        string get = "MenuUI/MonthCard/Anim/GetButton";
        Harness.Click(get);                         // no card yet: buy it
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
        Assert.Equal(0, ShopModule.Instance.GetMonthCardDays());    // unpaid
        ChannelSdk.Billing.Paid = true;
        Harness.Click(get);
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
        // Once paid, the card holds 30 days.
        Assert.Equal(30, ShopModule.Instance.GetMonthCardDays());

        Harness.Click(get);
        // The first claim uses one day, 30 to 29, and grants 1000 gold, 10 diamonds and character
        // 10002.
        Assert.Equal(29, ShopModule.Instance.GetMonthCardDays());
        Assert.Equal(4000, PlayerModule.Instance.GetGold());
        Assert.Equal(10, PlayerModule.Instance.GetDiamond());
        Assert.True(CharacterModule.Instance.FindCharacter(10002));
        Assert.NotEmpty(Harness.Text("MenuUI/MonthCard/Anim/GetSuccess/Reward"));
        Harness.Click("MenuUI/MonthCard/Anim/GetSuccess/ConfirmButton");
        Assert.False(UICamera.Click(Harness.Find(get)));    // claimed today
        Assert.Equal(4000, PlayerModule.Instance.GetGold());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void VipLevelComesFromTheRechargeTotalAndEachLevelIsRewardedOnce()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        ShopModule.Instance.UpdateRechargeRecord(8, 60);    // what 60 yuan of paid purchases record
        Harness.Click("MenuUI/Menu/CenterBar/VipButton", 3);
        Assert.Equal("VIP2", Harness.Text("VipUI/Animation/CurrentInfo/Level/Label"));
        // 60 of the 200 needed for the next level.
        Assert.Equal("60/200", Harness.Text("VipUI/Animation/CurrentInfo/ProgressBar/Label"));
        Harness.Click("VipUI/Animation/SuccessPanel/ConfirmButton", 3);     // level 1's rewards, then level 2's
        Harness.Click("VipUI/Animation/SuccessPanel/ConfirmButton");
        Assert.Null(Harness.Find("VipUI/Animation/SuccessPanel"));
        Assert.Equal(2, PlayerModule.Instance.iVipReceiveTimes);
        Harness.Click("VipUI/Animation/AllInfo/RightButton");      // past the last level, back to the first
        Assert.NotNull(Harness.Find("VipUI/Animation/AllInfo/Vip01"));

        Harness.Click("VipUI/Animation/CloseButton");
        // Reopening shows no success panel and the count stays 2, so each level's rewards come
        // once.
        Harness.Click("MenuUI/Menu/CenterBar/VipButton", 3);
        Assert.Null(Harness.Find("VipUI/Animation/SuccessPanel"));
        Assert.Equal(2, PlayerModule.Instance.iVipReceiveTimes);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void MessageFreeRevivesAreClaimedOnceAndAnAchievementMessageOpensTheAchievements()
    {
        if (Isolated.Run()) return;
        string dir = NewSaveDir();
        // Seeds one unclaimed activity message with a reward of 2, written before the game loads
        // the folder.
        File.WriteAllText(Path.Combine(dir, "MessageBox.xml"), "<MessageBox><Message ID=\"1\" IsGet=\"False\"><Type>Activities</Type>"
            + "<Content_ChiJ>活动奖励</Content_ChiJ><Reward_ChiJ>2</Reward_ChiJ></Message></MessageBox>");
        Harness.ToMenu(dir);
        Harness.Click("MenuUI/Menu/CenterBar/BroadcastButton");
        string list = "MessageUI/Anim/Scroll View/UIGrid";
        Assert.Equal(2, Harness.Find(list).transform.childCount);    // that message and the seaman's achievement
        Assert.Null(Harness.Find("MessageUI/Anim/Background/Label"));    // no "no messages" over them
        Harness.Click(list + "/MessageItem(Clone)/GetBtn");
        Assert.Equal("获得2次免费复活", Harness.Text("MsgBoxUI/MsgBox/Content"));
        Assert.Equal(2, PlayerModule.Instance.iFreeReveiveCount);      // what the revive screen reads
        Assert.Equal(2, PlayerModule.Instance.GetFreeReveiveCount());
        // The claim is saved at once: IsGet turns True in the file.
        Assert.Contains("IsGet=\"True\"", File.ReadAllText(Path.Combine(dir, "MessageBox.xml")));
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
        // The claimed message leaves the list, so only the achievement message remains.
        Assert.Equal(1, Harness.Find(list).transform.childCount);

        // That message's button leaves the message screen for the achievement list and grants no
        // revives.
        Harness.Click(list + "/MessageItem(Clone)/GetBtn");
        Assert.Null(Harness.Find("MessageUI"));
        Assert.Equal("水手", Harness.Text(Achievements + "/AchievementItem(Clone)/Name"));
        Assert.Equal(2, PlayerModule.Instance.iFreeReveiveCount);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AReachedAchievementIsClaimedOnceAndStaysClaimedAfterARestart()
    {
        string dir = NewSaveDir();
        // One load claims the seaman; a second load on the same folder checks the saved claim.
        Isolated.Invoke(typeof(RewardsTests), nameof(ClaimTheSeaman), dir);
        Isolated.Invoke(typeof(RewardsTests), nameof(SeamanStaysClaimed), dir);
    }

    static void ClaimTheSeaman(string dir)
    {
        Harness.ToMenu(dir);
        Harness.Click("MenuUI/Menu/CenterBar/AchvButton");
        string first = Achievements + "/AchievementItem(Clone)";
        Assert.Equal("水手", Harness.Text(first + "/Name"));      // owned from the start: reached
        Assert.Equal("1/1", Harness.Text(first + "/Progress Bar/CurrentProgress"));
        Harness.Click(first + "/GetBtn");
        Assert.Equal("x 500", Harness.Text("MenuUI/Achievement/Anim/SuccessPanel/Scroll View/UIGrid/ACHVRewardItem(Clone)/Num"));
        // 3000 + 500 = 3500.
        Assert.Equal(3500, PlayerModule.Instance.GetGold());
        Harness.Click("MenuUI/Achievement/Anim/SuccessPanel/SuccessBtn");
        Assert.False(UICamera.Click(Harness.Find(first + "/GetBtn")));    // now the captain, not reached
        Harness.Click("MenuUI/Achievement/Anim/CloseButton");
        Assert.Null(Harness.Find("MenuUI/Achievement"));
        Assert.Empty(Harness.Errors);
    }

    static void SeamanStaysClaimed(string dir)
    {
        // The config has gained the golden spinach coin since the save was written: it is added, not reached.
        XmlUtility.DelItemByAttr(Path.Combine(dir, "Achievement.xml"), "Uid", "40007");
        Harness.ToMenu(dir);
        Assert.Equal(0, AchievementModlue.GetInstance().GetAchievementDict()[40007].count);
        Harness.Click("MenuUI/Menu/CenterBar/AchvButton");
        Transform list = Harness.Find(Achievements).transform;
        // The claimed seaman is now the last row of the list.
        Transform seaman = list.GetChild(list.childCount - 1);
        Assert.Equal("水手", seaman.Find("Name").GetComponent<UILabel>().text);
        // Its claim button is hidden, the 500 is not granted again, and no message 10001 appears
        // in the box.
        Assert.False(seaman.Find("GetBtn").gameObject.activeSelf);
        Assert.Equal(3500, PlayerModule.Instance.GetGold());
        Assert.DoesNotContain(MessageModule.GetInstance().GetMessageBoxList(), m => m.id == 10001);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void RankListShowsTheNeighboursAroundThePlayersOwnRow()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/TopBar/RankButton");
        RankInfo self = RankListManager.GetInstance().GetPlayerInfo();
        string row = "MenuUI/Rank/Anim/Scroll View/UIGrid/PartnerRankItem";
        // With rank r, the first fixed row shows r − 7 and the ninth shows r + 2, while the
        // player's own row is the clone with the self frame; for r = 50 those rows show 43 and 52.
        Assert.Equal((self.iRank - 7).ToString(), Harness.Text(row + "01/Rank/Value2"));
        Assert.Equal((self.iRank + 2).ToString(), Harness.Text(row + "09/Rank/Value2"));
        Assert.Equal(self.iRank.ToString(), Harness.Text(row + "(Clone)/Rank/Value2"));
        Assert.NotNull(Harness.Find(row + "(Clone)/SelfBackground/bg_frame"));
        // The rank is also saved to UserInfos.xml in the persistent data folder.
        Assert.Contains("<Rank>" + self.iRank + "</Rank>", File.ReadAllText(Application.persistentDataPath + "/UserInfos.xml"));
        Harness.Click("MenuUI/Rank/Anim/CloseButton");
        Assert.Null(Harness.Find("MenuUI/Rank"));
        Assert.Empty(Harness.Errors);
    }
}
