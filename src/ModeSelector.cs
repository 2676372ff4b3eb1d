/*
 * A singleton, created on first use, that records the chosen parkour mode and mission and owns the
 * current BaseMode. SelectMission or SelectEndless sets that mode, and Start and Exit pass on to
 * it, so one of the two select methods must run first. The stored chapter and mission ids let
 * RestartGame replay the same mission.
 */
using UnityEngine;

// The tool that be used to switch ParkourMode. Usually in MenuSate to choose which mode user want to play with.
public class ModeSelector  
{
	
	private ParkourMode mode;				// Current parkour mode
	private BaseMode currentMode;			// Current game mode

	//Mission
	private int chapterId;
	private int missionId;
	private static ModeSelector instance = null;
	
	public static ModeSelector GetInstance() {
		
		if (instance == null) {
			instance = new ModeSelector();
		}
		
		return instance;
	}

	public ParkourMode Mode{
		get { return mode; }
		set { mode = value; }
	}
	
	public BaseMode CurrentMode {
		get { return currentMode;}
	}
	
	public void Start(){
		currentMode.Enter();
	}
	
	public void Exit(){
		currentMode.Exit();
	}

	public void SelectMission(int cid, int mid){
		if(GameDataManager.DEBUG_MODE){
			Debug.Log("Mission Start: " + cid + " - " + mid);
		}
		mode = ParkourMode.Mission;
		chapterId = cid;
		missionId = mid;
		// If the current mode is already a MissionMode, it is reused and only given the new
		// mission data; any other mode is replaced.
		if(currentMode == null || !currentMode.GetType().Equals(typeof(MissionMode)))
			currentMode = new MissionMode();
		MissionData missionData = MissionModule.GetInstance().GetMissionData(cid, mid);
		((MissionMode)currentMode).Init(missionData);

		Boot.Instance.stateMachine.ChangeState(GameState.StateName);
		// show the pet if it is hidden
		if(UISystem.Instance.characterSelectUIMgr.petObj!=null)
		{
			if(!UISystem.Instance.characterSelectUIMgr.petObj.activeSelf)
			UISystem.Instance.characterSelectUIMgr.petObj.SetActive(true);
		}


		DeviceManager.Instance.UMStartLevel(UISystem.Instance.selectLevelUIMgr.getScene(), TeamManager.CurrentLevel);
	}

	public void SelectEndless(){
		mode = ParkourMode.Endless;
		currentMode = null;
		currentMode = new EndlessMode();
		UISystem.Instance.menuUIMgr.EndlessEnterGame ();
	}

	public void RestartGame(){
		// A restart goes through the menu. First a done-handler is set on the menu state, then the
		// menu state is entered. When that state is done, the scheduler gets a one-frame callback
		// that selects the stored mission, or endless mode, again.
		Boot.Instance.stateMachine.SetStateDoneEvent(MenuState.StateName, new State.UpdateStateHandler(
			() =>{
				Assets.Script.Common.Scheduler.Instance.AddFrame(1,false,
				      ()=>{
						switch(mode){
							case ParkourMode.Mission:
								SelectMission(chapterId, missionId);
								break;
							case ParkourMode.Endless:
								SelectEndless();
								break;
						}
				      });
			})
		);
		Boot.Instance.stateMachine.ChangeState(MenuState.StateName);
	}
}
