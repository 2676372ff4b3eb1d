/*
 * Trap whose ground piece is sunk 10 units at registration. When the player approaches, the piece
 * rises, and the base trap trigger runs only once it is fully up and the object is still active.
 */
using UnityEngine;
using System.Collections;

public class ZombieStand : TrapObstacle 
{
    public Transform ground;

    private const float groundOutSpeed = 0.1f;
    private Vector3 v3GroundPos;

    public override void Register()
    {
        base.Register();
        v3GroundPos = ground.localPosition;
        v3GroundPos.y = -10f;
        ground.localPosition = v3GroundPos;
    }

    public override void TargetComing()
    {
        StartCoroutine(GroundOut());
    }

    IEnumerator GroundOut()
    {
        // Rising 0.1 per frame from -10 takes about 100 frames.
        while (ground.localPosition.y < 0)
        {
            ground.localPosition += new Vector3(0, groundOutSpeed, 0);
            yield return new WaitForEndOfFrame();
        }
        v3GroundPos.y = 0;
        ground.localPosition = v3GroundPos;
        yield return new WaitForEndOfFrame();
        // The player may have passed, or the object been recycled, during the rise; then the trap
        // never fires.
        if (gameObject.activeSelf)
        {
            base.TargetComing();
        }
    }
}
