/*
 * Runs the player character during a run: it builds the model, finds its attachment bones, fires
 * character-specific passive skills and reacts to contact with level elements. Awake caches
 * sibling components, creates the model, then finds bones by hierarchy path under it, so
 * CreatePlayer must run before CreatePlayerCarry. HandleColliderElement dispatches by element
 * type. An obstacle hit either uses up a protective cap or costs a life, and a hit the player
 * survives calls Revive, which grants a timed, blinking ghost state. The static
 * PowerupsMainControllerCS.IsGhost flag, shared with the powerup code, makes obstacle contacts be
 * ignored.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Seconds that must pass between passive-skill checks.
	/// </summary>
	private const float fFrequencyTime = 1.0f; /* frequency trigger event */
	/// <summary>
	/// Seconds the ghost state lasts after a revive.
	/// </summary>
	private const float fReviveGhostTime = 3.0f;
	private ControllerScriptCS hControllerScriptCS;
	private PowerupsMainControllerCS hPowerupsMainControllerCS;
	private InGameScriptCS hInGameScriptCS;
	private CameraControllerCS hCameraControllerCS;
	private CharacterEffectController hCharEffectCtrl;

	[HideInInspector]
	public GameObject character;
	[HideInInspector]
	public GameObject characterSurface;
	[HideInInspector]
	public Transform characterHead;
	[HideInInspector]
	public Transform characterLeftFoot;
	[HideInInspector]
	public Transform characterRightFoot;
	[HideInInspector]
	public Transform characterLeftHand;
	[HideInInspector]
	public Transform characterRightHand;
	[HideInInspector]
	public GameObject characterMagnatism;
	CharacterData characterData;
	GameObject characterCan;
	Animator characterCanAnimtor;
	
	GameObject characterSpinach;
	Animator characterSpinachAnimtor;
	IEnumerator eatAnimRoutine;
	private GameObject hitPlayerObstacle;
	/// <summary>
	/// Elapsed time in the current ghost window; GhostState advances it, and Revive resets it to 0,
	/// restarting the window.
	/// </summary>
	private float fReviveTime = 0;
    private float fSkillRecordDistance = 0;
	private float fLastPassedDistance = 0;
	private float fRecordTime = 0;
	/// <summary>
	/// Limits the revive granted by character 10006 to once per component lifetime.
	/// </summary>
	private bool bSupermanActive = false;
	void Awake () {
		hControllerScriptCS = (ControllerScriptCS)GetComponent(typeof(ControllerScriptCS));
		hPowerupsMainControllerCS = (PowerupsMainControllerCS)GetComponent(typeof(PowerupsMainControllerCS));
		hInGameScriptCS = (InGameScriptCS)GetComponent(typeof(InGameScriptCS));
		hCharEffectCtrl = (CharacterEffectController)GetComponent(typeof(CharacterEffectController));
		hCameraControllerCS = (CameraControllerCS)GameObject.Find("Main Camera").GetComponent(typeof(CameraControllerCS));
		CreatePlayer();
		// Bones are found under a child of PlayerMesh named by the character's logicName.
		CreatePlayerCarry(characterData.logicName);
	}
	
	void Start () {
		GameDataManager.Instance.hPlayerControllerCS = this;
	}
	
	void FixedUpdate () {
		if(!hInGameScriptCS.isGameRun()) 
			return;
		
		if(Time.time - fRecordTime > fFrequencyTime) {
			// Same once-per-second throttle as the pet: only mileage covered since the previous
			// check is added.
			fSkillRecordDistance += GetPassedDistance();
			fRecordTime = Time.time;
			if(!hInGameScriptCS.isLifeZero()) {	
				CallCharSkill();
			}
		}
	}
	
	float GetPassedDistance(){
		float fCurrentMileage = hControllerScriptCS.getCurrentMileage();
		float result = fCurrentMileage - fLastPassedDistance;
		fLastPassedDistance = fCurrentMileage;
		return result;
	}
	
	private void CreatePlayer() {
		characterData = CharacterModule.Instance.GetCurrentCharacterData();
		character = TeamManager.Instance.CreateGameCharacter (transform.Find("PlayerRotation/PlayerMesh"));
		RaycastHit   hit;
		Ray   ray = new Ray(transform.position,Vector3.down);
		// A downward raycast of up to 10000 units drops the player onto the ground below; if
		// nothing is hit, the height is left unchanged.
		if(Physics.Raycast(ray,out hit,10000)){
			transform.position = new Vector3(transform.position.x,hit.point.y,transform.position.z);
		}
		hControllerScriptCS.SetMecanimController(character.transform.GetComponent<MecanimControl>());
	}
		
	private void CreatePlayerCarry(string characterName) {
		characterSurface = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/Surface").gameObject;
		characterHead = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head/Bip001 HeadNub");
		characterLeftFoot = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 L Thigh/Bip001 L Calf/Bip001 L Foot");
		characterRightFoot = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R Thigh/Bip001 R Calf/Bip001 R Foot");
		characterLeftHand = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger0");
		characterRightHand = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 R Finger0");


		// Keeps the magnet visible across rebuilds: it is active only if the previously found
		// magnet was active, and on the first call it starts inactive.
		bool active = false;
		if(characterMagnatism && characterMagnatism.activeSelf){
			active = true;
		}
		characterMagnatism = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 R Finger1/Magnatism").gameObject;
		characterMagnatism.SetActive(active);

		characterCan = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/item_spinach_p01_skin").gameObject;
		characterSpinach = transform.Find("PlayerRotation/PlayerMesh/"+characterName+"/item_spinach_p02_skin").gameObject;

		if(characterCan != null) {
			characterCanAnimtor = characterCan.GetComponent<Animator>();
		}
		if(characterSpinach != null){	
			characterSpinachAnimtor = characterSpinach.GetComponent<Animator>();
		}
	}
		
	void CallCharSkill(){		
		// Example: with totals of 990 and then 1020, character 10004 gets the cap at the 1020
		// check and the total returns to 0; for 10005, past 2000 the total resets either way, but
		// Aircraft is granted only when GetDriveState is false.
		if(characterData.id == 10004){
			if(fSkillRecordDistance > 1000)
			{
				hPowerupsMainControllerCS.collectedPowerup(Convert.ToInt32(PowerUps.ProtectiveCap), 0, false);
				fSkillRecordDistance = 0;
			}
		}else if(characterData.id == 10005){
			if(fSkillRecordDistance>2000)
			{
				if(hControllerScriptCS.GetDriveState())
				{
					fSkillRecordDistance=0;
				}
				else
				{
					hPowerupsMainControllerCS.collectedPowerup(Convert.ToInt32(PowerUps.Aircraft),3f,false);
					fSkillRecordDistance=0;
				}
			}
		}
	}
	
	public int GetPlayerLives() {
		// Read fresh from CharacterModule on each call rather than from the cached characterData.
		return CharacterModule.Instance.GetCurrentCharacterData().lives;
	}
	
	public void Revive() {	

		// Without an active surface there is nothing to blink, so the revive is skipped entirely.
		if(characterSurface == null || !characterSurface.activeSelf) return;
		
		fReviveTime = 0;
		PowerupsMainControllerCS.IsGhost = true;
		// Stops the powerup controller's string-started GhostEffect so two blink routines do not
		// fight over the renderer.
		hPowerupsMainControllerCS.StopCoroutine("GhostEffect");
		StartCoroutine(GhostEffect(characterSurface.transform));
		StartCoroutine(GhostState());

		TeamManager.Instance.ResetCharacterScale();

		hCharEffectCtrl.spinachEffect.SetActive(false);
		hCharEffectCtrl.PlayGiddyEffect(false);
		characterHead.gameObject.SetActive(true);
	}
	
	IEnumerator GhostState() {
		// While the ghost powerup is in use it owns IsGhost, so this routine only clears the timer
		// and leaves the flag alone.
		if(hPowerupsMainControllerCS.isUseGhostPowerUp()) {
			fReviveTime = 0;
			yield return 0;
			yield break;
		}
		
		// IsGhost is reasserted every frame, so anything clearing it inside the 3 seconds is
		// overridden; afterwards it is cleared unless a ghost powerup has started meanwhile.
		while(fReviveTime<fReviveGhostTime){	
			PowerupsMainControllerCS.IsGhost = true;
			fReviveTime += Time.deltaTime;
			yield return 0;
		}
		
		if(!hPowerupsMainControllerCS.isUseGhostPowerUp()) {
			PowerupsMainControllerCS.IsGhost = false;
		}
		fReviveTime = 0;	
	}
	
	IEnumerator GhostEffect(Transform transform) {
		int count = 0;
		bool enable = false;
		
		// Twelve toggles 0.2 s apart give 2.4 s of blinking, starting hidden; the last value
		// applied is enabled, so the surface ends visible.
		while(count < 12){
			transform.gameObject.renderer.enabled = enable;
			yield return new WaitForSeconds(0.2f);
			count++;
			enable = !enable;
		}
	}
	
	public void HandleDie() {
		// Priority on death: a single revive if character 10006 is on the team, else the upgrade
		// guide if the tutorial and upgrade checks pass, else the normal revive UI.
		if(TeamManager.Instance.CheckCharacter(10006) && !bSupermanActive){
			UISystem.Instance.gameUIMgr.CreateSuperManReve();
			bSupermanActive = true;
			hInGameScriptCS.ReviveGame();
		}else if(TutorialManager.Instance.CheckTutorialState(eTutorialFinger.eArtifact) &&
			UISystem.Instance.gameLevelUIMgr.IsUpgradeThisCharacter()) {
			TutorialManager.Instance.ShowGuideIntensify();
		}
		else {
			UISystem.Instance.gameUIMgr.Revive();
		}
	}
	
	public void OnGameVictory() {
		transform.Find("PlayerEffect/Eff_Spinach01").gameObject.SetActive(false);

		hCharEffectCtrl.ghostEffect1.SetActive(false);
		hControllerScriptCS.mecanimControl.CrossFade("Victory", 1.0f);
	}
	
	public void HandleColliderElement(BaseElement element) {
		// The element handles itself first; element types not listed get no player-side reaction.
		element.HandleCollider();

		ElementType elementType = element.elementType;
		switch (elementType) {
			case ElementType.Obstacle:
				ColliderWithObstacle(element);
				break;
			case ElementType.NPC:
				CollidedWithNPC(element);
				break;
			case ElementType.Trap:
				CollidedWithTrap();
				break;
			case ElementType.Trigger:
				CollidedWithTrigger(element);
				break;
			case ElementType.Driver:
				CollidedWithDriver(element);
				break;
			case ElementType.Projectile:
				ColliderWithProjectile();
				break;
		}
	}
	
	public void CollidedWithTrap() {
		if (!hInGameScriptCS.isLifeZero()){
			hControllerScriptCS.setPitValues();
		}
	}
	
	public void CollidedWithObstacle(HurtType type) {
		// A false result means no life was lost, so nothing else happens.
		if(!hInGameScriptCS.decrementLife(type))
			return;
		
		hControllerScriptCS.HandleHurt();
		UISystem.Instance.gameUIMgr.SetCurrentLife(hInGameScriptCS.getCurrentLife());
		if (hInGameScriptCS.isLifeZero()){
			// The last obstacle hit decides the death animation type: Stumble if its BaseObstacle
			// is flagged stumble, Normal otherwise.
			if (hitPlayerObstacle != null) {
				if(hitPlayerObstacle.GetComponent<BaseObstacle>().stumble) {
					hControllerScriptCS.DeathType = DeathType.Stumble;
				}
				else {
					hControllerScriptCS.DeathType = DeathType.Normal;
				}
			}
            if (hControllerScriptCS.isPitFalling())
            {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_afraidofheight, false, 0);
            }
            else
            {
                // Range(0, 3) on ints yields 0, 1 or 2, picking one of the three death sounds.
                int value = UnityEngine.Random.Range(0, 3);
                if (value == 0)
                {
                    AudioManager.Instance.PlaySound(AudioManager.AudioName.se_dead01, false, 0);
                }
                else if (value == 1)
                {
                    AudioManager.Instance.PlaySound(AudioManager.AudioName.se_dead02, false, 0);
                }
                else
                {
                    AudioManager.Instance.PlaySound(AudioManager.AudioName.se_dead03, false, 0);
                }
            }
			hCameraControllerCS.setCameraShakeImpulseValue(1);
			
			AudioManager.Instance.ChangeBgmVolume(0.5f);
			GameEvent.OnEvent("DeathCount");
		}
		else {
			// The hit cost a life but lives remain, so the player becomes a ghost briefly.
			Revive();
		}
	}
	
	void ColliderWithProjectile() {
		if(GameDataManager.Instance.hBossScriptCS != null) {
			BossGuy bossGuy = (BossGuy)GameDataManager.Instance.hBossScriptCS;
			// When the boss reports dead, a projectile hit turns on ghost mode, switches the
			// camera, and clears the flag so this runs once per boss death.
			if(bossGuy.IsBossDead()) {
				PowerupsMainControllerCS.IsGhost = true;
				hCameraControllerCS.DefeatBossCamera();
				bossGuy.SetBossDeadFlag(false);
			}
		}
	}
	
	void ColliderWithObstacle(BaseElement element) {
		// Recorded even while ghosted; CollidedWithObstacle reads it to choose the death type.
		hitPlayerObstacle = element.gameObject;
		if(!PowerupsMainControllerCS.IsGhost) {
			// An active cap absorbs the hit: it is used up and the player gets the revive ghost
			// window instead of losing a life.
			if(hPowerupsMainControllerCS.isProtectiveCapActive()){
				hPowerupsMainControllerCS.SetProtectiveCapActive(false);
				Revive();
			}
			else{
				CollidedWithObstacle(HurtType.Normal);
			}
		}
	}
	
	void CollidedWithNPC(BaseElement element) {
		Npc npc = (Npc)element;
		bool b = PowerupsMainControllerCS.IsGhost;
		npc.CollidedWithSomething(b);
	}
	
	void CollidedWithDriver(BaseElement element) {
		hControllerScriptCS.CallDriver((Driver)element);
	}
	
	void CollidedWithTrigger(BaseElement element) {
		BaseTrigger trigger = (BaseTrigger)element;
		trigger.TriggerEvent();
	}
	
	public CharacterData GetCharacterData(){
		return characterData;
	}
	
	public void HidePlayer() {
		// The player is hidden only once lives are zero.
		if(hInGameScriptCS.isLifeZero()) {
			characterMagnatism.SetActive(false);
			characterSurface.renderer.enabled = false;
			characterHead.gameObject.SetActive(false);
		}
	}
	
	public void EatSpinach(){
		characterCan.SetActive(true);
		// The routine is kept so StopEatSpinach can stop this exact instance.
		eatAnimRoutine = EatAnim();
		StartCoroutine(eatAnimRoutine);
	}
	public void StopEatSpinach()
	{
		characterCan.SetActive(false);
		if(eatAnimRoutine != null) {
			StopCoroutine(eatAnimRoutine);
		}
	}
	/// <summary>
	/// At 0.2 s the can and spinach animations start, and the spinach hides 0.46 s later, at 0.66 s
	/// in; the can stays visible until StopEatSpinach.
	/// </summary>
	IEnumerator EatAnim(){
		yield return new WaitForSeconds(0.2f);
		characterCanAnimtor.SetInteger("play", 1);
		characterSpinach.SetActive(true);
		characterSpinachAnimtor.SetInteger("play", 1);
		yield return new WaitForSeconds(0.46f);
		characterSpinach.SetActive(false);
	}
}
