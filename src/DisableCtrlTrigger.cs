/*
 * When fired, turns off player controls, then invokes TAction if one is set.
 */
using UnityEngine;

public class DisableCtrlTrigger : BaseTrigger {

	// Use this for initialization
	void Start () {
		Initialize ();	
	}

	public override void TriggerEvent(){
		GameDataManager.Instance.hControllerScriptCS.bControlsEnabled = false;
		if(TAction != null)
			TAction();
	}
}
