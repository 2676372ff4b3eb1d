/*
 * One boss at one level as read by BossBehaviorConfig: hit points, the objects it can spawn, and
 * three attack settings, one per difficulty step.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossBehavior
{
    public int bossId;
    public int level;
    public int hp;
    public struct AttackState
    {
        public float frequency;
        public int createWeaponPro;
        public int createObjectNum;
    }
    public List<MapObject> createObstacle = null;
    public List<MapObject> createWeapon = null;
    public AttackState attackSimple;
    public AttackState attackMedium;
    public AttackState attackHard;
}
