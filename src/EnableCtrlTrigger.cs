/*
 * When fired, turns player controls back on, then invokes TAction if one is set.
 */
using UnityEngine;

public class EnableCtrlTrigger : BaseTrigger {
	
	// Use this for initialization
	void Start () {
		Initialize ();	
	}
	
	public override void TriggerEvent(){
		GameDataManager.Instance.hControllerScriptCS.bControlsEnabled = true;
		if(TAction != null)
			TAction();
	}
}
