/*
 * Bonus portal trigger: Register starts the portal effect and stops the feedback effect, firing
 * plays the feedback, and the object hides itself once the player passes.
 */
using UnityEngine;

public class BonusHintTrigger : BaseTrigger {
	public ParticleSystem bonusPortal;
	public ParticleSystem portalFeedback;
	
	private InGameScriptCS hInGameScriptCS;
	private Vector3 v3DistanceVector;
	private Transform tPlayer;
	private Transform tBonusPortal;
	// Use this for initialization
	void Start () {
		Initialize ();	
	}
	
	void FixedUpdate () {
		if(!hInGameScriptCS.isGameRun()){
			return;
		}
	
		// Deactivates this object once the player is more than 100 units ahead of it on x, checked
		// only while the game runs.
		if(tPlayer.position.x - transform.position.x > 100.0f){
			tBonusPortal.gameObject.SetActive(false);
		}
	}


	public override void Initialize(){
		base.Initialize();
		tBonusPortal = transform;
		tPlayer = GameDataManager.Instance.tPlayer;
		hInGameScriptCS = GameDataManager.Instance.hInGameScriptCS;
	}

	public override void Register(){
		if(bonusPortal != null)
			bonusPortal.Play ();
		if(portalFeedback != null)
			portalFeedback.Stop ();
	}

	public override void TriggerEvent(){
		if(portalFeedback != null)
			portalFeedback.Play ();
	}
}
