/*
 * Loads lottery prize entries and their single-draw and multi-draw chances from the
 * Xml/LotteryConfig resource, and keeps a purchase log in LotteryLog.xml under the persistent data
 * path. Init builds three dictionaries keyed by entry ID and, when the log is missing, creates it
 * with zeroed Single and More counters. GetPercentDic hands out the chance table for a draw type.
 * GetPrizeInfoByID turns a drawn ID into a prize, replacing a pet the player already owns, or ID
 * -1, with entry 10001. AddRecord bumps the matching counter and appends a timestamped Item.
 */
using System.Xml;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Globalization;

public class LotteryConfig
{
    public class LotteryData
    {
        public int id;
        public string name; // 类别；
        public float oncePercent;
        public float morePercent;
        public RewardInfo prizeInfo;
    };
    private Dictionary<int, LotteryData> lotteryDataDic = new Dictionary<int, LotteryData>();
    private static string xmlPerName = "/LotteryLog.xml";
    /// <summary>
    /// Per-ID chance for single draws, copied from oncePercent; morePercentDic holds morePercent in
    /// the same way.
    /// </summary>
    private Dictionary<int, float> singlePercentDic = new Dictionary<int, float>();
    private Dictionary<int, float> morePercentDic = new Dictionary<int, float>();

    public LotteryConfig()
    {
        Init();
    }
    void Init()
    {
        if (lotteryDataDic.Count != 0)
        {
            lotteryDataDic.Clear();
        }
        XmlDocument doc = new XmlDocument();
        TextAsset textAsset = Resources.Load("Xml/LotteryConfig") as TextAsset;
        doc.LoadXml(textAsset.text);
        XmlNodeList list = doc.SelectSingleNode("Data").ChildNodes;
        foreach (XmlElement node in list)
        {
            LotteryData data = new LotteryData();
            RewardInfo rewardInfo = new RewardInfo();
            foreach (XmlElement elem in node)
            {
                if (elem.Name == "ID")
                    data.id = Int32.Parse(elem.InnerText);
                else if (elem.Name == "Type")
                {
                    // Type becomes both the entry's name and the prize type string that GetPetID
                    // matches against.
                    data.name = elem.InnerText;
                    rewardInfo.type = elem.InnerText;
                }
                else if (elem.Name == "OncePercent")
                    data.oncePercent = float.Parse(elem.InnerText, CultureInfo.InvariantCulture);
                else if (elem.Name == "MorePercent")
                    data.morePercent = float.Parse(elem.InnerText, CultureInfo.InvariantCulture);
                else if (elem.Name == "Num")
                    rewardInfo.num = Int32.Parse(elem.InnerText);
                // Assigned after every child element, but always with the same RewardInfo object,
                // so the entry ends up pointing at the fully filled prize.
                data.prizeInfo = rewardInfo;
            }
            // A repeated ID makes Add throw ArgumentException.
            lotteryDataDic.Add(data.id, data);
            singlePercentDic.Add(data.id, data.oncePercent);
            morePercentDic.Add(data.id, data.morePercent);
        }

        if (!File.Exists(CommonFuns.GetPersistentDataPath(xmlPerName)))
        {
            CreatePersistentXml();
        }
    }


    public Dictionary<int, float> GetPercentDic(ELotteryType type)
    {
        switch (type)
        {
            case ELotteryType.Single:
                return singlePercentDic;
            case ELotteryType.More:
                return morePercentDic;
        }
        // Any other draw type returns null.
        return null;
    }
    public RewardInfo GetPrizeInfoByID(int id)
    {
        // IsExistCurrentPet runs first and, for a pet not yet owned, grants it as a side effect.
        // An owned pet or id -1 yields entry 10001's prize instead, so that entry must exist in
        // the resource; any other id missing from the table throws KeyNotFoundException.
        if (IsExistCurrentPet(id) || id == -1)
        {
            return lotteryDataDic[10001].prizeInfo;
        }
        return lotteryDataDic[id].prizeInfo;
    }
    /// <summary>
    /// 判断玩家是否拥有相应的宠物
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    bool IsExistCurrentPet(int id)
    {
        int petID = GetPetID(id);
        if (petID == -1)
        {
            return false;
        }
            
        // Only prizes whose type maps to a pet reach this point. A pet not yet owned is added with
        // count 1 and the method still returns false, so the caller hands out the drawn prize.
        if (PetModule.Instance.HasPet(petID))
        {
            return true;
        }
        else
        {
            PetModule.Instance.AddItem(petID, 1);
        }
        return false;
    }

