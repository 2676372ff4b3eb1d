/// <summary>
/// Defines a pet level row and PetConfig, which reads the bundled pet table into a map from pet id
/// to level to PetData. PetConfig also keeps each pet's level map in a list, in the order the ids
/// first appear. Lookups by id and level, by highest level, by display name and by list position
/// all read these two structures. The name and position lookups use each pet's level 1 row.
/// </summary>
public class PetData {
    public int id;
    public string physicalName;
    public string logicName;
    public int level;
    public int cashid;
    /// <summary>
    /// These multipliers are read with float.Parse, so their text must parse as a float under the
    /// current culture.
    /// </summary>
    public float scoreAddition;
    public float moneyAddition;
    public string constSkillID;
    public string AddSkillID;
    public CurrencyType upgradeCostType;
    public int upgradeCost;
    public UnityEngine.GameObject character;
    public PetData() {
    }
}
public class PetConfig {
    private bool isCached;
    /// <summary>
    /// Maps pet id to level to row.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, PetData>> PetsData = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, PetData>>();
    /// <summary>
    /// Holds the same level dictionaries as PetsData, in the order each pet id first appears; a
    /// pet's position here is what GetPetsIndexInUI returns.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.Generic.Dictionary<int, PetData>> petDataList = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<int, PetData>>();
    public PetConfig() {
        ParseConfig();
    }
    private void ParseConfig() {
        PetsData.Clear();
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load("Xml/PetConfig") as UnityEngine.TextAsset;
        doc.LoadXml(asset.text);
        System.Xml.XmlNodeList nodes = doc.SelectSingleNode("Data").ChildNodes;
        foreach (System.Xml.XmlElement element in nodes) {
            PetData data = new PetData();
            foreach (System.Xml.XmlElement child in element) {
                if (child.Name == "Id") {
                    data.id = int.Parse(child.InnerText);
                } else if (child.Name == "PhysicalName") {
                    data.physicalName = child.InnerText;
                } else if (child.Name == "Level") {
                    data.level = int.Parse(child.InnerText);
                } else if (child.Name == "sCashID") {
                    data.cashid = int.Parse(child.InnerText);
                } else if (child.Name == "ScoreAddition") {
                    data.scoreAddition = float.Parse(child.InnerText);
                } else if (child.Name == "MoneyAddition") {
                    data.moneyAddition = float.Parse(child.InnerText);
                } else if (child.Name == "ConstSkillID") {
                    data.constSkillID = child.InnerText;
                } else if (child.Name == "AddSkillID") {
                    data.AddSkillID = child.InnerText;
                } else if (child.Name == "UpgradeType") {
                    // Only "money" and "diamond" are recognised; any other text leaves the enum's
                    // default value.
                    if (child.InnerText.Equals("money")) {
                        data.upgradeCostType = CurrencyType.Gold;
                    } else if (child.InnerText.Equals("diamond")) {
                        data.upgradeCostType = CurrencyType.Diamond;
                    }
                } else if (child.Name == "UpgradeCost") {
                    data.upgradeCost = int.Parse(child.InnerText);
                } else if (child.Name == "LogicName") {
                    data.logicName = child.InnerText;
                }
            }
            // A new id gets one level map that PetsData and petDataList both hold, so levels added
            // later through PetsData also appear through the list. A repeated id and level pair
            // throws.
            if (!PetsData.ContainsKey(data.id)) {
                System.Collections.Generic.Dictionary<int, PetData> levels = new System.Collections.Generic.Dictionary<int, PetData>();
                levels.Add(data.level, data);
                PetsData.Add(data.id, levels);
                petDataList.Add(levels);
            } else {
                PetsData[data.id].Add(data.level, data);
            }
        }
        isCached = true;
    }
    /// <summary>
    /// The level defaults to 1; a miss logs an error and returns false.
    /// </summary>
    public bool Contain(int petId, int petLevel = 1) {
        if (!isCached) {
            ParseConfig();
        }
        if (PetsData.ContainsKey(petId) && PetsData[petId].ContainsKey(petLevel)) {
            return true;
        }
        UnityEngine.Debug.LogError("Pet config has no id: " + petId + " level: " + petLevel);
        return false;
    }
    public PetData GetPetDataByLevel(int petId, int petLevel) {
        if (Contain(petId, petLevel)) {
            return PetsData[petId][petLevel];
        }
        return null;
    }
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, PetData>> GetDic() {
        return PetsData;
    }
    /// <summary>
    /// Scans every pet for the id and keeps the highest level key, starting from 1; levels 1, 2 and
    /// 5 give 5, and an unknown id gives 1.
    /// </summary>
    public int FindPetMaxLevel(int petId) {
        int maxLevel = 1;
        System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, PetData>> pets = GetDic();
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<int, PetData>> pet in pets) {
            if (pet.Key == petId) {
                foreach (System.Collections.Generic.KeyValuePair<int, PetData> entry in pet.Value) {
                    if (entry.Key > maxLevel) {
                        maxLevel = entry.Key;
                    }
                }
            }
        }
        return maxLevel;
    }
    /// <summary>
    /// Reads the pet's level 1 row, so that level must exist; returns null for an unknown id.
    /// </summary>
    public string GetPetName(int petID) {
        if (PetsData.ContainsKey(petID)) {
            return PetsData[petID][1].physicalName;
        }
        return null;
    }
    public int GetPetsListLength() {
        return petDataList.Count;
    }
    /// <summary>
    /// Returns the list position of the pet whose level 1 row has this id; for example, the second
    /// id in the table gives 1. Returns -1 when nothing matches.
    /// </summary>
    public int GetPetsIndexInUI(int value) {
        for (int count = petDataList.Count, index = 0; index < count; index++) {
            if (value == petDataList[index][1].id) {
                return index;
            }
        }
        return -1;
    }
}
