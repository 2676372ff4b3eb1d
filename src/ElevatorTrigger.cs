/*
 * When fired, asks the player controller to run HandleRandomSlide.
 */
using UnityEngine;

public class ElevatorTrigger : BaseTrigger {

	// Use this for initialization
	void Start () {
		Initialize ();	
	}

	public override void TriggerEvent(){
		GameDataManager.Instance.hControllerScriptCS.HandleRandomSlide();
	}
}
