/*
 * Hands out scene layouts for a mission run in the order of the current mission's map list. It
 * reads the mission from ModeSelector, which must hold a MissionMode when this object is built.
 */
using UnityEngine;
using System.Xml.Serialization;

// Mission map used for loading map data from mission data.
public class MissionMap : MapManager {
	private MissionData currentMission; 	// Current mission used to load map
	private int currentLayoutIndex; 		// The map index of current mission map list
	private MissionMapConfig mapConfig;		// The config to get specific layout

	public MissionMap(){
		currentMission = ((MissionMode)ModeSelector.GetInstance().CurrentMode).GetMission();
		mapConfig = new MissionMapConfig(currentMission.chapterId);
	}

	public override SceneLayout LoadStartSceneLayout (bool isFresh)
	{
		SceneLayout.iCurrentGroupId = 1;
		return mapConfig.GetMissionLayout(currentMission.mapList[currentLayoutIndex]);
	}

	public override SceneLayout LoadSceneLayout (){
		// Moves to the next map and sets isCompleted on reaching the last entry; calls after that
		// keep returning the last map. With three maps, successive calls return indices 1, 2
		// (completed), then 2 again.
		currentLayoutIndex ++;

		if(currentLayoutIndex >= currentMission.mapList.Count - 1){
			isCompleted = true;
			currentLayoutIndex = currentMission.mapList.Count - 1;
		}

		return mapConfig.GetMissionLayout(currentMission.mapList[currentLayoutIndex]);
	}
}
