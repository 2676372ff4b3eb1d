// The start: Boot to the main menu (jobs 1-7).
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootReachesTheMenuWithTheSavedCurrency()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu();
        Assert.Equal("3000", Harness.Text("MenuUI/Menu/TopBar/GoldButton/Label"));
        Assert.NotNull(GameObject.Find("Boot/TeamManager"));
    }

    [Fact]
    public void ASecondStartReadsBackWhatTheFirstSaved()
    {
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", System.Guid.NewGuid().ToString("N"));
        Isolated.Invoke(typeof(StartTests), nameof(EarnGold), dir);
        Assert.Equal("3500", Isolated.Invoke(typeof(StartTests), nameof(GoldOnTheMenu), dir));
    }

    static void EarnGold(string dir)
    {
        Harness.ToMenu(dir);
        PlayerModule.Instance.HandleGold(500, true);
    }

    static string GoldOnTheMenu(string dir)
    {
        Harness.ToMenu(dir);
        return Harness.Text("MenuUI/Menu/TopBar/GoldButton/Label");
    }
}
