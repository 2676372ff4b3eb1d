/*
 * Start initializes the UI, scene, setting and language singletons in that order, then the state
 * machine; Update ticks the scheduler before the state machine each frame.
 */
using UnityEngine;
using Assets.Script.Common;

public class Boot : MonoBehaviour {
	public static Boot Instance = null;
    public StateMachine stateMachine = new StateMachine();
	
	void Awake()
	{
		// A later Boot never replaces Instance, yet it is still kept alive across loads.
		if(Instance == null)
			Instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start () {
		// 1. UI
		UISystem.Instance.Init();
		// 2. CameraLayer
		SceneManager.Instance.Init();

        // 3. GameSetting
        GameSetting.Instance.Init();

        // 4. LanguageManager
        LanguageManager.Instance.Init();

        stateMachine.Initialize();
	}

    void Update()
    {
        Scheduler.Instance.Update();
        stateMachine.Update();
    }
}
