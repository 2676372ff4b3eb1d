/*
 * Lazily created singleton that owns every UI screen. Init instantiates the root prefab, finds the
 * camera and the screen parent, computes the virtual screen size and creates the manager objects.
 * Screens are addressed by name: ShowUI loads a screen's prefab once (LoadUI, cached by
 * LoadUIScene in uiSceneViews, inactive) and then activates it. CloseUI hides it, and DelUI
 * destroys it and forgets it. openedUI holds loaded names and openingUI holds visible ones.
 * Per-screen managers receive Init/Open/Close/Destroy only if registered under that name through
 * RegisterUIMgr. Init must run before any screen loads, because it sets the parent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// User interface system.
/// </summary>
public class UISystem
{
	private static UISystem _instance = null;
	/// <summary>
	/// The instance is made on first read, but Init is not called here; callers must call it once.
	/// </summary>
	public static UISystem Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new UISystem();
			}
			return _instance;
		}
	}

    //////////////////////////////////////////////////////////////////////////

    // Vip UI
    public VipUIMgr vipUIMgr;

    // Pet UI
    public PetUIMgr petUIMgr;

    // Menu UI
    public MenuUIMgr menuUIMgr;

    // Start Endless UI
    public StartEndlessUIMgr startEndlessUIMgr;

    // Activity UI
    public ActivityUIMgr activityUIMgr;

    // Sign Count Activity UI
    public SignCountActivityUIMgr signCountUIMgr;

    // Game UI
    public GameUIMgr gameUIMgr;

    //APP Main Logo UI
    public LogoUIMgr logoUIMgr;

    //APP Login UI
    public LoginUIMgr loginUIMgr;

    // MsgBox UI
    public MsgBoxUIMgr msgBoxUIMgr;

    // Notice UI
    public NoticeUIMgr noticeUIMgr;

    // Message UI
    public MessageUIMgr messageUIMgr;

    // Loading UI
    public LoadingUIMgr loadingUIMgr;

    // PetGift UI
    public PetGiftUIMgr petGiftUIMgr;

    //Prizer UI
    public LotteryUIMgr lotteryUIMgr;

    //CharGift UI
    public CharGiftUIMgr charGiftUIMgr;

    // PropShop UIMgr
    public PropShopUIMgr propShopUIMgr;

    // TopStatus UI
    public TopStatusUIMgr topStatusUIMgr;

    // GameLevel UI
    public GameLevelUIMgr gameLevelUIMgr;
	
	//Intensify UI
	public IntensifyUIMgr intensifyUIMgr;

    //Loading UI
    public LoadSceneUIMgr loadSceneUIMgr;

	//Gift Center UI
	public GiftCenterUIMgr giftCenterUIMgr;

    //Attendance UI
    public AttendanceUIMgr attendanceUIMgr;
    
	//Fresh Attendance UI
	public FreshAttendanceUIMgr freshAttanUIMgr;

	//SerialCode UI
	public SerialCodeUIMgr serialCodeUIMgr;

    //CheckUpdate UI
    public CheckUpdateUIMgr checkUpdateUIMgr;

    //Select Level UI
    public SelectLevelUIMgr selectLevelUIMgr;

    //Prop upgrade UI
    public PropUpgradeUIMgr propUpgradeUIMgr;

    //Total reward UI
    public TotalRewardUIMgr totalRewardUIMgr;

    //Month card tip UI
    public MonthCardTipUIMgr monthCardTipUIMgr;

	//Recharge shop UI
	public RechargeShopUIMgr rechargeShopUIMgr;
	
	//UIMissionResult
	public MissionResultUIMgr missionResultUIMgr;
	
    //UIEndlessResult
    public EndlessResultUIMgr endlessResultUIMgr;

    //Level Condition UI
    public LevelConditionUIMgr levelConditionUIMgr;

	//Character select and upgrade UI
	public CharacterSelectUIMgr characterSelectUIMgr;
	public CharacterUpgradeUIMgr characterUpgradeUIMgr;

	//Gift Pet UI
	public GoodGiftPetUIMgr goodGiftPetUIMgr;
	public GoodGiftOneUIMgr goodGiftOneUIMgr;
	public GoodGiftTwoUIMgr goodGiftTwoUIMgr;
	public GoodGiftThreeUIMgr goodGiftThreeUIMgr;
	public GoodGiftPlayerUIMgr goodGiftPlayerUIMgr;
	//////////////////////////////////////////////////////////////////////////
	private Transform uiSceneParent;
	/// <summary>
	/// Found under the child named "Camera" of the root prefab in Init.
	/// </summary>
	public Camera uiCamera;
	/// <summary>
	/// Screen size in UIRoot units, used by SetSpriteFullScreen.
	/// </summary>
	public int uiWidth;
	public int uiHeight;

    /// <summary>
    /// Names whose prefab has been instantiated. They stay here after closing, until DelUI.
    /// </summary>
    private List<string> openedUI = new List<string>();
	/// <summary>
	/// Names currently shown, in the order they were opened; ResortUI assigns depth by this order.
	/// </summary>
	private List<string> openingUI = new List<string>();

	/// <summary>
	/// Filled only by RegisterUIMgr, so a screen without an entry gets no manager callbacks.
	/// </summary>
	private Dictionary<string,BaseUIMgr> uiSceneMgrs = new Dictionary<string, BaseUIMgr>();
    /// <summary>
    /// Filled by LoadUIScene and emptied per name by DelUI.
    /// </summary>
    private Dictionary<string, GameObject> uiSceneViews = new Dictionary<string, GameObject>();

	public void Init()
	{
		// The root prefab's path is built from the type name, and it needs a UIRoot component plus
		// children "Camera" and "Root".
		GameObject obj = Object.Instantiate(Resources.Load("UI/Scene/"+typeof(UISystem).Name)) as GameObject;
		obj.name = typeof(UISystem).Name;
		uiCamera = obj.transform.Find("Camera").GetComponent<Camera>();
		uiSceneParent = obj.transform.Find("Root").transform;
		
		UIRoot root = obj.transform.GetComponent<UIRoot>();
		// Scale maps pixels to UIRoot units: activeHeight 540 on a 1920x1080 screen gives 0.5, so
		// uiWidth is 960 and uiHeight is 540.
		float scaleScreenFunctional = (float)root.activeHeight/(float)Screen.height;
		uiWidth = Mathf.CeilToInt((float)Screen.width * scaleScreenFunctional);
		uiHeight = Mathf.CeilToInt((float)Screen.height * scaleScreenFunctional);
		// Managers are created only after the root and its sizes are ready.
		RegisterUIScene();
	}

	/// <summary>
	/// Only assigns the fields. Lookups by name still depend on RegisterUIMgr having been called
	/// for each screen.
	/// </summary>
	private void RegisterUIScene()
	{
        vipUIMgr = new VipUIMgr();
        petUIMgr = new PetUIMgr();
        menuUIMgr = new MenuUIMgr();
        startEndlessUIMgr = new StartEndlessUIMgr();
        activityUIMgr = new ActivityUIMgr();
        signCountUIMgr = new SignCountActivityUIMgr();
        gameUIMgr = new GameUIMgr();
        //registion ui
        logoUIMgr = new LogoUIMgr();
        loginUIMgr = new LoginUIMgr();
        msgBoxUIMgr = new MsgBoxUIMgr();
        noticeUIMgr = new NoticeUIMgr();
        messageUIMgr = new MessageUIMgr();
        loadingUIMgr = new LoadingUIMgr();
        petGiftUIMgr = new PetGiftUIMgr();
        lotteryUIMgr = new LotteryUIMgr();
        charGiftUIMgr = new CharGiftUIMgr();
        propShopUIMgr = new PropShopUIMgr();
        topStatusUIMgr = new TopStatusUIMgr();
        gameLevelUIMgr = new GameLevelUIMgr();
		intensifyUIMgr = new IntensifyUIMgr();
        loadSceneUIMgr = new LoadSceneUIMgr();
        giftCenterUIMgr = new GiftCenterUIMgr();
        attendanceUIMgr = new AttendanceUIMgr();
		freshAttanUIMgr = new FreshAttendanceUIMgr();
		serialCodeUIMgr = new SerialCodeUIMgr();
        checkUpdateUIMgr = new CheckUpdateUIMgr();
        selectLevelUIMgr = new SelectLevelUIMgr();
        propUpgradeUIMgr = new PropUpgradeUIMgr();
        totalRewardUIMgr = new TotalRewardUIMgr();
        monthCardTipUIMgr = new MonthCardTipUIMgr();
		rechargeShopUIMgr = new RechargeShopUIMgr();
		missionResultUIMgr = new MissionResultUIMgr();
        endlessResultUIMgr = new EndlessResultUIMgr();
        levelConditionUIMgr = new LevelConditionUIMgr();
		characterSelectUIMgr = new CharacterSelectUIMgr();
		characterUpgradeUIMgr = new CharacterUpgradeUIMgr();
		goodGiftPetUIMgr = new GoodGiftPetUIMgr();
		goodGiftOneUIMgr = new GoodGiftOneUIMgr();
		goodGiftTwoUIMgr = new GoodGiftTwoUIMgr();
		goodGiftThreeUIMgr = new GoodGiftThreeUIMgr();
		goodGiftPlayerUIMgr = new GoodGiftPlayerUIMgr();
	}

    /// <summary>
    /// The first manager registered under a name wins; later ones with the same name are ignored.
    /// </summary>
    public void RegisterUIMgr(string name, BaseUIMgr uiMgr) {
        if (!uiSceneMgrs.ContainsKey(name)) {
            uiSceneMgrs.Add(name, uiMgr);
        }
    }

	public Transform FindSceneRoot(string uiName)
	{
		// Transform.Find with a plain name searches only direct children of Root.
		return uiSceneParent.Find(uiName);
	}

	public Transform GetSceneParent()
	{
		return uiSceneParent;
	}

	public T FindMgr<T>(string name) where T : class
	{
		// Returns null when the name is unregistered or the manager is not a T.
		if (uiSceneMgrs.ContainsKey(name))
			return uiSceneMgrs[name] as T;
		return null;
	}

    public void ShowUI(string uiName) {

        // A screen that is already visible is left alone, so its manager's Open is not run again.
        if (openingUI.Contains(uiName)) return;

        if (!openedUI.Contains(uiName)) {
            LoadUI(uiName);
        }        
        OpenUI(uiName);
    }

    // Load the UI. (new and load the gameObject.)
    public void LoadUI(string uiName) {

        // Returns early for a loaded screen, so the manager's Init runs once per load, until DelUI
        // resets it.
        if (openedUI.Contains(uiName)) return;

        // Returns the cached object when one exists; otherwise instantiates the prefab.
        GameObject obj = LoadUIScene(uiName);
        if (obj == null) Debug.LogError("No found ui prefab named : " + uiName);

        obj.SetActive(false); // deactive the obj. Open ui need set active.

        // Marked as loaded before the manager's Init, by which time the object is already in
        // uiSceneViews.
        openedUI.Add(uiName);  // add to the openedUI.        
        if (uiSceneMgrs.ContainsKey(uiName)) {
            uiSceneMgrs[uiName].Init();
        }
	}

    // Open the UI.
    private void OpenUI(string uiName) {

        GameObject obj = null;
        // The object comes from uiSceneViews, so OpenUI relies on LoadUI having run first, which
        // ShowUI ensures.
        uiSceneViews.TryGetValue(uiName, out obj);

        obj.SetActive(true); // change the obj.state.
        if (uiSceneMgrs.ContainsKey(uiName)) {
            uiSceneMgrs[uiName].Open();
        }

		// Keeps each name in openingUI only once.
		if(!openingUI.Contains(uiName)) {
            openingUI.Add(uiName); // add to the openingUI.
        }
    }

    // Close the UI.
    public void CloseUI(string uiName) {

        // Closing a screen that is not visible, or not loaded, does nothing.
        if (!openingUI.Contains(uiName)) return;

        GameObject obj = null;
        uiSceneViews.TryGetValue(uiName, out obj);

        // The object is only hidden and stays cached, so a later ShowUI reopens it without a
        // reload or Init.
        obj.SetActive(false); // change the obj.state.
        if (uiSceneMgrs.ContainsKey(uiName)) {
            uiSceneMgrs[uiName].Close();
        }

        if (openingUI.Contains(uiName)) {
            openingUI.Remove(uiName); // remove from openingUI.
        }
    }

    // Delete the UI.(destory the gameObject.)
    public void DelUI(string uiName) {

        GameObject obj = null;
        // Removing the cached object means the next ShowUI instantiates the prefab again and
        // reruns the manager's Init.
        if (uiSceneViews.ContainsKey(uiName)) {
            uiSceneViews.TryGetValue(uiName, out obj);
            Object.Destroy(obj);
            uiSceneViews.Remove(uiName);
        }

        if (uiSceneMgrs.ContainsKey(uiName)) {
            // The manager's Destroy runs whenever a manager is registered, even if the screen was
            // never loaded.
            uiSceneMgrs[uiName].Destroy();
        }

        if (openedUI.Contains(uiName)) openedUI.Remove(uiName);

        if (openingUI.Contains(uiName)) openingUI.Remove(uiName);
    }

    // Resort the ui depths. 
    private void ResortUI() {
        // On the first, need reset the ui depth.list order.
        int depth = 0;
        // Screen i gets depth 2*i and its nested panels 2*i+1. For example, the third open screen
        // gets 4 and its children 5, so later screens draw above earlier ones.
        for (int i = 0; i < openingUI.Count; i++) {

            GameObject obj = null;

            if (uiSceneViews.TryGetValue(openingUI[i], out obj)) {
                UIPanel panel = obj.GetComponent<UIPanel>();
                // A screen root without a UIPanel gets one added so that it can hold a depth.
                if (panel == null) panel = obj.AddComponent<UIPanel>();

                panel.depth = depth;

                // Set the children ui panels depth.              
                UIPanel[] panels = obj.GetComponentsInChildren<UIPanel>(true);
                foreach (UIPanel p in panels) {
                    // Panels are matched by GameObject name, so a nested panel named like the
                    // screen root keeps its depth.
                    if (p.gameObject.name != panel.gameObject.name) {
                        p.depth = depth + 1;
                    }
                }
            }
            // Depth advances even when a name has no view, keeping depth tied to list position.
            depth += 2; // The ui depth add 2
        }
    }

    // Load UI scnene path and add to the list.
    public GameObject LoadUIScene(string uiName) {
		               
        GameObject obj;

        // A cached screen is returned as-is, whatever its active state.
        if (uiSceneViews.TryGetValue(uiName, out obj)) { // Check whether has contain the ui.
            return obj;                         // If contains, back back the value.
        }


		// Prefabs load from "UI/Scene/" plus the screen name through ResourceLoader.
		GameObject prefab =  ResourceLoader.Instance.LoadPrefab("UI/Scene/" + uiName);
		// When no prefab is found, null is returned and nothing is cached.
		if(prefab)
		{
			obj = CommonFuns.InstantiateObject(prefab, uiSceneParent);
			obj.name = uiName;
			obj.transform.localScale = Vector3.one;
			// New screens start inactive; only OpenUI activates them.
			obj.SetActive(false);
			uiSceneViews.Add(uiName,obj);
		}
		return obj;
    }
		
    // Check and return the state of the ui inside to openingUI
    public bool IsOpening(string uiName) {
        return openingUI.Contains(uiName);
    }

    /// <summary>
    /// True for any loaded screen, even a closed one.
    /// </summary>
    public bool IsOpened(string uiName) {
        return openedUI.Contains(uiName);
    }

	public void SetSpriteFullScreen(UIBasicSprite sprite)
	{
		// Stretches the sprite to the UI size computed in Init; a null sprite is ignored.
		if(sprite != null)
		{
			sprite.width = uiWidth;
			sprite.height = uiHeight;
		}
	}

	public void ResetUITween(GameObject go)
	{
		TweenScale ts = go.GetComponent<TweenScale>();
		TweenRotation tr = go.GetComponent<TweenRotation>();
					
		// Restarts both tweens from their start values. The object must carry both a TweenScale
		// and a TweenRotation.
		ts.ResetToBeginning();
		ts.PlayForward();
		tr.ResetToBeginning();
		tr.PlayForward();
	}

	public void ShowMsgBox(string content,System.Action<bool> onClick,string confirmBtn=null,string cancelBtn=null)
	{
		// The message box screen is shown by name before its manager receives the content and
		// callback.
		ShowUI(MsgBoxUI.UIName);
		msgBoxUIMgr.ShowMsgBox(content,onClick,confirmBtn,cancelBtn);
	}
	
	/// <summary>
	/// Variant with a parameterless callback and only a confirm label.
	/// </summary>
	public void ShowMsgBox(string content,System.Action onClick = null,string confirmBtn=null)
	{
		ShowUI(MsgBoxUI.UIName);
		msgBoxUIMgr.ShowMsgBox(content, onClick,confirmBtn);
	}
}
