/*
 * One EndlessConfig target: the patch location and level that layouts are drawn from.
 */
using UnityEngine;

public class TargetItem
{
    public int targetId;
    public int nextTargetId;
    public int cycleTimes;

    public PatchLocation location;
    public TargetFactor factor;
    public PatchLevel level;
}
