/*
 * Lays the track. From the player's place at the start, patches of 600 m follow one another along
 * +x; each gets its layout from the run's MapManager (MissionMap: the mission's maps in order, the
 * last one being the finish; EndlessMap: endless targets, without end) and the objects of one of
 * the layout's groups: each row's prefab is Resources/<PhysicalName of its SceneObjects entry>,
 * placed at the patch start plus the row's position (z across the lanes from the start lane,
 * y up from the start height). Every placed element is initialized and registered (BaseElement,
 * PowerupScriptCS). Patches are laid up to 1200 m ahead of the player and removed once well
 * behind. Entering a patch plays its location's music, sets the endless target's factor and, on a
 * BossOn... location, calls the boss in (on any other, sends it away). The boss throws its objects
 * through SpawnObject. Objects are placed only while GameDataManager.allowToCreateElement is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatchesRandomizerCS : MonoBehaviour
{
    public const float fPatchLength = 600f;
    public float fGenerateAhead = 1200f;
    public float fRemoveBehind = 200f;

    private class Patch
    {
        public float startX;
        public SceneLayout layout;
        public GameObject root;
        public bool entered;
        public TargetFactor factor;
    }

    private List<Patch> patches = new List<Patch>();
    private MapManager mapManager;
    private bool bStarted;
    private bool bMapCompleted;
    private Vector3 v3Origin;
    private float fNextStartX;
    private Transform tRoot;
    private int iPatchCount;
    private int iGroupPatchCount;
    private TargetFactor currentFactor = TargetFactor.Normal;
    /// <summary>
    /// Objects already reported as missing, so each is reported once.
    /// </summary>
    private HashSet<string> missingObjects = new HashSet<string>();

    /// <summary>
    /// The factor of the endless target the player runs in (Normal in missions).
    /// </summary>
    public TargetFactor CurrentFactor
    {
        get { return currentFactor; }
    }

    void Awake()
    {
        GameDataManager.Instance.hPatchesRandomizerCS = this;
    }

    void Update()
    {
        Transform tPlayer = GameDataManager.Instance.tPlayer;
        if (tPlayer == null || GameDataManager.Instance.hControllerScriptCS == null
            || ModeSelector.GetInstance().Mode == ParkourMode.None)
            return;

        if (!bStarted)
        {
            Begin(tPlayer.position);
        }
        if (mapManager == null)
            return;

        float playerX = tPlayer.position.x;

        while (!bMapCompleted && fNextStartX - playerX < fGenerateAhead)
        {
            AddPatch(mapManager.LoadSceneLayout());
        }

        for (int i = patches.Count - 1; i >= 0; i--)
        {
            Patch patch = patches[i];
            if (patch.startX + fPatchLength + fRemoveBehind < playerX)
            {
                Destroy(patch.root);
                patches.RemoveAt(i);
            }
            else if (!patch.entered && playerX >= patch.startX)
            {
                patch.entered = true;
                EnterPatch(patch);
            }
        }
    }

    private void Begin(Vector3 origin)
    {
        bStarted = true;
        v3Origin = origin;
        fNextStartX = origin.x;
        tRoot = new GameObject("Patches").transform;

        if (MapModule.Instance.sceneObjConfig == null)
        {
            Debug.LogError("Scene objects are not loaded (MapModule.Init); the track stays empty.");
            return;
        }

        if (ModeSelector.GetInstance().Mode == ParkourMode.Mission)
        {
            if (!(ModeSelector.GetInstance().CurrentMode is MissionMode))
                return;
            mapManager = new MissionMap();
        }
        else
        {
            if (Resources.Load("Xml/EndlessMap") == null || Resources.Load("Xml/EndlessConfig") == null)
            {
                Debug.LogError("Xml/EndlessMap or Xml/EndlessConfig is missing; the track stays empty.");
                return;
            }
            mapManager = new EndlessMap();
        }

        bool isFresh = PlayerPrefs.GetInt("IsFirstPlay", 0) == 0;
        AddPatch(mapManager.LoadStartSceneLayout(isFresh));
    }

    private void AddPatch(SceneLayout layout)
    {
        Patch patch = new Patch();
        patch.startX = fNextStartX;
        patch.layout = layout;
        fNextStartX += fPatchLength;

        EndlessMap endlessMap = mapManager as EndlessMap;
        if (endlessMap != null && endlessMap.CurrentTarget != null)
        {
            patch.factor = endlessMap.CurrentTarget.factor;
        }

        patch.root = new GameObject("Patch_" + iPatchCount);
        patch.root.transform.parent = tRoot;
        patch.root.transform.position = new Vector3(patch.startX, v3Origin.y, v3Origin.z);
        iPatchCount++;
        patches.Add(patch);

        if (layout != null && GameDataManager.Instance.allowToCreateElement)
        {
            SpawnLayout(patch);
        }

        if (mapManager.IsCompleted)
        {
            bMapCompleted = true;
        }
    }

    /// <summary>
    /// Places the objects of one group of the layout: the current group when the layout has it,
    /// otherwise its first. The current group moves on every SceneLayout.iForcePatchGeneration
    /// patches, so layouts with several groups vary.
    /// </summary>
    private void SpawnLayout(Patch patch)
    {
        Dictionary<int, Dictionary<SceneObject, List<ObjectLayout>>> groups = patch.layout.sceneObjects;
        if (groups.Count == 0)
            return;

        int groupId = SceneLayout.iCurrentGroupId;
        if (!groups.ContainsKey(groupId))
        {
            groupId = int.MaxValue;
            foreach (int id in groups.Keys)
            {
                if (id < groupId)
                    groupId = id;
            }
            SceneLayout.iCurrentGroupId = groupId;
        }

        foreach (List<ObjectLayout> layouts in groups[groupId].Values)
        {
            foreach (ObjectLayout layout in layouts)
            {
                Vector3 position = new Vector3(patch.startX + layout.v3Pos.x, v3Origin.y + layout.v3Pos.y, v3Origin.z + layout.v3Pos.z);
                SpawnObject(layout.type, layout.itemId, position, layout.rotationY, patch.root.transform);
            }
        }

        iGroupPatchCount++;
        if (iGroupPatchCount >= SceneLayout.iForcePatchGeneration)
        {
            iGroupPatchCount = 0;
            SceneLayout.iCurrentGroupId++;
        }
    }

    private void EnterPatch(Patch patch)
    {
        currentFactor = patch.factor;
        if (patch.layout == null)
            return;

        mapManager.ChangeMapBGMusic(patch.layout.location);

        switch (patch.layout.location)
        {
            case PatchLocation.BossOnBoat:
            case PatchLocation.BossOnForest:
            case PatchLocation.BossOnBoatOld:
            case PatchLocation.BossOnCabin:
                if (!mapManager.IsDefeatBoss && GameDataManager.Instance.hBossScriptCS != null)
                {
                    GameDataManager.Instance.hBossScriptCS.Appear();
                }
                break;
            default:
                // Out of the boss's place the boss leaves, and a later boss place brings a new fight.
                mapManager.IsDefeatBoss = false;
                if (GameDataManager.Instance.hBossScriptCS != null)
                {
                    GameDataManager.Instance.hBossScriptCS.Leave();
                }
                break;
        }
    }

    /// <summary>
    /// Places one object of Xml/SceneObjects at a world position (under the patches when no parent
    /// is given) and readies its elements; null when it has no entry or no prefab.
    /// </summary>
    public GameObject SpawnObject(SceneObject type, int objectId, Vector3 position, float rotationY, Transform parent = null)
    {
        if (MapModule.Instance.sceneObjConfig == null)
            return null;

        SceneObjectData data = MapModule.Instance.sceneObjConfig.GetSceneObject(type, objectId);
        if (data == null)
        {
            if (missingObjects.Add(type + ":" + objectId))
                Debug.LogWarning(string.Format("No scene object {0} {1} in SceneObjects.", type, objectId));
            return null;
        }

        GameObject prefab = string.IsNullOrEmpty(data.physicalName) ? null : Resources.Load(data.physicalName) as GameObject;
        if (prefab == null)
        {
            if (missingObjects.Add(data.physicalName))
                Debug.LogWarning("No prefab found for scene object: " + data.physicalName);
            return null;
        }

        GameObject obj = Instantiate(prefab, position, Quaternion.Euler(new Vector3(0, rotationY, 0))) as GameObject;
        obj.transform.parent = (parent != null) ? parent : tRoot;
        obj.transform.position = position;
        PrepareElements(obj.transform);
        return obj;
    }

    /// <summary>
    /// Initializes and registers every element in the placed object, children included.
    /// </summary>
    private void PrepareElements(Transform node)
    {
        BaseElement element = node.GetComponent<BaseElement>();
        if (element != null)
        {
            try
            {
                element.Initialize();
                element.Register();
            }
            catch (System.Exception e)
            {
                Debug.LogError("Element " + node.name + " could not be placed: " + e.Message);
            }
        }

        PowerupScriptCS powerup = node.GetComponent<PowerupScriptCS>();
        if (powerup != null)
        {
            powerup.Initialize();
        }

        for (int i = 0; i < node.childCount; i++)
        {
            PrepareElements(node.GetChild(i));
        }
    }

    /// <summary>
    /// The world z of a lane (-1 left, 0 centre, 1 right).
    /// </summary>
    public float LaneToZ(int lane)
    {
        return v3Origin.z - lane * GameDataManager.Instance.hControllerScriptCS.fLaneWidth;
    }

    /// <summary>
    /// Plays the music of that place (a BgmSwithTrigger on the track switches it).
    /// </summary>
    public void ChangeMusic(PatchLocation location)
    {
        if (mapManager != null)
        {
            mapManager.ChangeMapBGMusic(location);
        }
    }

    public void OnBossDefeated()
    {
        if (mapManager != null)
        {
            mapManager.IsDefeatBoss = true;
        }
    }
}
