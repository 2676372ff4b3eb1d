/*
 * Moves the runner, on the Player object. The run goes along +x: once StartRun is called (the
 * countdown is over) the player runs forward, faster and faster up to a top speed, while the game
 * runs (InGameScriptCS.isGameRun), so a pause, the countdown or the death menu hold it. Three
 * lanes lie across the track along z (LanePosition -1 left, 0 centre, 1 right; right is -z); a
 * lane change, a jump (or a big jump from a springboard) and a duck come from SwipeControllerCS
 * each frame while controls are enabled (a swipe, or W/A/S/D and the arrow keys). The moves are
 * simple and fixed: no physics, gravity pulls a jump back to the ground height the run started
 * at, and the aircraft power-up lifts the player above the track until it ends.
 * Distance run (getCurrentMileage) is x travelled since the start; it is also the GameEvent
 * "Distance". A mission ends at (maps - 1) * 600 m (Mission.GetTargetDistance): shortly after that
 * line this calls InGameScriptCS.completeGame. A hurt that leaves no life (PlayerController calls
 * HandleHurt after taking the life) kills the runner: the death clip plays and, one frame later
 * (after PlayerController has chosen the DeathType), InGameScriptCS.setupDeathMenu starts, which
 * waits out the fall before reviving or offering the revive. A trap makes the player fall into a
 * pit; deep enough, the fall is a critical hurt.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 受伤类型: Normal takes one life, Critical all of them.
/// </summary>
public enum HurtType
{
    Normal = 0,
    Critical = 1,
}

/// <summary>
/// 死亡方式: how the death clip plays (the obstacle hit makes the player stumble or not).
/// </summary>
public enum DeathType
{
    Normal = 0,
    Stumble = 1,
}

public class ControllerScriptCS : MonoBehaviour
{
    [HideInInspector]
    public bool bControlsEnabled = false;
    [HideInInspector]
    public int LanePosition = 0;
    [HideInInspector]
    public int LastLanePosition = 0;
    [HideInInspector]
    public bool InDuckState = false;
    /// <summary>
    /// Head room above the player: a low pipe sets 5, which keeps a ducking player down and stops
    /// jumps; 20 is open track.
    /// </summary>
    [HideInInspector]
    public float GroudDetectHeight = 20f;
    [HideInInspector]
    public DeathType DeathType = DeathType.Normal;
    [HideInInspector]
    public MecanimControl mecanimControl;

    public float fStartSpeed = 90f;         // units (m) per second at the start
    public float fMaxSpeed = 140f;          // top speed (a tutorial spot is 5 m wide: at most 150)
    public float fAcceleration = 1f;        // speed gained per second
    public float fLaneWidth = 20f;
    public float fStrafeSpeed = 150f;
    public float fJumpVelocity = 120f;      // a jump rises 24 m
    public float fBigJumpVelocity = 220f;   // a big jump rises 80 m
    public float fGravity = 300f;
    public float fDuckTime = 0.8f;
    public float fFlyHeight = 90f;
    public float fPitDepth = 80f;           // a fall this deep is fatal

    private const float fStandHeight = 10f;
    private const float fFlySpeed = 150f;
    private const float fAccelerateFactor = 1.5f;
    private const float fSpeedUpFactor = 1.2f;
    private const float fPatchLength = 600f;
    /// <summary>
    /// The mission completes this long after the line, so the mission's last check sees it.
    /// </summary>
    private const float fCompleteDelay = 0.2f;

    private InGameScriptCS hInGameScriptCS;
    private PowerupsMainControllerCS hPowerupsMainControllerCS;
    private PlayerController hPlayerControllerCS;
    private CharacterEffectController hCharEffectCtrl;
    private SwipeControllerCS hSwipeControllerCS;
    private Transform tFrontCollider;

    private bool bLaunched;
    private bool bRunning;
    private bool bDead;
    private bool bMissionEnd;
    private float fTargetDistance;
    private float fStartX;
    private float fGroundY;
    private float fLaneCenterZ;
    private float fCurrentSpeed;
    private float fVerticalSpeed;
    private float fDuckTimer;
    private bool bPitFalling;
    private bool bPitDeathSent;
    private float fPitStartY;
    private bool bDriving;
    private Driver hDriver;

    void Awake()
    {
        GameDataManager.Instance.hControllerScriptCS = this;
    }

    void Start()
    {
        hInGameScriptCS = (InGameScriptCS)GetComponent(typeof(InGameScriptCS));
        hPowerupsMainControllerCS = (PowerupsMainControllerCS)GetComponent(typeof(PowerupsMainControllerCS));
        hPlayerControllerCS = (PlayerController)GetComponent(typeof(PlayerController));
        hCharEffectCtrl = (CharacterEffectController)GetComponent(typeof(CharacterEffectController));
        hSwipeControllerCS = (SwipeControllerCS)GetComponent(typeof(SwipeControllerCS));
        if (hSwipeControllerCS == null)
        {
            hSwipeControllerCS = gameObject.AddComponent<SwipeControllerCS>();
        }
        GameObject frontCollider = GameObject.Find("PlayerFrontCollider");
        if (frontCollider != null)
        {
            tFrontCollider = frontCollider.transform;
        }
    }

    void Update()
    {
        if (!bLaunched || hInGameScriptCS == null || !hInGameScriptCS.isGameRun())
            return;
        if (!bRunning)
            return;

        if (bControlsEnabled && !bDead && !bPitFalling && !bDriving)
        {
            HandleSwipe(ReadSwipe());
        }

        float deltaTime = Time.deltaTime;
        Vector3 position = transform.position;

        // forward
        if (!bDead)
        {
            if (fCurrentSpeed < fMaxSpeed)
            {
                fCurrentSpeed = System.Math.Min(fMaxSpeed, fCurrentSpeed + fAcceleration * deltaTime);
            }
            float speed = fCurrentSpeed;
            if (hPowerupsMainControllerCS.isPowerupActive(PowerUps.Accelerate))
                speed *= fAccelerateFactor;
            if (GameDataManager.Instance.hPatchesRandomizerCS != null
                && GameDataManager.Instance.hPatchesRandomizerCS.CurrentFactor == TargetFactor.SpeedUp)
                speed *= fSpeedUpFactor;
            if (bPitFalling)
                speed *= 0.3f;
            position.x += speed * deltaTime;
        }

        // across, toward the lane
        float laneZ = fLaneCenterZ - LanePosition * fLaneWidth;
        float step = fStrafeSpeed * deltaTime;
        if (System.Math.Abs(laneZ - position.z) <= step)
            position.z = laneZ;
        else
            position.z += (laneZ > position.z) ? step : -step;

        // up and down
        if (bPitFalling)
        {
            fVerticalSpeed -= fGravity * deltaTime;
            position.y += fVerticalSpeed * deltaTime;
            if (position.y < fPitStartY - fPitDepth && !bPitDeathSent)
            {
                bPitDeathSent = true;
                transform.position = position;
                hPlayerControllerCS.CollidedWithObstacle(HurtType.Critical);
                position = transform.position;
            }
        }
        else if (!bDead && hPowerupsMainControllerCS.isPowerupActive(PowerUps.Aircraft))
        {
            fVerticalSpeed = 0;
            float flyY = fGroundY + fFlyHeight;
            float rise = fFlySpeed * deltaTime;
            if (System.Math.Abs(flyY - position.y) <= rise)
                position.y = flyY;
            else
                position.y += (flyY > position.y) ? rise : -rise;
        }
        else if (position.y > fGroundY || fVerticalSpeed > 0)
        {
            fVerticalSpeed -= fGravity * deltaTime;
            position.y += fVerticalSpeed * deltaTime;
            if (position.y <= fGroundY)
            {
                position.y = fGroundY;
                fVerticalSpeed = 0;
                if (!bDead && !InDuckState)
                    PlayClip("Run");
            }
        }
        transform.position = position;

        // a duck ends after its time, once there is head room again
        if (InDuckState)
        {
            fDuckTimer -= deltaTime;
            if (fDuckTimer <= 0 && GroudDetectHeight >= fStandHeight)
            {
                EndDuck();
                if (!bDead && !IsInAir())
                    PlayClip("Run");
            }
        }

        if (bDriving && hDriver != null)
        {
            hDriver.transform.position = transform.position;
        }

        GameEvent.OnEvent("Distance", (int)getCurrentMileage());

        if (fTargetDistance > 0 && !bMissionEnd && !bDead && getCurrentMileage() >= fTargetDistance)
        {
            bMissionEnd = true;
            StartCoroutine(CompleteMission());
        }
    }

    private SwipeControllerCS.SwipeDirection ReadSwipe()
    {
        SwipeControllerCS.SwipeDirection direction = hSwipeControllerCS.getSwipeDirection();
        if (direction != SwipeControllerCS.SwipeDirection.Null)
            return direction;
        if (hSwipeControllerCS.getJump())
            return SwipeControllerCS.SwipeDirection.Jump;
        if (hSwipeControllerCS.getDuck())
            return SwipeControllerCS.SwipeDirection.Duck;
        if (hSwipeControllerCS.getLeft())
            return SwipeControllerCS.SwipeDirection.Left;
        if (hSwipeControllerCS.getRight())
            return SwipeControllerCS.SwipeDirection.Right;
        return SwipeControllerCS.SwipeDirection.Null;
    }

    private void HandleSwipe(SwipeControllerCS.SwipeDirection direction)
    {
        switch (direction)
        {
            case SwipeControllerCS.SwipeDirection.Jump:
                HandleJump();
                break;
            case SwipeControllerCS.SwipeDirection.Duck:
                duckPlayer();
                break;
            case SwipeControllerCS.SwipeDirection.Left:
                if (isChangeLaneOK(LanePosition, true))
                {
                    LastLanePosition = LanePosition;
                    LanePosition -= 1;
                    strafePlayer(direction);
                }
                break;
            case SwipeControllerCS.SwipeDirection.Right:
                if (isChangeLaneOK(LanePosition, false))
                {
                    LastLanePosition = LanePosition;
                    LanePosition += 1;
                    strafePlayer(direction);
                }
                break;
        }
    }

    IEnumerator CompleteMission()
    {
        yield return new WaitForSeconds(fCompleteDelay);
        if (!bDead)
        {
            bControlsEnabled = false;
            EndDuck();
            hInGameScriptCS.completeGame();
        }
    }

    /// <summary>
    /// Puts the runner on its start: where it stands now is the start line, the ground height and
    /// the centre lane.
    /// </summary>
    private void ResetRun()
    {
        fStartX = transform.position.x;
        fGroundY = transform.position.y;
        fLaneCenterZ = transform.position.z;
        LanePosition = 0;
        LastLanePosition = 0;
        fCurrentSpeed = fStartSpeed;
        fVerticalSpeed = 0;
        bRunning = false;
        bDead = false;
        bMissionEnd = false;
        bPitFalling = false;
        bPitDeathSent = false;
        bDriving = false;
        hDriver = null;
        InDuckState = false;
        GroudDetectHeight = 20f;
        DeathType = DeathType.Normal;

        // A mission's finish line is the start of its last map.
        fTargetDistance = 0;
        if (ModeSelector.GetInstance().Mode == ParkourMode.Mission && ModeSelector.GetInstance().CurrentMode is MissionMode)
        {
            MissionData mission = ((MissionMode)ModeSelector.GetInstance().CurrentMode).GetMission();
            if (mission != null)
            {
                fTargetDistance = (mission.mapList.Count - 1) * fPatchLength;
            }
        }
    }

    public void LaunchGame()
    {
        ResetRun();
        bLaunched = true;
        PlayClip("Idle_1");
    }

    public void ReadyToStart()
    {
        ResetRun();
        bLaunched = true;
        PlayClip("Idle_1");
    }

    /// <summary>
    /// The countdown is over: run (the GameUI hides its 3-2-1 and enables the pause button).
    /// </summary>
    public void StartRun()
    {
        bRunning = true;
        bControlsEnabled = true;
        UISystem.Instance.gameUIMgr.SetCountdown(0);
        PlayClip("Run");
    }

    public float getCurrentMileage()
    {
        if (!bLaunched)
            return 0;
        return System.Math.Max(0f, transform.position.x - fStartX);
    }

    public bool isChangeLaneOK(int lane, bool toLeft)
    {
        if (bDead || bPitFalling)
            return false;
        return toLeft ? lane > -1 : lane < 1;
    }

    /// <summary>
    /// Moves to LanePosition, which the caller has already changed.
    /// </summary>
    public void strafePlayer(SwipeControllerCS.SwipeDirection direction)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_move);
    }

    public void HandleJump()
    {
        if (bDead || bPitFalling || IsInAir() || GroudDetectHeight < fStandHeight
            || hPowerupsMainControllerCS.isPowerupActive(PowerUps.Aircraft))
            return;
        EndDuck();
        fVerticalSpeed = fJumpVelocity;
        PlayClip("Jump");
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_jump);
    }

    /// <summary>
    /// A springboard's jump: high, and also from the air.
    /// </summary>
    public void HandleBigJump()
    {
        if (bDead || bPitFalling)
            return;
        EndDuck();
        fVerticalSpeed = fBigJumpVelocity;
        PlayClip("Jump");
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_jump_play);
    }

    /// <summary>
    /// Ducks (slides) for a while; in the air the player first drops fast.
    /// </summary>
    public void duckPlayer()
    {
        if (bDead || bPitFalling || hPowerupsMainControllerCS.isPowerupActive(PowerUps.Aircraft))
            return;
        if (IsInAir() && fVerticalSpeed > -fJumpVelocity)
        {
            fVerticalSpeed = -fJumpVelocity;
        }
        fDuckTimer = fDuckTime;
        if (InDuckState)
            return;

        InDuckState = true;
        if (tFrontCollider != null)
        {
            tFrontCollider.localScale *= 0.5f;
        }
        hCharEffectCtrl.slidingEffect.SetActive(true);
        EnbaleAnim("DuckAnim", true);
        PlayClip("Duck");
    }

    private void EndDuck()
    {
        if (!InDuckState)
            return;
        InDuckState = false;
        if (tFrontCollider != null)
        {
            tFrontCollider.localScale *= 2;
        }
        hCharEffectCtrl.slidingEffect.SetActive(false);
        EnbaleAnim("DuckAnim", false);
    }

    /// <summary>
    /// An elevator throws the player into another lane, picked at random.
    /// </summary>
    public void HandleRandomSlide()
    {
        if (bDead || bPitFalling)
            return;
        int lane = LanePosition;
        while (lane == LanePosition)
        {
            lane = Random.Range(-1, 2);
        }
        LastLanePosition = LanePosition;
        LanePosition = lane;
        strafePlayer(lane < LastLanePosition ? SwipeControllerCS.SwipeDirection.Left : SwipeControllerCS.SwipeDirection.Right);
    }

    /// <summary>
    /// The player stepped into a pit and falls.
    /// </summary>
    public void setPitValues()
    {
        if (bPitFalling || bDead)
            return;
        EndDuck();
        bPitFalling = true;
        bPitDeathSent = false;
        fPitStartY = transform.position.y;
        fVerticalSpeed = 0;
        bControlsEnabled = false;
        PlayClip("Fall");
    }

    public bool isPitFalling()
    {
        return bPitFalling;
    }

    /// <summary>
    /// Boards a vehicle: it carries the player, who cannot steer, until LeaveDriver.
    /// </summary>
    public void CallDriver(Driver driver)
    {
        if (bDriving || bDead || driver == null)
            return;
        EndDuck();
        bDriving = true;
        hDriver = driver;
        bControlsEnabled = false;
        PlayClip("Drive");
    }

    public void LeaveDriver(bool controlEnable)
    {
        bDriving = false;
        hDriver = null;
        bControlsEnabled = controlEnable;
    }

    public bool GetDriveState()
    {
        return bDriving;
    }

    /// <summary>
    /// A life was taken (PlayerController): the runner slows; with none left it dies.
    /// </summary>
    public void HandleHurt()
    {
        if (bDead)
            return;
        fCurrentSpeed = System.Math.Max(fStartSpeed, fCurrentSpeed * 0.8f);
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_hurting);
        if (hInGameScriptCS.isLifeZero())
        {
            bDead = true;
            bControlsEnabled = false;
            EndDuck();
            if (bDriving)
            {
                LeaveDriver(false);
            }
            StartCoroutine(Die());
        }
    }

    IEnumerator Die()
    {
        // PlayerController sets DeathType right after HandleHurt returns.
        yield return null;
        if (bPitFalling)
        {
            PlayClip("Fall");
        }
        else
        {
            PlayClip(DeathType == DeathType.Stumble ? "Stumble" : "Death");
            hCharEffectCtrl.PlayGiddyEffect(true);
        }
        hInGameScriptCS.StartCoroutine(hInGameScriptCS.setupDeathMenu());
    }

    /// <summary>
    /// Back on the track where the player fell, on the ground, running.
    /// </summary>
    public void Revive()
    {
        Vector3 position = transform.position;
        position.y = fGroundY;
        transform.position = position;
        fVerticalSpeed = 0;
        bDead = false;
        bPitFalling = false;
        bPitDeathSent = false;
        DeathType = DeathType.Normal;
        bControlsEnabled = true;
        if (bRunning)
        {
            PlayClip("Run");
        }
    }

    public void SetAnimatorSpeed(float speed)
    {
        if (mecanimControl == null)
            return;
        mecanimControl.speed = speed;
        Animator animator = mecanimControl.GetComponent<Animator>();
        if (animator != null)
        {
            animator.speed = speed;
        }
    }

    public void SetMecanimController(MecanimControl control)
    {
        mecanimControl = control;
        GameDataManager.Instance.hMecanimControl = control;
    }

    /// <summary>
    /// Turns an animator switch of the character on or off (e.g. "DuckAnim").
    /// </summary>
    public void EnbaleAnim(string animName, bool enable)
    {
        if (mecanimControl == null)
            return;
        Animator animator = mecanimControl.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool(animName, enable);
        }
    }

    public void ChangeLaneToCenterTutorial()
    {
        LastLanePosition = LanePosition;
        LanePosition = 0;
        strafePlayer(LastLanePosition > 0 ? SwipeControllerCS.SwipeDirection.Left : SwipeControllerCS.SwipeDirection.Right);
    }

    public void ChangeLaneToRightTutorial()
    {
        LastLanePosition = LanePosition;
        LanePosition = 1;
        strafePlayer(SwipeControllerCS.SwipeDirection.Right);
    }

    private bool IsInAir()
    {
        return transform.position.y > fGroundY || fVerticalSpeed > 0;
    }

    private void PlayClip(string clipName)
    {
        if (mecanimControl != null && !mecanimControl.IsPlaying(clipName))
        {
            mecanimControl.CrossFade(clipName, 0.1f);
        }
    }
}
