/*
 * Loads Xml/SceneObjects from Resources in the constructor into a two-level table keyed by object
 * type and then by object id. Lookups by type and id go through Contain. Lookups by id alone scan
 * every type. The type-only lookup returns the stored inner dictionary itself, so a caller's
 * changes alter the table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class SceneObjectsConfig
{
    private bool isCached = false;

    public Dictionary<SceneObject, Dictionary<int, SceneObjectData>> sceneObjectsData = new Dictionary<SceneObject, Dictionary<int, SceneObjectData>>();

    public SceneObjectsConfig()
    {
        ParseConfig();
    }

    private void ParseConfig()
    {
        sceneObjectsData.Clear();

        XmlDocument xmlDoc = new XmlDocument();

        TextAsset contents = (TextAsset)Resources.Load("Xml/SceneObjects");
        xmlDoc.LoadXml(contents.text);
        XmlNodeList nodes = xmlDoc.SelectSingleNode("Data").ChildNodes;
        foreach (XmlElement xmlNode in nodes)
        {
            SceneObjectData temp = new SceneObjectData();
            foreach (XmlElement subXmlNode in xmlNode)
            {
                if (subXmlNode.Name == "Id")
                {
                    temp.id = int.Parse(subXmlNode.InnerText);
                }
                else if (subXmlNode.Name == "Frequency")
                {
                    temp.frequency = int.Parse(subXmlNode.InnerText);
                }
                else if (subXmlNode.Name == "LogicName")
                {
                    temp.logicName = subXmlNode.InnerText;
                }
                else if (subXmlNode.Name == "PhysicalName")
                {
                    temp.physicalName = subXmlNode.InnerText;
                }
                else if (subXmlNode.Name == "Type")
                {
                    // Type is stored in the XML as the enum's integer value, not its name.
                    temp.objectType = (SceneObject)(int.Parse(subXmlNode.InnerText));
                }
            }

            if (!sceneObjectsData.ContainsKey(temp.objectType))
            {
                sceneObjectsData.Add(temp.objectType, new Dictionary<int, SceneObjectData>());
            }
            // Ids are added without a check, so the same id twice under one type throws and stops
            // parsing; the same id under two different types is allowed.
            sceneObjectsData[temp.objectType].Add(temp.id, temp);
        }

        isCached = true;
    }

    public bool Contain(SceneObject type, int objectId)
    {
        if (!isCached) ParseConfig();

        if (sceneObjectsData.ContainsKey(type) && sceneObjectsData[type].ContainsKey(objectId))
            return true;
        else
            return false;
    }

    //return all of objects belongs to one type(obstacle, weapon, battle...)
    public Dictionary<int, SceneObjectData> GetSceneObject(SceneObject type)
    {
        // Returns null, not an empty dictionary, for a type with no entries.
        if (sceneObjectsData.ContainsKey(type))
            return sceneObjectsData[type];
        return null;
    }

    public SceneObjectData GetSceneObject(SceneObject type, int objectId)
    {
        if (Contain(type, objectId))
            return sceneObjectsData[type][objectId];
        return null;
    }

    public SceneObjectData GetSceneObject(int objectId)
    {
        if (!isCached) ParseConfig();

        // Returns the first match in dictionary enumeration order, so when two types share an id,
        // which one comes back is not fixed.
        foreach (SceneObject type in sceneObjectsData.Keys)
        {
            if (sceneObjectsData[type].ContainsKey(objectId))
                return sceneObjectsData[type][objectId];
        }
        return null;
    }
}
