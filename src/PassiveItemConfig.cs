/*
 * Keeps the owned count of each passive upgrade in an encrypted persistent XML save, keyed by
 * PassiveItemType's numeric value, with definitions read from a bundled Resources XML. On
 * construction it loads the bundled document and, if the save file is absent, creates it with one
 * zero-count entry per enum value. It then reads the save into itemDataDic and attaches each
 * definition. An existing save is read as it is and is not extended with entries for enum values
 * it lacks. UpdateData writes one entry's count back, and GetItemName returns the name in the
 * current language.
 */
using UnityEngine;

using System.Collections.Generic;

using System.Xml;
using System.IO;

using System;

/// <summary>
/// 被动道具配置类
/// </summary>
public class PassiveItemConfig
{
    /// <summary>
    /// The bundled document stays loaded and is queried again on each GetPassiveItem call; the save
    /// document is reloaded before every write.
    /// </summary>
    private XmlDocument xmlResDoc;//配置
    private XmlDocument xmlPerDoc;//存档

    //道具数量数据
    public Dictionary<PassiveItemType, PassiveItemData> itemDataDic = new Dictionary<PassiveItemType, PassiveItemData>();

    public PassiveItemConfig()
    {
        Init();
    }

    /// <summary>
    /// This is the one file name used by every save read and write, always passed through
    /// CommonFuns.GetPersistentDataPath.
    /// </summary>
    private static string xmlName = "/PassiveItemConfig.xml";

    #region Init

    //初始化物品请示
    private void Init()
    {
        LoadResourcesXmlData();//加载资源文件
        if (!File.Exists(CommonFuns.GetPersistentDataPath(xmlName)))
        {
            CreatePersistentXml();
        }
     
        // Runs for both new and existing saves, so itemDataDic always mirrors the file on disk.
        LoadPersistentXmlData();
    }

    //取得资源文件数据
    private void LoadResourcesXmlData()
    {
        xmlResDoc = new XmlDocument();
        TextAsset configAsset = Resources.Load("Xml/PassiveItemConfig", typeof(TextAsset)) as TextAsset;
        // The document is only parsed here; save entries come from the enum, not from this file's
        // children.
        xmlResDoc.LoadXml(configAsset.text);
    }

