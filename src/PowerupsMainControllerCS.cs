/*
 * Keeps the power-ups of the run on the player. collectedPowerup is the one way in: pick-ups on the
 * track, the Props bar, pet and character skills, triggers and the in-game gift pop-ups all pass a
 * PowerUps index, a duration (0 = the upgraded item's own, from ActiveItemConfig's Parameter and
 * the character's skill bonus) and whether it came from a prop. Timed power-ups (magnet,
 * spinach/ghost, protective cap, aircraft, lucky blessing, speed ribbon) count down only while the
 * run goes on, so pausing holds them; the Props bar gets each one's total time. Coins, crystals and
 * gift boxes are counted for the run (getCurrencyUnits, the GameEvent Collect... keys); a gift box
 * also goes to GamingRewardModule and to the GameUI (box count, its "+10" gold and the box sign).
 * Springboards and big-jump triggers throw the player up through ControllerScriptCS, which also
 * reads the aircraft and speed ribbon here to fly and to run faster. IsGhost, static, is the
 * player's invulnerability: set by the ghost, aircraft and speed ribbon here, and by
 * PlayerController for a moment after a revive and for the boss-defeat view (which
 * CameraControllerCS ends).
 */
using UnityEngine;
using System;

/// <summary>
/// 道具 (power-up) kinds, as indices: collectedPowerup takes (int)PowerUps, the Props bar sizes its
/// timers by their count, and two callers use the literals 2 (a bonus coin: Currency) and 9 (the
/// big-jump trigger: BigJump). The first values follow AttachStat.Identifier without its None.
/// </summary>
public enum PowerUps
{
    Magnetism = 0,      // 磁铁: pulls coins in
    Ghost = 1,          // 菠菜: invincible, breaks obstacles
    Currency = 2,       // 金币
    ProtectiveCap = 3,  // 安全帽: absorbs hits for a while
    Aircraft = 4,       // 飞行器: flies above the track
    LuckyBlessing = 5,  // 幸运祝福: a random blessing
    Crystal = 6,        // 水晶
    GiftBox = 7,        // 礼盒 (红包 in missions)
    Accelerate = 8,     // 加速带
    BigJump = 9,        // 弹射: a high jump
    Bumbersoll = 10,    // 弹簧蘑菇: a high jump
}

public class PowerupsMainControllerCS : MonoBehaviour
{
    /// <summary>
    /// The player cannot be hurt (revive blink, ghost, aircraft, speed ribbon).
    /// </summary>
    public static bool IsGhost = false;

    /// <summary>
    /// The aircraft's engine sound is on (GameUIMgr stops/restarts it on pause/resume).
    /// </summary>
    [HideInInspector]
    public bool isPlayAircraftSound = false;

    /// <summary>
    /// Default seconds when no item data gives one.
    /// </summary>
    private const float fDefaultDuration = 5f;
    private const float fProtectiveCapDuration = 10f;
    private const float fLuckyBlessingDuration = 3f;
    private const float fAccelerateDuration = 3f;
    /// <summary>
    /// Squared catch radius of coins without a magnet (20 units), with a magnet (80) and while
    /// flying (60).
    /// </summary>
    private const float fNormalRadius = 400f;
    private const float fMagnetismRadius = 6400f;
    private const float fAircraftRadius = 3600f;

    private bool[] bActive;
    private float[] fRemainTime;
    private int iCurrencyUnits;
    private int iProtectiveCapCount;

    private InGameScriptCS hInGameScriptCS;
    private ControllerScriptCS hControllerScriptCS;
    private PlayerController hPlayerControllerCS;
    private CharacterEffectController hCharEffectCtrl;

    void Awake()
    {
        int count = Enum.GetValues(typeof(PowerUps)).Length;
        bActive = new bool[count];
        fRemainTime = new float[count];
        GameDataManager.Instance.hPowerupsMainControllerCS = this;
    }

    void Start()
    {
        hInGameScriptCS = (InGameScriptCS)GetComponent(typeof(InGameScriptCS));
        hControllerScriptCS = (ControllerScriptCS)GetComponent(typeof(ControllerScriptCS));
        hPlayerControllerCS = (PlayerController)GetComponent(typeof(PlayerController));
        hCharEffectCtrl = (CharacterEffectController)GetComponent(typeof(CharacterEffectController));
    }

    void Update()
    {
        if (hInGameScriptCS == null || !hInGameScriptCS.isGameRun())
            return;

        for (int i = 0; i < bActive.Length; i++)
        {
            if (!bActive[i] || fRemainTime[i] <= 0)
                continue;
            fRemainTime[i] -= Time.deltaTime;
            if (fRemainTime[i] <= 0)
            {
                deactivatePowerup((PowerUps)i);
            }
        }
    }

    /// <summary>
    /// Starts a new run without power-ups or coins.
    /// </summary>
    public void LaunchGame()
    {
        deactivateAllPowerups();
        iCurrencyUnits = 0;
    }

