/*
 * Loads a table of text entries from the Xml/Language text asset into a dictionary and serves
 * strings from it by message key. One component, kept alive across scene loads, registers itself
 * in the static Instance on Awake. Init must run before any lookup, because it fills the
 * dictionary and then turns the inspector-chosen lanType into the integer m_nLanguageType.
 * XMLGetText reads the dictionary that XMLLoad built, while GetLanguage and NotHaveXMLLoad branch
 * on the integer that SetLanguage stored.
 */
using UnityEngine;
using System.IO;
using System;
using System.Xml;
using System.Collections.Generic;

public class LanguageManager : MonoBehaviour
{

    /// <summary>
    /// Index of the active language, 0 to 4 in LanguageType order; it stays 0 until SetLanguage
    /// runs.
    /// </summary>
    private int m_nLanguageType = 0; //언어 적용 On
    private TextAsset m_tAsset = null;

    public enum LanguageType
    {
        CHIJ = 0,
        CHIF,
        ENG,
        JAP,
        KOR,
    };
    public LanguageType lanType;
    public List<Font> fontList = new List<Font>();

    /// <summary>
    /// Maps each entry's key, the text of its first child element, to the entry's remaining child
    /// elements as name/value pairs.
    /// </summary>
    public Dictionary<string, List<ListString>> m_dicLanguageList = new Dictionary<string, List<ListString>>();

    public static LanguageManager Instance = null;

    void Awake()
    {
        // Whichever instance wakes last becomes the shared Instance, and DontDestroyOnLoad keeps
        // it through scene changes.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }


    void Start()
    {

    }

    // 언어 정보를 모두 불러와서 Dictionary에 담고 관리합니다. 
    public void Init()
    {
        XMLLoad();
        SetLanguage();
    }
    
    public void SetLanguage()
    {
        // Each enum member maps to its declared value, so ENG gives 2; a value outside the five
        // members leaves the previous index in place.
        switch (lanType)
        {
            case LanguageType.CHIJ:
                m_nLanguageType = 0;
                break;
            case LanguageType.CHIF:
                m_nLanguageType = 1;
                break;
            case LanguageType.ENG:
                m_nLanguageType = 2;
                break;
            case LanguageType.JAP:
                m_nLanguageType = 3;
                break;
            case LanguageType.KOR:
                m_nLanguageType = 4;
                break;
        }
    }

    public string GetLanguage()
    {
        // Reverses SetLanguage: index 2 gives ENG, and any index outside 0 to 4 gives the text
        // Null.
        switch (m_nLanguageType)
        {
            case 0:
                return "CHIJ";
            case 1:
                return "CHIF";
            case 2:
                return "ENG";
            case 3:
                return "JAP";
            case 4:
                return "KOR";
            default:
                return "Null";
        }
    }

    public string NotHaveXMLLoad(string str)
    {
        // Only the key Issued is handled: language indexes 0 to 4 all yield NotData, an index
        // outside that range leaves the empty string, and any other key yields Null.
        string strText = string.Empty;
        switch (str)
        {
            case "Issued" :
                switch (m_nLanguageType)
                {
                    case 0:
                        strText = "NotData";
                        break;
                    case 1:
                        strText = "NotData";
                        break;
                    case 2:
                        strText = "NotData";
                        break;
                    case 3:
                        strText = "NotData";
                        break;
                    case 4:
                        strText = "NotData";
                        break;
                }
                break;
            default:
                strText = "Null";
                break;
        }
        return strText;
    }

    //텍스트가 들어있는 xml을 읽어오는 함수
    public void XMLLoad()
    {
        m_tAsset = Resources.Load("Xml/Language") as TextAsset;
        XmlDocument pXmlDoc = new XmlDocument();

        // 파일 리드
        XmlReader reader = XmlReader.Create(new StringReader(m_tAsset.text));
        pXmlDoc.Load(reader);
        if(pXmlDoc == null)
            return;  

        int nIndex = 0;
        XmlElement root = pXmlDoc.DocumentElement;

        // Each child of the root is one entry. For example, an entry whose children are No with
        // text 1001 and Text with text Hello is stored under key 1001 with the single pair (Text,
        // Hello); the first child only supplies the key and is not added to the list.
        foreach (XmlNode childNode in root.ChildNodes)
        {
            nIndex = 0;
            // The node name stays the key only when the entry has no child elements.
            string strKey = childNode.Name;
            List<ListString> tListString = new List<ListString>();

            // Node에서 읽어 온거 넣기.
            foreach (XmlNode objChildNode in childNode.ChildNodes)
            {
                // Node
                ListString tString = new ListString();
                if (nIndex == 0)
                {
                    strKey = objChildNode.InnerText;
                }

                tString.m_strKey = objChildNode.LocalName;
                tString.m_strValue = objChildNode.InnerText;
                if (nIndex != 0)
                {
                    tListString.Add(tString);
                }
                nIndex++;
            }

            // A later entry with the same key replaces the earlier list instead of throwing.
            if (m_dicLanguageList.ContainsKey(strKey))
            {
                m_dicLanguageList[strKey] = tListString;
            }
            else
            {
                m_dicLanguageList.Add(strKey, tListString);
            }
        }
    }

    // xml 해당 index값에 텍스트를 가져오기 위한 함수
    public string XMLGetText(string strMessageNo) // 임시로..
    {
        string strMessage = string.Empty;

        string strLanguage = "Text";
        if (strLanguage != "Null")
        {
            if (m_dicLanguageList.ContainsKey(strMessageNo))
            {
                List<ListString> tList = m_dicLanguageList[strMessageNo];
                // Picks the pair whose element name is Text from the entry's list.
                strMessage = tList.Find(i => i.m_strKey == strLanguage).m_strValue;
                // Turns the literal backslash-r backslash-n character sequences stored in the XML
                // text into real line breaks.
                strMessage = strMessage.Replace("\\r\\n", "\r\n");
            }
            else
            {
                Debug.LogError("strMessageNo ::: " + strMessageNo);
                // An unknown key is logged and returns the placeholder Code Not Found instead of
                // failing.
                strMessage = "Code Not Found";
            }
        }
        else
        {
            strMessage = "Language Null";
            Debug.LogError("Game language not set!");
        }

        return strMessage;
    }

    public string XMLGetText(string strMessageNo, LanguageType type)
    {
        // The type argument is ignored, so the result is the same as the one-argument overload.
        return XMLGetText(strMessageNo);
    }

}
