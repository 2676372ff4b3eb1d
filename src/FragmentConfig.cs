/*
 * Keeps a count for each fragment in an encrypted save XML in persistent storage, with one entry
 * per ID found in the bundled Resources XML. FragmentConfig's constructor loads the bundled
 * definitions first. It then either creates the save with a zero entry for every ID, or appends
 * entries for bundled IDs that the save lacks. Finally it reads the save into fragmentDic, keyed
 * by ID, and attaches each entry's definition from the bundled document. FragmentModule is a
 * lazily created singleton whose Init must run before any other call, because every lookup goes
 * through fragmentConfig.fragmentDic. Its add and set methods change the in-memory count and then
 * write that entry back through UpdateData.
 */
using UnityEngine;

using System.Collections.Generic;

using System.Xml;
using System.IO;

using System;

public class FragmentConfig
{
    /// <summary>
    /// xmlResDoc stays loaded for the object's lifetime and is queried on every GetFragment call;
    /// xmlPerDoc is reloaded from disk before each write in UpdateData.
    /// </summary>
    private XmlDocument xmlResDoc;
    private XmlDocument xmlPerDoc;

    //碎片数量数据
    public Dictionary<int, FragmentData> fragmentDic = new Dictionary<int, FragmentData>();
    /// <summary>
    /// Holds the bundled IDs in file order; they are used only to seed a brand-new save in
    /// InitItemData.
    /// </summary>
    private List<int> idList = new List<int>();
  

    public FragmentConfig()
    {
        Init();
    }

    /// <summary>
    /// This is the one file name used by every read and write of the save, always passed through
    /// CommonFuns.GetPersistentDataPath.
    /// </summary>
    private static string xmlName = "/FragmentConfig.xml";

    #region Init

    //初始化物品请示
    private void Init()
    {
        // The bundled file must load first, because InitItemData needs idList and
        // LoadPersistentXmlData calls GetFragment, which reads xmlResDoc.
        LoadResourcesXmlData();
        if (!File.Exists(CommonFuns.GetPersistentDataPath(xmlName)))
        {
            CreatePersistentXml();
        }
        else
        {
            CheckPersistenXml();
        }
        // This runs after either branch, so fragmentDic is always built from the save as it stands
        // after creation or syncing.
        LoadPersistentXmlData();
    }

    private void LoadResourcesXmlData()
    {
        xmlResDoc = new XmlDocument();
        TextAsset configAsset = Resources.Load("Xml/FragmentConfig", typeof(TextAsset)) as TextAsset;
        xmlResDoc.LoadXml(configAsset.text);

        XmlNodeList nodeList = xmlResDoc.SelectSingleNode("FragmentConfig").ChildNodes;
        foreach (XmlNode node in nodeList)
        {
            // Every child of the bundled root needs an integer ID attribute; a missing or
            // non-numeric one throws here and stops construction.
            idList.Add(int.Parse(node.Attributes["ID"].Value));
        }    
    }

