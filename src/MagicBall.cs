/*
 * Obstacle that waits until the player is within 300 units (90000 squared), then speeds up along
 * local -x toward a cap of 100 and stops when the state reaches Gone. Any HandleCollider call
 * explodes it at once, whatever the ghost state, and marks it broken.
 */
using UnityEngine;

public class MagicBall : BaseObstacle
{
    private float fCurrentSpeed;
    private bool startMoving;
    private float fMaxSpeed = 100;
    private float fCurrentAccleration = 100;
    private InGameScriptCS hInGameScriptCS;

    void Start()
    {
        Initialize();
    }

    void Update()
    {
        if (!hInGameScriptCS.isGameRun())
            return;
        if (startMoving)
        {
            // The cap is checked before adding, so the speed can end up one step above 100.
            if (fCurrentSpeed < fMaxSpeed)
            {
                fCurrentSpeed += fCurrentAccleration * Time.deltaTime;
            }
            // Moves along local -x, with frame time scaling the current speed.
            transform.Translate(-Time.deltaTime*fCurrentSpeed,0,0);
        }
        this.SetTargetState();
    }


    public override void Initialize()
    {
        base.Initialize();
        startMoving = false;
        fCatchDistance = 90000;

        hInGameScriptCS = GameDataManager.Instance.hInGameScriptCS;
    }

    public override void HandleCollider()
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_bomb);
        CommonFuns.CreateObject("EffectObjects/EFF_bombboom", null, transform.position);
        this.gameObject.SetActive(false);
        isBroken = true;
    }

    public override void Register()
    {
        base.Register();
        startMoving = false;
    }
    public override void TargetComing()
    {
        base.TargetComing();
        startMoving = true;
    }

    public override void TargetGone()
    {
        base.TargetGone();
        startMoving = false;
    }
}
