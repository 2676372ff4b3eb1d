// Characters, pets and intensify: character select and purchase, character upgrade, pets, intensify.
using System.Linq;
using System.Xml;
using ChannelSdk;
using Xunit;

/// <summary>
/// Each test drives the game through Harness clicks on UI object paths, then checks module state,
/// the saved XML, the billing orders and that Harness.Errors stayed empty. Each test returns at
/// once when Isolated.Run() gives true, so its body runs only when that call gives false.
/// </summary>
public class CharacterAndPetTests
{
    /// <summary>
    /// Upgrade is both a button path and a prefix for its children, as in Upgrade +
    /// "/CharFragment/Value", so those joins start with a slash, while Select and Pets end with
    /// one.
    /// </summary>
    const string Select = "CharacterSelectUI/", Upgrade = "CharacterSelectUI/BottomBar/Bottom/UpgradeBtn";
    const string Pets = "PetUI/BottomBar/Bottom/";

    // Each billing order as "item paid|unpaid".
    static string[] Orders()
    {
        // An order needs at least three space-separated parts; the first and third are kept, so
        // "2002 x paid" becomes "2002 paid".
        return Billing.Orders.Select(o => o.Split(' ')[0] + " " + o.Split(' ')[2]).ToArray();
    }

    // A save file's items as "id:level", decrypted as the game reads them.
    static string Saved(string file, string key)
    {
        // Each element of the file gives one "id:level" pair, and the pairs are joined with
        // spaces, so the Assert.Contains checks below look for one pair inside that string.
        return string.Join(" ", XmlUtility.GetItemFromXml(XmlUtility.GetLocalPath(file)).Cast<XmlElement>()
            .Select(e => BaseTable.DecryptDES(e.GetAttribute("Id"), key) + ":" + BaseTable.DecryptDES(e.GetAttribute("Level"), key)));
    }

    static void ClickAndConfirm(string path)
    {
        Harness.Click(path);
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
    }

