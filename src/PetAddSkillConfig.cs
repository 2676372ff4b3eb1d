/// <summary>
/// Handles pet data for play and for added skills. Pet.CreateFromData turns a PetData row into a
/// Pet item. PetAddSkillConfig reads the bundled added-skill table into a map from skill id to
/// level to PetAddSkillData, and answers whole-table and per-level lookups.
/// </summary>
public class Pet : BaseItem {
    public UnityEngine.GameObject character;
    public int level;
    public Pet() {
    }
    public static Pet CreateFromData(PetData data) {
        // The single physicalName fills all five locale names, so the pet shows the same name in
        // every language.
        return new Pet(){id = data.id, level = data.level, physicalName_chij = data.physicalName, physicalName_chif = data.physicalName, physicalName_eng = data.physicalName, physicalName_jap = data.physicalName, physicalName_kor = data.physicalName, logicName = data.logicName, character = data.character};
    }
}
/// <summary>
/// Holds one row of the added-skill table; each field is filled from the child element with the
/// matching name, and num is kept as text.
/// </summary>
public class PetAddSkillData {
    public int id;
    public string name_chij;
    public string name_chif;
    public string name_eng;
    public string name_jap;
    public string name_kor;
    public int level;
    public string des_chij;
    public string des_chif;
    public string des_eng;
    public string des_jap;
    public string des_kor;
    public string num;
    public PetAddSkillData() {
    }
}
public class PetAddSkillConfig {
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, PetAddSkillData>> petAddSkillDataDict = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, PetAddSkillData>>();
    public PetAddSkillConfig() {
        ParseConfig();
    }
    private void ParseConfig() {
        petAddSkillDataDict.Clear();
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load("Xml/PetAddSkillConfig") as UnityEngine.TextAsset;
        doc.LoadXml(asset.text);
        System.Xml.XmlNodeList nodes = doc.SelectSingleNode("Data").ChildNodes;
        // Children are matched by element name, so their order does not matter and unknown ones
        // are ignored; a missing SkillId or SkillLevel leaves 0.
        foreach (System.Xml.XmlElement element in nodes) {
            PetAddSkillData data = new PetAddSkillData();
            foreach (System.Xml.XmlElement child in element) {
                if (child.Name == "SkillId") {
                    data.id = int.Parse(child.InnerText);
                } else if (child.Name == "SkillName_ChiJ") {
                    data.name_chij = child.InnerText;
                } else if (child.Name == "SkillName_ChiF") {
                    data.name_chif = child.InnerText;
                } else if (child.Name == "SkillName_Eng") {
                    data.name_eng = child.InnerText;
                } else if (child.Name == "SkillName_Jap") {
                    data.name_jap = child.InnerText;
                } else if (child.Name == "SkillName_Kor") {
                    data.name_kor = child.InnerText;
                } else if (child.Name == "SkillLevel") {
                    data.level = int.Parse(child.InnerText);
                } else if (child.Name == "SkillDesc_ChiJ") {
                    data.des_chij = child.InnerText;
                } else if (child.Name == "SkillDesc_ChiF") {
                    data.des_chif = child.InnerText;
                } else if (child.Name == "SkillDesc_Eng") {
                    data.des_eng = child.InnerText;
                } else if (child.Name == "SkillDesc_Jap") {
                    data.des_jap = child.InnerText;
                } else if (child.Name == "SkillDesc_Kor") {
                    data.des_kor = child.InnerText;
                } else if (child.Name == "SkillNum") {
                    data.num = child.InnerText;
                }
            }
            // Skills are grouped by id with one entry per level; for example, rows with id 7 at
            // levels 1 and 2 both land under id 7. A repeated id and level pair makes
            // Dictionary.Add throw.
            if (!petAddSkillDataDict.ContainsKey(data.id)) {
                System.Collections.Generic.Dictionary<int, PetAddSkillData> levels = new System.Collections.Generic.Dictionary<int, PetAddSkillData>();
                petAddSkillDataDict.Add(data.id, levels);
            }
            petAddSkillDataDict[data.id].Add(data.level, data);
        }
    }
    /// <summary>
    /// Returns the live map, so changes made by callers affect every later lookup.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, PetAddSkillData>> GetPetAddSkillDataDict() {
        return petAddSkillDataDict;
    }
    /// <summary>
    /// Returns null, without logging, when either the skill id or that level is absent.
    /// </summary>
    public PetAddSkillData GetPetAddSkillDataByIdAndLevel(int id, int level) {
        if (petAddSkillDataDict.ContainsKey(id)) {
            System.Collections.Generic.Dictionary<int, PetAddSkillData> levels = petAddSkillDataDict[id];
            if (levels.ContainsKey(level)) {
                return levels[level];
            }
        }
        return null;
    }
}
