/*
 * Base for map managers that build scene layouts. Subclasses supply the start and running layouts.
 * The base holds the scene object config taken from MapModule at construction, the completion and
 * boss-defeat flags, and the background music switch for each map location.
 */
using System.Collections.Generic;

public abstract class MapManager
{
    protected SceneObjectsConfig sceneObjConfig;
    protected bool isCompleted = false;
    protected bool isDefeatBoss = false;

    /// <summary>
    /// Starts at _LocationMax so that the first ChangeMapBGMusic call with a real location always
    /// picks a track.
    /// </summary>
    private PatchLocation lastMapLocation = PatchLocation._LocationMax;
    public MapManager()
    {
        // Reads the reference once, so a later replacement of MapModule.Instance.sceneObjConfig is
        // not picked up by this manager.
        sceneObjConfig = MapModule.Instance.sceneObjConfig;
    }

    public abstract SceneLayout LoadStartSceneLayout(bool isFresh);

    public abstract SceneLayout LoadSceneLayout();

    public bool IsCompleted
    {
        get { return isCompleted; }
    }

    public bool IsDefeatBoss
    {
        get { return isDefeatBoss; }
        set { isDefeatBoss = value; }
    }

    public Dictionary<SceneObject, Dictionary<int, SceneObjectData>> GetSceneObjs()
    {
        return sceneObjConfig.sceneObjectsData;
    }

    /// <summary>
    /// Music changes only when the location differs from the previous call, so consecutive patches
    /// of one area keep the track playing. Locations without a case leave the music as it is but
    /// are still recorded.
    /// </summary>
    public void ChangeMapBGMusic(PatchLocation location)
    {
        if (lastMapLocation != location)
        {
            switch (location)
            {
                case PatchLocation.Fresh:
                case PatchLocation.Boat:
                case PatchLocation.BoatToCabin:
                case PatchLocation.Cabin:
                case PatchLocation.CabinToBoat:
                case PatchLocation.BoatReverse:
                    AudioManager.Instance.PlayMusic("bgm_ingame_ship");
                    break;
                case PatchLocation.Forest:
                    AudioManager.Instance.PlayMusic("bgm_ingame_forest");
                    break;
                case PatchLocation.BoatToForest:
                case PatchLocation.ForestToBoat:
                case PatchLocation.Reward:
                    AudioManager.Instance.PlayMusic("bgm_seagame");
                    break;
                case PatchLocation.BossOnBoat:
                case PatchLocation.BossOnForest:
                case PatchLocation.BossOnBoatOld:
                case PatchLocation.BossOnCabin:
                    AudioManager.Instance.PlayMusic("bgm_boss");
                    break;
                default:
                    break;
            }
        }
        lastMapLocation = location;
    }
}
