/*
 * Holds process-wide game state in a lazily created plain object. This covers static debug and
 * editor switches, server settings, and references to lobby scene objects and in-game controllers
 * that other scripts fill in and read. PreloadLobbyObject must run before the camera and
 * high-score methods, since it instantiates the lobby and looks up the camera, TV, light, Oliver
 * and record texts they use. The Init methods turn server JSON into service, notice and sign-in
 * data, decoding Base64 text as UTF-8.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataManager
{
    static GameDataManager _instance = null;

    /// <summary> Debug Mode in Editor </summary>
    public static bool DEBUG_MODE = false;

    /// <summary> Enable endless mode in Editor </summary>
    public static bool ENABLE_ENDLESS = false;

    /// <summary> For Debug - Re-hide the lock missions </summary>
    public static bool LOCK_MISSION = true;
    public static bool LOCK_CHAPTER = true;

    /// <summary> All chapters and missions should be shown during the reservation phase (Game version 1.1.1 and after) </summary>
    public static bool RESERVE_VERSION = true;

    public static bool TestVersion = false;
    public static bool CheckVersion = false;
    public static bool EnableTutorial = true;
    public static bool LmPayment = false;

    public string SERVER_URL = "http://server.example:88/game";
    public string resDownloadUrl = "http://server.example:88";
    public string apkDownloadUrl;
    public bool serviceOpen;
    public string serviceContent;
    public bool lauchedGame;

    public GameObject sceneObjectRoot;
    public GameObject mainLobby;
    public GameObject camera, tv, tvShine, oliver;

    public TextMesh highscoreRecord1, highscoreRecord2, recordRank;

    /// <summary>
    /// Four slots, but only the first two are filled when RESERVE_VERSION is true.
    /// </summary>
    public GameObject[] missionMap = new GameObject[4];
    public Vector3 CharacterIdlePos = new Vector3(2.0f, 0.7f, -8.6f);
    public Vector3 CharacterBackPos = new Vector3(2.0f, 0.7f, 25f);

    public Vector3 PetIdlePos = new Vector3(8.0f, 12.0f, -1.0f);
    public Vector3 PetOptionPos = new Vector3(-12f, 10.0f, -9f);
    public Vector3 PetBackPos = new Vector3(8.0f, 12.0f, 25f);

    /// <summary>
    /// These poses are used as world values by the tweens and ChangeMenuCameraViewNow, but
    /// TurnTheCameraView applies the option pose as local position and rotation.
    /// </summary>
    public Vector3 CameraIdlePos = new Vector3(-30.5f, 13.65f, -24.5f);
    public Vector3 CameraIdleRot = new Vector3(5.0f, 63.0f, -3.4f);
    public Vector3 CameraOptionPos = new Vector3(-26f, 12.8f, -9f);
    public Vector3 CameraOptionRot = new Vector3(6f, 90f, 0);

    public bool allowToCreateElement = true;
    public int PlayTimesCount;
    public BossType bossType = BossType.None;

    public List<BossEncounter> bossEncounter;
    public List<CommonNotice> noticeList = new List<CommonNotice>();
    public List<SignInItem> signInItemList = new List<SignInItem>();

    public Transform tPlayer;
    public Skybox skyBox;
    public Camera gameCamera;

    //Reference
    public PowerupsMainControllerCS hPowerupsMainControllerCS;
    public ControllerScriptCS hControllerScriptCS;
    public SwipeControllerCS hSwipeControllerCS;
    public InGameScriptCS hInGameScriptCS;
    public PlayerController hPlayerControllerCS;
    public PetController hPetControllerCS;
    public PatchesRandomizerCS hPatchesRandomizerCS;
    public BossBaseScriptCS hBossScriptCS;
    public CameraControllerCS hCameraControllerCS;
    public MecanimControl hMecanimControl;
    public TutorialController hTutorialControllerCS;
    public CharacterEffectController hCharEffectCtrl;

    /// <summary>
    /// Static, one flag per map slot, so it is kept apart from the singleton instance's fields.
    /// </summary>
    public static bool[] isFirstEnterMap = new bool[4] { true, true, true, true };

    public static GameDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameDataManager();
            }
            return _instance;
        }
    }

    public void InitService(JSONObject json)
    {
        // A null argument leaves the previous service values unchanged.
        if (json == null) return;

        serviceOpen = json.GetField("Switch").b;
        // Content arrives Base64-encoded; it is decoded to bytes and read as UTF-8 text.
        serviceContent = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(json.GetField("Content").str));
    }

    /// <summary>
    /// Each part is built only once. The root, the lobby and the maps are each skipped when already
    /// present, so calling this again is harmless.
    /// </summary>
    public void PreloadLobbyObject()
    {
        if (sceneObjectRoot == null)
        {
            sceneObjectRoot = new GameObject("SceneObjectRoot");
        }
        
        if (mainLobby == null)
        {
            // Prefers the object held in ResourceLoader's list under AB_Scene_main. It falls back
            // to the built-in Resources prefab when that returns null.
            GameObject res = ResourceLoader.Instance.GetObjectFromResList("AB_Scene_main") as GameObject;
            if (res == null)
            {
                res = Resources.Load("Other/Scene_main") as GameObject;
            }

            // Placed at the origin under the root, then deactivated at the end of this block. It
            // stays hidden until other code activates it.
            mainLobby = Object.Instantiate(res, Vector3.zero, Quaternion.identity) as GameObject;
            mainLobby.name = "Scene_main";
            mainLobby.transform.parent = sceneObjectRoot.transform;

            // These lookups depend on the prefab's child names, so renaming a child in the prefab
            // breaks them.
            highscoreRecord2 = mainLobby.transform.Find("RecordDesc").GetComponent<TextMesh>();
            highscoreRecord1 = mainLobby.transform.Find("RecordValue").GetComponent<TextMesh>();
            recordRank = mainLobby.transform.Find("RecordRank").GetComponent<TextMesh>();
            camera = mainLobby.transform.FindChild("Camera").gameObject;
            tv = mainLobby.transform.FindChild("Scene01_zhujiemian_01_p03").gameObject;
            tvShine = mainLobby.transform.FindChild("TV_light").gameObject;
            oliver = mainLobby.transform.FindChild("Oliver").gameObject;

            mainLobby.SetActive(false);
        }

        // The map count is 4, or 2 under RESERVE_VERSION. Prefabs are numbered from 1, so i = 0
        // loads MapSelect_001.
        int count = 4;
        if (RESERVE_VERSION == true)
            count = 2;

        // Only slot 0 is checked as the marker that the maps were already built.
        if (missionMap[0] == null)
        {
            for (int i = 0; i < count; i++)
            {
                missionMap[i] = Object.Instantiate(Resources.Load("Other/MapSelect_00" + (i + 1)) as GameObject, Vector3.zero, Quaternion.identity) as GameObject; 
                missionMap[i].name = "MapSelect_00" + (i + 1);
                // The position is set before parenting, while the map has no parent, so it acts as
                // a world position of (0, 20, 0). Assigning transform.parent keeps that world
                // position.
                missionMap[i].transform.localPosition = new Vector3(0, 20, 0);
                missionMap[i].transform.parent = sceneObjectRoot.transform;
                missionMap[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides all three record texts together. PreloadLobbyObject must have run first.
    /// </summary>
    public void HandleHighScoreView(bool open)
    {
        highscoreRecord1.gameObject.SetActive(open);
        highscoreRecord2.gameObject.SetActive(open);
        recordRank.gameObject.SetActive(open);
    }

    /// <summary>
    /// Jumps to the option view at once: camera pose set, TV material alpha set to 0 with its RGB
    /// kept, light off, and Oliver moved aside.
    /// </summary>
    public void TurnTheCameraView()
    {
        camera.transform.localPosition = CameraOptionPos;
        camera.transform.localEulerAngles = CameraOptionRot;
        tv.renderer.materials[0].color = new Color(tv.renderer.materials[0].color.r, tv.renderer.materials[0].color.g, tv.renderer.materials[0].color.b, 0);
        tvShine.gameObject.SetActive(false);
        oliver.transform.localPosition = new Vector3(20.0f, 7.0f, 5.0f);
    }

    public void ChangePlayerReadyCameraView()
    {
        // This local hides the hMecanimControl field, which stays unchanged. It plays IdleUp on
        // the current team character.
        MecanimControl hMecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
        hMecanimControl.Play("IdleUp");
        // Tweens the camera to the option pose over 2 seconds while the TV fades out in 0.2
        // seconds.
        iTween.MoveTo(camera, CameraOptionPos, 2f);
        iTween.RotateTo(camera, CameraOptionRot, 2f);

        iTween.FadeTo(tv, 0, 0.2f);
        tvShine.SetActive(false);

        iTween.MoveTo(oliver, new Vector3(20.0f, 7.0f, 8.5f), 0.1f);
    }

    /// <summary>
    /// Reverses the option view with the same durations. Oliver is not moved back.
    /// </summary>
    public void ChangeMenuCameraView()
    {
        iTween.MoveTo(camera, CameraIdlePos, 2f);
        iTween.RotateTo(camera, CameraIdleRot, 2f);

        iTween.FadeTo(tv, 1, 0.2f);
        tvShine.SetActive(true);
    }

    /// <summary>
    /// Instant counterpart of ChangeMenuCameraView. It leaves the TV alpha as it is.
    /// </summary>
    public void ChangeMenuCameraViewNow()
    {
        camera.transform.position = CameraIdlePos;
        camera.transform.eulerAngles = CameraIdleRot;

        tvShine.SetActive(true);
    }

    /// <param name="bossid">boss id</param>
    /// <returns>boss 出现的难度级别</returns>
	public int GetCurrentBossLevel(int bossid)
    {
        // Returns the smaller of this boss's encounter count and the map's maximum level for it.
        // For example, times 5 with maximum 3 gives 3, and times 2 gives 2.
        BossEncounter b = bossEncounter.Find(o => { return o.id == bossid; });
        int level = MapModule.Instance.GetMaxBossLevel(bossid);
        int bossLive = (b.times > level) ? level : b.times; 

        return bossLive;
    }
 
    public void InitNotice(JSONObject json)
    {
        if (json == null) return;

        // Appends without clearing, so a second call adds every notice again.
        for (int i = 0; i < json.list.Count; ++i)
        {
            JSONObject o = json.list[i];

            CommonNotice cn = new CommonNotice();

            cn.id = CommonFuns.GetValue<int>(o, "Id", 0);
            cn.sType = CommonFuns.GetValue<string>(o, "Type", "TEXT");
            cn.sStartTime = CommonFuns.GetValue<string>(o, "StartTime", "2015-12-24");
            // Title and content are Base64 strings decoded to UTF-8 text.
            cn.sTitle = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(CommonFuns.GetValue<string>(o, "Title", "")));
            cn.sContent = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(CommonFuns.GetValue<string>(o, "Content", "")));

            noticeList.Add(cn);
        }
    }

    /// <summary>
    /// 初始化每日签到数据
    /// </summary>
    /// <param name="json"></param>
    public void InitSign(JSONObject json)
    {
        if (json == null) return;

        // Adds one SignInItem per array element and never clears, so repeated calls add
        // duplicates.
        for (int i = 0; i < json.list.Count; ++i)
        {
            JSONObject ja = json.list[i];

            SignInItem siItem = new SignInItem();

            siItem.day = CommonFuns.GetValue<int>(ja, "Day", 0);
            siItem.item.id = CommonFuns.GetValue<int>(ja, "Id", 0);
            siItem.item.num = CommonFuns.GetValue<int>(ja, "Num", 0);
            siItem.item.type = CommonFuns.GetValue<int>(ja, "Type", 0);

            signInItemList.Add(siItem);
        }
    }
}
