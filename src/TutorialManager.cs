/*
 * Runs the game's step-by-step guides from one lazily created singleton. The menu, level-select,
 * level-condition, result and upgrade screens, plus position checks made during a run, each decide
 * which guide ID is due and open it through LoadTutorial, which spawns a prefab under the UI scene
 * parent. Whether a guide is still due comes from a completion record kept by PlayerModule, which
 * is searched for a "Tuto_<id>/" marker. OpenTutorialOnce writes that record when a guide opens,
 * and OnClickFinish writes it when a guide ends. The caller must set CurrentTutorialID before
 * calling OnClickFinish, GetOriginalTrans, CloseOriginalEffect, SetSwipeDirection or
 * TutorialUpdate, because all of them branch on it. OnClickFinish also moves the player on, often
 * opens a follow-up guide, and stores the finished ID, which CheckLastTutorial later compares
 * against to continue a chain across screens.
 */
using UnityEngine;

/// <summary>
/// 教程管理者
/// </summary>
public class TutorialManager
{

    /// <summary>
    /// 父级Tran
    /// </summary>
    private Transform parentTran;
    /// <summary>
    /// 下一个教程状态
    /// </summary>
    private bool m_bNextTutorial = false;
    /// <summary>
    /// 当前教程状态
    /// </summary>
    private bool m_bCurrentTutorial = false;
    /// <summary>
    /// 上一个教程ID
    /// </summary>
    private int m_iLastTutorialID;
    /// <summary>
    /// 当前教程ID
    /// </summary>
    private int m_iCurrentTutorialID;
    /// <summary>
    /// 角色挡板脚本
    /// </summary>
    private ControllerScriptCS hControllerScriptCS;
    /// <summary>
    /// 游戏内部脚本
    /// </summary>
    private InGameScriptCS hInGameScriptCS;

    //单例
    private static TutorialManager instance = null;
    public static TutorialManager Instance
    {
        get
        {
            // Created on first read and then kept, so this object holds its flags and IDs for the
            // rest of the process.
            if (instance == null)
            {
                instance = new TutorialManager();
            }
            return instance;
        }
    }
    //////////////////////////////////////Get方法//////////////////////////////////////
    #region
    /// <summary>
    /// 获得当前教程状态
    /// </summary>
    public bool CurrentTutorialState
    {
        get
        {
            // True from LoadTutorial (or TutorialUpdate) until the end of OnClickFinish.
            // CheckEndlessTutorial and CheckLevelTutorial return false while it is set, so no
            // in-run guide is offered over an open one.
            return m_bCurrentTutorial;
        }
    }
    /// <summary>
    /// 获得下一个教程状态
    /// </summary>
    public bool NextTutorialState
    {
        get
        {
            // OnClickFinish clears this on every finish and sets it again only after guides 0, 2,
            // 5, 8, 30 and 31. CharacterSelectTutorial reads it to decide on guide 1.
            return m_bNextTutorial;
        }
    }
    #endregion
    //////////////////////////////////////Set方法//////////////////////////////////////
    #region
    /// <summary>
    /// 当前教程ID
    /// </summary>
    public int CurrentTutorialID
    {
        set
        {
            // This write-only setter is the only place the current ID changes, because nothing in
            // this class assigns it. Every method that switches on the current ID therefore acts
            // on whatever value the caller last set, which is 0 before the first set.
            m_iCurrentTutorialID = value;
        }
    }
    #endregion

