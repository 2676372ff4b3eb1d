/*
 * Reads Xml/BossBehavior from Resources once in the constructor and indexes each boss entry by
 * boss id, then by level. Each child of the Data root becomes one BossBehavior filled from its
 * child elements. Attack settings and spawn lists are packed strings, split by ParseAttackState
 * and ParseMapObject. GetBossBehavior and GetMaxBossLevel only read the finished table and return
 * null or 0 for unknown bosses.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;


//Read XML File for boss behaviors
public class BossBehaviorConfig
{
    /// <summary>
    /// Outer key is the boss id, inner key the level.
    /// </summary>
    private Dictionary<int, Dictionary<int, BossBehavior>> bossBehaviors;
    private bool isCached = false;

    public BossBehaviorConfig()
    {
        ParseBossBehavior();
    }

    private void ParseBossBehavior()
    {
        bossBehaviors = new Dictionary<int, Dictionary<int, BossBehavior>>();
        bossBehaviors.Clear();

        XmlDocument xmlDoc = new XmlDocument();

        TextAsset contents = (TextAsset)Resources.Load("Xml/BossBehavior");
        xmlDoc.LoadXml(contents.text);
        XmlNodeList nodes = xmlDoc.SelectSingleNode("Data").ChildNodes;
        foreach (XmlElement node in nodes)
        {
            // Elements missing from an entry leave their field at its default, so an entry without
            // BossId is filed under boss 0.
            BossBehavior bossBehavior = new BossBehavior();
            foreach (XmlElement subnode in node)
            {
                if (subnode.Name == "BossId")
                {
                    bossBehavior.bossId = int.Parse(subnode.InnerText);
                }
                else if (subnode.Name == "Level")
                {
                    bossBehavior.level = int.Parse(subnode.InnerText);
                }
                else if (subnode.Name == "AttackState1")
                {
                    bossBehavior.attackSimple = ParseAttackState(subnode.InnerText);
                }
                else if (subnode.Name == "AttackState2")
                {
                    bossBehavior.attackMedium = ParseAttackState(subnode.InnerText);
                }
                else if (subnode.Name == "AttackState3")
                {
                    bossBehavior.attackHard = ParseAttackState(subnode.InnerText);
                }
                else if (subnode.Name == "CreateObstacle")
                {
                    ParseMapObject(out bossBehavior.createObstacle, subnode.InnerText);
                }
                else if (subnode.Name == "CreateWeapon")
                {
                    ParseMapObject(out bossBehavior.createWeapon, subnode.InnerText);
                }
                else if (subnode.Name == "Hp")
                {
                    bossBehavior.hp = int.Parse(subnode.InnerText);
                }
            }
            // A repeated boss id and level pair keeps the first entry read and drops later ones.
            if (!bossBehaviors.ContainsKey(bossBehavior.bossId))
            {
                bossBehaviors.Add(bossBehavior.bossId, new Dictionary<int, BossBehavior>());
            }
            if (!bossBehaviors[bossBehavior.bossId].ContainsKey(bossBehavior.level))
            {
                bossBehaviors[bossBehavior.bossId].Add(bossBehavior.level, bossBehavior);
            }
        }
    }

    void ParseMapObject(out List<MapObject> obj, string text)
    {
        obj = new List<MapObject>();
        // Text is Name:uid pairs joined by semicolons, where Name is a SceneObject member name; an
        // empty entry, as after a trailing semicolon, fails in Enum.Parse, and an entry without a
        // colon fails at split[1].
        string[] elements = text.Split(new string[] { ";" }, System.StringSplitOptions.None);
        foreach (string splits in elements)
        {
            string[] split = splits.Split(new string[] { ":" }, System.StringSplitOptions.None);
            MapObject temp;
            temp = new MapObject();
            temp.type = (SceneObject)System.Enum.Parse(typeof(SceneObject), split[0]);
            temp.uid = int.Parse(split[1]);
            obj.Add(temp);
        }
    }


    BossBehavior.AttackState ParseAttackState(string text)
    {
        string[] split = text.Split(new string[] { ":" }, System.StringSplitOptions.None);
        // Fields are read as frequency, createObjectNum, createWeaponPro, not in the struct's
        // declaration order: "2:3:40" gives frequency 2, three objects and createWeaponPro 40.
        return new BossBehavior.AttackState() { frequency = int.Parse(split[0]), createObjectNum = int.Parse(split[1]), createWeaponPro = int.Parse(split[2]) };
    }

    public BossBehavior GetBossBehavior(int bossId, int bossLevel)
    {
        if (bossBehaviors.ContainsKey(bossId) && bossBehaviors[bossId].ContainsKey(bossLevel))
        {
            return bossBehaviors[bossId][bossLevel];
        }
        return null;
    }

    public int GetMaxBossLevel(int bossId)
    {
        if (bossBehaviors.ContainsKey(bossId))
        {
            // Counts stored levels rather than reading the highest level number: levels 1, 2 and 5
            // give 3.
            return bossBehaviors[bossId].Count;
        }
        return 0;
    }
}
