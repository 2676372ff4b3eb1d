/*
 * One endless-map patch built by EndlessMapConfig, with its uid, location, level and placed
 * objects grouped by group id and then object type.
 */
using UnityEngine;
using System.Collections.Generic;
public class SceneLayout
{
    public const int iMaxPatchCount = 6; // max of scene patchs;
    public const int iForcePatchGeneration = 1;// force create next group after generation of X patchs;
    /// <summary>
    /// Static, so one group counter is shared by every layout.
    /// </summary>
    public static int iCurrentGroupId = 1;

    public int uid;
    public PatchLocation location;
    public PatchLevel level;
    public string physicalName;

    /// <summary>
    /// int : groupId, SceneObject : type; List<ObjectLayout> : layouts;
    /// </summary>
    public Dictionary<int, Dictionary<SceneObject, List<ObjectLayout>>> sceneObjects
        = new Dictionary<int, Dictionary<SceneObject, List<ObjectLayout>>>();
}