    #region//检测方法
    /// <summary>
    /// 检测输入的教程ID是否合法
    /// </summary>
    /// <param name="tutorialID"></param>
    /// <returns></returns>
    public bool CheckTutorialID(int tutorialID)
    {
        // Only negative IDs fail; 0 is valid and is the first menu guide. The check and open
        // methods call this first, so a negative ID logs an error and those methods do nothing.
        if (tutorialID < 0)
        {
            Debug.LogError("ID不能为负~!");
            return false;
        }
        return true;
    }
    /// <summary>
    /// 检测是否是上一个教程
    /// </summary>
    /// <param name="tutorialID"></param>
    /// <returns></returns>
    public bool CheckLastTutorial(int tutorialID)
    {
        // With tutorials disabled, every "last guide" check fails, so no chained guide that
        // depends on one can open.
        if (false == GameDataManager.EnableTutorial)
        {
            return false;
        }

        if (false == CheckTutorialID(tutorialID))
        {
            return false;
        }
        // m_iLastTutorialID is written only in OnClickFinish, so this is true only until another
        // guide finishes. For example, after guide 124 finishes, MenuTutorial sees
        // CheckLastTutorial(124) and opens 30.
        if (m_iLastTutorialID == tutorialID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测教程状态
    /// </summary>
    /// <param name="tutorialID"></param>
    /// <returns></returns>
    public bool CheckTutorialState(int tutorialID)
    {
        // Returns true while the guide is still due, meaning not yet recorded. Disabled tutorials
        // and negative IDs also return false, so callers treat them as already done.
        if (false == GameDataManager.EnableTutorial)
        {
            return false;
        }

        if (false == CheckTutorialID(tutorialID))
        {
            return false;
        }
        string levelTutorial = PlayerModule.Instance.GetTutorialRecord();
        // The marker ends in a slash so a short ID cannot match a longer one: a record holding
        // "Tuto_11/" does not contain "Tuto_1/".
        bool isContain = levelTutorial.Contains("Tuto_" + tutorialID + "/");
        if (string.IsNullOrEmpty(levelTutorial) || !isContain)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region//开启教程
    /// <summary>
    /// 只开启一次
    /// </summary>
    public void OpenTutorialOnce(int tutorialID)
    {
        if (false == GameDataManager.EnableTutorial)
        {
            return;
        }

        if (false == CheckTutorialID(tutorialID))
        {
            return;
        }
        // The record is written only when a prefab actually spawned. If the prefab is missing, or
        // a guide with this ID is already on screen, nothing is recorded and the next check will
        // offer it again.
        if (LoadTutorial(tutorialID))
        {
            PlayerModule.Instance.SetTutorialRecord(tutorialID);
        }
    }
    /// <summary>
    /// 开启多次
    /// </summary>
    public bool OpenTutorialMore(int tutorialID)
    {
        if (false == GameDataManager.EnableTutorial)
        {
            return false;
        }

        if (false == CheckTutorialID(tutorialID))
        {
            return false;
        }
        // Neither reads nor writes the record, so whether the guide repeats is decided entirely by
        // the caller's own checks. LevelFailResultTutorial, for example, opens guide 14 on every
        // failure.
        return LoadTutorial(tutorialID);
    }
    /// <summary>
    /// 打开教程
    /// </summary>
    public bool OpenTutorial(int tutorialID)
    {
        if (false == GameDataManager.EnableTutorial)
        {
            return false;
        }

        if (false == CheckTutorialID(tutorialID))
        {
            return false;
        }
        // Same test as CheckTutorialState. The result is true whenever the guide is still due,
        // whether or not LoadTutorial managed to spawn it.
        string levelTutorial = PlayerModule.Instance.GetTutorialRecord();
        bool isContain = levelTutorial.Contains("Tuto_" + tutorialID + "/");
        if (string.IsNullOrEmpty(levelTutorial) || !isContain)
        {
            LoadTutorial(tutorialID);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 加载教程
    /// </summary>
    /// <param name="tutorialID"></param>
    public bool LoadTutorial(int tutorialID)
    {
        // A guide on screen keeps the name Tutorial_<id>, so opening the same ID twice is refused
        // here. The name uses the guide ID rather than the prefab ID, so two IDs that share one
        // prefab can be open at the same time.
        if (GameObject.Find("Tutorial_" + tutorialID))
        {
            return false;
        }

        // Many IDs share one prefab; for example, guide 103 loads Tutorial/Tutorial_101 (see
        // LoadSamePrebID).
        int prefID = LoadSamePrebID(tutorialID);

        GameObject obj = Resources.Load("Tutorial/Tutorial_" + prefID) as GameObject;
        // A missing prefab returns false with no state changed, which OpenTutorialOnce and
        // InGamePauseGameTutorialMore depend on.
        if (obj)
        {
            // Looked up on every load rather than kept from the previous one. Falls back to the
            // object named Root when the UI system returns no scene parent.
            parentTran = UISystem.Instance.GetSceneParent();
            if (parentTran == null)
            {
                parentTran = GameObject.Find("Root").transform;
            }
            GameObject instantObj = CommonFuns.InstantiateObject(obj, parentTran);
            // Renamed after the guide ID so the GameObject.Find check above recognises it on the
            // next attempt.
            instantObj.name = "Tutorial_" + tutorialID;
            instantObj.transform.localPosition = Vector3.zero;
            TutorialItem tutorial = instantObj.GetComponent<TutorialItem>();
            // Only guides above 100, except 125 and 126, get a localized text, looked up under key
            // Tutorial_<id> and passed to the item with a 0 argument.
            if (IsExistMessage(tutorialID))
            {
                string text = LanguageManager.Instance.XMLGetText("Tutorial_" + tutorialID);
                tutorial.TXCEventReport(text, 0);
            }
            // Guides above 100 and guides below 100 get different setup calls; ID 100 itself gets
            // neither.
            if (tutorialID > 100)
            {
                tutorial.SetJeepSingleInfo();
            }
            else if (tutorialID < 100)
            {
                tutorial.SetSingleInfo();
            }
            // open from now on: a guide spot checked again before its first Update would open the next guide over it
            m_bCurrentTutorial = true;
            return true;
        }
        else
        {
            // Nothing is spawned and m_bCurrentTutorial is left as it was.
            return false;
        }
    }
    /// <summary>
    /// 加载相同预制体ID
    /// </summary>
    /// <param name="tutorialID"></param>
    /// <returns></returns>
    private int LoadSamePrebID(int tutorialID)
    {
        // A negative ID maps to prefab 0.
        if (false == CheckTutorialID(tutorialID))
        {
            return 0;
        }
        int prefID = tutorialID;
        // Trace: 7 becomes 0, so every guide below 100 uses Tutorial_0. 112 and 122 become 111.
        // 108, 109, 111, 121 and 124 keep their own prefab. Any other ID above 100, such as 115,
        // becomes 101, and exactly 100 stays 100.
        if (prefID < 100)
        {
            prefID = 0;
        }
        else if (prefID > 100)
        {
            if (prefID == 112 || prefID == 122)
            {
                prefID = 111;
            }
            else if (prefID != 108 && prefID != 109
                     && prefID != 111 && prefID != 121 && prefID != 124)
            {
                prefID = 101;
            }
        }
        return prefID;
    }
    /// <summary>
    /// 是否存在教材
    /// </summary>
    /// <param name="tutorialID"></param>
    /// <returns></returns>
    private bool IsExistMessage(int tutorialID)
    {
        if (false == CheckTutorialID(tutorialID))
        {
            return false;
        }
        // Example: 101 and 124 have text; 100, 125 and 126 do not.
        if (tutorialID > 100 && tutorialID != 125 && tutorialID != 126)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region//教程刷新显示
    /// <summary>
    /// 一进入就可激活返回键
    /// </summary>
    public void TutorialUpdate()
    {
        //第一次执行点击
        if (!m_bCurrentTutorial)
        {
            // Sets the open flag again when OnClickFinish has cleared it after the guide spawned.
            // This happens to a guide opened inside that method's switch, whose flag is turned off
            // by the final reset there.
            m_bCurrentTutorial = true;
        }
        //防呆
        if (DeviceManager.Instance.AndroidBackEvent != null)
        {
            // Clears any Android back handler each time this runs, so a back-key handler
            // registered elsewhere does not fire while the guide is shown.
            DeviceManager.Instance.AndroidBackEvent = null;
        }
        // Runs on every call, but only the level-select guides move the camera.
        ResetSelectLevelCamera();
    }
    /// <summary>
    /// 重置选关摄影机
    /// </summary>
    private void ResetSelectLevelCamera()
    {
        // These IDs are the guides opened from level select. The camera is reset only when it has
        // left its original position, and touch on the scene is stopped before the reset.
        if (m_iCurrentTutorialID == 2 || m_iCurrentTutorialID == 5 || m_iCurrentTutorialID == 8 ||
            m_iCurrentTutorialID == 15 || m_iCurrentTutorialID == 102 || m_iCurrentTutorialID == 106)
        {
            if (false == LevelPoint.IsOriginalPosForCamera())
            {
                UISystem.Instance.selectLevelUIMgr.StopTouchScene();
                LevelPoint.ResetCameraPos();
            }
        }
    }
    #endregion

    #region//结束后跳转按钮
    /// <summary>
    /// 点击完成
    /// </summary>
    public void OnClickFinish()
    {
        // Stored first so that CheckLastTutorial, called from the screens this switch opens, sees
        // the guide that just finished.
        m_iLastTutorialID = m_iCurrentTutorialID;
        // Cleared for every guide; only the cases below that lead to guide 1 set it again.
        m_bNextTutorial = false;
        // Every finished ID is recorded here, including ones opened with OpenTutorialMore, so
        // CheckTutorialState then reports it as done.
        PlayerModule.Instance.SetTutorialRecord(m_iCurrentTutorialID);
        // Each case performs the action the guide pointed at, such as pressing a button, entering
        // a level or making a move, and may open a follow-up guide. Unlisted IDs get only the
        // bookkeeping above.
        switch (m_iCurrentTutorialID)
        {
            case 0:
            case 30:
                // Setting the next flag lets CharacterSelectTutorial open guide 1 afterwards.
                m_bNextTutorial = true;
                BackgroundChar.bCanSwiep = false;
                UISystem.Instance.menuUIMgr.OnClickMissionEnterGame(null);
                DeviceManager.Instance.GeneralEventReport("GenlClick_TMission");
                break;
            case 1:
                BackgroundChar.bCanSwiep = true;
                DeviceManager.Instance.GeneralEventReport("GenlClick_TMStart");
                break;
            case 18:
                BackgroundChar.bCanSwiep = true;
                UISystem.Instance.startEndlessUIMgr.StartEndlessGame(null);
                DeviceManager.Instance.GeneralEventReport("GenlClick_TEStart");
                break;
            case 2:
                m_bNextTutorial = true;
                // Guides 2, 5, 8 and 31 sit on level items 1 to 4. Finishing one sets up and shows
                // that level's condition screen.
                EnterGameLevel(1);
                break;
            case 3:
            case 6:
            case 9:
            case 32:
                #region CampaignReport
                // Guides 3, 6, 9 and 32 all press the condition screen's enter button; only the
                // first three send an event report.
                if (m_iCurrentTutorialID == 3)
                {
                    DeviceManager.Instance.GeneralEventReport("GenlClick_TMission1");
                }
                else if (m_iCurrentTutorialID == 6)
                {
                    DeviceManager.Instance.GeneralEventReport("GenlClick_TMission2");
                }
                else if (m_iCurrentTutorialID == 9)
                {
                    DeviceManager.Instance.GeneralEventReport("GenlClick_TMission3");
                }
                #endregion
                UISystem.Instance.levelConditionUIMgr.OnClickEnterGame(null);
                break;
            case 4:
            case 7:
            case 10:
                UISystem.Instance.missionResultUIMgr.ContinueClicked(null);
                break;
            case 5:
                m_bNextTutorial = true;
                EnterGameLevel(2);
                break;
            case 8:
                m_bNextTutorial = true;
                EnterGameLevel(3);
                break;
            case 31:
                m_bNextTutorial = true;
                EnterGameLevel(4);
                break;
            case 11:
                UISystem.Instance.intensifyUIMgr.GuideUpdatePlayer();
                // Upgrade guide 11 leads straight into guide 12 on the back button; OpenTutorial
                // skips 12 if it is already recorded.
                OpenTutorial(12);
                break;
            case 12:
                UISystem.Instance.intensifyUIMgr.CloseIntensifyUI();
                UISystem.Instance.gameUIMgr.Revive();
                break;
            case 13:
                UISystem.Instance.gameUIMgr.RevivePlayerEvent();
                UISystem.Instance.gameUIMgr.SetReviveConfirmBtnTweenState(true);
                break;
            case 14:
                UISystem.Instance.missionResultUIMgr.ContinueClicked(null);
                break;
            case 15:
                m_iLastTutorialID = 15;
                BackgroundChar.bCanSwiep = false;
                // Finishing 15 (and, further down, 17) lets CharacterSelectTutorial continue with
                // 16 (or 18) through CheckLastTutorial.
                UISystem.Instance.selectLevelUIMgr.OnClickExit(null);
                break;
            case 16:
                m_iLastTutorialID = 16;
                UISystem.Instance.characterSelectUIMgr.CloseCharacterSelectUI();
                break;
            case 17:
                m_iLastTutorialID = 17;
                BackgroundChar.bCanSwiep = false;
                DeviceManager.Instance.GeneralEventReport("GenlClick_TEndless");
                UISystem.Instance.menuUIMgr.OnClickEndlessEnterGame(null);
                break;
            case 19:
                UISystem.Instance.gameUIMgr.PlaySpinachEffect();
                break;
            case 20:
                UISystem.Instance.gameUIMgr.PlayProtectiveCapEffect();
                break;
            case 21:
            case 22:
                UISystem.Instance.gameUIMgr.PlayMagnetEffect();
                break;
            case 101:
                // Chains that continue at once: 101 leads to 0, 104 to 11, 105 to 13, 106 to 15,
                // 107 to 14, 108 to 3, 115 to 20, 116 to 19 and 117 to 21.
                OpenTutorialMore(0);
                break;
            case 102:
                // Re-runs the level-select choice. Because 102 is now recorded, that choice moves
                // on to the next select-level guide.
                CheckSelectLevelTutorial();
                break;
            case 103:
                // Same pattern: 103 is now recorded, so the result choice moves on to 4, 7 or 10.
                LevelSuccessResultTutorial();
                break;
            case 104:
                OpenTutorial(11);
                break;
            case 105:
                OpenTutorial(13);
                break;
            case 106:
                m_iLastTutorialID = 106;
                OpenTutorial(15);
                break;
            case 107:
                OpenTutorial(14);
                break;
            case 108:
                OpenTutorialMore(3);
                break;
            case 109:
                UISystem.Instance.gameLevelUIMgr.ContinueLevelGoalAni();
                break;
            case 110:
            case 113:
                InGameResumeGame();
                break;
            case 111:
                // Both swipe guides call the controller's centre-lane change and resume the run
                // before ending the side hint.
                SwipeOnFinish(true);
                UISystem.Instance.gameUIMgr.RightGuideEnd();
                break;
            case 112:
                SwipeOnFinish(true);
                UISystem.Instance.gameUIMgr.LeftGuideEnd();
                break;
            case 115:
                OpenTutorialMore(20);
                break;
            case 116:
                OpenTutorialMore(19);
                break;
            case 117:
                OpenTutorialMore(21);
                break;
            case 118:
                // Pet guides 118 to 120 add pets pet_001 to pet_003 with ids 20001 to 20003, then
                // resume the paused run.
                GameDataManager.Instance.hPetControllerCS.AddPet("pet_001", 20001);
                InGameResumeGame();
                break;
            case 119:
                GameDataManager.Instance.hPetControllerCS.AddPet("pet_002", 20002);
                InGameResumeGame();
                break;
            case 120:
                GameDataManager.Instance.hPetControllerCS.AddPet("pet_003", 20003);
                InGameResumeGame();
                break;
            case 121:
                // The jump and duck guides perform the move they taught, end the hint, then
                // resume.
                GameDataManager.Instance.hControllerScriptCS.HandleJump();
                UISystem.Instance.gameUIMgr.UpGuideEnd();
                InGameResumeGame();
                break;
            case 122:
                GameDataManager.Instance.hControllerScriptCS.duckPlayer();
                UISystem.Instance.gameUIMgr.DownGuideEnd();
                InGameResumeGame();
                break;
            case 124:
                UISystem.Instance.endlessResultUIMgr.ExitEndlessClicked(null);
                break;
            default:
                break;
        }
        // Cleared after the switch, so a guide opened inside it is marked closed until
        // TutorialUpdate sets the flag again.
        m_bCurrentTutorial = false;
    }
    /// <summary>
    /// 滑动教程结束
    /// </summary>
    /// <param name="bToCenter"></param>
    private void SwipeOnFinish(bool bToCenter)
    {
        // The controller is found once on the object named Player and then kept; SetSwipeDirection
        // shares this cache.
        if (hControllerScriptCS == null)
        {
            hControllerScriptCS = (ControllerScriptCS)GameObject.Find("Player").GetComponent(typeof(ControllerScriptCS));
        }
        // Only true is passed in this class, so the centre-lane branch is the one used.
        if (bToCenter)
        {
            hControllerScriptCS.ChangeLaneToCenterTutorial();
        }
        else
        {
            hControllerScriptCS.ChangeLaneToRightTutorial();
        }
        InGameResumeGame();
    }
    /// <summary>
    /// 场景恢复游戏
    /// </summary>
    private void InGameResumeGame()
    {
        // Same lazy lookup on Player. The resume call un-pauses runs that
        // InGamePauseGameTutorialOnce or InGamePauseGameTutorialMore paused.
        if (hInGameScriptCS == null)
        {
            hInGameScriptCS = (InGameScriptCS)GameObject.Find("Player").GetComponent(typeof(InGameScriptCS));
        }
        hInGameScriptCS.TutorialResumeGame();
    }
    /// <summary>
    /// 进入游戏关卡
    /// </summary>
    /// <param name="levelID"></param>
    private void EnterGameLevel(int levelID)
    {
        // Configures the condition screen for the current scene and level, stores the level in
        // TeamManager.CurrentLevel so the in-run level guides match it, then shows the screen and
        // stops scene touch.
        UISystem.Instance.levelConditionUIMgr.Level(UISystem.Instance.selectLevelUIMgr.getScene(), levelID);
        TeamManager.CurrentLevel = levelID;
        UISystem.Instance.ShowUI("LevelConditionUI");
        UISystem.Instance.selectLevelUIMgr.StopTouchScene();
    }
    #endregion

    #region//获得原始对象
    /// <summary>
    /// 获得原始对象
    /// </summary>
    /// <returns></returns>
    public GameObject GetOriginalTrans()
    {
        // Returns the UI object each guide points at, matching the actions in OnClickFinish. IDs
        // not listed, such as 101 or 115, return null.
        GameObject obj = null;
        switch (m_iCurrentTutorialID)
        {
            case 0:
            case 30:
                obj = UISystem.Instance.menuUIMgr.GetMissionBtnObj();
                break;
            case 1:
            case 18:
                obj = UISystem.Instance.startEndlessUIMgr.GetEnterBtnObj();
                break;
            case 2:
                obj = UISystem.Instance.selectLevelUIMgr.GetLevelItemObj(1);
                break;
            case 3:
            case 6:
            case 9:
            case 32:
                obj = UISystem.Instance.levelConditionUIMgr.GetEnterGameBtnObj();
                break;
            case 4:
            case 7:
            case 10:
                obj = UISystem.Instance.missionResultUIMgr.GetContinueObj(true);
                break;
            case 5:
                obj = UISystem.Instance.selectLevelUIMgr.GetLevelItemObj(2);
                break;
            case 8:
                obj = UISystem.Instance.selectLevelUIMgr.GetLevelItemObj(3);
                break;
            case 31:
                obj = UISystem.Instance.selectLevelUIMgr.GetLevelItemObj(4);
                break;
            case 11:
                obj = UISystem.Instance.intensifyUIMgr.GetTutorialUpBtnObj();
                break;
            case 12:
                obj = UISystem.Instance.topStatusUIMgr.GetBackButton();
                break;
            case 13:
                obj = UISystem.Instance.gameUIMgr.GetReviveConfirmBtnObj();
                break;
            case 14:
                obj = UISystem.Instance.missionResultUIMgr.GetContinueObj(false);
                break;
            case 15:
                obj = UISystem.Instance.selectLevelUIMgr.GetExitBtnObj();
                break;
            case 16:
                obj = UISystem.Instance.topStatusUIMgr.GetBackButton();
                break;
            case 17:
                obj = UISystem.Instance.menuUIMgr.GetEndLessBtnObj();
                break;
            case 19:
                obj = UISystem.Instance.gameUIMgr.GetPropSpinachObj();
                break;
            case 20:
                obj = UISystem.Instance.gameUIMgr.GetPropProtectiveCapObj();
                break;
            case 21:
            case 22:
                obj = UISystem.Instance.gameUIMgr.GetPropMagnetObj();
                break;
            case 108:
                obj = UISystem.Instance.levelConditionUIMgr.GetUpBgObj();
                break;
            case 109:
                obj = UISystem.Instance.gameLevelUIMgr.GetLevelGoalInfoObj();
                break;
            case 124:
                obj = UISystem.Instance.endlessResultUIMgr.GetBackToMenuBtn();
                break;
        }
        return obj;
    }
    /// <summary>
    /// 关闭预制体动画效果
    /// </summary>
    public void CloseOriginalEffect()
    {
        // Only guides 0 and 13 have a button tween to stop; OnClickFinish turns the tween for 13
        // back on.
        switch (m_iCurrentTutorialID)
        {
            case 0:
                UISystem.Instance.menuUIMgr.SetMissionBtnTween(false);
                break;
            case 13:
                UISystem.Instance.gameUIMgr.SetReviveConfirmBtnTweenState(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置滑动方向
    /// </summary>
    /// <param name="guideTran"></param>
    public void SetSwipeDirection(Transform guideTran)
    {
        // Only the two swipe guides adjust the arrows.
        if (m_iCurrentTutorialID != 111 && m_iCurrentTutorialID != 112)
        {
            return;
        }
        if (hControllerScriptCS == null)
        {
            hControllerScriptCS = (ControllerScriptCS)GameObject.Find("Player").GetComponent(typeof(ControllerScriptCS));
        }
        // The guide prefab must hold children named Left, Right and Finger, and Finger must carry
        // a TweenPosition.
        GameObject mLeftObj = guideTran.FindChild("Left").gameObject;
        GameObject mRightObj = guideTran.FindChild("Right").gameObject;
        TweenPosition mFingerTween = guideTran.FindChild("Finger").GetComponent<TweenPosition>();
        //右边
        if (hControllerScriptCS.LanePosition != 1 && 112 == m_iCurrentTutorialID)
        {
            // Guide 112 with the player outside lane 1 shows the right arrow and sends the finger
            // 100 units right of where it stands. Trace: a finger at local x 0 tweens from 0 to
            // 100.
            mLeftObj.SetActive(false);
            mRightObj.SetActive(true);
            mFingerTween.from = mFingerTween.transform.localPosition;
            mFingerTween.to = new Vector3(mFingerTween.transform.localPosition.x + 100, mFingerTween.transform.localPosition.y, mFingerTween.transform.localPosition.z);
        }
        //左边
        else if (hControllerScriptCS.LanePosition != 0 && 111 == m_iCurrentTutorialID)
        {
            // Guide 111 with the player outside lane 0 shows the left arrow, and the finger tweens
            // 100 units to the left.
            mRightObj.SetActive(false);
            mLeftObj.SetActive(true);
            mFingerTween.from = mFingerTween.transform.localPosition;
            mFingerTween.to = new Vector3(mFingerTween.transform.localPosition.x - 100, mFingerTween.transform.localPosition.y, mFingerTween.transform.localPosition.z);
        }
        // If neither branch matched, both arrows keep their current state and the tween replays
        // its existing from and to values.
        mFingerTween.PlayForward();
    }
    /// <summary>
    /// 检测选关教程
    /// </summary>
    public void CheckSelectLevelTutorial()
    {
        // Checked in priority order, and at most one guide opens. First comes the one-time intro
        // 102. Next, while level 3 has no star, comes the guide for the first uncleared level of 1
        // to 3. Then comes 106, then 15 while any of 15, 17 or 18 is still due, and finally 31
        // right after guide 30 finished.
        if (CheckTutorialState(102))
        {
            UISystem.Instance.selectLevelUIMgr.StopTouchScene();
            OpenTutorialOnce(102);
        }
        else if (!IsPreLevelThreeOpen)
        {
            // Trace: with level 1 cleared and level 2 not, guide 5 points at level item 2.
            if (!IsCurrentLevelPass(1))
            {
                OpenSelectLevelTutorial(2);
            }
            else if (!IsCurrentLevelPass(2))
            {
                OpenSelectLevelTutorial(5);
            }
            else if (!IsCurrentLevelPass(3))
            {
                OpenSelectLevelTutorial(8);
            }
        }
        else if (CheckTutorialState(106))
        {
            UISystem.Instance.selectLevelUIMgr.StopTouchScene();
            OpenTutorialOnce(106);
        }
        else if ((CheckTutorialState(15) || CheckTutorialState(17) || CheckTutorialState(18)))
        {
            OpenSelectLevelTutorial(15);
        }
        else if (CheckLastTutorial(30))
        {
            OpenSelectLevelTutorial(31);
        }
    }
    /// <summary>
    /// 开启选关教材
    /// </summary>
    private void OpenSelectLevelTutorial(int tutorialNumber)
    {
        if (false == GameDataManager.EnableTutorial)
        {
            return;
        }

        UISystem.Instance.selectLevelUIMgr.StopTouchScene();
        OpenTutorialMore(tutorialNumber);
    }
    /// <summary>
    /// 前关卡3是否已经开启
    /// </summary>
    public bool IsPreLevelThreeOpen
    {
        get
        {
            // Any mode other than Mission counts as open, which skips the early mission guides. In
            // Mission mode, the preview for (1, 3) needs at least one star.
            MissionModule.MissionPreview _info = MissionModule.GetInstance().GetMissionPreview(1, 3);
            if (ModeSelector.GetInstance().Mode != ParkourMode.Mission)
            {
                return true;
            }
            if (_info.currentStar > 0)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 前关卡3是否已经开启For主菜单教材
    /// </summary>
    private bool IsPreLevelThreeOpenForMenu
    {
        get
        {
            // Same star test but without the mode check, so MenuTutorial keeps offering guide 0 in
            // every mode until that level has a star.
            MissionModule.MissionPreview _info = MissionModule.GetInstance().GetMissionPreview(1, 3);
            if (_info.currentStar > 0)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 前关卡4结算引导是否已经开启
    /// </summary>
    public bool IsPreLevelThreeResultGuide
    {
        get
        {
            // Passes in non-Mission modes, once the current level is above 3, or once the (1, 4)
            // preview has a star.
            MissionModule.MissionPreview _info = MissionModule.GetInstance().GetMissionPreview(1, 4);
            if (ModeSelector.GetInstance().Mode != ParkourMode.Mission)
            {
                return true;
            }
            if (TeamManager.CurrentLevel > 3)
            {
                return true;
            }
            if (_info.currentStar > 0)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 当前关卡是否默认通关
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool IsCurrentLevelPass(int level)
    {
        // Every early return counts as passed, so these guides appear only in Mission mode, in
        // scene 1, for levels 1 to 3. Example: level 2 with zero stars returns false and its
        // guides show, while level 4 always returns true.
        if (false == GameDataManager.EnableTutorial)
        {
            return true;
        }
        if (ModeSelector.GetInstance().Mode != ParkourMode.Mission)
        {
            return true;
        }
        if (level > 3 || UISystem.Instance.selectLevelUIMgr.getScene() > 1)
        {
            return true;
        }
        MissionModule.MissionPreview _info = MissionModule.GetInstance().GetMissionPreview(1, level);
        if (_info.currentStar > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 关卡条件教程
    /// </summary>
    public void LevelConditionTutorial()
    {
        // Order: the one-time intro 108, then enter-button guide 3, 6 or 9 for the first uncleared
        // level, then 32 right after 31 finished.
        if (CheckTutorialState(108))
        {
            OpenTutorialOnce(108);
        }
        else if (!IsCurrentLevelPass(1))
        {
            OpenTutorialMore(3);
        }
        else if (!IsCurrentLevelPass(2))
        {
            OpenTutorialMore(6);
        }
        else if (!IsCurrentLevelPass(3))
        {
            OpenTutorialMore(9);
        }
        else if (CheckLastTutorial(31))
        {
            OpenTutorialMore(32);
        }
    }
    /// <summary>
    /// 主菜单教程
    /// </summary>
    public void MenuTutorial()
    {
        // Opens 101 once. After that, guide 0 appears on the mission button while level 3 lacks a
        // star or any of 106, 15, 17 or 18 is still due. Guide 30 opens only right after 124
        // finished.
        if (CheckTutorialState(101))
        {
            OpenTutorialOnce(101);
        }
        else if (!IsPreLevelThreeOpenForMenu || CheckTutorialState(106) ||
                 CheckTutorialState(15) || CheckTutorialState(17) || CheckTutorialState(18))
        {
            OpenTutorialMore(0);
        }
        else if (CheckLastTutorial(124))
        {
            OpenTutorialMore(30);
        }
    }
    /// <summary>
    /// 角色选择教程
    /// </summary>
    public void CharacterSelectTutorial()
    {
        // Continues chains through the last finished ID: 16 after 15, 18 after 17, and otherwise
        // guide 1 if the last finish set the next flag.
        if (Instance.CheckLastTutorial(15))
        {
            Instance.OpenTutorialMore(16);
        }
        else if (Instance.CheckLastTutorial(17))
        {
            Instance.OpenTutorialMore(18);
        }
        else if (Instance.NextTutorialState)
        {
            Instance.OpenTutorialMore(1);
        }
    }
    #region　结算教程
    /// <summary>
    /// 关卡失败时的教程
    /// </summary>
    public void LevelFailResultTutorial(int level)
    {
        // Only for uncleared early levels: 107 the first time, then 14 on each failure afterwards.
        if (!IsCurrentLevelPass(level))
        {
            if (CheckTutorialState(107))
            {
                OpenTutorialOnce(107);
            }
            else
            {
                OpenTutorialMore(14);
            }
        }
    }
    /// <summary>
    /// 关卡完成时的教程
    /// </summary>
    public void LevelSuccessResultTutorial()
    {
        // Opens 103 once. Then, while the level-4 result condition is unmet, it opens the first of
        // 4, 7 and 10 that is not yet recorded. Finishing one records it, so the next success
        // shows the next guide.
        if (CheckTutorialState(103))
        {
            OpenTutorialOnce(103);
        }
        else if (!IsPreLevelThreeResultGuide)
        {
            if (CheckTutorialState(4))
            {
                OpenTutorialMore(4);
            }
            else if (CheckTutorialState(7))
            {
                OpenTutorialMore(7);
            }
            else if (CheckTutorialState(10))
            {
                OpenTutorialMore(10);
            }
        }
    }
    /// <summary>
    /// 显示引导强化
    /// </summary>
    public void ShowGuideIntensify()
    {
        // The upgrade screen is shown and its list reset before a guide opens. The first time this
        // is 104; after that it is 11, but only while 11 is unrecorded.
        UISystem.Instance.ShowUI("IntensifyUI");
        UISystem.Instance.intensifyUIMgr.ResetScrollView();
        if (CheckTutorialState(104))
        {
            OpenTutorialOnce(104);
        }
        else
        {
            OpenTutorial(11);
        }
    }
    #endregion
    /// <summary>
    /// 检测无尽教程
    /// </summary>
    public bool CheckEndlessTutorial()
    {
        // Endless runs have one guide, pet guide 120, and it is reported due only while no guide
        // is open.
        if (m_bCurrentTutorial || ModeSelector.GetInstance().Mode != ParkourMode.Endless)
        {
            return false;
        }
        if (CheckTutorialState(120))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 进入无尽为了宠物的教程
    /// </summary>
    /// <param name="scriptInGame"></param>
    public void EndlessPetForTutorial(InGameScriptCS scriptInGame)
    {
        // The window x in [800, 850) spans several frames. Once 120 opens and is recorded, later
        // frames in the window see it as done.
        if (scriptInGame.transform.position.x >= 800 && scriptInGame.transform.position.x < 850 && CheckTutorialState(120))
        {
            InGamePauseGameTutorialOnce(scriptInGame, 120);
        }
    }
    /// <summary>
    /// 检测关卡教程
    /// </summary>
    public bool CheckLevelTutorial()
    {
        // Applies only to Mission runs in scene 1 with no guide open. Returns true when any of the
        // listed in-run guides is still unrecorded.
        if (m_bCurrentTutorial || ModeSelector.GetInstance().Mode != ParkourMode.Mission || UISystem.Instance.selectLevelUIMgr.getScene() != 1)
        {
            return false;
        }
        if (CheckTutorialState(19) || CheckTutorialState(20) || CheckTutorialState(21) ||
            CheckTutorialState(110) || CheckTutorialState(111) || CheckTutorialState(112) ||
            CheckTutorialState(113) || CheckTutorialState(117) || CheckTutorialState(118) || CheckTutorialState(119))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 关卡出现教程
    /// </summary>
    /// <param name="scriptInGame"></param>
    /// <param name="scriptController"></param>
    public void LevelTutorial(InGameScriptCS scriptInGame, ControllerScriptCS scriptController)
    {
        // Each helper returns at once unless TeamManager.CurrentLevel is its level, so at most one
        // of them acts per call.
        LevelOneForTutorial(scriptInGame);
        LevelTwoForTutorial(scriptInGame, scriptController);
        LevelThreeForTutorial(scriptInGame);
        LevelFourForTutorial(scriptInGame);
    }
    /// <summary>
    /// 第一关需要显示的教程
    /// </summary>
    /// <param name="scriptInGame"></param>
    private void LevelOneForTutorial(InGameScriptCS scriptInGame)
    {
        if (TeamManager.CurrentLevel != 1)
        {
            return;
        }
        // Each window is a narrow x range crossed during the run. Guide 113 appears between 860
        // and 870. Between 8540 and 8550, the one-time 123 appears, and once 123 is recorded,
        // guide 22 appears while it is still due.
        if (scriptInGame.transform.position.x >= 860 && scriptInGame.transform.position.x < 870 && CheckTutorialState(113))
        {
            InGamePauseGameTutorialOnce(scriptInGame, 113);
        }
        else if (scriptInGame.transform.position.x >= 8540 && scriptInGame.transform.position.x < 8550
                 && (CheckTutorialState(123) || CheckTutorialState(22)))
        {
            if (CheckTutorialState(123))
            {
                InGamePauseGameTutorialOnce(scriptInGame, 123);
            }
            else if (CheckTutorialState(22))
            {
                InGamePauseGameTutorialMore(scriptInGame, 22);
            }
        }
    }
    /// <summary>
    /// 第二关需要显示的教程
    /// </summary>
    private void LevelTwoForTutorial(InGameScriptCS scriptInGame, ControllerScriptCS scriptController)
    {
        if (TeamManager.CurrentLevel != 2)
        {
            return;
        }
        // Level 2 windows: pet 118 at 55 to 80; intro 115 or guide 20 at 100 to 110; 110 at 1300
        // to 1305 with both bounds inclusive; and the swipe guides 111 and 112 further on.
        if (scriptInGame.transform.position.x >= 55 && scriptInGame.transform.position.x < 80 && CheckTutorialState(118))
        {
            InGamePauseGameTutorialOnce(scriptInGame, 118);
        }
        else if (scriptInGame.transform.position.x >= 100 && scriptInGame.transform.position.x < 110
                 && (CheckTutorialState(115) || CheckTutorialState(20)))
        {
            if (CheckTutorialState(115))
            {
                InGamePauseGameTutorialOnce(scriptInGame, 115);
            }
            else if (CheckTutorialState(20))
            {
                InGamePauseGameTutorialMore(scriptInGame, 20);
            }
        }
        else if (scriptInGame.transform.position.x >= 1300 && scriptInGame.transform.position.x <= 1305 && CheckTutorialState(110))
        {
            InGamePauseGameTutorialOnce(scriptInGame, 110);
        }
        else if (scriptInGame.transform.position.x >= 3505 && scriptInGame.transform.position.x < 3510
            && scriptInGame.transform.position.y >= 90 && scriptController.LanePosition != 0 && CheckTutorialState(111))
        {
            // Swipe guides also need the player at height 90 or more and outside lane 0. The side
            // hint starts before the pause.
            UISystem.Instance.gameUIMgr.RightGuideStart();
            InGamePauseGameTutorialOnce(scriptInGame, 111);
        }
        else if (scriptInGame.transform.position.x >= 8825 && scriptInGame.transform.position.x < 8835
            && scriptInGame.transform.position.y >= 90 && scriptController.LanePosition != 0 && CheckTutorialState(112))
        {
            UISystem.Instance.gameUIMgr.LeftGuideStart();
            InGamePauseGameTutorialOnce(scriptInGame, 112);
        }
    }
    /// <summary>
    /// 第三关需要显示的教程
    /// </summary>
    private void LevelThreeForTutorial(InGameScriptCS scriptInGame)
    {
        if (TeamManager.CurrentLevel != 3)
        {
            return;
        }
        // Level 3 windows: pet 119 at 55 to 80, then intro 116 or, once 116 is recorded, guide 19
        // at 100 to 110.
        if (scriptInGame.transform.position.x >= 55 && scriptInGame.transform.position.x < 80 && CheckTutorialState(119))
        {
            InGamePauseGameTutorialOnce(scriptInGame, 119);
        }
        else if (scriptInGame.transform.position.x >= 100 && scriptInGame.transform.position.x < 110
                 && (CheckTutorialState(19) || CheckTutorialState(116)))
        {
            if (CheckTutorialState(116))
            {
                InGamePauseGameTutorialOnce(scriptInGame, 116);
            }
            else if (CheckTutorialState(19))
            {
                InGamePauseGameTutorialMore(scriptInGame, 19);
            }
        }
    }
    /// <summary>
    /// 第四关需要显示的教程
    /// </summary>
    /// <param name="scriptInGame"></param>
    private void LevelFourForTutorial(InGameScriptCS scriptInGame)
    {
        if (TeamManager.CurrentLevel != 4)
        {
            return;
        }
        // Level 4 windows: jump 121 at 260 to 270 and duck 122 at 760 to 770, with inclusive
        // bounds, each starting its hint before pausing. At 7100 to 7110, the one-time 117
        // appears, then 21 while it is due.
        if (scriptInGame.transform.position.x >= 260 && scriptInGame.transform.position.x <= 270 && CheckTutorialState(121))
        {
            UISystem.Instance.gameUIMgr.UpGuideStart();
            InGamePauseGameTutorialOnce(scriptInGame, 121);
        }
        else if (scriptInGame.transform.position.x >= 760 && scriptInGame.transform.position.x <= 770 && CheckTutorialState(122))
        {
            UISystem.Instance.gameUIMgr.DownGuideStart();
            InGamePauseGameTutorialOnce(scriptInGame, 122);
        }
        else if (scriptInGame.transform.position.x >= 7100 && scriptInGame.transform.position.x < 7110
                 && (CheckTutorialState(117) || CheckTutorialState(21)))
        {
            if (CheckTutorialState(117))
            {
                InGamePauseGameTutorialOnce(scriptInGame, 117);
            }
            else if (CheckTutorialState(21))
            {
                InGamePauseGameTutorialMore(scriptInGame, 21);
            }
        }
    }
    /// <summary>
    /// 场景暂停教材(一次)
    /// </summary>
    private void InGamePauseGameTutorialOnce(InGameScriptCS scriptInGame, int tutorialNumber)
    {
        // Pauses before opening and does not check whether the guide spawned. OpenTutorialOnce
        // writes the record only when the spawn succeeds.
        scriptInGame.TutorialPauseGame();
        OpenTutorialOnce(tutorialNumber);
    }
    /// <summary>
    /// 场景暂停教材(多次)
    /// </summary>
    private void InGamePauseGameTutorialMore(InGameScriptCS scriptInGame, int tutorialNumber)
    {
        // Pauses only when the guide actually spawned, so a refused or missing guide leaves the
        // run going.
        if (OpenTutorialMore(tutorialNumber))
        {
            scriptInGame.TutorialPauseGame();
        }
    }
    #endregion
    /// <summary>
    /// 检测教程结束
    /// </summary>
    public bool CheckTutorialFinish
    {
        get
        {
            // Reports finished once guide 30 is recorded; while 30 is still due, or tutorials are
            // disabled, or an ID fails its check, the result follows CheckTutorialState.
            if (CheckTutorialState(30))
            {
                return false;
            }
            return true;
        }
    }

}