    //检测存档内容是否多于资源文件内容
    private void CheckPersistenXml()
    {
        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));
        XmlNode rootNode = xmlDoc.SelectSingleNode("FragmentConfig");
        XmlNodeList nodeList = rootNode.ChildNodes;

        XmlDocument resDoc = new XmlDocument();
        TextAsset configAsset = Resources.Load("Xml/FragmentConfig") as TextAsset;
        resDoc.LoadXml(configAsset.text);
        XmlNodeList nodeList2 = resDoc.SelectSingleNode("FragmentConfig").ChildNodes;

        // Each bundled ID is compared against every save entry, and a match leaves that entry
        // untouched, so existing counts survive. Save entries whose IDs are not in the bundled
        // file are kept as they are.
        foreach (XmlNode node2 in nodeList2)
        {
            bool isExist = false;

            string itemID = string.Empty;

            itemID = node2.Attributes["ID"].Value;

            foreach (XmlNode node in nodeList)
            {
                if (node2.Attributes["ID"].Value == node.Attributes["ID"].Value)
                {
                    isExist = true;
                    itemID = string.Empty;
                }
            }

            if (!isExist)
            {
                //创建新的节点
                XmlElement itemEle = xmlDoc.CreateElement("Fragment");
                itemEle.SetAttribute("ID", itemID.ToString());

                XmlElement weightEle = xmlDoc.CreateElement("CurrentNum");
                // New entries start at an encrypted zero, in the same format InitItemData writes,
                // so LoadPersistentXmlData can decrypt both.
                weightEle.InnerText = BaseTable.EncryptDES("0", "CHANGEME");
                

                itemEle.AppendChild(weightEle);
                rootNode.AppendChild(itemEle);

                // The file is saved after each appended entry, so several new IDs produce several
                // writes.
                xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
            }
        }
    }

    //创建xml
    private void CreatePersistentXml()
    {
        XmlDocument xmlDoc = new XmlDocument();
        XmlDeclaration dec = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
        xmlDoc.AppendChild(dec);

        // The root name matches the bundled root, because both readers select the "FragmentConfig"
        // node.
        XmlElement root = xmlDoc.CreateElement("FragmentConfig");
        xmlDoc.AppendChild(root);

        xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));

        //初始化碎片数据
        InitItemData();
    }

    /// <summary>
    /// Reloads the empty file just saved and adds one Fragment element per idList ID in bundled
    /// order, each with an encrypted zero CurrentNum; for example, bundled IDs 7 and 9 yield two
    /// entries with count 0.
    /// </summary>
    private void InitItemData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));
        XmlNode rootNode = xmlDoc.SelectSingleNode("FragmentConfig");
        
        foreach(int id in idList)
        {
            //创建新的节点
            XmlElement itemEle = xmlDoc.CreateElement("Fragment");
            itemEle.SetAttribute("ID", id.ToString());

            XmlElement weightEle = xmlDoc.CreateElement("CurrentNum");
            weightEle.InnerText = BaseTable.EncryptDES("0", "CHANGEME");
          
            itemEle.AppendChild(weightEle);
            
            rootNode.AppendChild(itemEle);

            xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
        }
    }

    //取得本地存档数据
    private void LoadPersistentXmlData()
    {
        xmlPerDoc = new XmlDocument();
        xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));

        XmlNodeList itemList = xmlPerDoc.SelectSingleNode("FragmentConfig").ChildNodes;

        foreach (XmlNode node in itemList)
        {
            FragmentData itemData = new FragmentData();

            // Only the CurrentNum child is read; a Fragment element without one keeps the default
            // count of 0.
            foreach (XmlElement xe in node)
            {
                if (xe.Name == "CurrentNum")
                {
                    itemData.currentNum = int.Parse(BaseTable.DecryptDES(xe.InnerText, "CHANGEME"));
                }
            }

            // Save IDs missing from the bundled file are skipped, because GetFragment returns null
            // for them. A duplicate ID in the save makes Add throw.
            itemData.fragment = GetFragment(int.Parse(node.Attributes["ID"].Value));
            if (itemData.fragment == null)
                continue;

            //加入道具字典
            fragmentDic.Add(itemData.fragment.id, itemData);
        }
    }

    #endregion

    //通过etcItemID获取道具基础数据
    public Fragment GetFragment(int id)
    {
        // Builds a new Fragment from xmlResDoc on every call, with no caching, and returns null
        // for an unknown ID. Unrecognised child elements are ignored, and a repeated element
        // overwrites the earlier value, so the last one wins.
        XmlNode itemNode = xmlResDoc.SelectSingleNode("FragmentConfig/Fragment[@ID='" + id + "']");

        if (itemNode == null)
            return null;

        Fragment item = new Fragment();
        item.id = id;

        foreach (XmlElement xe in itemNode)
        {
            if (xe.Name == "Type")
            {
                // Enum.Parse accepts either a member name or a numeric string; any other text
                // throws.
                item.type = (FragmentType)(int)System.Enum.Parse(typeof(FragmentType), xe.InnerText);
            }

            if (xe.Name == "Attribute")
            {
                item.attribute = (FragmentAttribute)(int)System.Enum.Parse(typeof(FragmentAttribute), xe.InnerText);
            }

            if (xe.Name == "IconName")
            {
                item.iconName = xe.InnerText;
            }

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

            if (xe.Name == "Des_ChiJ")
            {
                item.description_chij = xe.InnerText;
            }

            if (xe.Name == "Des_ChiF")
            {
                item.description_chif = xe.InnerText;
            }

            if (xe.Name == "Des_Eng")
            {
                item.description_eng = xe.InnerText;
            }

            if (xe.Name == "Des_Jap")
            {
                item.description_jap = xe.InnerText;
            }

            if (xe.Name == "Des_Kor")
            {
                item.description_kor = xe.InnerText;
            }

           
        }

        return item;
    }

    public void UpdateData(FragmentData data)
    {
         // Reloads the file and changes only this ID's CurrentNum before saving. The ID must
         // already have a save entry, otherwise itemNode is null and the loop throws.
         xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));
         XmlNode itemNode = xmlPerDoc.SelectSingleNode("FragmentConfig/Fragment[@ID='" + data.fragment.id + "']");

        foreach (XmlElement xe in itemNode)
        {
            if (xe.Name == "CurrentNum")
            {
                xe.InnerText = BaseTable.EncryptDES(data.currentNum.ToString(), "CHANGEME"); ;
            }
        }

        xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
    }

    /// <summary>
    /// //得到碎片名字
    /// </summary>
    /// <returns></returns>
    public string GetFragmentName(int fragmentID)
    {
        // Returns the name for the current language, or null when the ID is unknown or the
        // language has no case here.
        Fragment fragment = GetFragment(fragmentID);

        if (fragment != null)
        {
            switch (LanguageManager.Instance.lanType)
            {
                case LanguageManager.LanguageType.CHIJ:
                    return fragment.name_chij;
                case LanguageManager.LanguageType.CHIF:
                    return fragment.name_chif;
                case LanguageManager.LanguageType.ENG:
                    return fragment.name_eng;
                case LanguageManager.LanguageType.JAP:
                    return fragment.name_jap;
                case LanguageManager.LanguageType.KOR:
                    return fragment.name_kor;
            }
        }
        return null;
    }

 
}

