using UnityEngine;

public class DriverCallTrigger : BaseTrigger {
	/// <summary>
	/// Driver that's need call.
	/// </summary>
	[HideInInspector]
	public Driver driver;

	// Use this for initialization
	void Start () {
		Initialize ();	
	}

	public override void TriggerEvent(){
		if(driver != null){
			GameDataManager.Instance.hControllerScriptCS.CallDriver(driver);
		} else {
			Debug.LogError("No found driver for this trigger.");
		}
	}
}
