/*
 * One mission's ids, unlock link, map list and completion conditions, each condition pairing an
 * event type with a required count.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionData
{
    public ulong uid;
    public int chapterId;
    public int missionId;
    public int unlockMid;
    public List<int> mapList = new List<int>();

    public struct ConditionData
    {
        public ConditionType eventType;
        public int needCount;
    }
    /// <summary>
    /// Key:EventType Value:需要数量
    /// </summary>
    public Dictionary<int, List<ConditionData>> conditions = new Dictionary<int, List<ConditionData>>();
}