    [Fact]
    public void BrowsingSavesOnlyOwnedCharactersTheCaptainCostsFragmentsAndTheOthersPayment()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/CharacterButton", 3);
        Harness.Click(Select + "Middle/RightBtn", 2);
        Assert.Equal("船长", Harness.Text(Select + "Middle/Info/InfoPanel/CharacterNameLabel"));
        // The captain (10002) costs ten fragments of item 1101. With none, the button shows the
        // month-card message and unlocks nothing; after 12 are added, one click unlocks it and
        // leaves 2.
        Assert.Equal("0/10", Harness.Text(Upgrade + "/CharFragment/Value"));
        Harness.Click(Upgrade);
        Assert.Equal("购买月卡即可获得船长", Harness.Text("MsgBoxUI/MsgBox/Content"));
        Harness.Click("MsgBoxUI/MsgBox/Confirm");
        Assert.False(CharacterModule.Instance.FindCharacter(10002));
        FragmentModule.GetInstance().AddFragment(1101, 12);
        Harness.Click(Upgrade);
        Assert.True(CharacterModule.Instance.FindCharacter(10002));
        Assert.Equal(2, FragmentModule.GetInstance().GetCurrentFragmentNum(1101));
        Harness.Click(Select + "Middle/RightBtn", 2);
        Assert.Equal("牛仔", Harness.Text(Select + "Middle/Info/InfoPanel/CharacterNameLabel"));
        // The cowboy (10003) is paid for. While Billing.Paid is false, the confirmed purchase
        // leaves it locked, and the player's character stays 10001, so browsing onto an unowned
        // character does not save it.
        ClickAndConfirm(Upgrade);
        Assert.False(CharacterModule.Instance.FindCharacter(10003));
        Assert.Equal(10001, PlayerModule.Instance.GetCharacter());
        Billing.Paid = true;
        ClickAndConfirm(Upgrade);
        Assert.True(CharacterModule.Instance.FindCharacter(10003));
        Assert.Equal("升级", Harness.Text(Upgrade + "/Label"));
        // Stepping back onto the captain, now owned, saves it as the player's character.
        Harness.Click(Select + "Middle/LeftBtn", 2);
        Assert.Equal(10002, PlayerModule.Instance.GetCharacter());
        for (int i = 0; i < 2; i++)
            Harness.Click(Select + "Middle/LeftBtn", 2);
        Harness.Click(Select + "BottomBar/GetBtn");
        Assert.NotNull(Harness.Find("CharGiftUI"));
        // Opening the gift screen with GetBtn adds no order; the two orders are the failed and the
        // paid cowboy purchases, both item 2002.
        Assert.Equal(new[] { "2002 unpaid", "2002 paid" }, Orders());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AnUpgradeSpendsFragmentsOrOffersThePurchaseAndTheOneTapToMaxIsPaid()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/CharacterButton", 3);
        Harness.Click(Upgrade, 2);
        string bottom = "CharacterUpgradeUI/BottomBar/Bottom/";
        // At level 1, character 10001 needs ten fragments of 1100. The purchase offered without
        // them, left unpaid, places order 1001 and keeps level 1; after 12 fragments are added,
        // one click reaches level 2 and leaves 2.
        Assert.Equal("0/10", Harness.Text(bottom + "UpgradeButton/charFragment/Label"));
        ClickAndConfirm(bottom + "UpgradeButton");
        Assert.Equal(1, CharacterModule.Instance.GetCharacter(10001).level);
        FragmentModule.GetInstance().AddFragment(1100, 12);
        Harness.Click(bottom + "UpgradeButton");
        Assert.Equal(2, CharacterModule.Instance.GetCharacter(10001).level);
        Assert.Equal(2, FragmentModule.GetInstance().GetCurrentFragmentNum(1100));
        Assert.Equal("LV.2", Harness.Text("CharacterUpgradeUI/UpgradePanel/Panel/Current/Level"));
        // The one-tap to max (order 1002) does nothing while unpaid. Once paid, it takes level 2
        // straight to 5, which the save file and the select screen's "Lv.5" label also show.
        ClickAndConfirm(bottom + "GodButton");
        Assert.Equal(2, CharacterModule.Instance.GetCharacter(10001).level);
        Billing.Paid = true;
        ClickAndConfirm(bottom + "GodButton");
        Assert.Equal(5, CharacterModule.Instance.GetCharacter(10001).level);
        Assert.Contains("10001:5", Saved("Character.xml", "342097xz"));
        Harness.Click("TopStatusUI/Bar/BackButton", 2);
        Assert.Equal("Lv.5", Harness.Text(Select + "Middle/Info/InfoPanel/CharacterLevelLabel"));
        Assert.Equal(new[] { "1001 unpaid", "1002 unpaid", "1002 paid" }, Orders());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void PetsAreBoughtAndUpgradedWithGoldOrDiamondsEquippedAndUnequippedAndTheVipPetOpensVip()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/PetButton", 3);
        Assert.Equal("5000", Harness.Text(Pets + "LeftBtn/Sprite/Label"));
        // Short of gold the recharge is offered instead.
        Harness.Click(Pets + "LeftBtn");
        Harness.Click("MsgBoxUI/MsgBox/Cancel");
        Assert.False(PetModule.Instance.HasPet(20001));
        // After this top-up the gold covers the 5000 purchase plus one upgrade exactly, since the
        // balance ends at 0 below; buying also equips the new pet.
        PlayerModule.Instance.HandleGold(4000, true);
        Harness.Click(Pets + "LeftBtn");
        Assert.True(PetModule.Instance.HasPet(20001));
        Assert.Equal(20001, PlayerModule.Instance.GetPet());
        Assert.Equal("升级", Harness.Text(Pets + "LeftBtn/Label"));
        Harness.Click(Pets + "LeftBtn");
        Assert.Equal(2, PetModule.Instance.GetPetById(20001).level);
        Assert.Equal(0, PlayerModule.Instance.GetGold());
        Assert.Contains("20001:2", Saved("Pet.xml", "CHANGEME"));
        // CallBtn toggles the equipped pet; 0 means none is equipped.
        Harness.Click("PetUI/Middle/Panel/Anchor/CallBtn");
        Assert.Equal(0, PlayerModule.Instance.GetPet());
        Harness.Click("PetUI/Middle/Panel/Anchor/CallBtn");
        Assert.Equal(20001, PlayerModule.Instance.GetPet());
        // The right button's preset label sends to the lottery, never to a free one-tap max.
        Harness.Click(Pets + "RightBtn");
        Assert.NotNull(Harness.Find("LotteryUI"));
        Assert.Equal(2, PetModule.Instance.GetPetById(20001).level);
        Harness.Click("LotteryUI/Animation/Close");
        // The next pet, 20002, is bought with diamonds, and the 100 given are spent down to
        // exactly 0.
        Harness.Click("PetUI/Middle/RightBtn", 2);
        PlayerModule.Instance.HandleDiamond(100, true);
        Harness.Click(Pets + "LeftBtn");
        Assert.True(PetModule.Instance.HasPet(20002));
        Assert.Equal(0, PlayerModule.Instance.GetDiamond());
        // The third pet, 20003, is not bought: its button opens VipUI, and the pet stays unowned.
        Harness.Click("PetUI/Middle/RightBtn", 2);
        Harness.Click(Pets + "LeftBtn");
        Assert.NotNull(Harness.Find("VipUI"));
        Assert.False(PetModule.Instance.HasPet(20003));
        // Left on a pet not owned, the screen closes to the menu, whose map hides the pet shown there.
        Harness.Click("VipUI/Animation/CloseButton");
        Harness.Click("TopStatusUI/Bar/BackButton", 2);
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
        Assert.NotNull(Harness.Find("SelectLevelUI"));
        // No order is placed anywhere in this test, the cancelled recharge offer included.
        Assert.Empty(Orders());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void IntensifyUpgradesTheCharacterPetAndPropsWithFragmentsGoldOrPayment()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        GameDataManager.EnableTutorial = false;
        GameDataManager.LmPayment = true;   // the server's direct payment shows the briefing's intensify button
        // The pet 20001 is granted up front, so the intensify list has a pet row to upgrade with
        // gold.
        PetModule.Instance.AddItem(20001, 1);
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
        Harness.Click("SelectLevelUI/Scroll View/UIGrid/LevelItem01");
        Harness.Click("LevelConditionUI/LevelCondition/IntensifyBtn");
        string items = "IntensifyUI/Scroll View/UIGrid/IntensifyItem0";
        Assert.Equal("提升吉普等级", Harness.Text(items + "2/Name"));
        // Without fragments, the character row's UpBtn places an unpaid order 1001 at once, with
        // no message box, and the level stays 1. Adding 25 fragments then pays for one level and
        // leaves 15, so that step costs ten.
        Harness.Click(items + "1/UpBtn");
        Assert.Equal(1, CharacterModule.Instance.GetCharacter(10001).level);
        FragmentModule.GetInstance().AddFragment(1100, 25);
        Harness.Click(items + "1/UpBtn");
        Assert.Equal("等级 2/5", Harness.Text(items + "1/Level"));
        Assert.Equal(15, FragmentModule.GetInstance().GetCurrentFragmentNum(1100));
        Assert.Contains("10001:2", Saved("Character.xml", "342097xz"));
        // The pet upgrade is paid in gold and leaves 1000; the magnet upgrade below spends ten of
        // its 12 fragments.
        Harness.Click(items + "2/UpBtn");
        Assert.Equal(2, PetModule.Instance.GetPetById(20001).level);
        Assert.Equal(1000, PlayerModule.Instance.GetGold());
        ActiveItemModule.Instance.AddFragment(ActiveItemType.Magnet, 12);
        Harness.Click(items + "3/UpBtn");
        Assert.Equal(2, ActiveItemModule.Instance.GetCurrentLevel(ActiveItemType.Magnet));
        Assert.Equal(2, ActiveItemModule.Instance.GetCurrentFragment(ActiveItemType.Magnet));
        // Spinach is given no fragments, so its first click places an unpaid 1001 order, and the
        // second, once paid, lifts it to level 2. Together with the character's failed order, that
        // makes the three orders checked below.
        Harness.Click(items + "4/UpBtn");
        Assert.Equal(1, ActiveItemModule.Instance.GetCurrentLevel(ActiveItemType.Spinach));
        Billing.Paid = true;
        Harness.Click(items + "4/UpBtn");
        Assert.Equal("等级 2/5", Harness.Text(items + "4/Level"));
        // Closing returns to the level briefing, with both the intensify screen and the top status
        // bar gone.
        Harness.Click("IntensifyUI/CloseBtn");
        Assert.Null(Harness.Find("IntensifyUI"));
        Assert.Null(Harness.Find("TopStatusUI"));
        Assert.NotNull(Harness.Find("LevelConditionUI/LevelCondition"));
        Assert.Equal(new[] { "1001 unpaid", "1001 unpaid", "1001 paid" }, Orders());
        Assert.Empty(Harness.Errors);
    }
}