    /// <summary>
    /// A power-up reaches the player.
    /// </summary>
    /// <param name="powerUpIndex">(int)PowerUps</param>
    /// <param name="duration">seconds; 0 for the item's own</param>
    /// <param name="fromProps">used from the Props bar (or given as a prop), not picked up</param>
    public void collectedPowerup(int powerUpIndex, float duration, bool fromProps)
    {
        if (powerUpIndex < 0 || powerUpIndex >= bActive.Length)
        {
            Debug.LogWarning("Unknown power-up index: " + powerUpIndex);
            return;
        }

        PowerUps type = (PowerUps)powerUpIndex;
        switch (type)
        {
            case PowerUps.Currency:
                iCurrencyUnits++;
                GameEvent.OnEvent("CollectCurrency");
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_currency);
                break;
            case PowerUps.Crystal:
                iCurrencyUnits++;
                GameEvent.OnEvent("CollectCrystal");
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_eat_crystal);
                break;
            case PowerUps.GiftBox:
                CollectGiftBox();
                break;
            case PowerUps.BigJump:
                hControllerScriptCS.HandleBigJump();
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_springboard);
                break;
            case PowerUps.Bumbersoll:
                GameEvent.OnEvent("CollectBumbersoll");
                hControllerScriptCS.HandleBigJump();
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_hit_bumbersoll);
                break;
            default:
                activatePowerup(type, duration > 0 ? duration : GetDuration(type));
                if (fromProps)
                {
                    AudioManager.Instance.PlaySound(AudioManager.AudioName.se_eat_props);
                }
                break;
        }
    }

    private void CollectGiftBox()
    {
        GameEvent.OnEvent("CollectRedPacket");
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_eat_redpacket);
        // A run counts at most three boxes (GamingRewardModule's rewards are made for 0 to 3+).
        if (!GamingRewardModule.GetInstance().CanGetBoxAgain())
            return;

        GamingRewardModule.GetInstance().GetRewardBox();
        GameUIMgr gameUIMgr = UISystem.Instance.gameUIMgr;
        if (gameUIMgr.gameUI == null)
            return;
        gameUIMgr.SetGiftBox(GamingRewardModule.GetInstance().getCurBoxCount());
        StartCoroutine(gameUIMgr.GiftBox());
        gameUIMgr.CreateGiftBox(ModeSelector.GetInstance().Mode == ParkourMode.Endless ? "icon_gift_02" : "icon_gift");
        gameUIMgr.AddGiftMoney();
    }

    private void activatePowerup(PowerUps type, float duration)
    {
        int index = (int)type;
        bActive[index] = true;
        fRemainTime[index] = duration;

        switch (type)
        {
            case PowerUps.Magnetism:
                if (hPlayerControllerCS.characterMagnatism != null)
                    hPlayerControllerCS.characterMagnatism.SetActive(true);
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_eat_magnet);
                break;
            case PowerUps.Ghost:
                IsGhost = true;
                hCharEffectCtrl.spinachEffect.SetActive(true);
                hCharEffectCtrl.ghostEffect1.SetActive(true);
                hPlayerControllerCS.EatSpinach();
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_eat_spinach);
                break;
            case PowerUps.ProtectiveCap:
                iProtectiveCapCount = Math.Max(1, GetItemParameter(ActiveItemType.ProtectiveCap, 1));
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_protectivecap);
                break;
            case PowerUps.Aircraft:
                IsGhost = true;
                isPlayAircraftSound = true;
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_aircraft, true, 0);
                break;
            case PowerUps.LuckyBlessing:
                LuckyBlessingModule.GetInstance().RandomBlessing();
                // A life blessing is spent at once on extra lives.
                if (LuckyBlessingModule.GetInstance().LifeItemCount > 0)
                {
                    hInGameScriptCS.IncreaseLife(LuckyBlessingModule.GetInstance().LifeItemCount);
                    LuckyBlessingModule.GetInstance().LifeItemCount = 0;
                }
                break;
            case PowerUps.Accelerate:
                IsGhost = true;
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_accelerating_ribbon);
                break;
        }

        SetPropsTime(type, duration);
    }

    private void deactivatePowerup(PowerUps type)
    {
        int index = (int)type;
        if (!bActive[index])
            return;
        bActive[index] = false;
        fRemainTime[index] = 0;

        switch (type)
        {
            case PowerUps.Magnetism:
                if (hPlayerControllerCS != null && hPlayerControllerCS.characterMagnatism != null)
                    hPlayerControllerCS.characterMagnatism.SetActive(false);
                break;
            case PowerUps.Ghost:
                if (hCharEffectCtrl != null)
                {
                    hCharEffectCtrl.spinachEffect.SetActive(false);
                    hCharEffectCtrl.ghostEffect1.SetActive(false);
                }
                if (hPlayerControllerCS != null)
                    hPlayerControllerCS.StopEatSpinach();
                break;
            case PowerUps.ProtectiveCap:
                iProtectiveCapCount = 0;
                break;
            case PowerUps.Aircraft:
                isPlayAircraftSound = false;
                AudioManager.Instance.StopSound(AudioManager.AudioName.se_aircraft);
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_aircraft_end);
                break;
        }

        if (!isUseGhostPowerUp())
        {
            IsGhost = false;
        }
    }

    /// <summary>
    /// Ends every power-up at once (the player died).
    /// </summary>
    public void deactivateAllPowerups()
    {
        if (bActive == null)
            return;
        for (int i = 0; i < bActive.Length; i++)
        {
            deactivatePowerup((PowerUps)i);
        }
        iProtectiveCapCount = 0;
        IsGhost = false;
    }

    public bool isPowerupActive(PowerUps type)
    {
        return bActive[(int)type];
    }

    public bool isProtectiveCapActive()
    {
        return bActive[(int)PowerUps.ProtectiveCap] && iProtectiveCapCount > 0;
    }

    /// <summary>
    /// true keeps (or gives) one hit's protection; false uses one hit up, and the cap goes when none
    /// is left.
    /// </summary>
    public void SetProtectiveCapActive(bool active)
    {
        if (active)
        {
            if (!bActive[(int)PowerUps.ProtectiveCap])
            {
                activatePowerup(PowerUps.ProtectiveCap, fProtectiveCapDuration);
            }
            return;
        }

        iProtectiveCapCount--;
        if (iProtectiveCapCount <= 0)
        {
            deactivatePowerup(PowerUps.ProtectiveCap);
        }
    }

    /// <summary>
    /// The spinach is on: obstacles the player touches break.
    /// </summary>
    public bool isGhostState()
    {
        return bActive[(int)PowerUps.Ghost];
    }

    /// <summary>
    /// A power-up keeps the player a ghost (spinach, aircraft or speed ribbon).
    /// </summary>
    public bool isUseGhostPowerUp()
    {
        return bActive[(int)PowerUps.Ghost] || bActive[(int)PowerUps.Aircraft] || bActive[(int)PowerUps.Accelerate];
    }

    /// <summary>
    /// Squared radius within which coins fly to the player.
    /// </summary>
    public float getMagnetismRadius()
    {
        if (bActive[(int)PowerUps.Magnetism])
            return fMagnetismRadius;
        if (bActive[(int)PowerUps.Aircraft])
            return fAircraftRadius;
        return fNormalRadius;
    }

    /// <summary>
    /// Coins and crystals collected in this run.
    /// </summary>
    public int getCurrencyUnits()
    {
        return iCurrencyUnits;
    }

    /// <summary>
    /// Seconds a power-up lasts when the caller gives none: the current level's Parameter of its
    /// item, plus the character's skill bonus for it.
    /// </summary>
    private float GetDuration(PowerUps type)
    {
        float duration;
        AttachStat.Identifier statId;
        switch (type)
        {
            case PowerUps.Magnetism:
                duration = GetItemParameter(ActiveItemType.Magnet, (int)fDefaultDuration);
                statId = AttachStat.Identifier.Magnetism;
                break;
            case PowerUps.Ghost:
                duration = GetItemParameter(ActiveItemType.Spinach, (int)fDefaultDuration);
                statId = AttachStat.Identifier.Ghost;
                break;
            case PowerUps.Aircraft:
                duration = GetItemParameter(ActiveItemType.Aircraft, (int)fDefaultDuration);
                statId = AttachStat.Identifier.Fly;
                break;
            case PowerUps.ProtectiveCap:
                duration = fProtectiveCapDuration;
                statId = AttachStat.Identifier.shield;
                break;
            case PowerUps.LuckyBlessing:
                return fLuckyBlessingDuration;
            case PowerUps.Accelerate:
                return fAccelerateDuration;
            default:
                return fDefaultDuration;
        }

        CharacterData characterData = hPlayerControllerCS != null ? hPlayerControllerCS.GetCharacterData() : null;
        if (characterData != null && characterData.skillStat != null && characterData.skillStat.id == statId)
        {
            if (characterData.skillStat.modifier == AttachStat.Modifier.Percent)
                duration += duration * characterData.skillStat.amount * 0.01f;
            else
                duration += characterData.skillStat.amount;
        }
        return duration;
    }

    private int GetItemParameter(ActiveItemType itemType, int defaultValue)
    {
        if (ActiveItemModule.Instance.activeItemConfig == null)
            return defaultValue;
        ActiveItem item = ActiveItemModule.Instance.GetActiveItem(itemType);
        if (item == null || item.parameter <= 0)
            return defaultValue;
        return item.parameter;
    }

    /// <summary>
    /// Shows the power-up's remaining time on the Props bar of the GameUI, when it is open.
    /// </summary>
    private void SetPropsTime(PowerUps type, float duration)
    {
        if (type != PowerUps.Magnetism && type != PowerUps.Ghost && type != PowerUps.ProtectiveCap
            && type != PowerUps.Aircraft && type != PowerUps.LuckyBlessing)
            return;

        GameUI gameUI = UISystem.Instance.gameUIMgr.gameUI;
        if (gameUI == null || gameUI.propScript == null)
            return;
        gameUI.propScript.SetTotalTime(duration, (int)type);
    }
}
