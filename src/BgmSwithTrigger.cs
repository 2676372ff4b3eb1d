using UnityEngine;

public class BgmSwithTrigger : BaseTrigger {


	// Use this for initialization
	void Start () {
		Initialize ();	
	}

	public override void TriggerEvent(){
	}
}
