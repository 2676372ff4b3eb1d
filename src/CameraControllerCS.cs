/*
 * The run's camera, on "Main Camera". It follows the player from behind and above (v3Offset, the
 * run going along +x) after every frame's moves, shaking for a moment when the player crashes.
 * The states say what it shows: Ready before the start, Gameplay while running, DefeatBoss while
 * the last bomb flies at the boss (the world is slowed and the player untouchable meanwhile, and
 * this camera brings both back), MissionComplete once a mission is won (it stops following and
 * holds the view).
 */
using UnityEngine;
using System.Collections;

public class CameraControllerCS : MonoBehaviour
{
    public enum CameraState
    {
        Ready = 0,
        Gameplay = 1,
        DefeatBoss = 2,
        MissionComplete = 3,
    }

    [HideInInspector]
    public CameraState CamState = CameraState.Ready;

    /// <summary>
    /// Camera position relative to the player.
    /// </summary>
    public Vector3 v3Offset = new Vector3(-60f, 35f, 0f);
    /// <summary>
    /// Real seconds the boss-defeat view lasts before the time runs normally again.
    /// </summary>
    public float fDefeatBossTime = 3f;

    private const float fShakeAmplitude = 2f;
    private const float fShakeDecay = 4f;

    private Transform tPlayer;
    private float fShakeImpulse;
    private float fShakeTime;

    void Awake()
    {
        GameDataManager.Instance.hCameraControllerCS = this;
        GameDataManager.Instance.gameCamera = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        if (tPlayer == null)
        {
            tPlayer = GameDataManager.Instance.tPlayer;
            if (tPlayer == null)
                return;
        }

        if (CamState == CameraState.MissionComplete)
            return;

        Vector3 shake = Vector3.zero;
        if (fShakeImpulse > 0)
        {
            fShakeTime += Time.deltaTime;
            shake.y = fShakeImpulse * (float)System.Math.Sin(fShakeTime * 60f);
            fShakeImpulse -= fShakeDecay * Time.deltaTime;
        }

        transform.position = tPlayer.position + v3Offset + shake;
    }

    public void LaunchGame()
    {
        CamState = CameraState.Ready;
        fShakeImpulse = 0;
        tPlayer = GameDataManager.Instance.tPlayer;
        if (tPlayer != null)
        {
            transform.position = tPlayer.position + v3Offset;
        }
    }

    public void SetCameraState(CameraState state)
    {
        CamState = state;
    }

    public void Revive()
    {
        fShakeImpulse = 0;
        CamState = CameraState.Gameplay;
    }

    /// <summary>
    /// Shakes the camera; the value scales the strength (1 for a crash).
    /// </summary>
    public void setCameraShakeImpulseValue(int value)
    {
        fShakeImpulse = value * fShakeAmplitude;
        fShakeTime = 0;
    }

    /// <summary>
    /// The boss's last hit is on its way: hold the boss-defeat view, then bring the time back and
    /// end the invulnerability the kick gave (PlayerController), unless a power-up keeps it.
    /// </summary>
    public void DefeatBossCamera()
    {
        CamState = CameraState.DefeatBoss;
        StartCoroutine(EndDefeatBossCamera());
    }

    IEnumerator EndDefeatBossCamera()
    {
        // Counted in real time, because the bomb's hit slows the game time.
        float endTime = Time.realtimeSinceStartup + fDefeatBossTime;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
        Time.timeScale = 1f;
        if (!GameDataManager.Instance.hPowerupsMainControllerCS.isUseGhostPowerUp())
        {
            PowerupsMainControllerCS.IsGhost = false;
        }
        if (CamState == CameraState.DefeatBoss)
        {
            CamState = CameraState.Gameplay;
        }
    }
}
