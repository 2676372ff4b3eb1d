/*
 * Keeps a companion pet at a fixed offset from the player and fires the pet's passive skill while
 * a run is in progress. Start asks TeamManager for the pet; with none it deactivates the object,
 * otherwise InitPet caches the player's components and attaches the pet model. About once per
 * second FixedUpdate adds the mileage covered since the last check to a running total, which
 * distance skills compare against their threshold. One-shot skills are guarded by flags so each
 * fires at most once per component lifetime, and AddPet swaps the model and skill data at runtime.
 */
using UnityEngine;
using System;
using System.Collections;

public class PetController : MonoBehaviour {

	/// <summary>
	/// Seconds that must pass between skill checks in FixedUpdate.
	/// </summary>
	private const float fFrequencyTime = 1.0f; /* frequency trigger event */
	
	private Transform tPet;
	/// <summary>
	/// World offset from the player: 10 units up and 5 back along z.
	/// </summary>
	private Vector3 v3PetOffset = new Vector3(0, 10, -5f);
					
	private Transform tPlayer;
	private InGameScriptCS hInGameScriptCS;
	private ControllerScriptCS hControllerScriptCS;
	private PowerupsMainControllerCS hPowerupsMainControllerCS;
	private Animator petAnimator;

	public PetData petData;
	public PetConstSkillData constSkillData;
	/// <summary>
	/// Mileage accumulated since a distance skill last fired; reset to 0 when it fires.
	/// </summary>
	private float fSkillRecordDistance = 0;
	/// <summary>
	/// Mileage at the previous check, so each check adds only the newly covered stretch.
	/// </summary>
	private float fLastPassedDistance = 0;
	private float fRecordTime = 0;
	private bool bFlyStart;
	private bool bAddOneLife;
	private bool bAddTwoLife;
	
	private IEnumerator Start() {
		GameDataManager.Instance.hPetControllerCS = this;
		// A null pet means none was brought; deactivating the object stops FixedUpdate, which
		// would otherwise use references InitPet never set.
		petData = TeamManager.Instance.CreateCamePet();
		if(petData != null) {
			constSkillData = PetModule.Instance.GetPetConstSkillDataById(int.Parse(petData.constSkillID));
		}
		else {
			constSkillData = null;
			gameObject.SetActive(false);
			yield break;
		}
		InitPet();
		yield return new WaitForEndOfFrame();
		tPet.position = tPlayer.position + v3PetOffset;
	}

	private void InitPet () {
		tPlayer = GameObject.Find("Player").transform;
		tPet = transform;
		hInGameScriptCS = (InGameScriptCS)tPlayer.GetComponent(typeof(InGameScriptCS));
		hControllerScriptCS = (ControllerScriptCS)tPlayer.GetComponent(typeof(ControllerScriptCS));
		hPowerupsMainControllerCS = (PowerupsMainControllerCS)tPlayer.GetComponent(typeof(PowerupsMainControllerCS));
              
		TeamManager.Instance.ChangeTeamPet(transform, PlayerModule.Instance.GetPet()); 
		// Parenting the model under this object makes it follow the pet transform that FixedUpdate
		// moves.
		petData.character.transform.position = transform.position;
		petData.character.transform.parent = transform;
		petData.character.transform.rotation = transform.rotation;
		petAnimator = petData.character.GetComponent<Animator>();
		petAnimator.SetInteger("pet_state", 1);
	}

	void FixedUpdate () {
		// Following the player happens every fixed step, even when the game is not running; only
		// the skill logic is gated.
		tPet.position = tPlayer.position + v3PetOffset;
		
		if(!hInGameScriptCS.isGameRun()) 
			return;
		
		// Example: with the last check at Time.time 10.0, the next runs on the first fixed step
		// after 11.0; if mileage was 120 then and is 150 now, 30 is added to the total.
		if(Time.time - fRecordTime > fFrequencyTime) {
			fSkillRecordDistance += GetPassedDistance();
			fRecordTime = Time.time;
			// Distance keeps accumulating after lives reach zero, but no skill is triggered.
			if(!hInGameScriptCS.isLifeZero()) {
				CallPetConstSkill();
			}
		}
	}
	
	float GetPassedDistance(){
		float fCurrentMileage = hControllerScriptCS.getCurrentMileage();
		// The first call compares against 0, so it returns all mileage covered so far.
		float result = fCurrentMileage - fLastPassedDistance;
		fLastPassedDistance = fCurrentMileage;
		return result;
	}
		
