/*
 * Tracks the player's owned characters as a list of Character objects built from CharacterConfig
 * and saved in a local Character.xml. Init must run first: it creates the config, sets the file
 * path and loads the file. If the file is missing, it adds two default characters instead. Each
 * saved entry holds a unique uid, an id and a level. Level changes rewrite the Level attribute of
 * the entry with that uid. Lookups by id search the in-memory list, and config queries are passed
 * through to CharacterConfig.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;

public class CharacterModule
{
    private static CharacterModule instance;

    public static CharacterModule Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CharacterModule();
            }

            return instance;
        }
    }

    public CharacterModule()
    {
    }
    List<Character> characters = new List<Character>();

    /// <summary>
    /// A scratch holder reused for both loading and adding. AddToList takes the uid from this field
    /// rather than from its argument, so the field must be filled before each call.
    /// </summary>
    CharacterHolder charaterHolder;

    CharacterConfig characterConfig;

	public struct CharacterHolder {
		public ulong uid;
        public int id;
		public int level;
	}

	public void Init() {
		characterConfig = new CharacterConfig();
        LoadFromLocalFile();
	}

    string filePath;
    private void LoadFromLocalFile()
    {

        // AddItem and the upgrade methods write to filePath, so they depend on Init having set it.
        filePath = XmlUtility.GetLocalPath("Character.xml");

        if (!File.Exists(filePath))
        {
            // With no saved file, the defaults are added through AddItem, which also writes each
            // one to filePath.
            AttachDefaultCharacter();
        }
        else
        {
            XmlNodeList xmlNodeList = XmlUtility.GetItemFromXml(filePath);
            foreach (XmlElement xmlNode in xmlNodeList)
            {
                // Each stored attribute is decrypted with BaseTable.DecryptDES and then parsed. A
                // value that does not decrypt to a number makes the load throw.
                charaterHolder.uid = UInt64.Parse(BaseTable.DecryptDES(xmlNode.GetAttribute("Uid") , "342097xz"));
                charaterHolder.id = Int32.Parse(BaseTable.DecryptDES(xmlNode.GetAttribute("Id"), "342097xz"));
                charaterHolder.level = Int32.Parse(BaseTable.DecryptDES(xmlNode.GetAttribute("Level"), "342097xz"));
                AddToList(charaterHolder);
            }
        }
    }

    /// <summary>
    /// 添加默认角色
    /// </summary>
    private void AttachDefaultCharacter()
    {
        AddItem(10001, true);
        AddItem(10099, true);
    }

    /// <summary>
    /// 添加角色
    /// </summary>
    /// <param name="characterId"></param>
    /// <param name="isChecked"></param>
    public void AddItem(int characterId, bool isChecked = false, int level = 1)
    {
        // An id that is already owned is ignored. So is an id with no level-1 entry in the config,
        // because Contain is called with its default level, whatever level was passed.
        if (characters.Find(o => o.id == characterId) != null) return;
        if (!characterConfig.Contain(characterId)) return;

        // Each added character gets a new uid, which later level updates use to find its XML
        // entry.
        ulong uID = PlayerModule.Instance.CreateUniqueID();

        charaterHolder.id = characterId;
        charaterHolder.level = level;
        charaterHolder.uid = uID;
        AddToList(charaterHolder);
        XmlUtility.AddItemToXml(filePath, CreateTable(charaterHolder));
    }

    private Hashtable CreateTable(CharacterHolder charHolder)
    {
        Hashtable table = new Hashtable();
        table.Add("Uid", charHolder.uid);
        table.Add("Id", charHolder.id);
        table.Add("Level", charHolder.level);
        return table;
    }

    void AddToList(CharacterHolder charHolder)
    {
        // Uses the config entry for the exact saved level, so the stats match that level.
        CharacterData data = characterConfig.GetCharacterDataByLevel(charHolder.id, charHolder.level);
        Character character = Character.CreateFromData(data);
        // Reads the shared holder field, not charHolder, which is why every caller sets the field
        // first.
        character.uid = charaterHolder.uid;
        characters.Add(character);
    }

    /// <summary>
    /// 角色带入最高等级
    /// </summary>
    /// <param name="charId"></param>
    public void CharacterUpgradeToMaxLevel(int charId) {
        Hashtable args = new Hashtable ();
        Character character = characters.Find (o => o.id == charId);
        if (character != null) {
            // Jumps straight to the highest level in the config. Only the Level attribute is
            // saved.
            character.level = characterConfig.FindCharacterMaxLevel (charId);
            args.Add ("Level", character.level);
            XmlUtility.UpdateAttrToItem (filePath, character.uid, args);
        }
    }

    /// <summary>
    /// 角色升级
    /// </summary>
    /// <param name="charId"></param>
    public void CharacterUpgrade(int charId) {

        Hashtable args = new Hashtable();
        Character character = characters.Find(o => o.id == charId);
        if (character != null)
        {
            // Adds one level with no check against FindCharacterMaxLevel.
            character.level++;
            args.Add("Level", character.level);          
            XmlUtility.UpdateAttrToItem(filePath, character.uid, args);
        }
    }

    //=======================材料不足,一键升级===================================
    public void CharacterUpgrade(int charId, bool isUseAllPowerful, int curNum, int needNum) {
        Hashtable args = new Hashtable();
        Character character = characters.Find(o => o.id == charId);
        if (character != null) {
            character.level++;
            args.Add("Level", character.level);
            if (!isUseAllPowerful)
            { 
                FragmentModule.GetInstance().SetFragmentNum(Convert.ToInt32(characterConfig.GetCharacterDataByLevel(charId, 1).upgradeExpense.currency), curNum - needNum);
            }
            else {
                int oneKeyNum = needNum - curNum;
                int leftPow = 0;
                // On the all-powerful path, the fragment count for that type is set to 0.
                FragmentModule.GetInstance().SetFragmentNum(Convert.ToInt32(characterConfig.GetCharacterDataByLevel(charId, 1).upgradeExpense.currency), leftPow);
            }
            XmlUtility.UpdateAttrToItem (filePath, character.uid, args);
        }
    }

    public List<Character> GetCharacters()
    {
        return characters;
    }

    /// <summary>
    /// Falls back to id 10001 when the player's selected id is not owned. The result is still null
    /// if 10001 is not owned either.
    /// </summary>
    public Character GetCurrentCharacter() {
        int charId = PlayerModule.Instance.GetCharacter();
        Character character = characters.Find(o => o.id == charId);
        if (character == null)
        {
            return characters.Find(o => o.id == 10001);
        }
        return character;
    }

    public CharacterData GetCurrentCharacterData()
    {
        Character character = GetCurrentCharacter();
        // Returns the config entry for the current character's current level, not its level-1
        // entry.
        return characterConfig.GetCharacterDataByLevel(character.id, character.level);
    }

    public Character GetCharacter(int charId)
    {
        Character character = characters.Find(o => o.id == charId);
		if (character == null)
		{
			Debug.Log("Not found character id: " + charId);
		}
		return character;
	}

    public CharacterData GetCharacterDataByLevel(int characterId, int characterLevel = 1){
        return characterConfig.GetCharacterDataByLevel(characterId, characterLevel);
    }

    /// <summary>
    /// 通过角色ID和等级搜索角色，has返回true 没有返回false
    /// </summary>
    /// <param name="charId"></param>
    /// <param name="charLevel"></param>
    /// <returns></returns>
    public bool FindCharacter(int charId, int charLevel) {
        Character character = characters.Find(o => o.id == charId);
        if (character != null && character.level == charLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 搜索角色ID，has返回true,没有返回false
    /// </summary>
    /// <param name="charId"></param>
    /// <returns></returns>
    public bool FindCharacter(int charId) {

        Character character = characters.Find(o => o.id == charId);
        if (character != null) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 搜索角色有或无 
    /// </summary>
    /// <param name="charId"></param>
    /// <returns></returns>
    public bool FindCharacterFromConfig(int charId) {
        return characterConfig.Contain(charId);
    }

    /// <summary>
    /// 查找角色等级上限
    /// </summary>
    /// <param name="charId"></param>
    /// <returns></returns>
    public int FindCharacterMaxLevel(int charId) {
        return characterConfig.FindCharacterMaxLevel(charId);
    }

    /// <summary>
    /// 返回角色表
    /// </summary>
    /// <returns></returns>
    public CharacterConfig GetCharacterConfig() {
        return characterConfig;
    }

	public void PlayTagSound(int charid,bool loop = false,float waitTime = 0.0f) {

		// The sound comes from the level-1 entry. Its text must match an AudioManager.AudioName
		// member name, because Enum.Parse looks it up by name.
		CharacterData characterData = characterConfig.GetCharacterDataByLevel(charid,1);

		if(characterData != null && !string.IsNullOrEmpty(characterData.tagSound)) {
			AudioManager.Instance.PlaySound(
					(AudioManager.AudioName)Enum.Parse(typeof(AudioManager.AudioName),characterData.tagSound),
					loop,waitTime
				);
		}
	}
    
	public string GetName(int charId) {

		// Only owned characters are looked up. An id that is not owned logs a message and returns
		// null.
		Character character = characters.Find(o => o.id == charId);
		if (character == null)
		{
			Debug.Log("Not found character id: " + charId);
			return null;
		}
		// The name for the current language. Any language type not listed here returns null.
		switch (LanguageManager.Instance.lanType) {
		case LanguageManager.LanguageType.CHIJ:
			return character.physicalName_chij;
		case LanguageManager.LanguageType.CHIF:
			return character.physicalName_chif;
		case LanguageManager.LanguageType.ENG:
			return character.physicalName_eng;
		case LanguageManager.LanguageType.JAP:
			return character.physicalName_jap;
		case LanguageManager.LanguageType.KOR:
			return character.physicalName_kor;
		}
		return null;
	} 
}
