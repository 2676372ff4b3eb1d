/*
 * Builds the endless-mode tables in the constructor from two XML files: layouts from EndlessMap
 * and target items from EndlessConfig. Layout rows are first grouped by location and layout uid.
 * SortLayoutByLevel then regroups them into the field by location and level. GetRandomSceneLayout
 * draws layouts for a target's bucket without repeats until all have been used, keeping the
 * undrawn indices between calls. InitSceneLayout resets that state before a run.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class EndlessMapConfig
{
    private bool isCached = false;
    //sortted by location and level.
    private Dictionary<PatchLocation, Dictionary<PatchLevel, List<SceneLayout>>> sceneLayoutList
        = new Dictionary<PatchLocation, Dictionary<PatchLevel, List<SceneLayout>>>();

    /// <summary>
    /// Reused for every parsed row and never assigned as a whole; setting its members only works if
    /// ObjectLayout is a value type, so each list Add stores a copy of the current row.
    /// </summary>
    private ObjectLayout layout;
    /// <summary>
    /// currentLocation and currentLevel name the bucket that layoutsToRandom belongs to;
    /// layoutsToRandom holds the indices in that bucket not yet drawn.
    /// </summary>
    private PatchLocation currentLocation;
    private PatchLevel currentLevel;
    private int currentLayoutIndex;
    private Dictionary<int, TargetItem> targetItems = new Dictionary<int, TargetItem>();
    private List<int> layoutsToRandom = new List<int>();

    public EndlessMapConfig()
    {
        ParseEndlessMap();
        ParseTargetItem();
    }

    // only cache endless map xml file.
    private void ParseEndlessMap()
    {
        // Clears the field; the local of the same name below holds the first grouping, by location
        // and then uid.
        this.sceneLayoutList.Clear();
        Dictionary<PatchLocation, Dictionary<int, SceneLayout>> sceneLayoutList =
            new Dictionary<PatchLocation, Dictionary<int, SceneLayout>>();

        XmlDocument xmlDoc = new XmlDocument();

        TextAsset contents = (TextAsset)Resources.Load("Xml/EndlessMap");
        xmlDoc.LoadXml(contents.text);
        XmlNodeList nodes = xmlDoc.SelectSingleNode("Data").ChildNodes;

        foreach (XmlElement serNode in nodes)
        {
            // Each Data child is one placed object whose attributes give its layout uid, type,
            // item id, level, location, group, position and Y rotation.
            layout.id = int.Parse(serNode.GetAttribute("Uid"));
            layout.type = (SceneObject)int.Parse(serNode.GetAttribute("Tp"));
            layout.itemId = int.Parse(serNode.GetAttribute("Id"));
            layout.level = (PatchLevel)(byte)int.Parse(serNode.GetAttribute("Lv"));
            layout.location = (PatchLocation)int.Parse(serNode.GetAttribute("Loc"));
            layout.groupId = int.Parse(serNode.GetAttribute("GId"));
            layout.v3Pos.x = float.Parse(serNode.GetAttribute("PX"));
            layout.v3Pos.z = float.Parse(serNode.GetAttribute("PZ"));
            layout.v3Pos.y = float.Parse(serNode.GetAttribute("PY"));
            layout.rotationY = CommonFuns.StringToFloat(serNode.GetAttribute("RY"), 0f);

            if (!sceneLayoutList.ContainsKey(layout.location))
            {
                sceneLayoutList.Add(layout.location, new Dictionary<int, SceneLayout>());
            }

            if (!sceneLayoutList[layout.location].ContainsKey(layout.id))
            {
                // Level and location come from the first row of a uid; later rows with that uid
                // but another Lv do not change the level, and the same uid under two locations
                // makes two separate layouts.
                sceneLayoutList[layout.location].Add(layout.id, new SceneLayout());
                sceneLayoutList[layout.location][layout.id].uid = layout.id;
                sceneLayoutList[layout.location][layout.id].level = layout.level;
                sceneLayoutList[layout.location][layout.id].location = layout.location;
            }

            if (!sceneLayoutList[layout.location][layout.id].sceneObjects.ContainsKey(layout.groupId))
            {
                sceneLayoutList[layout.location][layout.id].sceneObjects.Add(layout.groupId, new Dictionary<SceneObject, List<ObjectLayout>>());
            }

            if (!sceneLayoutList[layout.location][layout.id].sceneObjects[layout.groupId].ContainsKey(layout.type))
            {
                sceneLayoutList[layout.location][layout.id].sceneObjects[layout.groupId].Add(layout.type, new List<ObjectLayout>());
            }
            // Two rows with Uid 7, GId 1 and different Tp values both land in layout 7, group 1,
            // under two separate type lists.
            sceneLayoutList[layout.location][layout.id].sceneObjects[layout.groupId][layout.type].Add(layout);
        }

        SortLayoutByLevel(ref sceneLayoutList);
        
        isCached = true;
    }


    /// <summary>
    /// The ref parameter is only read; each layout is appended to the field's list for its location
    /// and level.
    /// </summary>
    private void SortLayoutByLevel(ref Dictionary<PatchLocation, Dictionary<int, SceneLayout>> layoutList)
    {
        foreach (PatchLocation loc in layoutList.Keys)
        {
            foreach (int id in layoutList[loc].Keys)
            {
                if (!sceneLayoutList.ContainsKey(loc))
                {
                    sceneLayoutList.Add(loc, new Dictionary<PatchLevel, List<SceneLayout>>());
                }
                if (!sceneLayoutList[loc].ContainsKey(layoutList[loc][id].level))
                {
                    sceneLayoutList[loc].Add(layoutList[loc][id].level, new List<SceneLayout>());
                }

                sceneLayoutList[loc][layoutList[loc][id].level].Add(layoutList[loc][id]);
            }
        }
    }
    private void ParseTargetItem()
    {
        targetItems.Clear();

        XmlDocument xmlDoc = new XmlDocument();

        TextAsset contents = (TextAsset)Resources.Load("Xml/EndlessConfig");
        xmlDoc.LoadXml(contents.text);
        XmlNodeList nodes = xmlDoc.SelectSingleNode("Data").ChildNodes;

        foreach (XmlElement serNode in nodes)
        {
            TargetItem temp = new TargetItem();
            foreach (XmlElement subNode in serNode)
            {
                if (subNode.Name == "TargetId")
                {
                    temp.targetId = int.Parse(subNode.InnerText);
                }
                else if (subNode.Name == "NTargetId")
                {
                    temp.nextTargetId = int.Parse(subNode.InnerText);
                }
                else if (subNode.Name == "Location")
                {
                    temp.location = (PatchLocation)int.Parse(subNode.InnerText);
                }
                else if (subNode.Name == "Level")
                {
                    temp.level = (PatchLevel)(byte)int.Parse(subNode.InnerText);
                }
                else if (subNode.Name == "Times")
                {
                    temp.cycleTimes = int.Parse(subNode.InnerText);
                }
                else if (subNode.Name == "Factor")
                {
                    temp.factor = (TargetFactor)(byte)int.Parse(subNode.InnerText);
                }
            }
            // A repeated TargetId keeps the first entry read.
            if (!targetItems.ContainsKey(temp.targetId))
            {
                targetItems.Add(temp.targetId, temp);
            }
            
        }
    }

    /// <summary>
    /// The cleared pool makes the next GetRandomSceneLayout call rebuild it, whatever location and
    /// level it asks for.
    /// </summary>
    public void InitSceneLayout()
    {
        currentLocation = PatchLocation.Fresh;
        currentLevel = PatchLevel.Simple;
        layoutsToRandom.Clear();
    }

    public SceneLayout GetRandomSceneLayout(TargetItem target)
    {
        if (!isCached) ParseEndlessMap();

        if (sceneLayoutList.ContainsKey(target.location))
        {
            // A location with layouts but none at the requested level returns null with a log
            // message rather than trying another level.
            if (!sceneLayoutList[target.location].ContainsKey(target.level))
            {
                Debug.Log(string.Format("No found patch level[{0}] to target location[{1}], please check configuration.", target.level, target.location));
                return null;
            }

            // The pool is rebuilt when the target names another bucket or every index has already
            // been drawn.
            if (currentLocation != target.location || currentLevel != target.level || layoutsToRandom.Count == 0)
            {
                currentLocation = target.location;
                currentLevel = target.level;
                layoutsToRandom.Clear();
                for (int i = 0; i < sceneLayoutList[target.location][target.level].Count; i++)
                {
                    layoutsToRandom.Add(i);
                }
            }

            // With three layouts the pool starts as 0, 1, 2; drawing position 1 returns layout 1
            // and leaves 0, 2; after the third draw the pool is empty and the next call refills
            // it, so repeats begin only after a full cycle.
            int randIndex = UnityEngine.Random.Range(0, layoutsToRandom.Count);
            currentLayoutIndex = layoutsToRandom[randIndex];
            layoutsToRandom.RemoveAt(randIndex);
            return sceneLayoutList[target.location][target.level][currentLayoutIndex];
        }

        UnityEngine.Debug.Log(string.Format("No found layout to target location[{0}], please check configuration.", target.location));
        return null;
    }

    /// <summary>
    /// Returns the stored dictionary itself, keyed by target id.
    /// </summary>
    public Dictionary<int, TargetItem> GetTargetItems()
    {
        return targetItems;
    }
}
