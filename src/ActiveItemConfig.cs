/*
 * Combines two XML sources for active items. One is a static table loaded from Resources that
 * holds each item type's definitions per level. The other is a player file in the persistent data
 * path that holds each type's current count and level as DES-encrypted text. On construction the
 * static table loads first, the player file is created with one entry per enum value if it is
 * absent, and each saved entry is then joined to its level definition and fragment data in
 * itemDataDic. UpdateData writes an entry back to the file, and GetActiveItem builds a new
 * definition object from the static table on every call.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The player's state for one item type, plus the definition for its current level and its fragment
/// data, both filled in by LoadPersistentXmlData.
/// </summary>
public class ActiveItemData 
{
	public ActiveItemType type;
	public int currentNum;
	public int currentLevel;
	public ActiveItem item = null;
	public FragmentData fragmentData = null;
}

/// <summary>
/// One level's row from the static table; any field whose element is missing from the row keeps its
/// default value.
/// </summary>
public class ActiveItem
{
	public ActiveItemType	itemType;
	public int			level;
	public int			parameter;
	public int			fragmentID;
	public int			requiredFragment;
	public int			maxNum;
	public CurrencyType			currencyType;
	public int			price;

	public string name_chij;
	public string name_chif;
	public string name_eng;
	public string name_jap;
	public string name_kor;

	public string iconName;

	public string description_chij;
	public string description_chif;
	public string description_eng;
	public string description_jap;
	public string description_kor;

}

public class ActiveItemConfig
{
	/// <summary>
	/// Every file access passes this to CommonFuns.GetPersistentDataPath, so all reads and writes
	/// use the same player file.
	/// </summary>
	private static string 						xmlName = "/ActiveItemConfig.xml";
	/// <summary>
	/// The same key is used by EncryptDES and DecryptDES, so values saved under one key are read
	/// back only through that key.
	/// </summary>
	private const string desKey = "CHANGEME";

	private XmlDocument xmlResDoc = null;
	/// <summary>
	/// Reloaded from disk at the start of each UpdateData call before it is edited and saved.
	/// </summary>
	private XmlDocument xmlPerDoc = null;

	/// <summary>
	/// Keyed by the resolved definition's itemType. A type whose saved level has no row in the
	/// static table is left out, so lookups must allow a missing key. A duplicate ItemType entry in
	/// the file would make Add throw.
	/// </summary>
	public Dictionary<ActiveItemType, ActiveItemData> itemDataDic = new Dictionary<ActiveItemType, ActiveItemData>();

	public ActiveItemConfig()
	{
		Init();
	}
	
	/// <summary>
	/// The order matters because LoadPersistentXmlData calls GetActiveItem, which reads xmlResDoc,
	/// so the static table must be loaded first.
	/// </summary>
	private void Init()
	{
		LoadResourcesXmlData();

		if(!File.Exists(CommonFuns.GetPersistentDataPath(xmlName)))
		{
			CreatePersistentXml();
		}
		LoadPersistentXmlData();
	}

	private void LoadResourcesXmlData()
	{
		xmlResDoc = new XmlDocument();
		
		// Resources.Load returns null when the asset is missing, and the next line then throws.
		TextAsset textAsset = Resources.Load("Xml/ActiveItemConfig", typeof(TextAsset)) as TextAsset;
		
		xmlResDoc.LoadXml(textAsset.text);
	}

	/// <summary>
	/// Saves a file holding only the declaration and an empty root, which InitItemData then reopens
	/// and fills.
	/// </summary>
	private void CreatePersistentXml()
	{
		XmlDocument xmlDoc = new XmlDocument();
		XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
		xmlDoc.AppendChild(xmldecl);
		
		XmlElement xmlDataRoot = xmlDoc.CreateElement("ActiveItemConfig");
		xmlDoc.AppendChild(xmlDataRoot);
		
		xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));

		InitItemData();
	}

	/// <summary>
	/// Adds one ActiveItem per enum value with count 0 and level 1, both encrypted. The file is
	/// saved after each append, so it holds every entry once the loop ends.
	/// </summary>
	private void InitItemData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));
		XmlNode root =  xmlDoc.SelectSingleNode("ActiveItemConfig");

		foreach(int type in System.Enum.GetValues(typeof(ActiveItemType)))
		{
			XmlElement xmlEle = xmlDoc.CreateElement("ActiveItem");
			// The loop variable is an int, so the attribute holds the numeric value: an enum value
			// of 2 gives ItemType="2". UpdateData and GetActiveItem query by (int) cast, so this
			// attribute must stay numeric.
			xmlEle.SetAttribute("ItemType", type.ToString());
			
			XmlElement currentNum = xmlDoc.CreateElement("CurrentNum");
			currentNum.InnerText = BaseTable.EncryptDES("0", desKey);
			xmlEle.AppendChild(currentNum);
			XmlElement currentLevel = xmlDoc.CreateElement("CurrentLevel");
			currentLevel.InnerText = BaseTable.EncryptDES("1", desKey);
			xmlEle.AppendChild(currentLevel);

			root.AppendChild(xmlEle);
			xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
		}
	}

	private void LoadPersistentXmlData()
	{
		xmlPerDoc = new XmlDocument();
		xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));

		XmlNodeList itemDataList = xmlPerDoc.SelectSingleNode("ActiveItemConfig").ChildNodes;

		foreach(XmlNode node in itemDataList)
		{
			ActiveItemData itemData = new ActiveItemData();
			// Enum.Parse accepts the numeric string written by InitItemData.
			itemData.type = (ActiveItemType)System.Enum.Parse(typeof(ActiveItemType), node.Attributes["ItemType"].Value);

			// Elements with other names are ignored. A missing CurrentLevel leaves level 0, which
			// then finds a definition only if the static table has a Level 0 row.
			foreach(XmlElement e in node)
			{
				if(e.Name == "CurrentNum")
				{
					itemData.currentNum = int.Parse(BaseTable.DecryptDES(e.InnerText, desKey));
				}
				if(e.Name == "CurrentLevel")
				{
					itemData.currentLevel = int.Parse(BaseTable.DecryptDES(e.InnerText, desKey));
				}
			}

			itemData.item = GetActiveItem(itemData.type, itemData.currentLevel);
			// The entry is skipped when the static table has no Item for this type and level.
			if(itemData.item == null)
			{
				continue;
			}
			itemData.fragmentData = FragmentModule.GetInstance().GetFragmentData(itemData.item.fragmentID);

			itemDataDic.Add(itemData.item.itemType, itemData);
		}
	}

	public void UpdateData(ActiveItemData data)
	{
		xmlPerDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));
		// If the file has no entry for this type, xmlNode is null and the foreach throws.
		XmlNode xmlNode = xmlPerDoc.SelectSingleNode("ActiveItemConfig/ActiveItem[@ItemType='" + (int)data.type + "']");
		foreach(XmlElement e in xmlNode)
		{
			if(e.Name == "CurrentNum")
			{
				e.InnerText = BaseTable.EncryptDES(data.currentNum.ToString(), desKey);
			}
			if(e.Name == "CurrentLevel")
			{
				e.InnerText = BaseTable.EncryptDES(data.currentLevel.ToString(), desKey);
			}
		}
		xmlPerDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));

		// Uses data.item.fragmentID, so data.item must be set whenever fragmentData is.
		if(data.fragmentData != null)
		{
			FragmentModule.GetInstance().SetFragmentNum(data.item.fragmentID, data.fragmentData.currentNum);
		}
	}

	public ActiveItem GetActiveItem(ActiveItemType type, int level)
	{
		// Both values are compared as attribute strings: type 3 at level 2 selects
		// ActiveItem[@ItemType='3']/Item[@Level='2'].
		XmlNode itemData = xmlResDoc.SelectSingleNode("ActiveItemConfig/ActiveItem[@ItemType='" + (int)type + "']/Item[@Level='" + level + "']");
		if(itemData == null)
		{
			return null;
		}
		ActiveItem item = new ActiveItem();
		item.itemType = type;
		item.level = level;
		// This default is the lowercased enum name, so a member named Foo gives icon_foo; an
		// IconName element replaces it.
		item.iconName = "icon_" + item.itemType.ToString().ToLower();
		
		// Elements are matched by exact name. int.Parse throws on non-integer text in any numeric
		// element.
		foreach(XmlElement i in itemData)
		{
			if(i.Name == "Name_ChiJ")
			{
				item.name_chij = i.InnerText;
			}
			if(i.Name == "Name_ChiF")
			{
				item.name_chif = i.InnerText;
			}
			if(i.Name == "Name_Eng")
			{
				item.name_eng = i.InnerText;
			}
			if(i.Name == "Name_Jap")
			{
				item.name_jap = i.InnerText;
			}
			if(i.Name == "Name_Kor")
			{
				item.name_kor = i.InnerText;
			}

			if(i.Name == "IconName")
			{
				item.iconName = i.InnerText;
			}
			
			if(i.Name == "Description_ChiJ")
			{
				item.description_chij = i.InnerText;
			}
			if(i.Name == "Description_ChiF")
			{
				item.description_chif = i.InnerText;
			}
			if(i.Name == "Description_Eng")
			{
				item.description_eng = i.InnerText;
			}
			if(i.Name == "Description_Jap")
			{
				item.description_jap = i.InnerText;
			}
			if(i.Name == "Description_Kor")
			{
				item.description_kor = i.InnerText;
			}

			if(i.Name == "Parameter")
			{
				item.parameter = int.Parse(i.InnerText);
			}
			if(i.Name == "FragmentID")
			{
				item.fragmentID = int.Parse(i.InnerText);
			}
			if(i.Name == "RequiredFragment")
			{
				item.requiredFragment = int.Parse(i.InnerText);
			}
			if(i.Name == "MaxNum")
			{
				item.maxNum = int.Parse(i.InnerText);
			}
			if(i.Name == "CurrencyType")
			{
				// Enum.Parse accepts either the member name or its number.
				item.currencyType = (CurrencyType)System.Enum.Parse(typeof(CurrencyType), i.InnerText);
			}
			if(i.Name == "Price")
			{
				item.price = int.Parse(i.InnerText);
			}
		}
		
		return item;
	}
	
	public int GetMaxLevel(ActiveItemType type)
	{
		// Counts every child node of the type's entry, comments included. It throws if the static
		// table has no entry for the type.
		XmlNodeList itemListData = xmlResDoc.SelectSingleNode("/ActiveItemConfig/ActiveItem[@ItemType='" + (int) type + "']").ChildNodes;
		return itemListData.Count;
	}
	
	public string GetItemName(ActiveItemType type)
	{
		// Names always come from the level-1 row. The method returns null if that row is missing
		// or the current language has no case here.
		ActiveItem item = GetActiveItem(type, 1);
		if(item != null)
		{
			switch(LanguageManager.Instance.lanType) 
			{
			case LanguageManager.LanguageType.CHIJ:
				return item.name_chij;
			case LanguageManager.LanguageType.CHIF:
				return item.name_chif;
			case LanguageManager.LanguageType.ENG:
				return item.name_eng;
			case LanguageManager.LanguageType.JAP:
				return item.name_jap;
			case LanguageManager.LanguageType.KOR:
				return item.name_kor;
			}
		}
		return null;
	}
}
