/*
 * Springboard pickup with a 20-unit catch radius. It starts its play animation when the player is
 * within about 24.5 units and above it, and stops the animation when far away.
 */
using UnityEngine;

public class Bumbersoll : PowerupScriptCS 
{
	public Animator bumbersollAnimator;	
	
    public override void Initialize()
    {
        base.Initialize();
        fCatchRadius = 20*20; // 400
    }
	
    protected override void DestroyWhenFarEvent()
    {
        if(bumbersollAnimator == null)
			return;
			
		bumbersollAnimator.SetBool("IsPlay", false);
    }
	
    protected override void CatchPowerUp()
    {
        base.CatchPowerUp();
        state = PUState.None;
    }
	
	protected override void Listen()
	{
		// 600 is a squared distance, about 24.5 units, a little beyond the 20-unit catch radius.
		if(v3DistanceVector.sqrMagnitude < 600)
		{
			if(tPlayer.position.y > transform.position.y)
			{
				if(bumbersollAnimator != null && bumbersollAnimator.GetBool("IsPlay") == false)
				{
					bumbersollAnimator.SetBool("IsPlay",true);
				}
			}
		}
		
		base.Listen();
	}
}
