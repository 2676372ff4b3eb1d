/*
 * An NPC that switches to its run animation once the player is close enough, then slides along its
 * local left axis every physics step. Back-oriented NPCs start sliding at once. Forward-oriented
 * ones first turn toward a yaw of 180 degrees and only slide once the turn is done. Register
 * clears the turn-done flag, so a reused NPC turns again.
 */
using UnityEngine;

public class MovingNpc : Npc
{
   public enum MoveOrient
   {
       Forward,
       Back
   }
   public MoveOrient moveOrient = MoveOrient.Back;
   private bool bRunReady = false;

   public override void Register()
   {
       base.Register();
       bRunReady = false;
   }

   protected override void Move()
   {
       // moveDistance is compared with a squared distance, so the default 360000 triggers at 600
       // units.
       if (v3DistanceVector.sqrMagnitude < moveDistance && !bRun)
       {
           npcAnimator.SetInteger("state", 1);
           bRun = true;
       }

       if (bRun)
       {
           if (moveOrient != MoveOrient.Forward)
           {
               bRunReady = true;
           }
           else
           {
               if (!bRunReady)
               {
                   transform.localEulerAngles = Vector3.Slerp(transform.localEulerAngles, new Vector3(0, 180, 0), 0.2f);
               }
               // The blend only approaches 180 and never lands on it, so the yaw snaps to exactly
               // 180 once it is past 179.
               if (transform.localEulerAngles.y > 179f)
               {
                   Vector3 angle = transform.localEulerAngles;
                   angle.y = 180;
                   transform.localEulerAngles = angle;
                   bRunReady = true;
               }
           }
       }

       if (bRunReady)
       {
           transform.Translate(Vector3.left * Time.deltaTime * moveSpeed);
       }
   }
}
