/*
 * Base trigger element: tags itself Trigger, exposes overridable TriggerEvent and optional TAction
 * callback.
 */
using UnityEngine;

public class BaseTrigger : BaseElement {
	public delegate void TriggerAction();
	public TriggerAction TAction;

	// Use this for initialization
	public override void Initialize () {
		elementType = ElementType.Trigger;
	}

	public virtual void TriggerEvent(){}
}
