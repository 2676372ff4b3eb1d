/*
 * Keeps a rank table in a persistent XML file of UserInfo elements keyed by their name attribute,
 * copied from a Resources asset when the file is absent. The rows load into a RankInfo list in
 * file order. Each update method edits both the XML nodes and that list and then saves the file.
 * On first creation, the row named by the localized PlayerName text is given a random rank and an
 * ID-style name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class RankListConfig {
	
	private static string xmlName = "/UserInfos.xml";

	/// <summary>
	/// True only when this instance copied the file in from Resources.
	/// </summary>
	private bool m_bCreate;
	private XmlDocument xmlDoc = null;
	private List<RankInfo> rankList = new List<RankInfo>();
	/// <summary>
	/// These are nodes of xmlDoc itself, so the list-based UpdateXmlData edits them in place, and
	/// its save writes those edits.
	/// </summary>
	private XmlNodeList userInfoList = null;
	public RankListConfig()
	{	
		Init();
	}
	
	private void Init()
	{
		string path = CommonFuns.GetPersistentDataPath(xmlName);
		if(!File.Exists(path))
		{
			m_bCreate = true;
			// The copy must happen before LoadXmlData reads the path.
			CommonFuns.CopyResXmlToPath(path,  "Xml/" + "UserInfos");
		}
		LoadXmlData();	

		// Must run after LoadXmlData because it uses rankList[0].
		UpdateNewCreateXml();
	}
	
	private void LoadXmlData()
	{
		xmlDoc = new XmlDocument();
		xmlDoc.Load(CommonFuns.GetPersistentDataPath(xmlName));
		userInfoList = xmlDoc.SelectNodes("Data/UserInfo");

		foreach(XmlNode node in userInfoList)
		{
			RankInfo rankInfo = new RankInfo();
			rankInfo.sName = node.Attributes["name"].Value;
			foreach(XmlElement e in node)
			{
				if(e.Name == "Score")
				{
					rankInfo.iScore = int.Parse(e.InnerText);
				}
				if(e.Name == "Rank")
				{
					rankInfo.iRank = int.Parse(e.InnerText);
				}
				if(e.Name == "Distance")
				{
					rankInfo.iDistance = int.Parse(e.InnerText);
				}
			}
			rankList.Add(rankInfo);
		}

	}
	
	public bool IsNewCreate
	{
		get{return m_bCreate;}
	}


	public List<RankInfo> RankInfoList
	{
		get{return rankList;}
	}


	public void UpdateXmlData(RankInfo rankInfo)
	{
		// If no row has this name, xmlNode is null and the foreach throws.
		XmlNode xmlNode = xmlDoc.SelectSingleNode("/Data/UserInfo[@name='" + rankInfo.sName + "']");
		foreach(XmlElement e in xmlNode)
		{
			if(e.Name == "Score")
			{
				e.InnerText = rankInfo.iScore.ToString();
			}
			if(e.Name == "Rank")
			{
				e.InnerText = rankInfo.iRank.ToString();
			}
			if(e.Name == "Distance")
			{
				e.InnerText = rankInfo.iDistance.ToString();
			}
		}
		UpdateRankListInfo(rankInfo.sName, rankInfo);
		xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
	}

	/// <summary>
	/// Writes the in-memory list by position but finds file nodes by name. A list longer than
	/// rankList throws on the index.
	/// </summary>
	public void UpdateXmlData(List<RankInfo> newRankList)
	{
		if(newRankList == null || newRankList.Count == 0)
		{
			return;
		}

		for(int i = 0; i < newRankList.Count; ++i)
		{
			rankList[i] = newRankList[i];
			foreach(XmlNode node in userInfoList)
			{
				string name = node.Attributes["name"].Value;
				if(newRankList[i].sName.Equals(name))
				{
					foreach(XmlElement e in node)
					{
						if(e.Name == "Score")
						{
							e.InnerText = newRankList[i].iScore.ToString();
						}
						if(e.Name == "Rank")
						{
							e.InnerText = newRankList[i].iRank.ToString();
						}
						if(e.Name == "Distance")
						{
							e.InnerText = newRankList[i].iDistance.ToString();
						}
					}
				}
			}
		}
		xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
	}
	/// <summary>
	/// Renames a row: it finds the node by its old name, sets the new name, and replaces the list
	/// entry that still has the old name.
	/// </summary>
	private void UpdateXmlData(RankInfo rankInfo, string originalName)
	{
		XmlNode xmlNode = xmlDoc.SelectSingleNode("/Data/UserInfo[@name='" + originalName + "']");
		xmlNode.Attributes["name"].Value = rankInfo.sName;
		foreach(XmlElement e in xmlNode)
		{
			if(e.Name == "Score")
			{
				e.InnerText = rankInfo.iScore.ToString();
			}
			if(e.Name == "Rank")
			{
				e.InnerText = rankInfo.iRank.ToString();
			}
			if(e.Name == "Distance")
			{
				e.InnerText = rankInfo.iDistance.ToString();
			}
		}
		
		UpdateRankListInfo(originalName, rankInfo);
		xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
	}

	private void UpdateRankListInfo(string userName, RankInfo rankInfo)
	{
		// Replaces every entry with that name, not only the first.
		for(int i = 0; i < rankList.Count; ++i)
		{
			if(rankList[i].sName.Equals(userName))
			{
				rankList[i] = rankInfo;
			}
		}
	}

	private void UpdateNewCreateXml()
	{
		if(!m_bCreate)
		{
			return;
		}
		// Unity's int Random.Range excludes the maximum, so rank falls in 800 to 899 and the ID in
		// 100000 to 999998.
		rankList[0].iRank = Random.Range(800, 900);
		rankList[0].sName = "ID" + Random.Range(100000, 999999).ToString();
		rankList[0].iScore = 0;
		// Finds the row by the localized PlayerName text, so the shipped file's row must carry
		// that name.
		UpdateXmlData(rankList[0], LanguageManager.Instance.XMLGetText("PlayerName"));
	}
}
