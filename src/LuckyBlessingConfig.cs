/*
 * Reads the luck-blessing table from the bundled XML text asset once, when the object is built,
 * and exposes the parsed entries as a list in document order. The constructor runs Init, which
 * loads the asset into xmlResDoc and then walks it in InitItemData. The list is therefore complete
 * as soon as the object exists, and nothing refreshes it afterwards.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class LuckyBlessingConfig
{
    XmlDocument xmlResDoc;
    List<LuckyBlessing> luckyBlessingList = new List<LuckyBlessing>();

    public LuckyBlessingConfig()
    {
        Init();
    }

    void Init()
    {
        LoadResourcesXmlData();
    }

    void LoadResourcesXmlData()
    {
        xmlResDoc = new XmlDocument();
        // With no resolver, the parser does not fetch external DTDs or entities that the asset
        // refers to.
        xmlResDoc.XmlResolver = null;
        TextAsset xmlText = Resources.Load("Xml/LuckyBlessingConfig", typeof(TextAsset)) as TextAsset;
        xmlResDoc.LoadXml(xmlText.text);
        InitItemData();
    }

    void InitItemData()
    {
        // Every child of the LuckyBlessing root becomes one entry. Inner elements are matched by
        // exact name, unknown names are ignored, and a missing field keeps its default value.
        XmlNodeList xmlNodeList = xmlResDoc.SelectSingleNode("LuckyBlessing").ChildNodes;

        foreach (XmlNode node in xmlNodeList)
        {
            LuckyBlessing luckyBlessing = new LuckyBlessing();
            foreach (XmlElement element in node)
            {
                if (element.Name == "Type")
                {
                    // Enum.Parse needs the text to be a LuckyBlessingType member name and throws
                    // otherwise, which aborts construction.
                    luckyBlessing.type = (LuckyBlessingType)System.Enum.Parse(typeof(LuckyBlessingType), element.InnerText);
                }
                if (element.Name == "Parameter")
                {
                    luckyBlessing.parameter = int.Parse(element.InnerText);
                }
                if (element.Name == "Probability")
                {
                    luckyBlessing.probability = int.Parse(element.InnerText);
                }
                if (element.Name == "Description_ChiJ")
                {
                    luckyBlessing.description_chij = element.InnerText;
                }
                if (element.Name == "Description_ChiF")
                {
                    luckyBlessing.description_chif = element.InnerText;
                }
                if (element.Name == "Description_Eng")
                {
                    luckyBlessing.description_eng = element.InnerText;
                }
                if (element.Name == "Description_Jap")
                {
                    luckyBlessing.description_jap = element.InnerText;
                }
                if (element.Name == "Description_Kor")
                {
                    luckyBlessing.description_kor = element.InnerText;
                }
            }
            luckyBlessingList.Add(luckyBlessing);
        }
    }

    public List<LuckyBlessing> LuckyBlessingList
    {
        get 
        {
            return luckyBlessingList;
        }
    }
}
