/*
 * Hands out scene layouts for an endless run, following the targets of Xml/EndlessConfig: each
 * target gives Times patches drawn at random (without repeats) from its location and level in
 * Xml/EndlessMap, then hands on to its NTargetId. The run starts with the lowest target id, or,
 * for a fresh player, with the first target on the Fresh location. It never completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessMap : MapManager
{
    private EndlessMapConfig mapConfig;
    private Dictionary<int, TargetItem> targets;
    private TargetItem currentTarget;
    private int iRemainTimes;

    public EndlessMap()
    {
        mapConfig = new EndlessMapConfig();
        mapConfig.InitSceneLayout();
        targets = mapConfig.GetTargetItems();
    }

    /// <summary>
    /// The target the patch last handed out belongs to.
    /// </summary>
    public TargetItem CurrentTarget
    {
        get { return currentTarget; }
    }

    public override SceneLayout LoadStartSceneLayout(bool isFresh)
    {
        SceneLayout.iCurrentGroupId = 1;
        mapConfig.InitSceneLayout();
        currentTarget = null;
        foreach (TargetItem target in targets.Values)
        {
            if (isFresh && target.location == PatchLocation.Fresh)
            {
                currentTarget = target;
                break;
            }
            if (currentTarget == null || target.targetId < currentTarget.targetId)
            {
                currentTarget = target;
            }
        }
        if (currentTarget == null)
        {
            Debug.LogError("No target found in EndlessConfig.");
            return null;
        }
        iRemainTimes = System.Math.Max(1, currentTarget.cycleTimes);
        return NextLayout();
    }

    public override SceneLayout LoadSceneLayout()
    {
        if (currentTarget == null)
            return null;
        if (iRemainTimes <= 0)
        {
            TargetItem next;
            if (!targets.TryGetValue(currentTarget.nextTargetId, out next))
            {
                Debug.LogWarning("No endless target " + currentTarget.nextTargetId + ", staying on " + currentTarget.targetId);
                next = currentTarget;
            }
            currentTarget = next;
            iRemainTimes = System.Math.Max(1, currentTarget.cycleTimes);
        }
        return NextLayout();
    }

    private SceneLayout NextLayout()
    {
        iRemainTimes--;
        return mapConfig.GetRandomSceneLayout(currentTarget);
    }
}
