/*
 * Drives one mission-mode level. It wires the player's game-flow callbacks and the mission's star
 * callbacks, checks the mission goal every 0.1 seconds, and redraws the progress bar, star markers
 * and distance sign. Init must run before Unity calls Start, because Start reads the mission
 * through RegisterEvent. The game then runs GameReady, a 2.6-second goal intro, the countdown and
 * GameEndCountDown. It ends in either GameComplete or GameOver, and both show the mission result
 * screen. A completed run with at least one star also moves the saved chapter and mission in
 * PlayerPrefs forward.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

public class MissionController : MonoBehaviour {
	
	private Mission mission;
	private MissionModule.MissionPreview preview;
	
	private bool bMissionComplete = false;
	private float fCurrentTime;
	private float fPreviousTime;
	
	private InGameScriptCS hInGameScriptCS;
	private ControllerScriptCS hControllerScriptCS;
	private CameraControllerCS hCameraControllerCS;

	/// <summary>
	/// Each value is the fraction of the whole bar reached in one star band. Each later band adds
	/// onto the value stored for the band before it, so these values carry over from one tick to
	/// the next.
	/// </summary>
	private float amount_01;
	private float amount_02;
	private float amount_03;
	private int currentStar;

	void Start(){
		
		GameObject playerObj = GameObject.Find("Player");
		hInGameScriptCS = (InGameScriptCS)playerObj.GetComponent( typeof( InGameScriptCS ) );
		hControllerScriptCS = (ControllerScriptCS)playerObj.GetComponent( typeof( ControllerScriptCS ) );
		hCameraControllerCS = (CameraControllerCS)GameObject.Find("Main Camera").GetComponent( typeof( CameraControllerCS ) );

		// set uiData from missionPreviewTable

		preview = UISystem.Instance.levelConditionUIMgr.getPreview();

		RegisterEvent();
	}

	void FixedUpdate(){
		// fPreviousTime marks the last check. Once at least 0.1 s has passed, the mission check
		// runs and the UI is refreshed; the check stops for good after it first returns true.
		// Otherwise only the current time is sampled. The arrow animation below advances on every
		// fixed step.
		if( fCurrentTime - fPreviousTime >= 0.1f ){
			if(bMissionComplete == false)
			{
                bMissionComplete = mission.Check();
			}
			fPreviousTime = fCurrentTime;
			fCurrentTime = Time.time;
			
			SetUI();
		}
		else{
			fCurrentTime = Time.time;
		}		
		
		if (UISystem.Instance.gameLevelUIMgr.GetbArrowMove ()) {
			UISystem.Instance.gameLevelUIMgr.LeftArrowMove ();
			UISystem.Instance.gameLevelUIMgr.RightArrowMove ();
		}
	}

	/// <summary>
	/// An existing Mission instance is kept and only re-initialised with the new data.
	/// </summary>
	public void Init(MissionData missionData) {
		// set mission
		
		if (mission == null) {
			mission = new Mission ();
		}
		
		mission.Init (missionData);
	}

	private void RegisterEvent(){
		// register observer events
		hInGameScriptCS.GameReady = GameReady;
		hInGameScriptCS.GameEndCountDown = GameEndCountDown;
		hInGameScriptCS.GameComplete = GameComplete;
		hInGameScriptCS.GameOver = GameOver;    //give a function to delegate

		mission.Target1Done = Target1Done;
		mission.Target2Done = Target2Done;
		mission.Target3Done = Target3Done;
		// target star and go task setting

		ConditionType conditionType = mission.GetTarget (1).type;
		UISystem.Instance.gameLevelUIMgr.SetTitle ((int)conditionType); 

		UISystem.Instance.gameLevelUIMgr.SetLevelGoalSign ((int)conditionType);
		// Picks the goal text that matches the current language code. For any code other than
		// these five, the goal value is left unset.
		if(LanguageManager.Instance.GetLanguage().Equals("CHIJ")) {
			UISystem.Instance.gameLevelUIMgr.SetLevelGoalValue(preview.missionTarget_chij);
		} else if(LanguageManager.Instance.GetLanguage().Equals("CHIF")) {
			UISystem.Instance.gameLevelUIMgr.SetLevelGoalValue(preview.missionTarget_chif);
		} else if(LanguageManager.Instance.GetLanguage().Equals("ENG")) {
			UISystem.Instance.gameLevelUIMgr.SetLevelGoalValue(preview.missionTarget_eng);
		} else if(LanguageManager.Instance.GetLanguage().Equals("JAP")) {
			UISystem.Instance.gameLevelUIMgr.SetLevelGoalValue(preview.missionTarget_jap);
		} else if(LanguageManager.Instance.GetLanguage().Equals("KOR")) {
			UISystem.Instance.gameLevelUIMgr.SetLevelGoalValue(preview.missionTarget_kor);
		}

		UISystem.Instance.gameLevelUIMgr.SetTargetNum (mission.GetTarget (1).type,mission); 

		if (conditionType == ConditionType.UseTime) {
			UISystem.Instance.gameLevelUIMgr.SetTimeUI();
		}
	}

	/// <summary>
	/// 準備-開場動畫
	/// </summary>
	private void GameReady(){				//c2:儲存這個方法的宣告, 建立觀察者的第3步驟
		// initial mission data
		mission.GameReady();
		hCameraControllerCS.SetCameraState (CameraControllerCS.CameraState.Gameplay);

		// let UI go onscreen
		UISystem.Instance.gameUIMgr.SetGameUIOnOrOff(true);	
		// The state is set to Ready here and only moves to Countdown after PrepareForGame waits
		// 2.6 s for the goal animation.
		hInGameScriptCS.StartCountDown();		//讓遊戲開始

        hInGameScriptCS.SetGameState(InGameScriptCS.GameState.Ready);
		StartCoroutine(PrepareForGame());		//day7:start this method, 狀態切換
	}

	private void GameEndCountDown() {				//SC保留 執行相關結束倒數的工作, 在Event裡。
		// -3, -2, -1 .... zero, finish countDown
		hControllerScriptCS.StartRun ();
		TeamManager.Instance.PlayCharacterTagSound(false, 0);
	}

	private IEnumerator PrepareForGame(){			//執行的動作在這裡
		
		StartCoroutine(UISystem.Instance.gameLevelUIMgr.LevelGoal());		//day7:執行類似aniamtion occur
		yield return new WaitForSeconds(2.6f);		//day7:執行類似教學時，等待動畫與字出現
		hInGameScriptCS.SetGameState(InGameScriptCS.GameState.Countdown);	//underway -> else -> countdown -> else, 狀態切換
	}

	private void GameComplete() {
		mission.GameComplete ();
		// Goals met only at the finish line (UseTime) count now; each check earns at most one star.
		for (int i = 0; i < 3; i++)
			mission.Check ();
		currentStar = mission.GetStar ();
		
		// Only a run that earns at least one star unlocks further levels. The mission status is
		// reported for every result, including zero stars.
		if (currentStar > 0) {
			int cid = UISystem.Instance.selectLevelUIMgr.getScene();
			UpdateMissionRecord (cid, TeamManager.CurrentLevel);
		}
		
		MissionModule.GetInstance ().UpdateMissionStatus (mission.data, currentStar);
		
		StartCoroutine(ToStop(currentStar));
	}

	private void UpdateMissionRecord(int cid, int mid) {
		// current finished mission record
		int currPid = PlayerPrefs.GetInt ("Chapter") * 10 + PlayerPrefs.GetInt ("Mission");
		int myPid = cid * 10 + mid;
		
		int chapterMax = GameDataManager.RESERVE_VERSION ? 2 : 4;
		// Only clearing the furthest saved level, or one past it, moves the save forward;
		// replaying an earlier level leaves it unchanged. Example: clearing 2-10 gives mid 11 and
		// cid 3. With chapterMax 2 the save stays at 2-10, and with chapterMax 4 it becomes 3-1.
		if (myPid >= currPid) {
			mid ++;
			
			if(mid > 10){
				cid ++;
				if(cid > chapterMax) {
					cid = chapterMax;
					mid = 10;
				} else {
					mid = 1;
				}
			}
			
			PlayerPrefs.SetInt ("Chapter", cid);
			PlayerPrefs.SetInt ("Mission", mid);

			DeviceManager.Instance.UMPlayerLevelReport();
		}
	}

    private IEnumerator ToStop(int stars)
    {
		// Waits briefly before the result. With zero stars it shows the failure result, waits 2 s,
		// then shows the same zero-reward screen as GameOver. Otherwise it shows the success
		// result and waits 5 s if character 10006 is on the team, or 3 s if not, then shows the
		// stars and the run's gold with its bonuses.
		yield return new WaitForSeconds(0.5f);
		
		if(stars<=0){
			hInGameScriptCS.CalculateResult(false);
            yield return new WaitForSeconds(2f);

			GameOver();
		}
		else{
			hInGameScriptCS.CalculateResult(true);
			if(TeamManager.Instance.CheckCharacter(10006))	// 10006 this is id of freeGift-jelly
				yield return new WaitForSeconds(5f);
			else
            	yield return new WaitForSeconds(3f);
            
			//out to change UI!!
			UISystem.Instance.CloseUI(GameUI.UIName);
			UISystem.Instance.CloseUI(GameLevelUI.UIName);
            UISystem.Instance.ShowUI(MissionResultUI.UIName);
			UISystem.Instance.missionResultUIMgr.SetResultInfo(stars, MoneyAndScoreControll.GetInstance().GetGold());
		}
    }

	/// <summary>
	/// Used both by the player's game-over callback and by a zero-star finish. It shows the result
	/// screen with no stars and no gold.
	/// </summary>
	private void GameOver(){
		UISystem.Instance.CloseUI(GameUI.UIName);
		UISystem.Instance.CloseUI(GameLevelUI.UIName);
		UISystem.Instance.ShowUI(MissionResultUI.UIName);
		UISystem.Instance.missionResultUIMgr.SetResultInfo(0, 0);
	}

	//---------target event-------
	private void Target1Done() {
		StartCoroutine(UISystem.Instance.gameLevelUIMgr.StarOne ());
	}

	private void Target2Done() {
		StartCoroutine(UISystem.Instance.gameLevelUIMgr.StarTwo ());
	}

	private void Target3Done() {
		StartCoroutine(UISystem.Instance.gameLevelUIMgr.StarThree ());
	}

	//--change UI setting
	private void SetUI(){

		// For UseTime goals the bands assume target 3 < target 2 < target 1, and the bar empties
		// as progress grows. Example: with targets 3/2/1 = 30/60/90 and progress 45, the second
		// band gives (45-30)/(60-30) = 0.5. Then amount_02 = amount_01 + 0.167, the bar shows 1 -
		// amount_02, and the star-time marker drops to 2.
		if (mission.GetTarget (1).type == ConditionType.UseTime) {
			if (mission.GetProgress ()  <= mission.GetTarget (3).count) {
				float progress = mission.GetProgress () / (float)mission.GetTarget (3).count;
				amount_01 = progress / 3f;
				UISystem.Instance.gameLevelUIMgr.SetSchedule(1f-amount_01);
			} else if (mission.GetProgress () > mission.GetTarget (3).count && mission.GetProgress () <= mission.GetTarget (2).count) {
				float progress01 = (mission.GetProgress () - (float)mission.GetTarget (3).count) / ((float)mission.GetTarget (2).count-(float)mission.GetTarget (3).count);
				amount_02 = amount_01 + progress01 / 3f;
				UISystem.Instance.gameLevelUIMgr.SetEvaluateStarTime (2);
				UISystem.Instance.gameLevelUIMgr.SetSchedule(1f-amount_02);
			} else if (mission.GetProgress () > mission.GetTarget (2).count && mission.GetProgress () <= mission.GetTarget (1).count) {
				float progress02 = (mission.GetProgress () - (float)mission.GetTarget (2).count) / ((float)mission.GetTarget (1).count-(float)mission.GetTarget (2).count);
				amount_03 = amount_02 + progress02 / 3f;
				UISystem.Instance.gameLevelUIMgr.SetEvaluateStarTime (1);
				UISystem.Instance.gameLevelUIMgr.SetSchedule(1f-amount_03);
			} else if (mission.GetProgress () > mission.GetTarget (1).count) {
				// Once progress passes target 1's count, the bar stops updating and the star-time
				// marker shows 0.
				UISystem.Instance.gameLevelUIMgr.SetEvaluateStarTime (0);
			}
		} else {
			// For other goals the bands run upward, with target 1 < target 2 < target 3, and the
			// bar fills. Example: with targets 100/200/300 and progress 250, (250-200)/(300-200) =
			// 0.5, so amount_03 = amount_02 + 0.167. Progress of exactly 300 sets the bar straight
			// to 1.
			if (mission.GetProgress () <= mission.GetTarget (1).count) {
				float progress = mission.GetProgress () / (float)mission.GetTarget (1).count;
				amount_01 = progress / 3f;
				UISystem.Instance.gameLevelUIMgr.SetSchedule(amount_01);
			} else if (mission.GetProgress () > mission.GetTarget (1).count && mission.GetProgress () <= mission.GetTarget (2).count) {
				float progress01 = (mission.GetProgress () - (float)mission.GetTarget (1).count) / ((float)mission.GetTarget (2).count-(float)mission.GetTarget (1).count);
				amount_02 = amount_01 + progress01 / 3f;
				UISystem.Instance.gameLevelUIMgr.SetSchedule(amount_02);
			} else if (mission.GetProgress () > mission.GetTarget (2).count && mission.GetProgress () <= mission.GetTarget (3).count) {
				float progress02 = (mission.GetProgress () - (float)mission.GetTarget (2).count) / ((float)mission.GetTarget (3).count-(float)mission.GetTarget (2).count);
				amount_03 = amount_02 + progress02 / 3f;
				if(mission.GetProgress() == mission.GetTarget (3).count){
					amount_03 = 1f;
				}
				UISystem.Instance.gameLevelUIMgr.SetSchedule(amount_03);
			} else if (mission.GetProgress () > mission.GetTarget (3).count) {
				UISystem.Instance.gameLevelUIMgr.SetSchedule(1f);
			} 
		}

		// While the target distance has not been passed, the sign shows the fraction still left; a
		// target of 1000 with mileage 250 gives 0.75. Convert.ToInt32 is applied to the mileage
		// only for this comparison. Once the target is passed, the sign is set to 0.
		if (mission.GetTargetDistance () >= Convert.ToInt32(hControllerScriptCS.getCurrentMileage())) {
			UISystem.Instance.gameLevelUIMgr.SetDistanceSign ((mission.GetTargetDistance () - hControllerScriptCS.getCurrentMileage()) / mission.GetTargetDistance ());
			UISystem.Instance.gameLevelUIMgr.SetEvaluateStarNum (mission.GetTarget (1).type,mission.GetTarget (1).count, mission.GetProgress ());
		} else {
			UISystem.Instance.gameLevelUIMgr.SetDistanceSign (0);
		}

	}
}
