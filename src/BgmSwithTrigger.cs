using UnityEngine;

public class BgmSwithTrigger : BaseTrigger {
	public PatchLocation location = PatchLocation.Boat;	// the place whose music plays from here on

	// Use this for initialization
	void Start () {
		Initialize ();	
	}

	public override void TriggerEvent(){
		GameDataManager.Instance.hPatchesRandomizerCS.ChangeMusic(location);
	}
}
