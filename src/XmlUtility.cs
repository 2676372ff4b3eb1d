/*
 * The local XML save files (Character.xml, Pet.xml, Mission.xml, Achievement.xml, Recharge.xml)
 * under Application.persistentDataPath. A file holds one <Item> element per record under the root;
 * its attributes are the record's values and its child <Detail> elements (Recharge.xml) hold the
 * per-product counts. Every value is written DES-encrypted (BaseTable.EncryptDES) with the key
 * that the file's reader decrypts it with, so the readers' BaseTable.DecryptDES gives the text
 * back; the record to update is found by its decrypted Uid. AddItemToXml creates a missing file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Each change loads the whole file into an XmlDocument, edits it in memory and saves it back. The
/// key is chosen by file name alone, so a name missing from the table gets a null key, and its
/// values are written and compared as plain text.
/// </summary>
public static class XmlUtility
{
    private const string RootName = "Root";
    private const string ItemName = "Item";
    private const string ChildName = "Detail";

    /// <summary>
    /// 各存档文件的读取方用来解密的密钥
    /// </summary>
    private static readonly Dictionary<string, string> fileKeys = new Dictionary<string, string>()
    {
        { "Character.xml", "342097xz" },
        { "Pet.xml", "CHANGEME" },
        { "Mission.xml", "CHANGEME" },
        { "Recharge.xml", "CHANGEME" },
        { "Achievement.xml", "KEY_HERE" },
    };

    /// <summary>
    /// 存档文件的完整路径
    /// </summary>
    public static string GetLocalPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// 读取文件中的所有记录
    /// </summary>
    public static XmlNodeList GetItemFromXml(string path)
    {
        XmlDocument doc = LoadDocument(path);
        // Only direct Item children of the root are returned, still encrypted. A missing or
        // unreadable file gives an empty list, because LoadDocument supplies an empty Root.
        return doc.DocumentElement.SelectNodes(ItemName);
    }

    /// <summary>
    /// 添加一条记录, 文件不存在时创建
    /// </summary>
    public static void AddItemToXml(string path, Hashtable attributes)
    {
        AddItemToXml(path, attributes, null);
    }

    /// <summary>
    /// 添加一条记录及其子节点, 文件不存在时创建
    /// </summary>
    public static void AddItemToXml(string path, Hashtable attributes, Hashtable childAttributes)
    {
        XmlDocument doc = LoadDocument(path);
        // The key is null when the file name is not in the table; see Encrypt.
        string key = GetKey(path);

        XmlElement item = doc.CreateElement(ItemName);
        SetAttributes(item, attributes, key);
        // A new record gets at most one Detail child. Further children are added later through
        // UpdateAttrToItem.
        if (childAttributes != null)
        {
            XmlElement child = doc.CreateElement(ChildName);
            SetAttributes(child, childAttributes, key);
            item.AppendChild(child);
        }
        // New records go after the existing ones, so the file keeps insertion order.
        doc.DocumentElement.AppendChild(item);

        SaveDocument(doc, path);
    }

    /// <summary>
    /// 修改 Uid 为 uid 的记录的属性
    /// </summary>
    public static void UpdateAttrToItem(string path, ulong uid, Hashtable attributes)
    {
        UpdateAttrToItem(path, uid, attributes, null);
    }

    /// <summary>
    /// 修改 Uid 为 uid 的记录的属性, 并修改 Id 相同的子节点(没有则添加)
    /// </summary>
    public static void UpdateAttrToItem(string path, ulong uid, Hashtable attributes, Hashtable childAttributes)
    {
        // Unlike AddItemToXml, an update never creates the file. It logs a warning and changes
        // nothing.
        if (!File.Exists(path))
        {
            Debug.LogWarning("XmlUtility: no file " + path);
            return;
        }

        XmlDocument doc = LoadDocument(path);
        string key = GetKey(path);

        // The uid is compared in its decimal text form with each Item's decrypted Uid. For
        // example, uid 42 matches a Uid that decrypts to "42". If Uids repeat, the first match is
        // the one updated.
        XmlElement item = FindItem(doc, "Uid", uid.ToString(), key);
        if (item == null)
        {
            Debug.LogWarning("XmlUtility: no item with Uid " + uid + " in " + path);
            return;
        }

        // Attributes named in the table are overwritten or added. Attributes not named keep their
        // old values.
        SetAttributes(item, attributes, key);

        if (childAttributes != null)
        {
            XmlElement child = null;
            // Without an "Id" entry no existing Detail can match, so each such call appends a new
            // Detail.
            if (childAttributes.ContainsKey("Id"))
            {
                string childId = ToText(childAttributes["Id"]);
                foreach (XmlNode node in item.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null && Decrypt(element.GetAttribute("Id"), key) == childId)
                    {
                        child = element;
                        break;
                    }
                }
            }
            // A Detail with no matching Id is added, and then gets every given attribute, Id
            // included.
            if (child == null)
            {
                child = doc.CreateElement(ChildName);
                item.AppendChild(child);
            }
            SetAttributes(child, childAttributes, key);
        }

        SaveDocument(doc, path);
    }

    /// <summary>
    /// 删除属性 attrName 的值为 attrValue 的记录
    /// </summary>
    public static void DelItemByAttr(string path, string attrName, string attrValue)
    {
        if (!File.Exists(path)) return;

        XmlDocument doc = LoadDocument(path);
        string key = GetKey(path);

        // FindItem starts again from the first Item after each removal, so every record whose
        // value matches is removed, not only the first.
        XmlElement item = FindItem(doc, attrName, attrValue, key);
        bool changed = false;
        while (item != null)
        {
            doc.DocumentElement.RemoveChild(item);
            changed = true;
            item = FindItem(doc, attrName, attrValue, key);
        }

        // The file is rewritten only when at least one record was removed.
        if (changed)
        {
            SaveDocument(doc, path);
        }
    }

    private static XmlElement FindItem(XmlDocument doc, string attrName, string attrValue, string key)
    {
        foreach (XmlNode node in doc.DocumentElement.SelectNodes(ItemName))
        {
            XmlElement element = (XmlElement)node;
            // HasAttribute keeps records that lack the attribute from being decrypted. Attribute
            // names are stored plain; only the values are encrypted.
            if (element.HasAttribute(attrName) && Decrypt(element.GetAttribute(attrName), key) == attrValue)
            {
                return element;
            }
        }
        return null;
    }

    private static void SetAttributes(XmlElement element, Hashtable attributes, string key)
    {
        if (attributes == null) return;

        foreach (DictionaryEntry entry in attributes)
        {
            // Keys are written as plain names and only values are encrypted, so lookups can match
            // on the name and must decrypt the value.
            element.SetAttribute(entry.Key.ToString(), Encrypt(ToText(entry.Value), key));
        }
    }

    /// <summary>
    /// 值转成读取方解析用的文本(当前区域设置, 与 Parse 一致; 枚举为成员名)
    /// </summary>
    private static string ToText(object value)
    {
        // A null value is stored as empty text, encrypted like any other value when the file has a
        // key.
        if (value == null) return string.Empty;
        return Convert.ToString(value);
    }

    private static string GetKey(string path)
    {
        string key;
        // TryGetValue leaves key null when the name is unknown. The folder part of the path plays
        // no part in the lookup.
        fileKeys.TryGetValue(Path.GetFileName(path), out key);
        return key;
    }

    private static string Encrypt(string text, string key)
    {
        // A null key passes text through both ways, so files outside the table are written and
        // read back as plain text consistently.
        if (key == null) return text;
        return BaseTable.EncryptDES(text, key);
    }

    private static string Decrypt(string text, string key)
    {
        if (key == null) return text;
        return BaseTable.DecryptDES(text, key);
    }

    private static XmlDocument LoadDocument(string path)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, the document does not fetch external DTDs or entities that the file
        // refers to.
        doc.XmlResolver = null;
        if (File.Exists(path))
        {
            try
            {
                doc.Load(path);
            }
            catch (XmlException e)
            {
                // A file that is not well-formed XML is logged and treated as empty. The next save
                // then writes a fresh Root over it without its old records.
                Debug.LogError("XmlUtility: cannot read " + path + ": " + e.Message);
                doc = new XmlDocument();
            }
        }

        // This covers a missing file, a file that failed to parse, and one without a root element.
        // Callers can always rely on DocumentElement.
        if (doc.DocumentElement == null)
        {
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            doc.AppendChild(doc.CreateElement(RootName));
        }
        return doc;
    }

    private static void SaveDocument(XmlDocument doc, string path)
    {
        string directory = Path.GetDirectoryName(path);
        // A missing folder is created first, so the first save does not fail. A bare file name has
        // an empty directory part and is saved as given.
        if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        doc.Save(path);
    }
}
