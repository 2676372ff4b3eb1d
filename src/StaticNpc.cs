/*
 * An NPC whose Move does nothing, so it stays in place until kicked or recycled.
 */
using UnityEngine;

public class StaticNpc : Npc
{
}
