/*
 * Runs a coin that flies to the player once collected. Awake caches the player, the powerups
 * controller, the animator and the starting rotation, and OnEnable restores pose, scale and flags
 * so each activation starts the same way. Move stops the animator, reports the pickup and starts
 * the flight that Update drives until Disable awards the gold.
 */
using UnityEngine;

public class BounsGoldScriptCS : MonoBehaviour {

	private Transform player;
	
	private Animator animator;
	private bool isMove;
	private float StartTime;
	
	private PowerupsMainControllerCS hPowerupsMainControllerCS;
	private Vector3 v3LocalEuler;
	
	// Use this for initialization
	void Awake () {
		player = GameDataManager.Instance.tPlayer;
		hPowerupsMainControllerCS = GameDataManager.Instance.hPowerupsMainControllerCS;
		animator = this.GetComponent<Animator>();
		v3LocalEuler = this.transform.localEulerAngles;
	}
	
	void OnEnable(){
		this.transform.localScale = Vector3.one;
		this.transform.localEulerAngles = v3LocalEuler;
		this.transform.localPosition = Vector3.zero;
		isMove = false;
		StartTime = 0;
		animator.enabled = true;	
	}
	
	// Update is called once per frame
	void Update () {
		if(isMove){
			// The blend factor is elapsed time over 0.8, so it stays below 0.25 before the 0.2
			// second cutoff: each frame closes part of the gap toward a point 5 units above the
			// player.
			transform.position = Vector3.Lerp(transform.position,player.position+new Vector3(0,5,0),(Time.time - StartTime)/.8f);
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(.1f,.1f,.1f),(Time.time - StartTime)/.8f);
			if(Time.time - StartTime > .2f){
				isMove = false;
				Disable();
			}
		}
	}
	
	void Move(){
		// Disabling the animator keeps it from overriding the transform that Update now sets.
		animator.enabled = false;
		StartTime = Time.time;
		isMove = true;
		hPowerupsMainControllerCS.collectedPowerup(2,0,false);
	}
	void Disable(){
		// Gold is granted once the flight ends, then the parent object is hidden.
		PlayerModule.Instance.HandleGold(1, true);
		if(this.transform.parent.gameObject.activeSelf){
			this.transform.parent.gameObject.SetActive(false);
		}
	}
}
