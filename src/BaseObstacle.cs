    /*
     * Obstacles whose subclasses call SetTargetState every frame, driving None to Catch to Passed
     * to Gone by the player's x position and squared distance. Passing raises avoid events, and
     * Gone recycles. HandleCollider breaks the obstacle only in ghost state, at most once per
     * registration because of isBroken. A break scores 100 combo points, and breakFeedback then
     * picks a crush effect, a knock-away tween or nothing. Recycling deactivates at the end of the
     * frame, resets the state to None and stops tweens, so Register can reuse the object.
     */
    using UnityEngine;
using System;
using System.Collections;

public class BaseObstacle : BaseElement
{
    public enum ObstacleType
    {
        Box,
        Barrel,
        BrokenTree,
        Waterpipe,
        CabinDoor,
        Other
    }
    public enum BreakFeedBack
    {
        Knock,
        Crush,
        Quiet
    }
    protected enum ObstacleState
    {
        None,
        Catch,
        Passed,
        Gone
    }
    public ObstacleType obstacleType = ObstacleType.Other;
    public string brokenSound = string.Empty;
    public string brokenEffect = string.Empty;
    public bool stumble = false;
    public BreakFeedBack breakFeedback;

    private Transform tPlayer;
    private Vector3 v3DistanceVector;
    private ObstacleState obstacleState;
    [HideInInspector]
    public float fCatchDistance;
    [HideInInspector]
    public bool isBroken;
    private GameObject breakObstacle;
    private Vector3 breakPosition;
    private PowerupsMainControllerCS hPowerupsMainControllerCS;
    private InGameScriptCS inGameScriptCS;

    public override void Initialize()
    {
        elementType = ElementType.Obstacle;

        tPlayer = GameDataManager.Instance.tPlayer;
        hPowerupsMainControllerCS = GameDataManager.Instance.hPowerupsMainControllerCS;
        inGameScriptCS = GameDataManager.Instance.hInGameScriptCS;

        v3DistanceVector = Vector3.zero;
        // Squared distance: 22500 means 150 units. Subclasses overwrite this after calling
        // base.Initialize.
        fCatchDistance = 22500f;
        isBroken = false;
        obstacleState = ObstacleState.None;
    }

    public override void Register()
    {
        isBroken = false;
        obstacleState = ObstacleState.None;
        this.gameObject.SetActive(true);
        this.transform.localScale = Vector3.one;
    }

    protected void SetTargetState()
    {
        v3DistanceVector = transform.position - tPlayer.position;
        if (obstacleState == ObstacleState.None)
        {
            // The player must still be on the near side in x, approaching, for the catch to start.
            if (tPlayer.position.x < transform.position.x && v3DistanceVector.sqrMagnitude < fCatchDistance)
            {
                TargetComing();
            }
        }
        else if (obstacleState == ObstacleState.Catch)
        {
            // 2500 is 50 units squared, so the pass fires once the player is beyond the obstacle
            // and 50 units away.
            if (tPlayer.position.x > transform.position.x && v3DistanceVector.sqrMagnitude > 2500)
            {
                TargetPassed();
            }
        }
        else if (obstacleState == ObstacleState.Passed)
        {
            // 22500 is 150 units squared, so recycling waits until the obstacle is well behind the
            // player.
            if (tPlayer.position.x > transform.position.x && v3DistanceVector.sqrMagnitude > 22500)
            {
                TargetGone();
            }
        }
    }

    public virtual void TargetComing()
    {
        obstacleState = ObstacleState.Catch;
    }

    public virtual void TargetPassed()
    {
        obstacleState = ObstacleState.Passed;
        GameEvent.OnEvent("Avoid" + obstacleType.ToString());
        GameEvent.OnEvent("AvoidObstacle");
    }

    public virtual void TargetGone()
    {
        obstacleState = ObstacleState.Gone;
        StartCoroutine(OnRecycle());
    }

    public override void HandleCollider()
    {
        if (hPowerupsMainControllerCS.isGhostState())
        {
            // The collider can report contact on several frames, and this flag keeps the break,
            // score and events to a single time.
            if (isBroken)
                return;
            HandleForceBreak();
            isBroken = true;
            GameEvent.OnEvent("Break" + obstacleType.ToString());
            GameEvent.OnEvent("BreakObject");
        }
    }

    void HandleForceBreak()
    {
        GameDataManager.Instance.hInGameScriptCS.SetComboScore(100);
        GameEvent.OnEvent("ObstacleCount");
        switch (breakFeedback)
        {
            case BreakFeedBack.Crush:
                PlayerObstacleBroken(brokenEffect);
                break;
            case BreakFeedBack.Knock:
                StartCoroutine(KnockDown());
                break;
            case BreakFeedBack.Quiet:
                // Quiet leaves the obstacle active, and its distance tracking continues normally.
                break;
        }
    }

    IEnumerator KnockDown()
    {
        KnockEvent();
        yield return new WaitForSeconds(1f);
        StartCoroutine(OnRecycle());
    }

    protected virtual void KnockEvent()
    {
        // Setting Gone first stops SetTargetState from raising pass or recycle transitions while
        // the obstacle flies off.
        obstacleState = ObstacleState.Gone;
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_npc_hit);
        // Sends the obstacle 1000 units along +x, 50 to 120 up and 10 to 30 toward -z over 4
        // seconds; KnockDown recycles it after 1 second.
        iTween.MoveTo(this.gameObject, this.transform.position + new Vector3(1000, UnityEngine.Random.Range(0.5f, 1.2f) * 100, UnityEngine.Random.Range(1f, 3f) * (-10)), 4);
        iTween.ScaleTo(this.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 3.8f);
    }

    void PlayerObstacleBroken(string effectName)
    {
        // The crush effect spawns 10 units ahead of and 15 above the player, not at the obstacle.
        breakPosition = tPlayer.position;
        breakPosition.x += 10f;
        breakPosition.y += 15f;
        GameObject obj = null;
        if (string.IsNullOrEmpty(brokenEffect))
        {
            obj = Resources.Load("Other/Boom") as GameObject;
        }
        else
        {
            // Loaded from Resources/Other; if no prefab has that name, obj is null and no effect
            // spawns.
            obj = Resources.Load("Other/" + brokenEffect) as GameObject;
        }
        if (obj != null)
        {
            breakObstacle = GameObject.Instantiate(obj, breakPosition, Quaternion.identity) as GameObject;

            // The effect instance is destroyed after 2 seconds.
            Destroy(breakObstacle, 2);
        }      

        if (string.IsNullOrEmpty(brokenSound))
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_npc_hit);
        }
        else
        {
            // brokenSound must name an AudioName member, or Enum.Parse throws.
            AudioManager.Instance.PlaySound((AudioManager.AudioName)Enum.Parse(typeof(AudioManager.AudioName), brokenSound));
        }

        StartCoroutine(OnRecycle());
    }

    protected virtual IEnumerator OnRecycle()
    {
        // Waiting for the end of the frame lets the rest of this frame's logic finish before the
        // object is deactivated.
        yield return new WaitForEndOfFrame();
        this.gameObject.SetActive(false);
        obstacleState = ObstacleState.None;
        iTween.Stop(this.gameObject);
    }
}
