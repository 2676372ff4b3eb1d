/*
 * The boss of the Popeye stages. Its "dead" flag says the next hit will beat it: it is raised when
 * one hit point is left, and PlayerController, when the player kicks a bomb back while it is up,
 * turns to the boss-defeat camera (slowed time) and lowers it, so that happens once.
 */
using UnityEngine;

public class BossGuy : BossBaseScriptCS
{
    private bool bBossDead;

    protected override void OnHpChanged()
    {
        bBossDead = bFighting && iHp == 1;
    }

    public bool IsBossDead()
    {
        return bBossDead;
    }

    public void SetBossDeadFlag(bool dead)
    {
        bBossDead = dead;
    }
}
