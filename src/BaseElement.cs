/*
 * Base of every element placed on the track: obstacles, NPCs, triggers, vehicles and the boss's
 * projectiles. PatchesRandomizerCS calls Initialize and then Register when it places one; most
 * subclasses also call Initialize from their own Start. PlayerController reads elementType to route
 * a contact with the player, after calling HandleCollider.
 */
using UnityEngine;

/// <summary>
/// 元素类型: how PlayerController treats a contact.
/// </summary>
public enum ElementType
{
    Obstacle = 0,       // costs a life unless ghost or capped
    NPC = 1,            // kicked, or costs a life
    Trap = 2,           // a pit: the player falls
    Trigger = 3,        // runs its TriggerEvent
    Driver = 4,         // a vehicle the player boards
    Projectile = 5,     // the boss's bomb, kicked back
}

public class BaseElement : MonoBehaviour
{
    [HideInInspector]
    public ElementType elementType;

    /// <summary>
    /// Fetches what the element needs and sets its elementType; called once per placement.
    /// </summary>
    public virtual void Initialize()
    {
    }

    /// <summary>
    /// Resets the element to its first state each time it is placed on the track.
    /// </summary>
    public virtual void Register()
    {
    }

    /// <summary>
    /// The element's own reaction to touching the player.
    /// </summary>
    public virtual void HandleCollider()
    {
    }
}
