// Stand-in for the Unity player: builds the first scene's objects, runs frames and takes typed commands.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        GameServer.Server.Start();
        StartFirstScene();

        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            try
            {
                if (!Run(line))
                    break;
            }
            catch (Exception e)
            {
                // As in Unity, a script's exception is logged and the player goes on.
                Debug.LogError(e.ToString());
            }
        }
        if (EngineLoop.QuitRequested)
            Console.WriteLine("the game quit");
        PlayerPrefs.Save();
        GameServer.Server.Stop();
        return 0;
    }

    // The two settings that point the game at the game-server stand-in on this machine, then the first scene:
    // one GameObject Boot with Boot, LanguageManager and TimeManager, and its first frame.
    public static void StartFirstScene()
    {
        PlayerPrefs.SetString("ServerUrl", GameServer.Server.Url + "game");
        PlayerPrefs.SetString("ResServerUrl", GameServer.Server.Url.TrimEnd('/'));
        GameObject boot = new GameObject("Boot");
        boot.AddComponent<LanguageManager>();
        boot.AddComponent<TimeManager>();
        boot.AddComponent<Boot>();
        EngineLoop.Step();
    }

    static bool Run(string line)
    {
        string[] parts = line.Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "quit":
                return false;
            case "wait":
                EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "step":
                for (int i = arg.Length > 0 ? int.Parse(arg) : 1; i > 0 && !EngineLoop.QuitRequested; i--)
                    EngineLoop.Step();
                break;
            case "key":
                EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                EngineLoop.Step();
                break;
            case "click":
            {
                GameObject go = Find(arg);
                if (go == null)
                    Console.WriteLine("no active object at " + arg);
                else if (!UICamera.Click(go))
                    Console.WriteLine("nothing answers a click on " + arg);
                EngineLoop.Step();
                break;
            }
            case "drag":
            {
                // drag X1 Y1 X2 Y2 [SECONDS]: a finger (the left mouse button) moves across the screen, in pixels.
                float[] n = Array.ConvertAll(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries),
                    t => float.Parse(t, System.Globalization.CultureInfo.InvariantCulture));
                EngineLoop.Drag(new Vector3(n[0], n[1], 0), new Vector3(n[2], n[3], 0), n.Length > 4 ? n[4] : 0.5f);
                break;
            }
            case "type":
            {
                string[] pathText = arg.Split(' ', 2);
                GameObject go = Find(pathText[0]);
                UIInput input = go != null ? go.GetComponent<UIInput>() : null;
                if (input == null)
                    Console.WriteLine("no active input at " + pathText[0]);
                else
                    input.value = pathText.Length > 1 ? pathText[1] : "";
                EngineLoop.Step();
                break;
            }
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + parts[0] + " (wait, step, click, key, drag, type, show, quit)");
                break;
        }
        return true;
    }

    // A path as GameObject.Find takes it, except that a part NAME#N (from the second part on) is the N-th active child
    // of that name, counted from 1, e.g. UISystem/Root/RechargeShopUI/Animation/RewardParent/AtdShopItem(Clone)#3.
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        int i = Array.FindIndex(parts, p => p.Contains('#'));
        if (i <= 0)
            return GameObject.Find(path);
        GameObject go = GameObject.Find(string.Join("/", parts, 0, i));
        for (; i < parts.Length && go != null; i++)
        {
            string[] nameN = parts[i].Split('#');
            int n = nameN.Length > 1 ? int.Parse(nameN[1]) : 1;
            Transform parent = go.transform;
            go = null;
            for (int c = 0; c < parent.childCount && go == null; c++)
            {
                Transform child = parent.GetChild(c);
                if (child.name == nameN[0] && child.gameObject.activeInHierarchy && --n == 0)
                    go = child.gameObject;
            }
        }
        return go;
    }

    // Every active object under the UI root that shows a label or a sprite, as an indented tree.
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        GameObject root = GameObject.Find("UISystem/Root");
        if (root == null)
            return "no UI root\n";
        sb.AppendLine("UISystem/Root");
        for (int i = 0; i < root.transform.childCount; i++)
            Show(root.transform.GetChild(i), 1, sb);
        return sb.ToString();
    }

    static bool Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy)
            return false;
        StringBuilder children = new StringBuilder();
        bool any = false;
        for (int i = 0; i < t.childCount; i++)
            any |= Show(t.GetChild(i), depth + 1, children);
        UILabel label = t.GetComponent<UILabel>();
        UISprite sprite = t.GetComponent<UISprite>();
        string shown = "";
        if (label != null && label.enabled)
            shown += " \"" + label.text + "\"";
        if (sprite != null && sprite.enabled)
            shown += " <" + sprite.spriteName + ">";
        if (shown.Length == 0 && !any)
            return false;
        sb.Append(new string(' ', depth * 2)).Append(t.name).AppendLine(shown);
        sb.Append(children);
        return true;
    }
}
