/*
 * Singleton owning the scene-object and boss configurations; Init must run before GetBoss or
 * GetMaxBossLevel, which otherwise reach a null bossBehaviorConfig.
 */
using UnityEngine;

public class MapModule
{
    #region singleton and constructor
    private static MapModule instance = null;
    public static MapModule Instance
    {
        get
        {
            if (instance == null)
                instance = new MapModule();
            return instance;
        }
    }
    #endregion

    public SceneObjectsConfig sceneObjConfig;
    public BossBehaviorConfig bossBehaviorConfig;

    /// <summary>
    /// Rebuilds both tables from XML on every call; LoginModule calls it during login.
    /// </summary>
    public void Init()
    {
        sceneObjConfig = new SceneObjectsConfig();
        bossBehaviorConfig = new BossBehaviorConfig();
    }

    public BossBehavior GetBoss(int bossId, int bossLevel)
    {
        return bossBehaviorConfig.GetBossBehavior(bossId, bossLevel);
    }

    // maximum boss level
    public int GetMaxBossLevel(int bossId)
    {
        return bossBehaviorConfig.GetMaxBossLevel(bossId);
    }

}
