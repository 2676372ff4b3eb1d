/*
 * The boss, on the scene object "Boss" (kept active: the bombs look it up by name). It fights
 * while the player runs through a BossOn... patch (PatchesRandomizerCS calls Appear on entering
 * it and Leave on entering any other): it keeps
 * ahead of the player and, at the pace of its BossBehavior attack state (Xml/BossBehavior: simple,
 * then medium, then hard as it loses hit points), throws objects into random lanes in front of the
 * player: a bomb (createWeapon, with createWeaponPro percent) that the player can kick back, or an
 * obstacle (createObstacle). Each bomb that reaches it runs AttackBoss and costs it one hit point;
 * at none it is beaten, the world's time runs normally again and the patches are told.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 当前boss: GameDataManager.bossType (the number is the BossId of Xml/BossBehavior).
/// </summary>
public enum BossType
{
    None = 0,
    Guy = 1,
}

public class BossBaseScriptCS : MonoBehaviour
{
    public BossType bossType = BossType.Guy;
    /// <summary>
    /// How far ahead of the player the boss keeps, and where its throws land.
    /// </summary>
    public float fAheadDistance = 250f;
    public float fThrowDistance = 200f;

    protected BossBehavior behavior;
    protected int iMaxHp;
    protected int iHp;
    protected bool bFighting;

    private float fAttackTimer;
    private Transform tPlayer;
    private InGameScriptCS hInGameScriptCS;

    void Awake()
    {
        GameDataManager.Instance.hBossScriptCS = this;
        // A run starts without an encounter (GetCurrentBossLevel reads the count).
        GameDataManager.Instance.bossEncounter = new List<BossEncounter> { new BossEncounter((int)bossType, 0) };
    }

    void Update()
    {
        if (!bFighting)
            return;
        if (tPlayer == null)
        {
            tPlayer = GameDataManager.Instance.tPlayer;
            hInGameScriptCS = GameDataManager.Instance.hInGameScriptCS;
        }
        if (tPlayer == null || hInGameScriptCS == null || !hInGameScriptCS.isGameRun())
            return;

        Vector3 position = transform.position;
        position.x = tPlayer.position.x + fAheadDistance;
        transform.position = position;

        fAttackTimer -= Time.deltaTime;
        if (fAttackTimer <= 0)
        {
            BossBehavior.AttackState attack = GetAttackState();
            fAttackTimer = attack.frequency > 0 ? attack.frequency : 1f;
            Attack(attack);
        }
    }

    /// <summary>
    /// The fight starts; each encounter of a run is one level harder, up to the hardest in the data.
    /// </summary>
    public void Appear()
    {
        if (bFighting)
            return;
        int maxLevel = MapModule.Instance.GetMaxBossLevel((int)bossType);
        if (maxLevel <= 0)
        {
            Debug.LogWarning("No boss behavior for boss " + bossType);
            return;
        }
        GameDataManager.Instance.bossEncounter.Find(o => o.id == (int)bossType).times++;
        int level = GameDataManager.Instance.GetCurrentBossLevel((int)bossType);
        behavior = MapModule.Instance.GetBoss((int)bossType, level);
        if (behavior == null)
        {
            behavior = MapModule.Instance.GetBoss((int)bossType, 1);
        }
        if (behavior == null)
            return;

        iMaxHp = System.Math.Max(1, behavior.hp);
        iHp = iMaxHp;
        bFighting = true;
        fAttackTimer = GetAttackState().frequency;
        GameDataManager.Instance.bossType = bossType;
        OnHpChanged();
    }

    /// <summary>
    /// The fight ends: the player has run out of the boss's place, or the boss is beaten (Defeated).
    /// </summary>
    public void Leave()
    {
        bFighting = false;
        GameDataManager.Instance.bossType = BossType.None;
        OnHpChanged();
    }

    public bool IsFighting()
    {
        return bFighting;
    }

    /// <summary>
    /// A kicked bomb hits the boss.
    /// </summary>
    public virtual IEnumerator AttackBoss()
    {
        if (!bFighting)
            yield break;
        iHp--;
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_hit_boss01);
        OnHpChanged();
        yield return new WaitForSeconds(0.5f);
        if (iHp <= 0)
        {
            Defeated();
        }
    }

    /// <summary>
    /// Called whenever the hit points change.
    /// </summary>
    protected virtual void OnHpChanged()
    {
    }

    private void Defeated()
    {
        Leave();
        Time.timeScale = 1f;
        if (GameDataManager.Instance.hPatchesRandomizerCS != null)
        {
            GameDataManager.Instance.hPatchesRandomizerCS.OnBossDefeated();
        }
    }

    private BossBehavior.AttackState GetAttackState()
    {
        if (iHp * 3 > iMaxHp * 2)
            return behavior.attackSimple;
        if (iHp * 3 > iMaxHp)
            return behavior.attackMedium;
        return behavior.attackHard;
    }

    private void Attack(BossBehavior.AttackState attack)
    {
        PatchesRandomizerCS patches = GameDataManager.Instance.hPatchesRandomizerCS;
        if (patches == null)
            return;
        for (int i = 0; i < attack.createObjectNum; i++)
        {
            List<MapObject> list = Random.Range(0, 100) < attack.createWeaponPro ? behavior.createWeapon : behavior.createObstacle;
            if (list == null || list.Count == 0)
            {
                list = (list == behavior.createWeapon) ? behavior.createObstacle : behavior.createWeapon;
            }
            if (list == null || list.Count == 0)
                return;
            MapObject obj = list[Random.Range(0, list.Count)];
            int lane = Random.Range(-1, 2);
            Vector3 position = new Vector3(tPlayer.position.x + fThrowDistance, 0f, patches.LaneToZ(lane));
            patches.SpawnObject(obj.type, obj.uid, position, 0f);
        }
    }
}
