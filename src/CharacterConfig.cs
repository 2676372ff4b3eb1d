/*
 * Loads character definitions from the Xml/CharacterConfig resource when constructed and keeps
 * only entries marked InUse. Each XML entry describes one character at one level. Entries are
 * grouped by id, then by level, in charactersData. charactersDataList holds the same inner
 * dictionaries in the order their ids first appear, and the UI index helpers use its positions.
 * Contain parses again only if an earlier parse never finished. The other lookups read the
 * dictionaries directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class CharacterConfig {

    /// <summary>
    /// Set only at the very end of ParseConfig, so it stays false if parsing threw.
    /// </summary>
    private bool isCached = false;

	/// <summary>
	/// Character id, then level, then the data for that level.
	/// </summary>
	Dictionary<int,Dictionary<int,CharacterData>> charactersData = new Dictionary<int, Dictionary<int, CharacterData>>();
	/// <summary>
	/// The same inner dictionaries as charactersData, in first-seen order. A position here is the
	/// character's UI index.
	/// </summary>
	List<Dictionary<int, CharacterData>> charactersDataList = new List<Dictionary<int, CharacterData>>();

	public CharacterConfig() {
		ParseConfig();
	}
	
	void ParseConfig() {
        charactersData.Clear();

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset) Resources.Load("Xml/CharacterConfig");
		xmlDoc.LoadXml (textAsset.text);
		
		// Each child of the root Data element is one character-level entry. Child element names
		// pick the field to fill, and unrecognized names are ignored.
		XmlNodeList characters = xmlDoc.SelectSingleNode("Data").ChildNodes;
		foreach (XmlElement character in characters) {
			CharacterData item = new CharacterData ();
			foreach (XmlElement node in character) {
				if(node.Name == "Id") {
					item.id = int.Parse(node.InnerText);
				} else if (node.Name == ("LogicName")) {
					item.logicName = node.InnerText;
				} else if (node.Name == ("TagSound")) {
					item.tagSound = node.InnerText;
				} else if (node.Name == ("PhysicalName_ChiJ")) {
					item.physicalName_chij= node.InnerText;
				} else if (node.Name == ("PhysicalName_ChiF")) {
					item.physicalName_chif = node.InnerText;
				} else if (node.Name == ("PhysicalName_Eng")) {
					item.physicalName_eng = node.InnerText;
				} else if (node.Name == ("PhysicalName_Jap")) {
					item.physicalName_jap = node.InnerText;
				} else if (node.Name == ("PhysicalName_Kor")) {
					item.physicalName_kor = node.InnerText;
				} else if (node.Name == ("Level")) {
					item.level = System.Convert.ToInt32(node.InnerText);
				} else if (node.Name == ("Lives")) {
					item.lives = int.Parse(node.InnerText);
				} else if (node.Name == ("sCashID")) {
					item.cashid = int.Parse(node.InnerText);
				} else if (node.Name == ("InUse")) {
					// Only the exact text "1" marks an entry as in use.
					item.inUse = node.InnerText.Equals("1") ? true : false;
				} else if (node.Name == ("Price")) {
					// Writes straight into the PayOrder that CharacterData already created.
					ParsePayData(item.price,node.InnerText);
				} else if (node.Name == ("UpgradeExpense")) {
					ParsePayData(item.upgradeExpense,node.InnerText);
				} else if (node.Name == ("PowerUpAddition")) {
					item.powerUpAddition = float.Parse(node.InnerText);
				} else if (node.Name == ("GoldAddition")) {
					item.goldAddition = float.Parse(node.InnerText);
				} else if (node.Name == ("SkillStat")) {
					ParseAttachSkill(item,node.InnerText);
				} else if (node.Name == ("CmpStat")) {
					ParseCharacterCmpStat(item,node.InnerText);
				} 
			}

            // Entries not in use are dropped before grouping, so no lookup ever returns them.
            if (!item.inUse) continue;
	
			// The first level seen for an id creates its inner dictionary and appends it to the
			// list. Later levels of that id join the same dictionary. A repeated id and level pair
			// makes Dictionary.Add throw.
			if(!charactersData.ContainsKey(item.id))
			{
				Dictionary<int, CharacterData> dic = new Dictionary<int, CharacterData>();
				dic.Add (item.level,item);
				charactersData.Add (item.id,dic);
				charactersDataList.Add (dic);
			}
			else
			{
				charactersData[item.id].Add(item.level,item);
			}
				
		}

	    isCached = true;
	}

	private void ParsePayData(PayOrder pay,string text) {
		// The text is "currency:amount". For example, "2:500" gives the currency enum value 2 and
		// an amount of 500.
		string[] cost = text.Split (':');
		pay.currency = (CurrencyType)(System.Convert.ToInt32(cost [0]));
		pay.amount = int.Parse(cost [1]);
	}

	private void ParseCharacterCmpStat(CharacterData characterData,string cmpStr) {

		// The text is a "key:value" pair of integers. Only the first value for a given key is
		// kept; a repeated key is ignored.
		string[] stats = cmpStr.Split (':');

		if (!characterData.cmpMatList.ContainsKey (int.Parse(stats[0]))) {
			characterData.cmpMatList.Add(int.Parse(stats[0]),int.Parse(stats[1]));
		}
	}
	
	private void ParseAttachSkill(CharacterData characterData, string skillStr) {
		// Expects three colon-separated parts, passed in order to AttachStat.CreateStat.
		string[] skillInfo = skillStr.Split (':');
		characterData.skillStat = AttachStat.CreateStat(skillInfo[0],skillInfo[1],skillInfo[2]);
	}

	#region interface
	/// <summary>
	/// Level defaults to 1, so a call with only an id asks whether that id has a level-1 entry.
	/// </summary>
	public bool  Contain (int characterId, int characterLevel = 1) {

        if (!isCached) ParseConfig();

		if(charactersData.ContainsKey(characterId) && charactersData[characterId].ContainsKey (characterLevel)) {
			return true;
		} 
		return false;
	}

	public CharacterData GetCharacterDataByLevel(int characterId, int characterLevel) {
		if(Contain(characterId,characterLevel)) {
			return charactersData[characterId][characterLevel];
		}
			return null;	
	}


	public Dictionary<int,Dictionary<int,CharacterData>> GetCharacterConfigDict() {
		return charactersData;
	}

	/// <summary>
	/// Starts at 1, so an unknown id also returns 1. An id with levels 1, 2 and 5 returns 5.
	/// </summary>
	public int FindCharacterMaxLevel(int charId) {

		int maxLevel = 1;
		foreach(KeyValuePair<int, Dictionary<int, CharacterData>> kv in charactersData) {
			if(kv.Key == charId) {
				foreach(KeyValuePair<int, CharacterData> data in kv.Value) {
					if(data.Key > maxLevel) {
						maxLevel = data.Key;
					}
				}
			}
		}
		return maxLevel;
	}

	/// <summary>
	/// Starts at 0, so an unknown id returns 0. Otherwise it returns the largest lives value across
	/// all of that id's levels.
	/// </summary>
	public int FindCharMaxLife(int charId) {
		
		int maxLife = 0;
		foreach(KeyValuePair<int, Dictionary<int, CharacterData>> kv in charactersData) {
			if(kv.Key == charId) {
				foreach(KeyValuePair<int, CharacterData> data in kv.Value) {
					if(data.Value.lives > maxLife) {
						maxLife = data.Value.lives;
					}
				}
			}
		}
		return maxLife;
	}
	
	public int GetCharactersListLength()
	{
		return charactersDataList.Count;
	}

	public Dictionary<int,Dictionary<int,CharacterData>> GetInUseCharacterList()
	{
		return charactersData;
	}
	
	/// <summary>
	/// Compares value with the level-1 entry of each group and returns that group's position, or -1
	/// if none matches. A group with no level-1 entry makes the indexer throw.
	/// </summary>
	public int GetCharsIndexInUI(int value)
	{
		int length = charactersDataList.Count;			
		
		for(int i=0;i<length;i++)
		{
			if(value == charactersDataList[i][1].id)
				return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// The reverse of GetCharsIndexInUI: it reads the level-1 id at that position. An index outside
	/// the list throws.
	/// </summary>
	public int GetCharsUIValueByIndex(int index)
	{
		return charactersDataList[index][1].id;
	}

	#endregion

}
