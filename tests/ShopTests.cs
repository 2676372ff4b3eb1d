// Shops and payment: recharge shop, gift centre, gift pop-ups, prop shop and prop upgrade.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChannelSdk;
using UnityEngine;
using Xunit;

public class ShopTests
{
    // Each billing order as "item paid|unpaid".
    static List<string> Orders()
    {
        // Keeps the first and third space-separated fields of each order and drops the second, so
        // an order "A B C" becomes "A C". An order with fewer than three fields throws here.
        return Billing.Orders.Select(o => o.Split(' ')[0] + " " + o.Split(' ')[2]).ToList();
    }

    // The item of the only two orders: refused, then paid.
    static int RefusedThenPaid()
    {
        List<string> orders = Orders();
        // Comparing the whole list with a two-element array fixes the count at two, so any extra
        // order fails the test. The second entry must be the first with "unpaid" replaced, e.g.
        // "6001 unpaid" then "6001 paid".
        Assert.Equal(new[] { orders[0], orders[0].Replace("unpaid", "paid") }, orders);
        // The item is the first field parsed as an int; callers compare it with an IAPItem cast to
        // int.
        return int.Parse(orders[0].Split(' ')[0]);
    }

    /// <summary>
    /// Clicks the control, then the message box's Confirm button; the wait goes only to the confirm
    /// click.
    /// </summary>
    static void ClickAndConfirm(string path, float wait = 1)
    {
        Harness.Click(path);
        Harness.Click("MsgBoxUI/MsgBox/Confirm", wait);
    }

