/*
 * Loads the constant pet skill table from the XML text asset at Resources path
 * Xml/PetConstSkillConfig, once, when the object is constructed. The data goes into a dictionary
 * keyed by skill id, and all lookups are served from it. Each child of the Data root becomes one
 * PetConstSkillData, whose fields are filled by matching child element names. Later lookups never
 * reread the asset.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PetConstSkillConfig
{
    /// <summary>
    /// Only ParseConfig fills this dictionary. GetPetConstSkillDataDict hands out this same
    /// instance, so any change a caller makes to it shows up in later lookups.
    /// </summary>
    private Dictionary<int, PetConstSkillData> petConstSkillDataDict = new Dictionary<int, PetConstSkillData>();

    public PetConstSkillConfig()
    {
        ParseConfig();
    }

    private void ParseConfig()
    {
        // Clearing first means a second parse replaces the earlier entries instead of adding to
        // them.
        petConstSkillDataDict.Clear();

        XmlDocument xml = new XmlDocument();
        TextAsset text = Resources.Load("Xml/PetConstSkillConfig") as TextAsset;
        xml.LoadXml(text.text);

        XmlNodeList nodelist = xml.SelectSingleNode("Data").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            PetConstSkillData petConstSkillData = new PetConstSkillData();

            // Each child is cast to XmlElement, so a comment or text node under a record would
            // throw. Element names that match none of the branches below are ignored.
            foreach (XmlElement node in xe)
            {
                if (node.Name == "SkillId")
                {
                    // int.Parse throws on an empty or non-numeric SkillId, and that aborts the
                    // whole load.
                    petConstSkillData.id = int.Parse(node.InnerText);
                }
                else if (node.Name == "SkillName_ChiJ")
                {
                    petConstSkillData.name_chij = node.InnerText;
                }
                else if (node.Name == "SkillName_ChiF")
                {
                    petConstSkillData.name_chif = node.InnerText;
                }
                else if (node.Name == "SkillName_Eng")
                {
                    petConstSkillData.name_eng = node.InnerText;
                }
                else if (node.Name == "SkillName_Jap")
                {
                    petConstSkillData.name_jap = node.InnerText;
                }
                else if (node.Name == "SkillName_Kor")
                {
                    petConstSkillData.name_kor = node.InnerText;
                }
                else if (node.Name == "SkillDesc_ChiJ")
                {
                    petConstSkillData.des_chij = node.InnerText;
                }
                else if (node.Name == "SkillDesc_Chif")
                {
                    petConstSkillData.des_chif = node.InnerText;
                }
                else if (node.Name == "SkillDesc_Eng")
                {
                    petConstSkillData.des_eng = node.InnerText;
                }
                else if (node.Name == "SkillDesc_Jap")
                {
                    petConstSkillData.des_jap = node.InnerText;
                }
                else if (node.Name == "SkillDesc_Kor")
                {
                    petConstSkillData.des_kor = node.InnerText;
                }
                else if (node.Name == "SkillNum")
                {
                    petConstSkillData.nums = node.InnerText;
                }
            }

            // When an id repeats, the first record read is kept and the later one is only logged.
            if (!petConstSkillDataDict.ContainsKey(petConstSkillData.id))
            {
                petConstSkillDataDict.Add(petConstSkillData.id, petConstSkillData);
            }
            else
            {
                UnityEngine.Debug.Log("exits");
            }

        }
    }

    public Dictionary<int, PetConstSkillData> GetPetConstSkillDataDict()
    {
        return petConstSkillDataDict;
    }


    public PetConstSkillData GetPetConstSkillDataById(int id)
    {
        if (petConstSkillDataDict.ContainsKey(id))
        {
            return petConstSkillDataDict[id];
        }

        // An unknown id returns null rather than throwing, so callers must check the result.
        return null;
    }

}
