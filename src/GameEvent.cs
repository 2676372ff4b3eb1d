/*
 * Named counters of the current run, read by the mission conditions (Condition) and the end of a
 * run (InGameScriptCS): OnEvent(key) counts one more, OnEvent(key, value) stores a value the caller
 * keeps itself (the running "UseTime" total), GetInt reads it (0 when never set), and Reset clears
 * them all when a new run starts (GameState).
 */
using System.Collections.Generic;

public static class GameEvent
{
    private static Dictionary<string, int> eventDict = new Dictionary<string, int>();

    /// <summary>
    /// 事件计数加1
    /// </summary>
    public static void OnEvent(string key)
    {
        int count;
        eventDict.TryGetValue(key, out count);
        eventDict[key] = count + 1;
    }

    /// <summary>
    /// 记录事件的当前值(调用者传入的是累计值, 如 UseTime)
    /// </summary>
    public static void OnEvent(string key, int value)
    {
        eventDict[key] = value;
    }

    /// <summary>
    /// 取事件的值, 没有记录时为0
    /// </summary>
    public static int GetInt(string key)
    {
        int count;
        if (eventDict.TryGetValue(key, out count))
        {
            return count;
        }
        return 0;
    }

    /// <summary>
    /// 清空所有事件(新的一局开始时)
    /// </summary>
    public static void Reset()
    {
        eventDict.Clear();
    }
}
