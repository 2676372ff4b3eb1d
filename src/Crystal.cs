/*
 * Collectible whose catch radius follows the current magnetism radius on each Listen. When hidden,
 * it flies toward the player and shrinks, more slowly under Magnetism or Aircraft, and deactivates
 * 0.2 seconds after StartTime.
 */
using UnityEngine;

public class Crystal : PowerupScriptCS 
{
    protected override void Listen()
    {
        fCatchRadius = hPowerupsMainControllerCS.getMagnetismRadius();
        base.Listen();
    }
    protected override void HidePowerUp()
    {
        if (hPowerupsMainControllerCS.isPowerupActive(PowerUps.Magnetism) 
            || hPowerupsMainControllerCS.isPowerupActive(PowerUps.Aircraft))
        {
            // The blend factor equals the elapsed time, so it reaches only 0.2 before deactivation
            // and the move stays partial each frame.
            transform.position = Vector3.Lerp(transform.position, tPlayer.position + new Vector3(1, 5, 0), (Time.time - StartTime));

            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.1f, 0.1f, 0.1f), (Time.time - StartTime));
        }
        else
        {
            // The factor is five times the elapsed time: 0.5 at 0.1 seconds and 1 at 0.2 seconds,
            // so the crystal lands on the offset just before it is hidden.
            transform.position = Vector3.Lerp(transform.position, tPlayer.position + v3CollectOffeset, (Time.time - StartTime) * 5);

            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.01f, 0.01f, 0.01f), (Time.time - StartTime) * 500);
        }

        if (Time.time - StartTime > 0.2f)
        {
            gameObject.SetActive(false);
        }
    }	
}
