/*
 * Base of the pick-ups on the track (coins and crystals, gift boxes, springboards, speed ribbons).
 * While the run goes on it measures its distance to the player each frame; once the player is
 * within the catch radius it is caught: PowerupsMainControllerCS is told which power-up it gives
 * (powerupType, set on the prefab), and the pick-up then hides (flies into the player and
 * disappears). Subclasses that stay on the track after use (springboards, ribbons) set state back
 * to None right after the catch, which also ends their listening. A pick-up the player has run
 * past by far reports DestroyWhenFarEvent once and stops listening.
 */
using UnityEngine;

/// <summary>
/// 道具状态
/// </summary>
public enum PUState
{
    None = 0,       // does nothing (used up, or passed)
    Listen = 1,     // waits for the player to come within the catch radius
    Hide = 2,       // caught: plays its way out until it is hidden
}

public class PowerupScriptCS : MonoBehaviour
{
    /// <summary>
    /// The power-up this pick-up gives (a PowerUps value).
    /// </summary>
    public PowerUps powerupType = PowerUps.Currency;

    [HideInInspector]
    public PUState state = PUState.None;

    protected Transform tPlayer;
    protected PowerupsMainControllerCS hPowerupsMainControllerCS;
    protected InGameScriptCS hInGameScriptCS;
    protected Vector3 v3DistanceVector;
    /// <summary>
    /// Squared distance at which the player catches it: 400 is 20 units.
    /// </summary>
    protected float fCatchRadius = 400f;
    /// <summary>
    /// Where, relative to the player, a caught pick-up flies to.
    /// </summary>
    protected Vector3 v3CollectOffeset = new Vector3(0, 8, 0);
    /// <summary>
    /// Time.time of the catch.
    /// </summary>
    protected float StartTime;

    /// <summary>
    /// Distance along x behind the player after which a pick-up counts as passed.
    /// </summary>
    private const float fFarDistance = 100f;

    protected void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Called when placed on the track (by Start and by PatchesRandomizerCS): it listens again.
    /// </summary>
    public virtual void Initialize()
    {
        tPlayer = GameDataManager.Instance.tPlayer;
        hPowerupsMainControllerCS = GameDataManager.Instance.hPowerupsMainControllerCS;
        hInGameScriptCS = GameDataManager.Instance.hInGameScriptCS;
        fCatchRadius = 400f;
        state = PUState.Listen;
    }

    protected void Update()
    {
        if (hInGameScriptCS == null || tPlayer == null || !hInGameScriptCS.isGameRun())
            return;

        if (state == PUState.Listen)
        {
            v3DistanceVector = transform.position - tPlayer.position;
            Listen();
        }
        else if (state == PUState.Hide)
        {
            HidePowerUp();
        }
    }

    /// <summary>
    /// Catches the pick-up inside the catch radius, or gives it up once the player is far past.
    /// </summary>
    protected virtual void Listen()
    {
        if (v3DistanceVector.sqrMagnitude < fCatchRadius)
        {
            CatchPowerUp();
        }
        else if (tPlayer.position.x - transform.position.x > fFarDistance)
        {
            state = PUState.None;
            DestroyWhenFarEvent();
        }
    }

    protected virtual void CatchPowerUp()
    {
        StartTime = Time.time;
        state = PUState.Hide;
        hPowerupsMainControllerCS.collectedPowerup((int)powerupType, 0f, false);
    }

    /// <summary>
    /// Runs every frame after the catch until the pick-up is hidden.
    /// </summary>
    protected virtual void HidePowerUp()
    {
        gameObject.SetActive(false);
    }

    protected virtual void DestroyWhenFarEvent()
    {
    }
}
