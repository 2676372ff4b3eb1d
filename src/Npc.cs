/*
 * Shared behaviour for roadside characters. Initialize must run first because it fetches the
 * player and controllers from GameDataManager. While the game runs, each FixedUpdate stores the
 * offset to the player, lets a subclass Move, and recycles once the player is more than 30 units
 * past on x. CollidedWithSomething routes on eventType. IncreaseScore always kicks the NPC away.
 * LoseLife kicks only when forceBreak is set, and otherwise costs a life unless a protective cap
 * is active, which it uses up. Dead only plays the hit sound and effect.
 */
using UnityEngine;
using System;
using System.Collections;

public class Npc : BaseElement 
{
    public enum NpcType
    {
        Monkey,
        SexGirl,
        Waiter,
        Fatguy,
        Original,
        Squirrel,
        Seagull,
        Other
    }
    public enum EventType
    {
        IncreaseScore,
        LoseLife,
        Dead
    }
    public NpcType npcType;
    public int eventValue = 500;
    public float moveSpeed = 60f;
    /// <summary>
    /// Compared against a squared distance, so 360000 means 600 units.
    /// </summary>
    public float moveDistance = 360000f;
    public string soundName = string.Empty;
	
    public BoxCollider npcCollider;
    public Animator npcAnimator;
    public EventType eventType;

    protected InGameScriptCS hInGameScriptCS;
    protected ControllerScriptCS hControllerScriptCS;
    protected PowerupsMainControllerCS hPowerMainControllerCS;

    private Transform tPlayer;
    protected Vector3 v3DistanceVector;
    protected float fHeight;
	
    protected bool bReady;
    protected bool bRun;

	void Start()
    {
        Initialize();
	}
	
	public override void Initialize()
    {
        elementType = ElementType.NPC;

        tPlayer = GameDataManager.Instance.tPlayer;

        hInGameScriptCS = GameDataManager.Instance.hInGameScriptCS;
        hControllerScriptCS = GameDataManager.Instance.hControllerScriptCS;
        hPowerMainControllerCS = GameDataManager.Instance.hPowerupsMainControllerCS;
		
        if (npcCollider == null)
        {
            Debug.LogError("No box collider found on the npc.");
            return;
        }
        // Half the collider's scaled height, used to raise the death effect to the body's middle;
        // for example, size.y 20 at scale 1 gives 10.
        fHeight = npcCollider.size.y * npcCollider.transform.localScale.y * 0.5f;
    }

	public override void Register()
    {
        bReady = false;
        bRun = false;
        transform.localScale = Vector3.one;
        // Resetting to state 0 and time 0 stops a reused NPC from resuming an old run or kick
        // animation.
        npcAnimator.SetInteger("state", 0);
        npcAnimator.ForceStateNormalizedTime(0);
    }

	void FixedUpdate ()
    {
        if (!hInGameScriptCS.isGameRun())
            return;

        v3DistanceVector = transform.position - tPlayer.position;
		
		// handle some position logic for npc.
        Move();
		
		// if passed player, set to unactive.
        if (tPlayer.position.x - transform.position.x > 30)
        {
            StartCoroutine(OnRecycle());
        }
	}

    protected virtual void Move()
    {
    }

    public void CollidedWithSomething(bool forceBreak)
    {
        PlayHitSound();
        GameDataManager.Instance.hCharEffectCtrl.hitNpc.Play();
        if (eventType == EventType.IncreaseScore)
        {
            KickNpc();
        }
        else if (eventType == EventType.LoseLife)
        {
            if (forceBreak)
            {
                KickNpc();
            }
            else
            {
                LoseLife();
            }
        }
    }

    protected virtual void LoseLife()
    {
        // The recycle coroutine deactivates the NPC only at the end of the frame, so the effect
        // and player hurt below still use this frame's position.
        StartCoroutine(OnRecycle());

        if(!hPowerMainControllerCS.isProtectiveCapActive())
        {
            CommonFuns.CreateObject("EffectObjects/Effect_NPC03_dead", null, transform.position + new Vector3(0, fHeight, 0));
            GameDataManager.Instance.hPlayerControllerCS.CollidedWithObstacle(HurtType.Normal);
            GameDataManager.Instance.hPlayerControllerCS.HidePlayer();
        }
        else
        {
            hPowerMainControllerCS.SetProtectiveCapActive(false);
        }
    }

    private void KickNpc()
    {
        GameEvent.OnEvent("Kick" + npcType.ToString());
        GameEvent.OnEvent("KickNpc");
			
        npcAnimator.SetInteger("state", 2);
        float angle = -30f + 50f * UnityEngine.Random.Range(-1f, 1f);
        // Flies the NPC 1000 units along +x, 50 to 80 up and 10 to 30 toward -z over 8 seconds
        // while it shrinks to a fifth of its size.
        iTween.MoveTo(this.gameObject, this.transform.position + new Vector3(1000, UnityEngine.Random.Range(0.5f, 0.8f)* 100, UnityEngine.Random.Range(1f, 3f) * (-10)), 8);
        iTween.ScaleTo(this.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 7.6f);
        StartCoroutine(KickLaterEvent());
        // The kick adds eventValue, 500 by default, to the combo score.
        GameDataManager.Instance.hInGameScriptCS.SetComboScore(eventValue);
    }

    IEnumerator KickLaterEvent()
    {
        yield return new WaitForSeconds(1.2f);
        GameObject obj = Resources.Load("Other/FlashStar") as GameObject;
        Instantiate(obj, this.transform.position, Quaternion.identity);
        StartCoroutine(OnRecycle());
        // OnRecycle yields before deactivating, so the rotation reset here still applies in the
        // same frame and a reused NPC starts upright.
        this.gameObject.transform.localEulerAngles = Vector3.zero;
    }

    IEnumerator OnRecycle()
    {
        // recycle
        npcAnimator.SetInteger("state", 0);
        npcAnimator.ForceStateNormalizedTime(0);
        yield return new WaitForEndOfFrame();
        this.transform.gameObject.SetActive(false);
        // Stopping iTween halts an in-flight kick tween so it cannot keep moving the object after
        // reuse.
        iTween.Stop(this.transform.gameObject);
    }

    protected void PlayHitSound()
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_npc_hit);
        if (!string.IsNullOrEmpty(soundName))
        {
            // soundName must match an AudioName member exactly; Enum.Parse throws an
            // ArgumentException otherwise.
            AudioManager.Instance.PlaySound((AudioManager.AudioName)Enum.Parse(typeof(AudioManager.AudioName), soundName), false, 3);
        }
    }
}
