/// <summary>
/// Holds the star-reward table, which maps a star count to its rewards by reward type, and a local
/// XML log marking whether each count's reward was claimed. The constructor parses the table,
/// creates the log if it is absent, then loads the log into receiveRecordDic. If any configured
/// count is missing from the log, the log is deleted, rebuilt with every count unclaimed and
/// reloaded. Claim updates reload the log from disk, change the matching item and save it, so the
/// file and the in-memory records stay in step.
/// </summary>
public class StarRewardConfig {
    /// <summary>
    /// Holds the document last loaded from the log file; UpdateReceiveRecord reloads it before each
    /// edit.
    /// </summary>
    private System.Xml.XmlDocument xmlPerDoc;
    private System.Collections.Generic.Dictionary<int, ReceiveRecord> receiveRecordDic = new System.Collections.Generic.Dictionary<int, ReceiveRecord>();
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, RewardInfo>> starRewardDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, RewardInfo>>();
    public StarRewardConfig() {
        Init();
    }
    private static string xmlPerName = "/StarRewardLog.xml";
    private void Init() {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load("Xml/StarRewardConfig") as UnityEngine.TextAsset;
        doc.LoadXml(asset.text);
        System.Xml.XmlNodeList nodes = doc.SelectSingleNode("Data").ChildNodes;
        foreach (System.Xml.XmlNode node in nodes) {
            int count = 0;
            System.Collections.Generic.Dictionary<string, RewardInfo> rewards = new System.Collections.Generic.Dictionary<string, RewardInfo>();
            System.Xml.XmlElement element = (System.Xml.XmlElement)node;
            // Count is the star total the reward needs. A repeated Count, or a repeated Type
            // inside one entry, makes Dictionary.Add throw.
            count = int.Parse(element.GetAttribute("Count"));
            System.Xml.XmlNodeList children = node.ChildNodes;
            foreach (System.Xml.XmlElement child in children) {
                RewardInfo info = new RewardInfo();
                info.type = child.GetAttribute("Type").ToString();
                info.num = int.Parse(child.GetAttribute("Num"));
                rewards.Add(info.type, info);
            }
            starRewardDic.Add(count, rewards);
        }
        // The order matters here: the log is built from starRewardDic's keys, so the table must be
        // parsed first.
        if (!System.IO.File.Exists(CommonFuns.GetPersistentDataPath(xmlPerName))) {
            CreatePersistentXml();
        }
        LoadPersistentXmlData();
    }
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, RewardInfo>> GetStarRewardDic {
        get {
            return starRewardDic;
        }
    }
    /// <summary>
    /// Returns the largest configured star count, for example 30 from keys 10, 30 and 20, or 0 when
    /// the table is empty.
    /// </summary>
    public int GetRewardMaxStar {
        get {
            int maxStar = 0;
            foreach (int count in starRewardDic.Keys) {
                if (maxStar < count) {
                    maxStar = count;
                }
            }
            return maxStar;
        }
    }
    /// <summary>
    /// Returns the live inner dictionary, so callers who change it change the table itself; an
    /// unknown count logs and returns null.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, RewardInfo> GetRewardInfo(int count) {
        if (!starRewardDic.ContainsKey(count)) {
            UnityEngine.Debug.Log("對不起，沒有此項獎勵！");
            return null;
        }
        return starRewardDic[count];
    }
    /// <summary>
    /// Passes the count's reward set to RewardTools.AddRewardInfo; an unknown count only logs.
    /// </summary>
    public void AddRewardInfo(int count) {
        if (!starRewardDic.ContainsKey(count)) {
            UnityEngine.Debug.Log("對不起，沒有此項獎勵！");
            return;
        }
        RewardTools.AddRewardInfo(starRewardDic[count]);
    }
    private void CreatePersistentXml() {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        System.Xml.XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
        doc.AppendChild(declaration);
        System.Xml.XmlElement root = doc.CreateElement("StarReward");
        doc.AppendChild(root);
        doc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
        // Saving the empty root first lets InitItemData load the file and add one item per
        // configured count.
        InitItemData();
    }
    private void InitItemData() {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.XmlResolver = null;
        doc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        System.Xml.XmlNode root = doc.SelectSingleNode("StarReward");
        System.Xml.XmlElement record = doc.CreateElement("ReceiveRecord");
        foreach (int count in starRewardDic.Keys) {
            System.Xml.XmlElement item = doc.CreateElement("Item");
            item.SetAttribute("Count", count.ToString());
            // Every new item starts unclaimed, with the current local time stored as text.
            item.SetAttribute("State", "false");
            item.SetAttribute("UpdateTime", System.DateTime.Now.ToString());
            record.AppendChild(item);
        }
        root.AppendChild(record);
        doc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
    }
    private void LoadPersistentXmlData() {
        if (receiveRecordDic.Count != 0) {
            receiveRecordDic.Clear();
        }
        xmlPerDoc = new System.Xml.XmlDocument();
        xmlPerDoc.XmlResolver = null;
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        System.Xml.XmlNodeList items = xmlPerDoc.SelectSingleNode("StarReward/ReceiveRecord").ChildNodes;
        foreach (System.Xml.XmlElement item in items) {
            ReceiveRecord record = new ReceiveRecord();
            record.updateTime = item.GetAttribute("UpdateTime");
            // The record's day field holds the star count, which is also its key.
            record.day = int.Parse(item.GetAttribute("Count"));
            record.isReceived = bool.Parse(item.GetAttribute("State"));
            receiveRecordDic.Add(record.day, record);
        }
        // The rebuild cannot repeat endlessly, because the recreated file has an item for every
        // configured count, so the second check passes.
        if (!IsKeysEqual()) {
            CommonFuns.DeletePersistentFile(xmlPerName);
            CreatePersistentXml();
            LoadPersistentXmlData();
        }
    }
    /// <summary>
    /// Returns true when every configured star count has a record. Records for counts no longer
    /// configured do not count against this, and an empty table gives true.
    /// </summary>
    private bool IsKeysEqual() {
        bool equal = true;
        foreach (int count in starRewardDic.Keys) {
            if (!receiveRecordDic.ContainsKey(count)) {
                equal = false;
                break;
            }
            equal = true;
        }
        return equal;
    }
    public void UpdateReceiveRecord(int count, bool isReceived) {
        // Reloading from disk first means each edit starts from the saved log rather than from an
        // older copy in memory.
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        System.Xml.XmlNodeList items = xmlPerDoc.SelectSingleNode("StarReward/ReceiveRecord").ChildNodes;
        foreach (System.Xml.XmlElement item in items) {
            int itemCount = int.Parse(item.GetAttribute("Count"));
            if (itemCount == count) {
                item.SetAttribute("State", isReceived.ToString());
                item.SetAttribute("UpdateTime", System.DateTime.Now.ToString());
                // The in-memory record changes along with the file item, so ReceiveRecordDic and
                // the log agree after the save.
                receiveRecordDic[count].isReceived = isReceived;
                receiveRecordDic[count].updateTime = System.DateTime.Now.ToString();
            }
        }
        xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
    }
    public System.Collections.Generic.Dictionary<int, ReceiveRecord> ReceiveRecordDic {
        get {
            return receiveRecordDic;
        }
    }
    public ReceiveRecord GetReceiveRecord(int count) {
        if (!receiveRecordDic.ContainsKey(count)) {
            UnityEngine.Debug.Log("未包含此項");
            return null;
        }
        return receiveRecordDic[count];
    }
    /// <summary>
    /// When every count has a record, each is marked unclaimed one at a time, and each call reloads
    /// and saves the file. Otherwise the log is rebuilt, which also leaves every count unclaimed.
    /// </summary>
    public void ResetReceivedRecord() {
        if (IsKeysEqual()) {
            foreach (int count in starRewardDic.Keys) {
                UpdateReceiveRecord(count, false);
            }
        } else {
            CommonFuns.DeletePersistentFile(xmlPerName);
            CreatePersistentXml();
            LoadPersistentXmlData();
        }
    }
}