    // Starts with the server's config switched to direct payment (no confirm box) and no tutorial.
    static void ToMenuWithDirectPayment()
    {
        // A new GUID in "N" form names the file, so each call writes its own copy of the config
        // and none overwrites another.
        string config = Path.Combine(Path.GetTempPath(), "program-tests", System.Guid.NewGuid().ToString("N") + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(config));
        // Each Replace changes the text only if the server's GameConfig.json holds exactly that
        // key, spacing and value; otherwise that setting is left as it was.
        File.WriteAllText(config, File.ReadAllText(Path.Combine(GameServer.Server.DataFolder, "GameConfig.json"))
            .Replace("\"DirectPayment\": false", "\"DirectPayment\": true").Replace("\"EnableTutorial\": true", "\"EnableTutorial\": false"));
        // The server reads the copy only while ToMenu runs. The finally block sets the name back
        // to "GameConfig.json" even if ToMenu throws, so later starts read the default config.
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

    // Seeds the engine's random numbers so that the next draws give these results (each draw: a range and a wanted test).
    static void SeedFor(params System.Func<bool>[] draws)
    {
        // Tries seeds 0, 1, 2, … with no upper bound; the loop ends only on the first seed where
        // every draw passes. All stops at the first false draw, so later draws are tried only for
        // seeds that pass the earlier ones.
        int seed = 0;
        for (; ; seed++)
        {
            Random.seed = seed;
            if (draws.All(d => d()))
                break;
        }
        // Testing the draws has used up their numbers, so the seed is set again; the game's next
        // draws then repeat the ones tested.
        Random.seed = seed;
    }

    static string Sprite(string path)
    {
        // The sprite name shows a button's state, e.g. "btn_gray" once a bundle is bought.
        return Harness.Find(path).GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void RechargePacksCreditTheirOwnCurrencyOnlyWhenPaid()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/TopBar/DiamondButton");
        // The packs come from DiamondConfig: 70, 140, 500 diamonds, then 10000 and 50000 gold.
        Transform packs = Harness.Find("RechargeShopUI/Animation/RewardParent").transform;
        // GetChild takes the pack by its index under RewardParent, so the indexes follow the child
        // order given in the comment above.
        System.Action<int> buy = pack =>
        {
            UICamera.Click(packs.GetChild(pack).Find("RechargePrice").gameObject);
            Harness.Click("MsgBoxUI/MsgBox/Confirm");
        };
        // Billing.Paid is not yet set, so this first purchase is refused and credits nothing.
        buy(0);
        Assert.Equal(0, PlayerModule.Instance.GetDiamond());
        Billing.Paid = true;
        buy(0);
        // Pack 4 is the 50000-gold pack. Gold 53000 is the 3000 a new player starts with plus
        // 50000, and diamonds stay 70 because only the paid pack 0 added any.
        buy(4);
        Assert.Equal(70, PlayerModule.Instance.GetDiamond());
        Assert.Equal(53000, PlayerModule.Instance.GetGold());
        // The refused order still appears, so the list is one refused and two paid orders in
        // purchase order.
        Assert.Equal(new[] { "5001 unpaid", "5001 paid", "5008 paid" }, Orders());
        Assert.Equal(26f, ShopModule.Instance.vipConfig.GetRechargeRecord.count);
        // Only the start and end of the analytics line are fixed; the fields between them may
        // vary.
        Assert.Contains(Analytics.Lines, l => l.StartsWith("pay Buy50000Gold cash=20 ") && l.EndsWith(" coin=50000"));
        Harness.Click("TopStatusUI/Bar/BackButton");
        // The back button closes the recharge shop, and the menu's diamond label already shows the
        // 70 bought.
        Assert.Null(Harness.Find("RechargeShopUI"));
        Assert.Equal("70", Harness.Text("MenuUI/Menu/TopBar/DiamondButton/Label"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AGiftCentreBundleIsGrantedOnceAndGreysItsOwnButton()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/CenterBar/ExchangeGiftButton");
        // The first try is refused, so the bundle adds no magnets.
        ClickAndConfirm("GiftCenterUI/Anim/TopBg/btn_one");
        Assert.Equal(0, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet));
        Billing.Paid = true;
        ClickAndConfirm("GiftCenterUI/Anim/TopBg/btn_one");
        // The paid bundle gives 3 magnets and 2 spinach, and gold goes from the starting 3000 to
        // 5000, so 2000 gold comes with it.
        Assert.Equal(3, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet));
        Assert.Equal(2, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Spinach));
        Assert.Equal(5000, PlayerModule.Instance.GetGold());
        Harness.Click("GiftCenterUI/SuccessPanel/Anim/ConfirmBtn");
        Harness.Click("GiftCenterUI/Anim/close_btn");
        Harness.Click("MenuUI/Menu/CenterBar/ExchangeGiftButton");
        // After the shop is reopened, only the bought bundle's button is greyed; the other
        // bundle's stays yellow.
        Assert.Equal("btn_gray", Sprite("GiftCenterUI/Anim/TopBg/btn_one"));
        Assert.Equal("btn_yellow", Sprite("GiftCenterUI/Anim/BottomBg/btn_three"));
        // UICamera.Click returns false here, so the greyed button takes no click.
        Assert.False(UICamera.Click(Harness.Find("GiftCenterUI/Anim/TopBg/btn_one")));
        // The list holds one refused and one paid order and nothing more, so the greyed button
        // placed no second order.
        Assert.Equal((int)IAPItem.BuyJiSuGift, RefusedThenPaid());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void PropShopSellsActivePropsForCurrencyAndPassivePropsOnlyThroughPayment()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/PropButton");
        // Opening the prop shop closes the menu; the back buttons below return to it.
        Assert.Null(Harness.Find("MenuUI"));
        string items = "PropShopUI/Animation/ActivePanel/";
        // ShopItem01 is the magnet bought with gold: 3000 falls to 2500, so it costs 500 and the
        // count shows "x1".
        Harness.Click(items + "ShopItem01/BuyBtn");
        Assert.Equal("x1", Harness.Text(items + "ShopItem01/Num"));
        Assert.Equal("2500", Harness.Text("TopStatusUI/Bar/GoldButton/Label"));
        // Short of diamonds, the aircraft offers the smallest diamond pack instead.
        ClickAndConfirm(items + "ShopItem04/BuyBtn");
        Assert.Equal(0, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Aircraft));
        // At the maximum count nothing more is sold.
        ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Magnet, 98);
        Harness.Click(items + "ShopItem01/BuyBtn");
        Assert.Equal(99, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet));
        // Gold still 2500 shows that the refused purchase at 99 charged nothing either.
        Assert.Equal(2500, PlayerModule.Instance.GetGold());
        Harness.Click("PropShopUI/Animation/PassiveButton");
        ClickAndConfirm("PropShopUI/Animation/PassivePanel/Item01/BuyButton");
        // The passive prop is sold only through payment, and this first payment is refused.
        Assert.False(PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.LuckyHamburger));
        Billing.Paid = true;
        ClickAndConfirm("PropShopUI/Animation/PassivePanel/Item01/BuyButton");
        Assert.True(PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.LuckyHamburger));
        // Once bought, the passive item shows a MaxButton.
        Assert.NotNull(Harness.Find("PropShopUI/Animation/PassivePanel/Item01/MaxButton"));
        // 5001 is the smallest diamond pack, offered by the aircraft above; then comes the passive
        // item's refused and paid order.
        Assert.Equal(new[] { "5001 unpaid", "6001 unpaid", "6001 paid" }, Orders());
        // The diamond button swaps the prop shop for the recharge shop. The next back goes to the
        // prop shop and the one after to the menu.
        Harness.Click("TopStatusUI/Bar/DiamondButton");
        Assert.Null(Harness.Find("PropShopUI"));
        Harness.Click("TopStatusUI/Bar/BackButton");
        Assert.Null(Harness.Find("RechargeShopUI"));
        Harness.Click("TopStatusUI/Bar/BackButton");
        Assert.Null(Harness.Find("PropShopUI"));
        Assert.NotNull(Harness.Find("MenuUI"));
        // The last 500 gold buys a cap: the label counts down to 0 in about a second, not one gold a frame.
        PlayerModule.Instance.HandleGold(-2000, false);
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/PropButton");
        // The two-second wait lets the count-down reach "0".
        Harness.Click(items + "ShopItem03/BuyBtn", 2);
        Assert.Equal("0", Harness.Text("TopStatusUI/Bar/GoldButton/Label"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void PropUpgradeSpendsFragmentsOrOffersTheUpgradeForPayment()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/PropButton");
        Harness.Click("PropShopUI/Animation/ActivePanel/ShopItem01/UpgradeBtn");
        // The label shows fragments held out of those the next level needs: 0 of 10.
        Assert.Equal("0/10", Harness.Text("PropUpgradeUI/Animation/Fragment/Label"));
        // Without fragments, the upgrade asks for payment; it is refused, so the level stays 1.
        ClickAndConfirm("PropUpgradeUI/Animation/UpgradeButton");
        Assert.Equal(1, ActiveItemModule.Instance.GetCurrentLevel(ActiveItemType.Magnet));
        Harness.Click("PropUpgradeUI/Animation/CloseButton");
        // With 12 fragments, the upgrade takes 10 and leaves 2, and the next level needs 20, so
        // the label reads "2/20".
        ActiveItemModule.Instance.AddFragment(ActiveItemType.Magnet, 12);
        Harness.Click("PropShopUI/Animation/ActivePanel/ShopItem01/UpgradeBtn");
        Harness.Click("PropUpgradeUI/Animation/UpgradeButton");
        Assert.Equal(2, ActiveItemModule.Instance.GetCurrentLevel(ActiveItemType.Magnet));
        Assert.Equal("2/20", Harness.Text("PropUpgradeUI/Animation/Fragment/Label"));
        Billing.Paid = true;
        // A paid upgrade raises the level to 3 without using fragments.
        ClickAndConfirm("PropUpgradeUI/Animation/UpgradeButton");
        Assert.Equal(3, ActiveItemModule.Instance.GetCurrentLevel(ActiveItemType.Magnet));
        Assert.Equal("当前等级：3", Harness.Text("PropUpgradeUI/Animation/Level"));
        Assert.Equal((int)IAPItem.BuyFragmentUpgrade, RefusedThenPaid());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void TheCharacterGiftShowsItsThreeDayTimerAndAddsEveryCharacterOnlyWhenPaid()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        JaTimer.TimerToolRigister.AllSearchRigists["CharGift"].EndTimeMs = 0;   // the three days run out while the game runs
        EngineLoop.Run(1);
        Assert.Empty(Harness.Errors);
        // Three days are 259200000 ms (72 h × 3600000); the lower bound leaves 200 seconds for the
        // time that passes while the game runs.
        Assert.InRange(Schedule<int>.GetRemainTime("CharGift"), 259000000, 259200000);   // and the next three begin
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/CharacterButton", 3);
        Harness.Click("CharacterSelectUI/BottomBar/Bottom/CharsGiftBtn");
        // A timer just restarted at three days shows 2 days 23 hours and some minutes.
        Assert.StartsWith("2天23时", Harness.Text("CharGiftUI/Anim/BuyBtn/LabelTime"));
        // Refused: closing the gift afterwards removes it, and character 10002 is still not owned.
        ClickAndConfirm("CharGiftUI/Anim/BuyBtn");
        Harness.Click("CharGiftUI/Anim/CloseButton");
        Assert.Null(Harness.Find("CharGiftUI"));
        Assert.False(CharacterModule.Instance.FindCharacter(10002));
        Billing.Paid = true;
        Harness.Click("CharacterSelectUI/BottomBar/Bottom/CharsGiftBtn");
        ClickAndConfirm("CharGiftUI/Anim/BuyBtn");
        // The paid gift adds all five characters 10002 to 10006 and closes itself.
        Assert.All(new[] { 10002, 10003, 10004, 10005, 10006 }, id => Assert.True(CharacterModule.Instance.FindCharacter(id)));
        Assert.Null(Harness.Find("CharGiftUI"));
        Assert.Equal((int)IAPItem.BuyCharGift, RefusedThenPaid());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void GoodGiftPopUpsChainOnCloseAndWithDirectPaymentBuyWithoutAConfirmBox()
    {
        if (Isolated.Run()) return;
        // With direct payment, a buy button charges at once, with no message box to confirm.
        ToMenuWithDirectPayment();
        // The first visit of the day to character select offers the gifts in turn.
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/CharacterButton", 3);
        // The refused gift leaves character 10001 at level 1.
        Harness.Click("GoodGiftOneUI/BuyBtn");
        Assert.Null(Harness.Find("MsgBoxUI"));
        Assert.Equal(1, CharacterModule.Instance.GetCharacter(10001).level);
        // Closing each pop-up opens the next: the first leads to the second, the second to the
        // third.
        Harness.Click("GoodGiftOneUI/CloseButton");
        Harness.Click("GoodGiftTwoUI/CloseButton");
        Billing.Paid = true;
        Harness.Click("GoodGiftThreeUI/BuyBtn", 2);
        Assert.Null(Harness.Find("GoodGiftThreeUI"));
        // The third gift gives the same as the gift centre bundle: 3 magnets, 2 spinach and 2000
        // gold on top of the starting 3000.
        Assert.Equal(3, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet));
        Assert.Equal(2, ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Spinach));
        Assert.Equal(5000, PlayerModule.Instance.GetGold());
        Assert.Equal(GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet, ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag);
        // The second gift was closed unbought and placed no order; only the first's refused order
        // and the third's paid order are listed.
        Assert.Equal(new[] { "8001 unpaid", "8003 paid" }, Orders());
        Harness.Click("TopStatusUI/Bar/BackButton");
        // A second visit the same day opens no pop-up.
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/CharacterButton", 3);
        Assert.Null(Harness.Find("GoodGiftOneUI"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void ThePetGiftAddsEveryPetOnlyWhenPaid()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/PetButton", 3);
        Harness.Click("PetUI/Middle/LeftBtn");
        Harness.Click("PetUI/BottomBar/getBtn");
        ClickAndConfirm("PetGiftUI/Anim/BuyBtn");
        Harness.Click("PetGiftUI/Anim/CloseButton");
        Assert.False(PetModule.Instance.HasPet(20002));
        Billing.Paid = true;
        Harness.Click("PetUI/BottomBar/getBtn");
        ClickAndConfirm("PetGiftUI/Anim/BuyBtn");
        // The pet gift adds 20001, 20002, 20004, 20005 and 20006; 20003 is left out.
        Assert.All(new[] { 20001, 20002, 20004, 20005, 20006 }, id => Assert.True(PetModule.Instance.HasPet(id)));
        Assert.False(PetModule.Instance.HasPet(20003));
        Assert.Null(Harness.Find("PetGiftUI"));
        Assert.Equal((int)IAPItem.BuyPetGift, RefusedThenPaid());
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void OnTheWayToALevelThePetPopUpSellsItsPetThenTheLevelStarts()
    {
        if (Isolated.Run()) return;
        ToMenuWithDirectPayment();
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 4);
        Harness.Click("SelectLevelUI/Scroll View/UIGrid/LevelItem01", 2);
        // The 30 % roll offers a pet, and the pet's pop-up rather than the pet gift.
        SeedFor(() => Random.Range(0, 100) < 30, () => Random.Range(0, 2) == 1);
        Harness.Click("LevelConditionUI/LevelCondition/EnterGameBtn");
        // The pet's name is read before buying so it can be matched with the pet that is added.
        string pet = Harness.Text("GoodGiftPetUI/Title/Value");
        Harness.Click("GoodGiftPetUI/GetBtn");
        // A refused purchase keeps the pop-up open; the paid one closes it and the level starts
        // loading.
        Assert.NotNull(Harness.Find("GoodGiftPetUI"));
        Billing.Paid = true;
        Harness.Click("GoodGiftPetUI/GetBtn", 0.2f);
        Assert.Null(Harness.Find("GoodGiftPetUI"));
        Assert.NotNull(Harness.Find("LoadSceneUI"));
        // The pet id is 20004 plus the item's distance from BuyMiFengMJeep: that item gives 20004
        // and the next item value 20005.
        int id = 20004 + RefusedThenPaid() - (int)IAPItem.BuyMiFengMJeep;
        Assert.Equal(PetModule.Instance.GetPetData(id, 1).physicalName, pet);
        // Of the three pets the pop-up can offer, exactly one is owned, the one just bought.
        Assert.Equal(new[] { id }, new[] { 20004, 20005, 20006 }.Where(PetModule.Instance.HasPet));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void OnTheMapTheGiftBagOffersACharacterAndClosesOnceItIsBought()
    {
        if (Isolated.Run()) return;
        ToMenuWithDirectPayment();
        // A fixed seed makes the sequence of map visits below repeat from run to run.
        Random.seed = 1;
        // The gift bag shows on 30 % of the visits to the map.
        for (int i = 0; i < 20 && Harness.Find("SelectLevelUI/GiftBagBtn") == null; i++)
        {
            if (i > 0)
                Harness.Click("SelectLevelUI/Top/ExitBtn", 2);
            Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 5);
        }
        // The draw picks which of two characters the gift bag offers.
        SeedFor(() => Random.Range(0, 2) == 1);
        Harness.Click("SelectLevelUI/GiftBagBtn");
        Harness.Click("GoodGiftPlayerUI/GetBtn");
        Assert.NotNull(Harness.Find("GoodGiftPlayerUI"));
        Billing.Paid = true;
        Harness.Click("GoodGiftPlayerUI/GetBtn");
        Assert.Null(Harness.Find("GoodGiftPlayerUI"));
        Assert.Null(Harness.Find("SelectLevelUI/GiftBagBtn"));
        // BuyCowboy means character 10003; the other item means 10005.
        Assert.True(CharacterModule.Instance.FindCharacter(RefusedThenPaid() == (int)IAPItem.BuyCowboy ? 10003 : 10005));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void BackOnTheMapAfterALevelTheMonthCardTipSellsTheCardAndCloses()
    {
        if (Isolated.Run()) return;
        ToMenuWithDirectPayment();
        // A first visit and exit leave the map so that the menu can enter it again.
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 5);
        Harness.Click("SelectLevelUI/Top/ExitBtn", 2);
        // As the result screen leaves it after a level.
        UISystem.Instance.selectLevelUIMgr.bEnterFromInGame = true;
        // One level counts as played.
        GameDataManager.Instance.PlayTimesCount = 1;
        // The 30 % roll offers a pop-up, the month card's of the three.
        SeedFor(() => Random.Range(0, 100) < 30, () => Random.Range(0, 3) == 2);
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 5);
        Harness.Click("MonthCardTipUI/BuyBtn");
        Assert.NotNull(Harness.Find("MonthCardTipUI"));
        Billing.Paid = true;
        Harness.Click("MonthCardTipUI/BuyBtn");
        Assert.Null(Harness.Find("MonthCardTipUI"));
        // The card gives 30 days.
        Assert.Equal(30, ShopModule.Instance.GetMonthCardDays());
        Assert.Equal((int)IAPItem.BuyMonthCard, RefusedThenPaid());
        Assert.Empty(Harness.Errors);
    }
}
