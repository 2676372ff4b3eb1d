/*
 * Tracks a seven-day login reward cycle: how many days have been signed, when, and which days'
 * rewards were claimed, persisted in LoginLog.xml under the persistent data path. The constructor
 * always parses the reward list from the Xml/LoginReward resource, creates the log with a zero
 * count and every day unclaimed if it is missing, then loads the log. Loading decides whether to
 * reset the cycle and whether today's sign-in is already done, using 06:00 as the daily boundary.
 * UpdateSignRecord and UpdateReceiveRecord reload the log, change it, save it and mirror the
 * change in memory.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// 签到奖励后七天；
/// </summary>
public class LoginRewardConfig
{
    /// <summary>
    /// True when today's sign-in is already done; set by LoadPersistentXmlData and forced to true
    /// by UpdateSignRecord.
    /// </summary>
    public bool TodayReceived;
    /// <summary>
    /// Count at which a finished cycle is reset at the next 06:00 boundary.
    /// </summary>
    public const int LOGIN_MAX_DAY = 7;
    private XmlDocument xmlPerDoc;
    private static string xmlPerName = "/LoginLog.xml";
    private TextAsset textAsset;

    private SignRecord signRecord = new SignRecord();
    private Dictionary<int, ReceiveRecord> receiveRecordDic = new Dictionary<int, ReceiveRecord>();
    private List<SignInItem> signInItemList = new List<SignInItem>();

    public LoginRewardConfig()
    {
        Init();
    }
      void Init()
    {
        XmlDocument doc = new XmlDocument();
        textAsset = Resources.Load("Xml/LoginReward") as TextAsset;
        doc.LoadXml(textAsset.text);
        XmlNodeList list = doc.SelectSingleNode("Data").ChildNodes;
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
        // Runs after the resource is parsed, because InitItemData writes one ReceiveRecord item
        // per entry of signInItemList.
        if (!File.Exists(CommonFuns.GetPersistentDataPath(xmlPerName)))
        {
            CreatePersistentXml();
        }
        LoadPersistentXmlData();

        }
    public  List<SignInItem> GetSignInItemList()
    {
        return signInItemList;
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


    void InitItemData()
    {
        XmlDocument persistentDoc = new XmlDocument();
        persistentDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        XmlNode personNode = persistentDoc.SelectSingleNode("Login");
        // Sign state lives in a single Item under SignRecord; it starts at count 0 and is stamped
        // with the creation time in the current culture's format.
        XmlElement signRecordElem = persistentDoc.CreateElement("SignRecord");
        XmlElement itemElem = persistentDoc.CreateElement("Item");
        itemElem.SetAttribute("Count", "0");
        itemElem.SetAttribute("UpdateTime", System.DateTime.Now.ToString());
        signRecordElem.AppendChild(itemElem);
        personNode.AppendChild(signRecordElem);
        XmlElement receiveRecordElem = persistentDoc.CreateElement("ReceiveRecord");
        for (int i = 0; i < signInItemList.Count; i++)
        {
            XmlElement element = persistentDoc.CreateElement("Item");
            element.SetAttribute("Day", signInItemList[i].day.ToString());
            element.SetAttribute("State", "false");
            element.SetAttribute("UpdateTime", System.DateTime.Now.ToString());
            receiveRecordElem.AppendChild(element);
        }
        personNode.AppendChild(receiveRecordElem);
        persistentDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
    }
    /// <summary>
    /// 读取本地xml数据；
    /// </summary>
    void LoadPersistentXmlData()
    {
        xmlPerDoc = new XmlDocument();
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        XmlNode node = xmlPerDoc.SelectSingleNode("Login/SignRecord");
        // Iterates the children of SignRecord; if there is more than one Item, the last one wins.
        foreach (XmlElement item in node)
        {
            signRecord.count = Convert.ToInt32(item.GetAttribute("Count"));
            signRecord.updateTime = item.GetAttribute("UpdateTime");
        }
        XmlNodeList list = xmlPerDoc.SelectSingleNode("Login/ReceiveRecord").ChildNodes;
        foreach (XmlElement item in list)
        {
            ReceiveRecord record = new ReceiveRecord();
            record.day = Int32.Parse(item.GetAttribute("Day"));
            record.isReceived = Boolean.Parse(item.GetAttribute("State"));
            record.updateTime = item.GetAttribute("UpdateTime");
            receiveRecordDic.Add(record.day, record);
        }
        // Today's 06:00 is the day boundary for both the reset test and the TodayReceived test.
        DateTime nowTime = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 6, 0, 0);
        DateTime oldTime = Convert.ToDateTime(signRecord.updateTime);
        TimeSpan dt2 = new TimeSpan(DateTime.Now.Ticks);
        TimeSpan dt1 = new TimeSpan(oldTime.Ticks);
        TimeSpan span = dt2.Subtract(dt1).Duration();
        // Resets when at least two whole days have passed since the last update, or when the cycle
        // reached LOGIN_MAX_DAY and the last update came before today's 06:00. Example: count 7,
        // last update yesterday 21:00 and now 08:00 give a span of 11 hours, so Days is 0, but the
        // old time is before 06:00 today, so the cycle resets.
        if ((span.Days > 1) || (signRecord.count >= LOGIN_MAX_DAY && oldTime < nowTime))
        {
            ResetRecord();
        }
        // Runs after the reset, which sets TodayReceived to true through UpdateSignRecord but also
        // zeroes the count, so this sets it back to false. Otherwise sign-in is pending only once
        // it is past 06:00 and the last update came before it; at 05:00 with an update the
        // previous evening, TodayReceived stays true.
        if (signRecord.count == 0 || ((DateTime.Now) > nowTime && oldTime < nowTime))
        {
            TodayReceived = false;
        }
        else
        {
            TodayReceived = true;
        }
    }

    void ResetRecord()
    {
        signRecord.count = 0;
        signRecord.updateTime = DateTime.Now.ToString();
        UpdateSignRecord(signRecord);
        // Only fields of the stored records change, never the dictionary entries, so enumerating
        // Keys during the updates stays valid; each call reloads and rewrites the whole log.
        foreach (int key in receiveRecordDic.Keys)
        {
            receiveRecordDic[key].isReceived = false;
            UpdateReceiveRecord(key, receiveRecordDic[key]);
        }
    }

    /// <summary>
    /// 更新签到记录
    /// </summary>
    /// <param name="sign"></param>
    public void UpdateSignRecord(SignRecord sign)
    {
        // Reloads the saved log first, so the edit starts from disk and not from the document
        // loaded at construction.
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        XmlNode node = xmlPerDoc.SelectSingleNode("Login/SignRecord");
        foreach (XmlElement item in node)
        {
            item.SetAttribute("Count", sign.count.ToString());
            // The stored time is always the current time; sign.updateTime is not read.
            item.SetAttribute("UpdateTime", System.DateTime.Now.ToString());
            signRecord.count = sign.count;
            signRecord.updateTime = System.DateTime.Now.ToString();
            // Set inside the loop, so TodayReceived is left unchanged when SignRecord has no Item.
            TodayReceived = true;
        }
        xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
    }
    /// <summary>
    /// 更新领取礼物记录
    /// </summary>
    /// <param name="count"></param>
    /// <param name="receive"></param>
    public void UpdateReceiveRecord(int count, ReceiveRecord receive)
    {
        // count is the Day value of the record to change; if no item has that Day, the file is
        // saved unchanged and memory is untouched.
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        XmlNodeList list = xmlPerDoc.SelectSingleNode("Login/ReceiveRecord").ChildNodes;
        foreach (XmlElement item in list)
        {
            int key = Int32.Parse(item.GetAttribute("Day"));
            if (key == count)
            {
                item.SetAttribute("State", receive.isReceived.ToString());
                item.SetAttribute("UpdateTime", System.DateTime.Now.ToString());
                // Mirrors the saved state into the cached record for that day.
                receiveRecordDic[count].isReceived = receive.isReceived;
                receiveRecordDic[count].updateTime = System.DateTime.Now.ToString();
            }
        }
        xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
    }
    public SignRecord GetSignRecord
    {
        get
        {
            // Returns the live record, so callers see later updates; changes a caller makes to it
            // reach the file only through UpdateSignRecord.
            return signRecord;
        }
    }
    public ReceiveRecord GetReceiveRecord(int dailyCount)
    {
        if (!receiveRecordDic.ContainsKey(dailyCount))
        {
            return null;
        }
        return receiveRecordDic[dailyCount];
    }
}