    int GetPetID(int id)
    {
        if (id == -1)
        {
            return -1;
        }
        RewardInfo info = lotteryDataDic[id].prizeInfo;
        string type = info.type;
        // Exact, case-sensitive match of the prize type string to a pet ID passed to PetModule;
        // any other type returns -1 and counts as a non-pet prize.
        if (type.Equals("PetJeep"))
        {
            return 20001;
        }
        else if (type.Equals("FirePetJeep"))
        {
            return 20002;
        }
        else if (type.Equals("IcePetJeep"))
        {
            return 20003;
        }
        else if (type.Equals("MuzzyPetBee"))
        {
            return 20004;
        }
        else if (type.Equals("SweetPetBee"))
        {
            return 20005;
        }
        else if (type.Equals("DivingPetJeep"))
        {
            return 20006;
        }
        return -1;
    }

    /// <summary> 创建本地xml文件;
    ///</summary>
    void CreatePersistentXml()
    {
        XmlDocument persistentDoc = new XmlDocument(); //创建一个xml文档                
        //创建xml第一行
        XmlDeclaration declaration = persistentDoc.CreateXmlDeclaration("1.0", "utf-8", null);
        //插入xml声明
        persistentDoc.AppendChild(declaration);
        //创建根元素
        XmlElement rootElement = persistentDoc.CreateElement("Lottery");
        //插入根元素
        persistentDoc.AppendChild(rootElement);
        persistentDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
        InitItemData();
    }
    /// <summary>
    /// 本地数据
    /// </summary>
    void InitItemData()
    {

        XmlDocument persistentDoc = new XmlDocument();
        persistentDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));

        XmlNode node = persistentDoc.SelectSingleNode("Lottery");
        XmlElement singleElem = persistentDoc.CreateElement("SingleRecord");

        // Both counters start at 0 with the creation time; AddRecord later finds them by these
        // element names.
        singleElem.SetAttribute("Count", "0");
        singleElem.SetAttribute("UpdateTime", DateTime.Now.ToString());

        node.AppendChild(singleElem);

        XmlElement moreElem = persistentDoc.CreateElement("MoreRecord");

        moreElem.SetAttribute("Count", "0");
        moreElem.SetAttribute("UpdateTime", DateTime.Now.ToString());

        node.AppendChild(moreElem);

        persistentDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));

    }

    public void AddRecord(ELotteryType type)
    {
        XmlDocument persistentDoc = new XmlDocument();
        persistentDoc.Load(CommonFuns.GetPersistentDataPath(xmlPerName));
        XmlNode node = null;
        // type must be Single or More; any other value leaves node null, and the next lines throw
        // NullReferenceException.
        switch (type)
        {
            case ELotteryType.Single:
                node = persistentDoc.SelectSingleNode("Lottery/SingleRecord");
                break;
            case ELotteryType.More:
                node = persistentDoc.SelectSingleNode("Lottery/MoreRecord");
                break;
        }
        XmlElement element = (XmlElement)node;
        // Count is read back from the file on each call, so the counter survives restarts; for
        // example, "4" becomes "5".
        int count = int.Parse(element.GetAttribute("Count"));
        count++;
        element.SetAttribute("Count", count.ToString());
        element.SetAttribute("UpdateTime", DateTime.Now.ToString());
        // Besides the counter, each purchase appends its own Item with the purchase time, so the
        // log grows by one element per call.
        XmlElement temp = persistentDoc.CreateElement("Item");
        temp.SetAttribute("BuyTime", DateTime.Now.ToString());
        node.AppendChild(temp);
        persistentDoc.Save(CommonFuns.GetPersistentDataPath(xmlPerName));
    }
}