	void CallPetConstSkill(){
		if(constSkillData != null) {
			// The skill is chosen by matching constSkillData.id against PetConstSkillType values;
			// for the two distance skills, nums is parsed as the threshold, and float.Parse throws
			// if it is not numeric.
			if(constSkillData.id == Convert.ToInt32(PetConstSkillType.xitieshi)){
				
				// Example: with nums "500", the first check at or above 500 grants the powerup,
				// and the reset discards any overshoot.
				if(fSkillRecordDistance >= float.Parse(constSkillData.nums) ) {
					UISystem.Instance.gameUIMgr.CreatePetSkill();
					hPowerupsMainControllerCS.collectedPowerup(Convert.ToInt32(PowerUps.Magnetism), 0f, false);                                          
					fSkillRecordDistance = 0;
				}
			}
			else if(constSkillData.id == Convert.ToInt32(PetConstSkillType.protectCap)) {
				
				if(fSkillRecordDistance >= float.Parse(constSkillData.nums) ){
					UISystem.Instance.gameUIMgr.CreatePetSkill();
					hPowerupsMainControllerCS.collectedPowerup(Convert.ToInt32(PowerUps.ProtectiveCap), 0f, false);
					fSkillRecordDistance = 0;
				}
			}
			else if(constSkillData.id == Convert.ToInt32(PetConstSkillType.flyStart)){
				// Retried on every check until the countdown has ended and the Run animation is
				// playing, then never again.
				if(!bFlyStart && hInGameScriptCS.isCountDownEnd() && hControllerScriptCS.mecanimControl.IsPlaying("Run")) {
					UISystem.Instance.gameUIMgr.CreatePetSkill();
					hPowerupsMainControllerCS.collectedPowerup(Convert.ToInt32(PowerUps.Aircraft), 0f, false);
					bFlyStart = true;
				}
			}
			else if(constSkillData.id == Convert.ToInt32(PetConstSkillType.addOneLife)) {
				if(!bAddOneLife){
					UISystem.Instance.gameUIMgr.CreatePetSkill();
					// The flag is set before the delayed coroutine so checks during its one-second
					// wait cannot start another.
					bAddOneLife = true;
					StartCoroutine(ResumeLife(1));
				}
			}
			else if(constSkillData.id == Convert.ToInt32(PetConstSkillType.addTwoLife)) {
				if(!bAddTwoLife){
					Debug.Log("<color=blue>addTwoLife</color>");
					UISystem.Instance.gameUIMgr.CreatePetSkill();
					bAddTwoLife = true;
					StartCoroutine(ResumeLife(2));
				}				
			}
		}
	}
	
	IEnumerator ResumeLife(int lifes) {     
		yield return new WaitForSeconds(1.0f); 

		hInGameScriptCS.IncreaseLife(lifes);
	}
	
	/// <summary>
	/// Skill flags and the distance counters are not reset here, so one-shot skills already used
	/// stay used after a swap.
	/// </summary>
	public void AddPet (string petname, int petid) {
		if(petData != null) {
			DestroyImmediate(petData.character);	
		}
		
		gameObject.SetActive(true);
		// References come from GameDataManager.tPlayer rather than a name search, and the object
		// is reactivated in case Start disabled it.
		tPlayer = GameDataManager.Instance.tPlayer;
		tPet = transform;
		hInGameScriptCS = (InGameScriptCS)tPlayer.GetComponent(typeof(InGameScriptCS));
		hControllerScriptCS = (ControllerScriptCS)tPlayer.GetComponent(typeof(ControllerScriptCS));
		hPowerupsMainControllerCS = (PowerupsMainControllerCS)tPlayer.GetComponent(typeof(PowerupsMainControllerCS));
		
		// The prefab is loaded from the Resources path "Pet/" plus petname; the data and skill are
		// taken for petid at level 1.
		GameObject clone = Instantiate(Resources.Load("Pet/" + petname)) as GameObject;
		clone.transform.parent = tPet;
		clone.transform.position = this.transform.position;
		clone.transform.rotation = this.transform.rotation;
		
		Animator mecanimControl = clone.GetComponent<Animator>();
       	mecanimControl.SetInteger("pet_state", 1);
	
		
		petData = PetModule.Instance.petConfig.GetPetDataByLevel(petid, 1);
		constSkillData = PetModule.Instance.petConstSkillConfig.GetPetConstSkillDataById(int.Parse(petData.constSkillID));
	}	
}
