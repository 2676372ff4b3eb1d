/*
 * A vehicle on the track (cart, boat ...). Touching it, or passing a DriverCallTrigger that names
 * it, makes ControllerScriptCS carry it along under the player until a DriverLeaveTrigger lets the
 * player jump off; it then stays where it was left.
 */
using UnityEngine;

public class Driver : BaseElement
{
    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        elementType = ElementType.Driver;
    }
}
