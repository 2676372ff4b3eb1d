/// <summary>
/// Keeps mission state behind the lazily created GetInstance singleton. Init must run before any
/// other call, because it builds the mission and star-reward tables, reads the condition
/// descriptions and loads the player's saved stars. Saved progress lives in a local XML file whose
/// attribute values are decrypted on load into a map from chapter to mission to MissionStatus.
/// UpdateMissionStatus keeps that map and the file in step and records the furthest mission reached
/// in PlayerPrefs. The preview and star-total methods read the map together with the mission and
/// condition tables.
/// </summary>
public class MissionModule {
    private string filePath;
    private MissionConfig missionConfig;
    public StarRewardConfig starRewardConfig;
    /// <summary>
    /// Holds the best star count per chapter and mission, with one entry per saved mission; the
    /// star totals sum these values.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MissionModule.MissionStatus>> missionStatus = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MissionModule.MissionStatus>>();
    /// <summary>
    /// Holds condition descriptions keyed by condition id, which GetMissionPreview matches against
    /// the integer value of a mission's ConditionType.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, MissionModule.ConditionStatus> conditionStatus = new System.Collections.Generic.Dictionary<int, MissionModule.ConditionStatus>();
    public MissionModule() {
    }
    private static MissionModule instance = null;
    /// <summary>
    /// The instance is created on the first call and is not synchronized; Init is not run here.
    /// </summary>
    public static MissionModule GetInstance() {
        if (instance == null) {
            instance = new MissionModule();
        }
        return instance;
    }
    public void Init() {
        missionConfig = new MissionConfig();
        starRewardConfig = new StarRewardConfig();
        ParseMissionCondition();
        ParseMissionStatus();
    }
    private void ParseMissionCondition() {
        conditionStatus.Clear();
        // One struct variable is reused for every row; because ConditionStatus is a struct, each
        // Add stores a copy, so later rows do not change entries already stored.
        MissionModule.ConditionStatus condition;
        condition = new MissionModule.ConditionStatus();
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load("Xml/Condition") as UnityEngine.TextAsset;
        doc.LoadXml(asset.text);
        System.Xml.XmlNodeList nodes = doc.SelectSingleNode("Data").ChildNodes;
        foreach (System.Xml.XmlElement element in nodes) {
            // Child elements are matched by name, so their order does not matter and unknown names
            // are ignored.
            foreach (System.Xml.XmlElement child in element) {
                if (child.Name == "Id") {
                    condition.uid = int.Parse(child.InnerText);
                } else if (child.Name == "LogicName") {
                    condition.logicName = child.InnerText;
                } else if (child.Name == "Count") {
                    condition.count = child.InnerText;
                } else if (child.Name == "Desc_ChiJ") {
                    condition.desc_chij = child.InnerText;
                } else if (child.Name == "Desc_ChiF") {
                    condition.desc_chif = child.InnerText;
                } else if (child.Name == "Desc_Eng") {
                    condition.desc_eng = child.InnerText;
                } else if (child.Name == "Desc_Jap") {
                    condition.desc_jap = child.InnerText;
                } else if (child.Name == "Desc_Kor") {
                    condition.desc_kor = child.InnerText;
                }
            }
            // The first row for an id wins, and later duplicates are skipped rather than throwing.
            if (!conditionStatus.ContainsKey(condition.uid)) {
                conditionStatus.Add(condition.uid, condition);
            }
        }
    }
    private void ParseMissionStatus() {
        filePath = XmlUtility.GetLocalPath("Mission.xml");
        // With no save file the status map stays empty, and every mission reads as zero stars.
        if (System.IO.File.Exists(filePath)) {
            System.Xml.XmlNodeList items = XmlUtility.GetItemFromXml(filePath);
            foreach (System.Xml.XmlElement item in items) {
                MissionModule.MissionStatus status = new MissionModule.MissionStatus();
                // Each attribute is decrypted with BaseTable.DecryptDES before parsing; a value
                // that does not decrypt to a number makes the parse throw.
                status.uid = ulong.Parse(BaseTable.DecryptDES(item.GetAttribute("Uid"), "CHANGEME"));
                status.star = int.Parse(BaseTable.DecryptDES(item.GetAttribute("Star"), "CHANGEME"));
                status.chapter = int.Parse(BaseTable.DecryptDES(item.GetAttribute("Chapter"), "CHANGEME"));
                status.mission = int.Parse(BaseTable.DecryptDES(item.GetAttribute("Mission"), "CHANGEME"));
                if (!missionStatus.ContainsKey(status.chapter)) {
                    missionStatus.Add(status.chapter, new System.Collections.Generic.Dictionary<int, MissionModule.MissionStatus>());
                }
                // If the file holds two items for one chapter and mission, the first is kept.
                if (!missionStatus[status.chapter].ContainsKey(status.mission)) {
                    missionStatus[status.chapter].Add(status.mission, status);
                }
            }
        }
    }
    /// <summary>
    /// Records a finished attempt: a mission already saved is rewritten by uid, while a new one is
    /// added to the map, appended to the file and may advance the furthest-mission record.
    /// </summary>
    public void UpdateMissionStatus(MissionData mission, int star) {
        System.Collections.Hashtable attributes = new System.Collections.Hashtable();
        attributes.Add("Uid", mission.uid);
        attributes.Add("Star", star);
        attributes.Add("Chapter", mission.chapterId);
        attributes.Add("Mission", mission.missionId);
        // Stars only go up. For example, if 2 are saved and 3 arrive, the item found by uid is
        // rewritten with 3; if 3 are saved and 1 arrives, the method returns with nothing written.
        if (missionStatus.ContainsKey(mission.chapterId) && missionStatus[mission.chapterId].ContainsKey(mission.missionId)) {
            if (missionStatus[mission.chapterId][mission.missionId].star < star) {
                // MissionStatus is a class, so this write changes the stored entry in place.
                missionStatus[mission.chapterId][mission.missionId].star = star;
                XmlUtility.UpdateAttrToItem(filePath, mission.uid, attributes);
            }
            return;
        }
        MissionModule.MissionStatus status = new MissionModule.MissionStatus();
        status.uid = mission.uid;
        status.star = star;
        status.chapter = mission.chapterId;
        status.mission = mission.missionId;
        // Only a mission's first save can move the furthest-reached record.
        CheckMissionRecord(status.chapter, status.mission);
        if (!missionStatus.ContainsKey(status.chapter)) {
            missionStatus.Add(status.chapter, new System.Collections.Generic.Dictionary<int, MissionModule.MissionStatus>());
        }
        if (!missionStatus[status.chapter].ContainsKey(status.mission)) {
            missionStatus[status.chapter].Add(status.mission, status);
        }
        XmlUtility.AddItemToXml(filePath, attributes);
    }
    /// <summary>
    /// Keeps the furthest chapter and mission in PlayerPrefs, both defaulting to 1. Starting from a
    /// record of chapter 2, mission 5: chapter 3 mission 1 stores 3 and 1; chapter 2 mission 7
    /// stores mission 7; chapter 1 mission 9 changes nothing.
    /// </summary>
    private void CheckMissionRecord(int chapter, int mission) {
        int recordChapter = UnityEngine.PlayerPrefs.GetInt("RCID", 1);
        int recordMission = UnityEngine.PlayerPrefs.GetInt("RMID", 1);
        // A later chapter replaces both values, so the stored mission always belongs to the stored
        // chapter.
        if (chapter > recordChapter) {
            UnityEngine.PlayerPrefs.SetInt("RCID", chapter);
            UnityEngine.PlayerPrefs.SetInt("RMID", mission);
        } else if (chapter == recordChapter && mission > recordMission) {
            UnityEngine.PlayerPrefs.SetInt("RMID", mission);
        }
    }
    /// <summary>
    /// An unknown mission returns a default preview with zero stars and null arrays and strings.
    /// </summary>
    public MissionModule.MissionPreview GetMissionPreview(int chapter, int mission) {
        MissionModule.MissionPreview preview;
        preview = new MissionModule.MissionPreview();
        MissionData data = missionConfig.GetMissionData(chapter, mission);
        if (data == null) {
            return preview;
        }
        if (missionStatus.ContainsKey(chapter) && missionStatus[chapter].ContainsKey(mission)) {
            preview.currentStar = missionStatus[chapter][mission].star;
        } else {
            preview.currentStar = 0;
        }
        // The reward amounts are fixed per star level here and are not read from any table.
        preview.starReward = new int[]{200, 400, 800};
        // Needed counts come from the first condition of targets 1, 2 and 3; for example, targets
        // "2:100", "2:200" and "2:300" give {100, 200, 300}.
        preview.starNeedCount = new int[]{data.conditions[1][0].needCount, data.conditions[2][0].needCount, data.conditions[3][0].needCount};
        // Descriptions, name and Id come only from target 1's first condition. If that id has no
        // condition row, those fields stay null and Id stays 0.
        int conditionId = (int)data.conditions[1][0].eventType;
        if (conditionStatus.ContainsKey(conditionId)) {
            preview.missionTarget_chij = conditionStatus[conditionId].desc_chij;
            preview.missionTarget_chif = conditionStatus[conditionId].desc_chif;
            preview.missionTarget_eng = conditionStatus[conditionId].desc_eng;
            preview.missionTarget_jap = conditionStatus[conditionId].desc_jap;
            preview.missionTarget_kor = conditionStatus[conditionId].desc_kor;
            preview.starTarget = conditionStatus[conditionId].count;
            preview.name = conditionStatus[conditionId].logicName;
            preview.Id = conditionStatus[conditionId].uid;
        }
        return preview;
    }
    /// <summary>
    /// Sums the best stars over every saved mission in every chapter; for example, missions with 3,
    /// 2 and 1 stars give 6.
    /// </summary>
    public int GetTotalStar() {
        int total = 0;
        foreach (int chapter in missionStatus.Keys) {
            foreach (int mission in missionStatus[chapter].Keys) {
                total += missionStatus[chapter][mission].star;
            }
        }
        return total;
    }
    /// <summary>
    /// Returns 0 for a chapter with no saved missions.
    /// </summary>
    public int GetStarPerChapter(int chapterID) {
        int total = 0;
        if (missionStatus.ContainsKey(chapterID)) {
            foreach (int mission in missionStatus[chapterID].Keys) {
                total += missionStatus[chapterID][mission].star;
            }
        }
        return total;
    }
    public MissionData GetMissionData(int cid, int mid) {
        return missionConfig.GetMissionData(cid, mid);
    }
    public class MissionStatus {
        public ulong uid;
        public int chapter;
        public int mission;
        public int star;
        public MissionStatus() {
        }
    }
    /// <summary>
    /// Count is kept as text and passed unchanged to MissionPreview.starTarget.
    /// </summary>
    public struct ConditionStatus {
        public int uid;
        public string logicName;
        public string count;
        public string desc_chij;
        public string desc_chif;
        public string desc_eng;
        public string desc_jap;
        public string desc_kor;
    }
    public struct MissionPreview {
        public int currentStar;
        public int[] starReward;
        public int[] starNeedCount;
        public string missionTarget_chij;
        public string missionTarget_chif;
        public string missionTarget_eng;
        public string missionTarget_jap;
        public string missionTarget_kor;
        public string starTarget;
        public string name;
        public int Id;
    }
}
