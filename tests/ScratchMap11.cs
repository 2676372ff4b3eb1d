using UnityEngine;
using Xunit;
public class ScratchMap11
{
    [Fact]
    public void Probe()
    {
        if (Isolated.Run()) return;
        Harness.ToMenu("/tmp/map-probe");
        GameDataManager.EnableTutorial = false;
        Harness.Click("MenuUI/Menu/BottomBar/EnterGame/MissionEnterButton", 6);
        System.Console.Error.WriteLine("PROBE open scene " + UISystem.Instance.selectLevelUIMgr.getScene());
        Harness.Click("SelectLevelUI/SelectScene/Scene_01/Bg_01");
        Transform cam = LevelPoint.mainCamera.transform;
        System.Console.Error.WriteLine("PROBE start " + cam.position.z + " " + cam.parent.name + " first " + GameDataManager.isFirstEnterMap[0] + " scene " + UISystem.Instance.selectLevelUIMgr.getScene());
        int frames = 9;
        for (int i = 0; i <= frames + 1; i++)
        {
            typeof(Input).GetMethod("SetMouse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { i <= frames, Vector3.Lerp(new Vector3(0, 2000, 0), Vector3.zero, (float)i / frames) });
            EngineLoop.Step();
            System.Console.Error.WriteLine("PROBE " + i + " " + cam.position.z.ToString("R") + " scene " + UISystem.Instance.selectLevelUIMgr.getScene() + " change " + UISystem.Instance.selectLevelUIMgr.GetChangeScene());
        }
        foreach (string e in Harness.Errors) System.Console.Error.WriteLine("PROBE ERR " + e);
    }
}
