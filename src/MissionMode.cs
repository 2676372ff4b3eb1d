/*
 * Game mode for a single mission. Enter creates a MissionController, shows the in-game UIs and
 * launches the game; Exit destroys that controller and deletes those UIs.
 */
using UnityEngine;

public class MissionMode : BaseMode {
	private MissionData missionData;
	private GameObject go;

	public void Init(MissionData missionData){
		this.missionData = missionData;
	}

	public override void Enter ()
	{
		GameDataManager.Instance.allowToCreateElement = true;
		
		go = new GameObject("MissionController");
		MissionController controller = go.AddComponent<MissionController>();
		// Init is called right after AddComponent, so the mission is set before the controller's
		// Start runs.
		controller.Init(missionData);
		
		UISystem.Instance.ShowUI(GameUI.UIName);
		UISystem.Instance.ShowUI(GameLevelUI.UIName);

		InGameScriptCS inGameScriptCS = (InGameScriptCS)GameObject.Find("Player").GetComponent( typeof( InGameScriptCS ) );
		inGameScriptCS.LaunchGame();
	}

	public override void Exit ()
	{
		Object.DestroyImmediate(go);
		UISystem.Instance.DelUI(GameUI.UIName);
		UISystem.Instance.DelUI(GameLevelUI.UIName);
	}

	public MissionData GetMission(){
		return missionData;
	}
}