    //创建存档xml
    private void CreatePersistentXml()
    {
        XmlDocument xmlDoc = new XmlDocument();
        XmlDeclaration dec = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
        xmlDoc.AppendChild(dec);

        XmlElement root = xmlDoc.CreateElement("PassiveItemConfig");
        xmlDoc.AppendChild(root);

        xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));

        //初始化物品数据
        InitItemData();
    }

    private void InitItemData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));
        XmlNode rootNode = xmlDoc.SelectSingleNode("PassiveItemConfig");

        // Enum.GetValues yields the members' underlying values in ascending order. Each one is
        // written as its number; for example, value 3 becomes ItemType="3", which UpdateData and
        // GetPassiveItem match using (int)type.
        foreach (int i in Enum.GetValues(typeof(PassiveItemType)))
        {
            //创建新的节点
            XmlElement itemEle = xmlDoc.CreateElement("PassiveItem");
            itemEle.SetAttribute("ItemType", i.ToString());

            XmlElement numEle = xmlDoc.CreateElement("CurrentNum");
            numEle.InnerText = BaseTable.EncryptDES("0", "CHANGEME");

            itemEle.AppendChild(numEle);

            rootNode.AppendChild(itemEle);

            // The file is saved after each entry is appended, so a new save is written once per
            // enum value.
            xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
        }
    }

    //取得本地存档数据
    private void LoadPersistentXmlData()
    {
        xmlPerDoc = new XmlDocument();
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));

        XmlNodeList itemList = xmlPerDoc.SelectSingleNode("PassiveItemConfig").ChildNodes;

        foreach (XmlNode node in itemList)
        {
            PassiveItemData itemData = new PassiveItemData();

            // Enum.Parse accepts the stored numeric string, so a number with no named member still
            // parses into the enum.
            itemData.type = (PassiveItemType)(int)Enum.Parse(typeof(PassiveItemType), node.Attributes["ItemType"].Value);

            foreach (XmlElement xe in node)
            {
                if (xe.Name == "CurrentNum")
                {
                    itemData.currentNum = int.Parse(BaseTable.DecryptDES(xe.InnerText, "CHANGEME"));
                }
            }

            // Every saved type needs a bundled definition, because a null item makes the following
            // dictionary Add fail on itemType. The key is the same as the type parsed above.
            itemData.item = GetPassiveItem(itemData.type);

            //加入道具字典
            itemDataDic.Add(itemData.item.itemType, itemData);
        }
    }

    #endregion

    public void UpdateData(PassiveItemData data)
    {
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));
        // The entry is found by its numeric ItemType and only its CurrentNum is rewritten; the
        // type must already exist in the save, or itemNode is null and the loop throws.
        XmlNode itemNode = xmlPerDoc.SelectSingleNode("PassiveItemConfig/PassiveItem[@ItemType='" + (int)data.type + "']");

        foreach (XmlElement xe in itemNode)
        {
            if (xe.Name == "CurrentNum")
            {
                xe.InnerText = BaseTable.EncryptDES(data.currentNum.ToString(), "CHANGEME"); ;
            }
        }

        xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
    }

    #region 函数

    //通过etcItemID获取被动道具
    public PassiveItem GetPassiveItem(PassiveItemType type)
    {
        // Builds a new PassiveItem on every call and returns null when the bundled file has no
        // entry for this type.
        XmlNode itemNode = xmlResDoc.SelectSingleNode("PassiveItemConfig/PassiveItem[@ItemType='" + (int)type + "']");

        if (itemNode == null)
            return null;

        PassiveItem item = new PassiveItem();
        item.itemType = type;

        // The default icon comes from the lowercased enum member name, so a member named ABC gives
        // "icon_abc".
        item.iconName = "icon_" + item.itemType.ToString().ToLower();

        foreach (XmlElement xe in itemNode)
        {
            if (xe.Name == "Name_ChiJ")
            {
                item.name_chij = xe.InnerText;
            }

            if (xe.Name == "Name_ChiF")
            {
                item.name_chif = xe.InnerText;
            }

            if (xe.Name == "Name_Eng")
            {
                item.name_eng = xe.InnerText;
            }

            if (xe.Name == "Name_Jap")
            {
                item.name_jap = xe.InnerText;
            }

            if (xe.Name == "Name_Kor")
            {
                item.name_kor = xe.InnerText;
            }

            // An IconName element, when present, replaces the default icon name set above.
            if (xe.Name == "IconName")
            {
                item.iconName = xe.InnerText;
            }

            if (xe.Name == "Description_ChiJ")
            {
                item.description_chij = xe.InnerText;
            }

            if (xe.Name == "Description_ChiF")
            {
                item.description_chif = xe.InnerText;
            }

            if (xe.Name == "Description_Eng")
            {
                item.description_eng = xe.InnerText;
            }

            if (xe.Name == "Description_Jap")
            {
                item.description_jap = xe.InnerText;
            }

            if (xe.Name == "Description_Kor")
            {
                item.description_kor = xe.InnerText;
            }

            if (xe.Name == "Duration")
            {
                item.duration = (DurationType)(int)System.Enum.Parse(typeof(DurationType), xe.InnerText);
            }

            if (xe.Name == "Parameter")
            {
                item.parameter = int.Parse(xe.InnerText);
            }

            if (xe.Name == "MaxNum")
            {
                item.maxNum = int.Parse(xe.InnerText);
            }

            if (xe.Name == "CurrencyType")
            {
                // The unboxing cast to byte succeeds only when CurrencyType's underlying type is
                // byte.
                item.currencyType = (CurrencyType)((byte)Enum.Parse(typeof(CurrencyType), xe.InnerText));
            }

            if (xe.Name == "Price")
            {
                item.price = int.Parse(xe.InnerText);
            }
        }

        return item;
    }

    //得到物品名称
    public string GetItemName(PassiveItemType type)
    {
        // Returns null for an unknown type or for a language that has no case here.
        PassiveItem passiveItem = GetPassiveItem(type);

        if (passiveItem != null)
        {
            switch (LanguageManager.Instance.lanType)
            {
                case LanguageManager.LanguageType.CHIJ:
                    return passiveItem.name_chij;
                case LanguageManager.LanguageType.CHIF:
                    return passiveItem.name_chif;
                case LanguageManager.LanguageType.ENG:
                    return passiveItem.name_eng;
                case LanguageManager.LanguageType.JAP:
                    return passiveItem.name_jap;
                case LanguageManager.LanguageType.KOR:
                    return passiveItem.name_kor;
            }
        }
        return null;
    }

    #endregion

}

/// <summary>
/// 存档-物品数据（物品类型+当前数量）
/// </summary>
public class PassiveItemData
{
    public PassiveItem item;
    public PassiveItemType type;
    public int currentNum;//当前数量
}
