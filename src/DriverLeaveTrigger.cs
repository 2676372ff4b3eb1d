/*
 * When fired, the player jumps, big if bigJump is set, then leaves the driver, with controlEnable
 * passed to LeaveDriver.
 */
using UnityEngine;

public class DriverLeaveTrigger : BaseTrigger {
	public bool bigJump = false;
	public bool controlEnable = true;

	// Use this for initialization
	void Start () {
		Initialize ();	
	}

	public override void TriggerEvent(){
		if(bigJump){
			GameDataManager.Instance.hControllerScriptCS.HandleBigJump();
		} else {
			GameDataManager.Instance.hControllerScriptCS.HandleJump();
		}
		//让自机离开载具
		GameDataManager.Instance.hControllerScriptCS.LeaveDriver(controlEnable);
	}
}
