/// <summary>
/// Reads the bundled mission table once, at construction, into a map from chapter to mission to
/// MissionData. Each entry's three target condition lists and its list of map ids are filled from
/// delimited attribute text. GetMissionData then answers lookups from that map, reparsing first if
/// the cache flag is unset, and returns null for an unknown chapter or mission.
/// </summary>
public class MissionConfig {
    private bool isCached;
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MissionData>> missionList = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MissionData>>();
    public MissionConfig() {
        ParseConfig();
    }
    private void ParseConfig() {
        missionList.Clear();
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load("Xml/MissionConfig") as UnityEngine.TextAsset;
        doc.LoadXml(asset.text);
        System.Xml.XmlNodeList nodes = doc.SelectSingleNode("Data").ChildNodes;
        foreach (System.Xml.XmlElement element in nodes) {
            MissionData data = new MissionData();
            data.uid = ulong.Parse(element.GetAttribute("Uid"));
            data.unlockMid = int.Parse(element.GetAttribute("Unlock"));
            data.chapterId = int.Parse(element.GetAttribute("Chapter"));
            data.missionId = int.Parse(element.GetAttribute("Mission"));
            // Targets 1 to 3 become keys 1 to 3 of the conditions dictionary; GetMissionPreview in
            // MissionModule reads the first condition of each of these levels.
            ParseTargetCondition(1, element.GetAttribute("Target1"), ref data.conditions);
            ParseTargetCondition(2, element.GetAttribute("Target2"), ref data.conditions);
            ParseTargetCondition(3, element.GetAttribute("Target3"), ref data.conditions);
            ParseMissionMap(element.GetAttribute("Map"), ref data.mapList);
            // Chapters are created the first time they are seen; a repeated mission id within one
            // chapter makes Dictionary.Add throw, so each chapter and mission pair must be unique
            // in the table.
            if (!missionList.ContainsKey(data.chapterId)) {
                missionList.Add(data.chapterId, new System.Collections.Generic.Dictionary<int, MissionData>());
            }
            missionList[data.chapterId].Add(data.missionId, data);
        }
        isCached = true;
    }
    /// <summary>
    /// The text is a ';'-separated list of 'type:count' pairs; for example "2:500;3:10" appends two
    /// conditions, type 2 needing 500 and type 3 needing 10, because Enum.Parse also accepts
    /// numeric values. An entry without ':' throws at parts[1].
    /// </summary>
    private void ParseTargetCondition(int targetLevel, string text, ref System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MissionData.ConditionData>> targetConditions) {
        // The list for a level is created on first use, so repeated calls for one level append to
        // the same list.
        if (!targetConditions.ContainsKey(targetLevel)) {
            targetConditions.Add(targetLevel, new System.Collections.Generic.List<MissionData.ConditionData>());
        }
        MissionData.ConditionData condition;
        string[] entries = text.Split(new string[]{";"}, System.StringSplitOptions.None);
        foreach (string entry in entries) {
            string[] parts = entry.Split(new string[]{":"}, System.StringSplitOptions.None);
            condition.eventType = (ConditionType)System.Enum.Parse(typeof(ConditionType), parts[0]);
            condition.needCount = int.Parse(parts[1]);
            targetConditions[targetLevel].Add(condition);
        }
    }
    /// <summary>
    /// Map text such as "4;5;6" appends 4, 5 and 6 in that order; every entry must be an integer.
    /// </summary>
    private void ParseMissionMap(string text, ref System.Collections.Generic.List<int> mapList) {
        string[] entries = text.Split(new string[]{";"}, System.StringSplitOptions.None);
        foreach (string entry in entries) {
            mapList.Add(int.Parse(entry));
        }
    }
    public MissionData GetMissionData(int chapterId, int missionId) {
        if (!isCached) {
            ParseConfig();
        }
        if (missionList.ContainsKey(chapterId) && missionList[chapterId].ContainsKey(missionId)) {
            return missionList[chapterId][missionId];
        }
        return null;
    }
}
