/*
 * Tracks day-by-day sign-in rewards and whether each has been claimed, persisting them in an XML
 * log under the persistent data path. On construction, if the log is missing, the reward list is
 * read from the Xml/FreshSignReward resource, replaced by GameDataManager's list when that one is
 * non-empty, and written out with every day unclaimed and dated from today onward. The log is then
 * always read back to rebuild both the item list and the day-keyed claim records. HandleSign marks
 * a day claimed in memory and on disk, while GetSignItem and GetSignRecord look entries up by day.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FreshSignConfig
{
    public bool TodayReceived;
    public const int LOGIN_MAX_DAY = 7;
    /// <summary>
    /// Document loaded by LoadPersistentXmlData; HandleSign reloads it from disk before editing, so
    /// each write starts from the saved state.
    /// </summary>
    private XmlDocument xmlPerDoc;
    private static string xmlPerName = "/FreshSignLog.xml";
    private TextAsset textAsset;

    /// <summary>
    /// Claim state per day, keyed by the Day attribute and filled only by LoadPersistentXmlData; a
    /// duplicate Day in the log makes Add throw ArgumentException.
    /// </summary>
    private Dictionary<int, ReceiveRecord> receiveRecordDic = new Dictionary<int, ReceiveRecord>();
    /// <summary>
    /// Holds the raw resource list only between LoadRawFreshReward and InitItemData.
    /// LoadPersistentXmlData clears it and refills it from the log, so after construction it
    /// mirrors the file.
    /// </summary>
    private List<SignInItem> signInItemList = new List<SignInItem>();


    public FreshSignConfig()
    {
        Init();
    }



    void Init()
    {
        // Raw reward data is parsed only while no log exists, so a later edit to the resource does
        // not reach a device that already has a log.
        if (!File.Exists(CommonFuns.GetPersistentDataPath(xmlPerName)))
        {
            LoadRawFreshReward();
            CreatePersistentXml();
        }
        LoadPersistentXmlData();

    }
    void LoadRawFreshReward()
    {
        
        XmlDocument doc = new XmlDocument();
        textAsset = Resources.Load("Xml/FreshSignReward") as TextAsset;
        doc.LoadXml(textAsset.text);
        XmlNodeList list = doc.SelectSingleNode("Data").ChildNodes;
        // Each child of Data is one reward. Its child elements Day, Type, Id and Num fill the
        // item, other names are ignored, and a missing one keeps the new item's starting value.
        // Non-integer text makes Int32.Parse throw.
        foreach (XmlElement node in list)
        {
            SignInItem signInItem = new SignInItem();
            foreach (XmlElement elem in node)
            {
                if (elem.Name == "Day")
                    signInItem.day = Int32.Parse(elem.InnerText);
                if (elem.Name == "Type")
                    signInItem.item.type = Int32.Parse(elem.InnerText);
                if (elem.Name == "Id")
                    signInItem.item.id = Int32.Parse(elem.InnerText);
                if (elem.Name == "Num")
                    signInItem.item.num = Int32.Parse(elem.InnerText);

            }
            signInItemList.Add(signInItem);
        }
    }

    /// <summary>
    /// 创建本地xml文件;
    /// </summary>
    void CreatePersistentXml()
    {
        XmlDocument persistentDoc = new XmlDocument();                              //创建一个xml文档     
        XmlDeclaration declaration = persistentDoc.CreateXmlDeclaration("1.0", "utf-8", null);         //创建xml第一行
        persistentDoc.AppendChild(declaration);
        XmlElement rootElement = persistentDoc.CreateElement("Login");              //创建根元素
        persistentDoc.AppendChild(rootElement);                                     //插入根元素
        persistentDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
        InitItemData();
    }
    /// <summary>
    /// 本地数据;
    /// </summary>
    void InitItemData()
    {
        XmlDocument persistentDoc = new XmlDocument();
        persistentDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));

        // A non-empty list from GameDataManager takes precedence over the resource data; it is
        // copied, so later clears of this list leave the manager's list intact.
        if (GameDataManager.Instance.signInItemList != null && GameDataManager.Instance.signInItemList.Count > 0)
        {
            signInItemList.Clear();
            signInItemList = new List<SignInItem>(GameDataManager.Instance.signInItemList);
        }
        //签到日期；
        XmlNode personNode = persistentDoc.SelectSingleNode("Login");
        for (int i = 0; i < signInItemList.Count; i++)
        {
            XmlElement element = persistentDoc.CreateElement("Item");
            element.SetAttribute("Day", signInItemList[i].day.ToString());
            element.SetAttribute("State", "false");
            element.SetAttribute("Type", signInItemList[i].item.type.ToString());
            element.SetAttribute("Id", signInItemList[i].item.id.ToString());
            element.SetAttribute("Num", signInItemList[i].item.num.ToString());
            // Each entry is dated i days after today at midnight, so three items get today,
            // tomorrow and the day after, written in the current culture's format.
            element.SetAttribute("SignDate", DateTime.Now.AddDays(i).Date.ToString());
            personNode.AppendChild(element);
        }
        persistentDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
    }
    /// <summary>
    /// 读取本地xml数据；
    /// </summary>
    void LoadPersistentXmlData()
    {
        xmlPerDoc = new XmlDocument();
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        XmlNodeList list = xmlPerDoc.SelectSingleNode("Login").ChildNodes;
        // Cleared because it may still hold the items written by InitItemData, which leaves the
        // log as the single source for both collections.
        signInItemList.Clear();
        foreach (XmlElement item in list)
        {
            ReceiveRecord record = new ReceiveRecord();
            record.day = Int32.Parse(item.GetAttribute("Day"));
            // Boolean.Parse is case-insensitive, so it reads both the "false" written at creation
            // and the "True" written by HandleSign.
            record.isReceived = Boolean.Parse(item.GetAttribute("State"));
            record.updateTime = item.GetAttribute("SignDate");

            SignInItem signInfo = new SignInItem();
            signInfo.day = record.day;
            signInfo.item.type = int.Parse(item.GetAttribute("Type"));
            signInfo.item.id = int.Parse(item.GetAttribute("Id"));
            signInfo.item.num = int.Parse(item.GetAttribute("Num"));
            signInItemList.Add(signInfo);
            receiveRecordDic.Add(record.day, record);
        }
    }
    /// <summary>
    /// 领取记录；
    /// </summary>
    public void HandleSign(int day)
    {
        if (receiveRecordDic.ContainsKey(day))
        {
            // Days without a record are ignored. The flag is only ever set to true here; nothing
            // in this class sets it back to false.
            receiveRecordDic[day].isReceived = true;
            xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
            XmlNodeList list = xmlPerDoc.SelectSingleNode("Login").ChildNodes;
            foreach (XmlElement item in list)
            {
                int key = Int32.Parse(item.GetAttribute("Day"));
                if (key == day)
                {
                    // bool.ToString writes "True", which Boolean.Parse reads back on the next
                    // load.
                    item.SetAttribute("State", receiveRecordDic[day].isReceived.ToString());
                }
            }
            xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
        }
    }

    public SignInItem GetSignItem(int day)
    {
        // List.Find returns default(SignInItem) when no item has the requested day.
        return signInItemList.Find(o => o.day == day);
    }
    public ReceiveRecord GetSignRecord(int day)
    {
        if (!receiveRecordDic.ContainsKey(day))
        {
            return null;
        }
        return receiveRecordDic[day];
    }
}
