/*
 * Loads the VIP tier table from bundled XML and keeps the player's recharge total and per-tier
 * claim state in a separate XML file under the persistent data path. The table is parsed first
 * because, on first run, the file's claim entries are generated from the tiers; the file is then
 * read into rechargeRecord and getRecordDic. VIP level is derived by comparing the recharge total
 * with each tier's Count threshold, and the tier bonuses are read at that level. The update
 * methods reload the file into xmlPerDoc, edit it, mirror the change in memory and save it back.
 * xmlPerDoc must therefore already have been created by LoadPersistentXmlData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;

public class VipIdAndCount
{
    public int vipRewardId;
    public int vipRewardCount;
}

/// <summary>
/// VIP数据内单条数据.
/// </summary>
public class VipData
{    
    /// <summary>
    /// id is the dictionary key, and count is the recharge total that GetVipLevel compares against.
    /// </summary>
    public int id;
    public int count;

    public string icon_chij;
    public string icon_chif;
    public string icon_eng;
    public string icon_jap;
    public string icon_kor;

    public string name_chij;
    public string name_chif;
    public string name_eng;
    public string name_jap;
    public string name_kor;
    public Dictionary<int, VipIdAndCount> vipDic;
    public string reward_chij;
    public string reward_chif;
    public string reward_eng;
    public string reward_jap;
    public string reward_kor;
    /// <summary>
    /// These three are whole percentages: GetAddPrecent divides them by 100, so 5 becomes 0.05.
    /// </summary>
    public int scoreAddition;
    public int coinAddition;
    public int powerUpTimeAddition;
}

/// <summary>
/// VIP数据体.
/// </summary>
public class VipConfig
{
    XmlDocument xmlPerDoc;
    static string xmlPerName = "/VipLog.xml";

    Dictionary<int, VipData> VipsData = new Dictionary<int, VipData>();
    List<VipData> VipDataList = new List<VipData>();
    /// <summary>
    /// Keeps the last split RewardId list, so that RewardCount values pair with IDs by position
    /// across elements.
    /// </summary>
    string[] tempItemId = new string[10];

    RechargeRecord rechargeRecord = new RechargeRecord();
    /// <summary>
    /// Claim state per tier ID, filled from the GetRecord items of the persistent file.
    /// </summary>
    Dictionary<int, GetRecord> getRecordDic = new Dictionary<int, GetRecord>();

    public enum AddType
    {
        Score,
        Gold,
        Time,
        Max
    }

    public class RechargeRecord
    {
        public float count;
        public string updateTime;
    }

    public class GetRecord
    {
        public bool isGet;
        public int id;
        public int count;
        public string name;
        public string updateTime;
    }


    public VipConfig()
    {
        ParseConfig();
    }

    void ParseConfig()
    {
        VipsData.Clear();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        TextAsset textAsset = Resources.Load("Xml/VipConfig") as TextAsset;
        xmlDoc.LoadXml(textAsset.text);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("Data").ChildNodes;
        foreach (XmlElement element in nodeList)
        {
            VipData vip = new VipData();
            Dictionary<int, VipIdAndCount> vipDic = new Dictionary<int, VipIdAndCount>();

            foreach (XmlElement el in element)
            {
                if (el.Name == "ID") { vip.id = int.Parse(el.InnerText); }
                else if (el.Name == "Count") { vip.count = int.Parse(el.InnerText); }
                else if (el.Name == "Icon_ChiJ") { vip.icon_chij = el.InnerText; }
                else if (el.Name == "Icon_ChiF") { vip.icon_chif = el.InnerText; }
                else if (el.Name == "Icon_Eng") { vip.icon_eng = el.InnerText; }
                else if (el.Name == "Icon_Jap") { vip.icon_jap = el.InnerText; }
                else if (el.Name == "Icon_Kor") { vip.icon_kor = el.InnerText; }
                else if (el.Name == "Name_ChiJ") { vip.name_chij = el.InnerText; }
                else if (el.Name == "Name_Chif") { vip.name_chif = el.InnerText; }
                else if (el.Name == "Name_Eng") { vip.name_eng = el.InnerText; }
                else if (el.Name == "Name_Jap") { vip.name_jap = el.InnerText; }
                else if (el.Name == "Name_Kor") { vip.name_kor = el.InnerText; }
                else if (el.Name == "Reward_ChiJ") { vip.reward_chij = el.InnerText; }
                else if (el.Name == "Reward_ChiF") { vip.reward_chif = el.InnerText; }
                else if (el.Name == "Reward_Eng") { vip.reward_eng = el.InnerText; }
                else if (el.Name == "Reward_Jap") { vip.reward_jap = el.InnerText; }
                else if (el.Name == "Reward_Kor") { vip.reward_kor = el.InnerText; }
                else if (el.Name == "RewardId")
                {
                    // RewardId and RewardCount are parallel comma lists, so "2,7" with "50,1"
                    // gives reward 2 with count 50 and reward 7 with count 1. The count list must
                    // not be longer than the ID list before it.
                    string[] tt = el.InnerText.Split(',');
                    this.tempItemId = tt;
                    for (int i = 0; i < tt.Length; i++)
                    {
                        if (!vipDic.ContainsKey(int.Parse(tt[i])))
                        {
                            VipIdAndCount vipIdAndCount = new VipIdAndCount();
                            vipIdAndCount.vipRewardId = int.Parse(tt[i]);

                            vipDic.Add(int.Parse(tt[i]), vipIdAndCount);
                        }
                    }
                }
                else if (el.Name == "RewardCount")
                {
                    string[] ti = el.InnerText.Split(',');
                    for (int i = 0; i < ti.Length; i++)
                    {
                        vipDic[int.Parse(tempItemId[i])].vipRewardCount = int.Parse(ti[i]);
                    }
                }
                else if (el.Name == "ScoreAddition") { vip.scoreAddition = int.Parse(el.InnerText); }
                else if (el.Name == "CoinAddition") { vip.coinAddition = int.Parse(el.InnerText); }
                else if (el.Name == "PowerUpTimeAddition") { vip.powerUpTimeAddition = int.Parse(el.InnerText); }
            }
            vip.vipDic = vipDic;
            // A repeated tier ID is dropped from both the dictionary and the list, so the list
            // keeps first occurrences in document order.
            if (!VipsData.ContainsKey(vip.id))
            {
                VipsData.Add(vip.id, vip);
                VipDataList.Add(vip);
            }
        }

        // The file is created and seeded only when absent; an existing file keeps its totals and
        // claims across launches.
        if (!  File.Exists(CommonFuns.GetPersistentDataPath(xmlPerName))  )
        {
            CreatePersistentXml();
        }
        LoadPersistentXmlData();
    }

    /// <summary>
    /// 根据VIP Level ID从数据集合中获取其对应数据.
    /// </summary>
    /// <param name="vipId">VIP Level ID.</param>
    public VipData GetVipDataById(int vipId)
    {
        if (VipsData.ContainsKey(vipId))
        {
            return VipsData[vipId];
        }
        else
        {
            return null;
        }
    }

    public List<VipData> GetVipDataList()
    {
        return VipDataList;
    }

    public Dictionary<int, VipData> GetVipDataDic
    {
        get
        {
            return VipsData;
        }
    }

    /// <summary>
    /// 根据VIP充值记录返还.
    /// </summary>
    public int GetVipLevel()
    {
        // Each tier whose Count the total reaches sets level to that tier's ID plus one, and the
        // last such tier in key enumeration order wins. With tier 0 at 10 and tier 1 at 50, a
        // total of 30 gives level 1 and a total of 0 gives level 0.
        int level = 0;
        foreach (int i in VipsData.Keys)
        {
            if (rechargeRecord.count >= VipsData[i].count)
            {
                level = i + 1;
            }
        }
        return level;
        
    }

    public int GetMaxLevel
    {
        get
        {
            // Ends as the highest tier ID plus one whatever the key order. IDs 0 to 9 give 10,
            // which GetVipLevel reaches once every threshold is met.
            int maxLevel = 0;
            foreach (int i in VipsData.Keys)
            {
                if (maxLevel <= VipsData[i].id)
                {
                    maxLevel = VipsData[i].id + 1;
                }
            }
            return maxLevel;
        }
    }

    public bool IsMaxLevel()
    {
        int level = GetVipLevel();
        int maxLevel = GetMaxLevel;
        if (level >= maxLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 根据vip等级返还分数稳健百分比加成.
    /// </summary>
    /// <param name="type">加成类型.</param>
    public float GetAddPrecent(AddType type)
    {
        float result = 0f;
        // Level L maps back to tier key L-1, so that key must exist for every reachable level or
        // the indexer throws. Level 0, and the Max type, return 0.
        int level = GetVipLevel() - 1;
        if(level < 0)
        {
            return result;
        }
        switch (type)
        {
            case AddType.Score:
                result = VipsData[level].scoreAddition / 100.0f;
                break;
            case AddType.Gold:
                result = VipsData[level].coinAddition / 100.0f;
                break;
            case AddType.Time:
                result = VipsData[level].powerUpTimeAddition / 100.0f;
                break;
        }
        return result;
    }

    /// <summary>
    /// 创建XML表格用于记录充值数据.
    /// </summary>
    void CreatePersistentXml()
    {
        // Builds an empty document with an XML declaration and a Vip root and saves it;
        // InitItemData then reloads that file and adds the default records.
        XmlDocument xmlDoc = new XmlDocument();
        XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
        xmlDoc.AppendChild(xmldecl);
        XmlElement Per = xmlDoc.CreateElement("Vip");
        xmlDoc.AppendChild(Per);
        xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
        InitItemData();
    }

    void InitItemData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        XmlNode node = xmlDoc.SelectSingleNode("Vip");

        // A single recharge item starting at Count 0 is written. LoadPersistentXmlData reads every
        // item under RechargeRecord, so if there were several, the last one would win.
        XmlElement rechargeRecord = xmlDoc.CreateElement("RechargeRecord");
        XmlElement el = xmlDoc.CreateElement("Item");
        el.SetAttribute("Count", "0");
        el.SetAttribute("UpdateTime", DateTime.Now.ToString());
        rechargeRecord.AppendChild(el);
        node.AppendChild(rechargeRecord);

        XmlElement getRecord = xmlDoc.CreateElement("GetRecord");
        // Writes one claim item per tier, copied from the parsed table with State "false". This
        // relies on ParseConfig having filled VipsData first.
        foreach (int key in VipsData.Keys)
        {
            XmlElement el2 = xmlDoc.CreateElement("Item");
            el2.SetAttribute("ID", key.ToString());
            el2.SetAttribute("Name_ChiJ", VipsData[key].name_chij);
            el2.SetAttribute("Name_ChiF", VipsData[key].name_chif);
            el2.SetAttribute("Name_Eng", VipsData[key].name_eng);
            el2.SetAttribute("Name_Jap", VipsData[key].name_jap);
            el2.SetAttribute("Name_Kor", VipsData[key].name_kor);
            el2.SetAttribute("Count", VipsData[key].count.ToString());
            el2.SetAttribute("State", "false");
            el2.SetAttribute("UpdateTime", DateTime.Now.ToString());
            getRecord.AppendChild(el2);
        }
        node.AppendChild(getRecord);        
        xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));

    }

    public void LoadPersistentXmlData()
    {
        // Clearing first lets the method run again without Add failing on IDs that are already
        // present.
        if (getRecordDic.Count != 0)
        {
            getRecordDic.Clear();
        }

        xmlPerDoc = new XmlDocument();
        xmlPerDoc.XmlResolver = null;
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));

        XmlNode rechargeNodeList = xmlPerDoc.SelectSingleNode("Vip/RechargeRecord");
        foreach (XmlElement e in rechargeNodeList)
        {
            rechargeRecord.count = float.Parse(e.GetAttribute("Count").ToString());
            rechargeRecord.updateTime = e.GetAttribute("UpdateTime").ToString();
        }     

        XmlNodeList getNodeList = xmlPerDoc.SelectSingleNode("Vip/GetRecord").ChildNodes;
        foreach (XmlElement e in getNodeList)
        {
            GetRecord getRecord = new GetRecord();
            getRecord.id = int.Parse(e.GetAttribute("ID"));
            getRecord.isGet = bool.Parse(e.GetAttribute("State"));
            // Count goes through float.Parse and is truncated, so a stored "12.9" reads as 12.
            getRecord.count = (int)float.Parse(e.GetAttribute("Count"));
            getRecord.name = e.GetAttribute("Name");
            getRecord.updateTime = e.GetAttribute("UpdateTime");

            // Add throws if the file holds two claim items with the same ID.
            getRecordDic.Add(getRecord.id, getRecord);
        }   
    }

    /// <summary>
    /// 更新IAP充值记录.
    /// </summary>
    /// <param name="recharge">Data contain Count & UpdateTime.</param>
    public void UpdateRechargeRecord(RechargeRecord recharge)
    {
        // Reloads from disk, replacing whatever xmlPerDoc held, and needs xmlPerDoc to exist from
        // an earlier LoadPersistentXmlData. Count is written with float.ToString, which
        // LoadPersistentXmlData reads back with float.Parse.
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        
        XmlNode rechargeRecord = xmlPerDoc.SelectSingleNode("Vip/RechargeRecord");
        foreach (XmlElement el in rechargeRecord)
        {
            el.SetAttribute("Count", recharge.count.ToString());
            el.SetAttribute("UpdateTime", DateTime.Now.ToString());
            if (Application.isEditor)
            {
                Debug.Log("Update Recharge Record Success~!");
            }
           
            // The in-memory total changes only inside this loop, so it is updated only when the
            // file has a recharge item.
            this.rechargeRecord.count = recharge.count;
            recharge.updateTime = DateTime.Now.ToString();
        }
        xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
        
    }

    /// <summary>
    /// 设置领取记录.
    /// </summary>
    /// <param name="id">Vip Get Id.</param>
    /// <param name="receive">bool if get or not</param>
    public void UpdateGetRecord(int id, GetRecord receive)
    {
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        XmlNodeList getNodeList = xmlPerDoc.SelectSingleNode("Vip/GetRecord").ChildNodes;
        foreach (XmlElement e in getNodeList)
        {
            int id2 = int.Parse(e.GetAttribute("ID"));
            if (id == id2)
            {
                // bool.ToString writes "True" or "False", which bool.Parse reads back regardless
                // of case, alongside the initial "false".
                e.SetAttribute("State", receive.isGet.ToString());
                e.SetAttribute("UpdateTime", DateTime.Now.ToString());
                // Items whose ID is not yet in getRecordDic are saved to the file but stay out of
                // memory until the next load.
                if (getRecordDic.ContainsKey(id2))
                {
                    getRecordDic[id2].isGet = receive.isGet;
                    getRecordDic[id2].updateTime = DateTime.Now.ToString();
                }
            }
        }
        xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
    }

    /// <summary>
    /// 返回充值记录数据.
    /// </summary>
    public RechargeRecord GetRechargeRecord
    {
        get
        {
            return rechargeRecord;
        }
    }

    /// <summary>
    /// 返回领取记录数据.
    /// </summary>
    public Dictionary<int, GetRecord> GetGetRecordDic
    {
        get
        {
            return getRecordDic;
        }
    }

    public GetRecord GetGetRecord(int id)
    {
        if (!getRecordDic.ContainsKey(id))
        {
            // An ID absent from the dictionary is logged, and the indexer then throws
            // KeyNotFoundException.
            Debug.Log("對不起，未包含此項");
        }
        return getRecordDic[id];
    }

}
