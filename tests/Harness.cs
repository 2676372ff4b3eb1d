// Test helper: starts the game as the player does, in a fresh save folder, and drives it by frames and clicks.
// Each test runs in its own load of the game (Isolated), so it starts from what a new process has.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    // What the game logged as an error or exception since the last Start.
    public static readonly List<string> Errors = new List<string>();

    static Harness()
    {
        GameServer.Server.Start();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception)
                Errors.Add(text + "\n" + stack);
        };
    }

    // An empty save folder, then the first scene as the player makes it.
    public static void Start(string dataDir = null)
    {
        Errors.Clear();
        dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("PROGRAM_DATA", dataDir);
        Program.StartFirstScene();
    }

    // Starts the game and runs frames until the main menu is open.
    public static void ToMenu(string dataDir = null)
    {
        Start(dataDir);
        Assert.True(RunUntil(() => GameObject.Find("UISystem/Root/MenuUI") != null, 60), "the menu never opened: " + string.Join("\n", Errors));
        EngineLoop.Run(3);
    }

    public static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 30; i++)
        {
            if (done())
                return true;
            EngineLoop.Step();
        }
        return done();
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path.StartsWith("UISystem/") ? path : "UISystem/Root/" + path);
    }

    // A click on the active object at that path (under the UI root unless a full path), then a second of frames.
    public static void Click(string path, float wait = 1)
    {
        GameObject go = Find(path);
        Assert.True(go != null, "no active object at " + path);
        Assert.True(UICamera.Click(go), "nothing answers a click on " + path);
        EngineLoop.Run(wait);
    }

    public static string Text(string path)
    {
        GameObject go = Find(path);
        Assert.True(go != null, "no active object at " + path);
        return go.GetComponent<UILabel>().text;
    }
}
