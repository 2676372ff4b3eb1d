/*
 * When fired, collects powerup 9 through the powerups controller, every time if always is set,
 * otherwise only while IsGhost is true.
 */
using UnityEngine;

public class BigJumpTrigger : BaseTrigger {

	public bool	always = true;
	// Use this for initialization
	void Start () {
		Initialize ();	
	}

	public override void TriggerEvent(){
		if(always){
			GameDataManager.Instance.hPowerupsMainControllerCS.collectedPowerup(9, 0.0f, false);
		} else {
			if(PowerupsMainControllerCS.IsGhost){
				GameDataManager.Instance.hPowerupsMainControllerCS.collectedPowerup(9, 0.0f, false);
			}
		}
	}
}
