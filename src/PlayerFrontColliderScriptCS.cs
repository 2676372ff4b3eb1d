/*
 * Passes collisions from the player's front collider to PlayerController, ignoring them once lives
 * are zero. The hit is resolved to its element through CommonFuns.FindColliderElement; objects
 * with no BaseElement but tagged "Trap" are treated as traps.
 */
using UnityEngine;

public class PlayerFrontColliderScriptCS : MonoBehaviour {

	private InGameScriptCS hInGameScriptCS;
	
	private bool bEnableDetect = true;

	private PlayerController hPlayerControllerCS;
		
	void Start () {
		GameObject   player = GameObject.Find("Player");
		hInGameScriptCS = (InGameScriptCS)player.GetComponent(typeof(InGameScriptCS));
		hPlayerControllerCS = player.GetComponent<PlayerController>();
	}
	
	void OnCollisionEnter(Collision collision) {
		if(hInGameScriptCS.isLifeZero()) {
			return;
		}
		
		GameObject coll  = CommonFuns.FindColliderElement(collision.gameObject);
		BaseElement element = coll.GetComponent<BaseElement>();
		if(element) {
			hPlayerControllerCS.HandleColliderElement(element);
		}
		else if(collision.gameObject.CompareTag("Trap")) {
			hPlayerControllerCS.CollidedWithTrap();
		}
	}
}
