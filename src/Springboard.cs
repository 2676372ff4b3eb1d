/*
 * Pickup that sets its state back to None right after the base catch handling.
 */
using UnityEngine;

public class Springboard : PowerupScriptCS
{
    protected override void CatchPowerUp()
    {
        base.CatchPowerUp();
        state = PUState.None;
    }
}