/// <summary>
/// 道具数据（道具+拥有数量）
/// </summary>
public class FragmentData
{
    public Fragment fragment;//道具
    public int currentNum;//拥有数量
}

//碎片管理器
public class FragmentModule
{

	/// <summary>
	/// Created on the first GetInstance call. Because the constructor is public, separate instances
	/// can exist, and each has no fragmentConfig until its own Init runs.
	/// </summary>
	private static FragmentModule instance = null;
    public FragmentModule() { }

	public static FragmentModule GetInstance()
	{	
		if (instance == null)
		{
            instance = new FragmentModule();
		}	
		return instance;
	}

    public FragmentConfig fragmentConfig;
    public void Init()
    {
        // All file I/O happens here; calling Init again rereads the save and replaces the
        // dictionary that FragmentDic exposes.
        fragmentConfig = new FragmentConfig();
    }

    //取得某碎片的数量
    public int GetCurrentFragmentNum(int id)
    {
        // An ID without a save entry reads as 0.
        if (FragmentDic.ContainsKey(id))
        {
            return FragmentDic[id].currentNum;
        }

        return 0;
    }

    // 该道具是否已经拥有
    public bool IsFragment(int id)
    {
        // Returns true for any ID that has a save entry, whatever its count. A new save seeds
        // every bundled ID at 0, so owning none still returns true.
        if (FragmentDic.ContainsKey(id))
        {
            return true;
        }

        return false;
    }

    //得到FragmentData
    public FragmentData GetFragmentData(int id)
    {
        if (FragmentDic.ContainsKey(id))
        {
            return FragmentDic[id];
        }

        return null;
    }

    //扩写函数，制造新的增加途径时候，使用
    public void AddFragment(int id,int count = 1)
    {
        // Unknown IDs are ignored. The count is added with no range check, so a negative count
        // lowers the total.
        if (!FragmentDic.ContainsKey(id))
            return;

       FragmentDic[id].currentNum += count;

       // Every add rewrites the whole save file through UpdateData.
       fragmentConfig.UpdateData(FragmentDic[id]);

    }

    //设置数量
    public void SetFragmentNum(int id , int num)
    {
        if (FragmentDic.ContainsKey(id))
        {
            FragmentDic[id].currentNum = num;
            fragmentConfig.UpdateData(FragmentDic[id]);
        }
    }


    //属性
    public Dictionary<int, FragmentData> FragmentDic
    {
        // Returns the live dictionary held by fragmentConfig, so callers can change counts without
        // saving. It throws if Init has not run.
        get { return fragmentConfig.fragmentDic; }
    }
}
