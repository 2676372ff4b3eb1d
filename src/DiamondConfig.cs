/*
 * Loads recharge offers once at construction from a Resources XML asset into a list and answers
 * queries on it by currency. Diamond currency maps to GameItemType.Diamond and every other
 * currency maps to Gold, compared with each offer's item.type as an int. The list methods return
 * either the stored list itself or filtered copies of it.
 */
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

public class DiamondConfig
{
	private List<RechargeData> rechargeDataList = new List<RechargeData>();
	
	public DiamondConfig()
	{
		LoadXmlData();
	}

	private void LoadXmlData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		
		TextAsset textAsset = null;
		textAsset = Resources.Load("Xml/" + "DiamondConfig", typeof(TextAsset)) as TextAsset;
		
		xmlDoc.LoadXml(textAsset.text);
		// Each child of Data is one offer, and elements under it are matched by name.
		XmlNodeList nodelist =  xmlDoc.SelectSingleNode("Data").ChildNodes;
		
		foreach (XmlNode node in nodelist)
		{
			RechargeData t = new RechargeData();
			
			foreach(XmlElement e in node)
			{
				if(e.Name == "CashID")
				{
					t.cashID = int.Parse(e.InnerText);
				}
				if(e.Name == "IAPID")
				{
					t.iapID = int.Parse(e.InnerText);
				}
				if(e.Name == "Count")
				{
					t.item.num = int.Parse(e.InnerText);
				}
				if(e.Name == "Type")
				{
					// Type fills both item.type and item.id with the same value.
					t.item.type = t.item.id = int.Parse(e.InnerText);
				}
				if(e.Name == "Discount")
				{
					t.discount = int.Parse(e.InnerText);
				}
			}
			
			rechargeDataList.Add(t);
		}
	}

	/// <summary>
	/// Returns the offer with the lowest ToYuan price from SDKManager. Only prices below 100 and
	/// strictly below the current best replace it, so ties keep the earlier offer, and null comes
	/// back if no offer is under 100. Prices of 30 and 6 return the 6 offer.
	/// </summary>
	public RechargeData GetMinData(CurrencyType type)
	{
		int minPrice = 100;
		RechargeData data = null;
		ItemModule.GameItemType itemType = ItemModule.GameItemType.Gold;
		if(type == CurrencyType.Diamond)
		{
			itemType = ItemModule.GameItemType.Diamond;
		}

		for(int i = 0; i < rechargeDataList.Count; ++i)
		{
			if(rechargeDataList[i].item.type == (int)itemType)
			{
				int currPrice = SDKManager.Instance.GetCashPrice(rechargeDataList[i].cashID);
				if(minPrice > CommonFuns.ToYuan(currPrice))
				{
					minPrice = CommonFuns.ToYuan(currPrice);
					data = rechargeDataList[i];
				}
			}
		}
		
		return data;
	}

	/// <summary>
	/// Scans the whole list, so if several offers match, the last one is returned; null if none
	/// match.
	/// </summary>
	public RechargeData GetRechargeData(CurrencyType type, int cashID)
	{
		RechargeData data = null;
		ItemModule.GameItemType itemType = ItemModule.GameItemType.Gold;
		if(type == CurrencyType.Diamond)
		{
			itemType = ItemModule.GameItemType.Diamond;
		}
		
		for(int i = 0; i < rechargeDataList.Count; ++i)
		{
			if(rechargeDataList[i].item.type == (int)itemType && rechargeDataList[i].cashID == cashID)
			{
				data = rechargeDataList[i];
			}
		}

		return data;
	}


	/// <summary>
	/// Returns the stored list itself, so changes made by the caller change this config.
	/// </summary>
	public List<RechargeData> GetRechargeDataList()
	{
		return rechargeDataList;
	}

	public List<RechargeData> GetGoldList()
	{
		// FindAll builds a new list on each call, but it holds the same RechargeData objects.
		return rechargeDataList.FindAll(obj => obj.item.type == (int)ItemModule.GameItemType.Gold);
	}

	public List<RechargeData> GetDiamondList()
	{
		return rechargeDataList.FindAll(obj => obj.item.type == (int)ItemModule.GameItemType.Diamond);
	}
}
