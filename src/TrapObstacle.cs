/*
 * Trap that plays its animation, optional sound and particles when the player comes within
 * triggerDistance. A particle named Eff_warning is stopped at that point instead, and one named
 * Eff_arrow is left as it is. Knocking adds animation state 2 and a fixed angle. Recycling resets
 * the animator and particles before the base recycle.
 */
using UnityEngine;
using System;
using System.Collections;

public class TrapObstacle : BaseObstacle 
{
	public Animator animator;
    public ParticleSystem breakParticle;
    public string trapSound;
    public float triggerDistance = 22500;
    public Vector3 knockAngle = new Vector3(0,0,0);
    public bool enableKnockAnim = true;
	
	void Start () 
    {
        Initialize();
	}
	
	void Update () 
    {
        this.SetTargetState();
	}

    public override void Initialize()
    {
        base.Initialize();
        // triggerDistance is a squared distance and replaces the 22500 set by the base; for
        // example, 22500 means 150 units.
        if (this.fCatchDistance != this.triggerDistance)
        {
            this.fCatchDistance = this.triggerDistance;
        }
    }

    public override void Register()
    {
        base.Register();
        if (animator)
        {
            animator.SetInteger("state", 0);
            animator.ForceStateNormalizedTime(0);
        }
        // Warning and arrow particles are left running when the trap is registered; all other
        // particles are stopped.
        if (breakParticle && !breakParticle.name.Equals("Eff_warning")
            && !breakParticle.name.Equals("Eff_arrow"))
        {
            breakParticle.Stop();
        }
        transform.localScale = Vector3.one;
    }

    public override void TargetComing()
    {
        base.TargetComing();
        if (animator)
        {
            animator.SetInteger("state", 1);
            if (!string.IsNullOrEmpty(trapSound))
            {
                AudioManager.Instance.PlaySound((AudioManager.AudioName)Enum.Parse(typeof(AudioManager.AudioName), trapSound), false, 3);
            }
        }

        if (breakParticle && !breakParticle.name.Equals("Eff_warning") 
            && !breakParticle.name.Equals("Eff_arrow"))
        {
            breakParticle.Play();
        }
        // When the trap fires, the warning particle stops; the arrow check here never changes the
        // outcome.
        if (breakParticle && breakParticle.name.Equals("Eff_warning")
            && !breakParticle.name.Equals("Eff_arrow"))
        {
            breakParticle.Stop();
        }
    }

    protected override void KnockEvent()
    {
        base.KnockEvent();
        if (enableKnockAnim)
        {
            if (animator) animator.SetInteger("state", 2);
            transform.localEulerAngles = knockAngle;
        }
    }

    protected override IEnumerator OnRecycle()
    {
        if (animator)
        {
            animator.SetInteger("state", 0);
            animator.ForceStateNormalizedTime(0);
        }
        if (breakParticle)
        {
            breakParticle.Stop();
        }
        yield return new WaitForEndOfFrame();
        // The base recycle waits another end of frame, so deactivation comes one frame after the
        // animator and particles are reset.
        StartCoroutine(base.OnRecycle());
    }
}
