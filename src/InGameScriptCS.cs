/*
 * Runs one play session as a MonoBehaviour on the player object. Start caches sibling and scene
 * controllers, waits a frame and calls ReadyToStart, which resets score, rewards and UI and enters
 * the Countdown state. FixedUpdate drives the 3-2-1 countdown while in Countdown, and refreshes
 * distance, score and currency while in Run with lives left. Other components move the session
 * along through the launch, pause, revive, fail and complete calls, and listeners hook the
 * GameReady, GameComplete, GameEndCountDown and GameOver delegates. Score and gold are pushed to
 * MoneyAndScoreControll, and GamingRewardModule is reset at start and rolled on failure.
 */
using System;
using UnityEngine;
using System.Collections;


public class InGameScriptCS : MonoBehaviour
{

    public enum GameState
    {
        Ready = 0,
        Countdown = 1,
        Start = 2,
        Run = 3,
        Pause = 4,
        Death = 5,
        End = 6,
    }

    public enum CountdownState
    {
        Disable = 0,
        Start = 1,
        Running = 2,
        End = 3,
    }

    /// <summary>
    /// gameState picks what FixedUpdate does each step. countState starts at Disable, which
    /// RefreshCountDown ignores, so the countdown only advances after StartCountDown sets it to
    /// Start.
    /// </summary>
    private GameState gameState;
    private CountdownState countState;

    private PlayerFrontColliderScriptCS hPlayerFrontColliderScriptCS;
    private ControllerScriptCS hControllerScriptCS;
    private PowerupsMainControllerCS hPowerupsMainControllerCS;
    private CameraControllerCS hCameraControllerCS;
    private PlayerController hPlayerControllerCS;
    [HideInInspector]
    public PetController hPetControllerCS;

    private float iResumeCountDownTime;

    /// <summary>
    /// Taken from PlayerController at ready and on revive; RefreshGameUI stops once this reaches
    /// zero.
    /// </summary>
    private int iCurrentLife = 1;

    /// <summary>
    /// Set after the first month-card revive and never cleared in this class, so that revive is
    /// granted at most once per component.
    /// </summary>
    private bool isMonthCardRevive = false;

    public MoneyAndScoreControll bonusHelper;
    private int iCurrentScore;
    private int iCurrencyCount;
    private int iTotalUseTime;
    private int iComboCount;
    private int iComboScore;
    private bool bComboStart;
    private float fCurrentDistance;

    private float fRecordTime;
    /// <summary>
    /// Seconds left before a combo lapses. Update resets the combo when this falls below 0.1, about
    /// 0.9 s after the last hit.
    /// </summary>
    private float fComboBreakTime = 1.0f;
    /// <summary>
    /// RefreshGameUI pushes distance, score and currency at most once per this many seconds.
    /// </summary>
    private float fRecordFrequency = 0.1f;
    /// <summary>
    /// Time of the last UseTime tick; RefreshGameUI ticks once per second while in Run.
    /// </summary>
    private float fTimerClock;

    public delegate void GameScriptEvent();
    public GameScriptEvent GameReady;
    public GameScriptEvent GameComplete;
    public GameScriptEvent GameEndCountDown;
    public GameScriptEvent GameOver;

    IEnumerator Start()
    {
        bonusHelper = MoneyAndScoreControll.GetInstance();
        RenderSettings.fog = true;
        GameDataManager.Instance.hInGameScriptCS = this;

        GameDataManager.Instance.tPlayer = transform;


        // Lookups by GameObject name, so the scene must contain objects named Pet,
        // PlayerFrontCollider and Main Camera that carry these components.
        hPetControllerCS = (PetController)GameObject.Find("Pet").GetComponent(typeof(PetController));
        hPlayerFrontColliderScriptCS = (PlayerFrontColliderScriptCS)GameObject.Find("PlayerFrontCollider").GetComponent(typeof(PlayerFrontColliderScriptCS));
        hCameraControllerCS = (CameraControllerCS)GameObject.Find("Main Camera").GetComponent(typeof(CameraControllerCS));
        hControllerScriptCS = (ControllerScriptCS)GetComponent(typeof(ControllerScriptCS));
        hPowerupsMainControllerCS = (PowerupsMainControllerCS)GetComponent(typeof(PowerupsMainControllerCS));
        hPlayerControllerCS = gameObject.GetComponent<PlayerController>();
        // ReadyToStart runs at the end of the first frame, after that frame's Start and Update
        // calls on other components.
        yield return new WaitForEndOfFrame();
        ReadyToStart();

    }

    /// <summary>
    /// Counts seconds of play and publishes the running total as the UseTime event, which the
    /// Mission debug log in CalculateResult reads back.
    /// </summary>
    private void UseTimeCount()
    {
        iTotalUseTime++;
        GameEvent.OnEvent("UseTime", iTotalUseTime);
    }

    void Update()
    {
        if (bComboStart)
        {
            fComboBreakTime -= Time.deltaTime;
            if (fComboBreakTime < 0.1f)
            {
                iComboCount = 0;
                iComboScore = 0;
                bComboStart = false;
                fComboBreakTime = 1.0f;
            }
        }

    }

    void FixedUpdate()
    {
        if (gameState == GameState.Countdown)
        {
            RefreshCountDown();
        }
        else if (gameState == GameState.Run && iCurrentLife > 0)
        {
            RefreshGameUI();
        }
    }

    private void RefreshGameUI()
    {
        // Distance comes from the movement controller and the score is derived from it. The UI
        // shows the values as bonusHelper reports them back, not the raw ones.
        if (Time.time - fRecordTime > fRecordFrequency)
        {
            fCurrentDistance = hControllerScriptCS.getCurrentMileage();
            calculateScoreByDistance();

            bonusHelper.SetSocreFromInGame(iCurrentScore);
            bonusHelper.SetGoldFromInGame(hPowerupsMainControllerCS.getCurrencyUnits());

            UISystem.Instance.gameUIMgr.SetDistance((int)fCurrentDistance);
            UISystem.Instance.gameUIMgr.SetScore(bonusHelper.GetScoreForUI());
            UISystem.Instance.gameUIMgr.SetCurrency(bonusHelper.GetGoldForUI());

            fRecordTime = Time.time;
        }

        // Runs outside the throttle above, so UseTime advances by one for each second spent in Run
        // with lives left.
        if (Time.time - fTimerClock > 1.0f)
        {
            UseTimeCount();
            fTimerClock = Time.time;
        }
    }

    /// <summary>
    /// Start resets the timer and moves to Running. Running shows 3, 2 and 1 for one second each
    /// and moves to End after 3 s. End fires GameEndCountDown and switches to Run, which stops
    /// FixedUpdate from calling this again.
    /// </summary>
    private void RefreshCountDown()
    {
        switch (countState)
        {
            case CountdownState.Start:
                iResumeCountDownTime = 0;
                countState = CountdownState.Running;
                break;
            case CountdownState.Running:
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the count
                // follows game time.
                iResumeCountDownTime += Time.deltaTime;
                if (iResumeCountDownTime <= 1.0f)
                {
                    UISystem.Instance.gameUIMgr.SetCountdown(3);
                }
                else if (iResumeCountDownTime > 1.0f && iResumeCountDownTime <= 2.0f)
                {
                    UISystem.Instance.gameUIMgr.SetCountdown(2);
                }
                else if (iResumeCountDownTime > 2.0f && iResumeCountDownTime <= 3.0f)
                {
                    UISystem.Instance.gameUIMgr.SetCountdown(1);
                }
                else if (iResumeCountDownTime > 3.0f)
                {
                    iResumeCountDownTime = 0;
                    countState = CountdownState.End;
                }
                break;
            case CountdownState.End:
                if (GameEndCountDown != null)
                {
                    GameEndCountDown();
                }
                gameState = GameState.Run;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Enters Run directly, without a countdown, and starts the powerups, movement and camera
    /// controllers.
    /// </summary>
    public void LaunchGame()
    {
        gameState = GameState.Run;

        hPowerupsMainControllerCS.LaunchGame();
        hControllerScriptCS.LaunchGame();
        hCameraControllerCS.LaunchGame();

        GameDataManager.Instance.lauchedGame = true;
    }

    // Set game state to pause
    public void pauseGame()
    {
        gameState = GameState.Pause;
        // Flushes PlayerPrefs to disk at each pause so that recent values persist if the app is
        // closed while paused.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Set game state to complete
    /// </summary>
    public void completeGame()
    {
        // Listeners run before the state becomes End, so during their call isGameRun still
        // reflects the previous state.
        if (GameComplete != null)
        {
            GameComplete();
        }
        gameState = GameState.End;
    }

    // Set all parameters for game start
    private void ReadyToStart()
    {
        // countState is still Disable here, so nothing counts down until StartCountDown is called.
        gameState = GameState.Countdown;
        iCurrentLife = hPlayerControllerCS.GetPlayerLives();
        TeamManager.Instance.ReadyToStart();
        hControllerScriptCS.ReadyToStart();
        if (GameReady != null)
        {
            GameReady();
        }
        bonusHelper.SetSocreFromInGame(0);
        bonusHelper.SetScoreByNpcToZero();
        bonusHelper.SetGoldByGiftBoxToZero();
        // Clears the box count and reward lists left on the shared singleton by any previous run.
        GamingRewardModule.GetInstance().Init();


        UISystem.Instance.gameUIMgr.SetCurrency(0);
        UISystem.Instance.gameUIMgr.SetDistance(0);
        UISystem.Instance.gameUIMgr.SetScore(0);

        UISystem.Instance.gameUIMgr.SetTotalLife(iCurrentLife);
        UISystem.Instance.gameUIMgr.SetCurrentLife(iCurrentLife);
    }

    public void resumeGame()
    {
        gameState = GameState.Run;
        AudioManager.Instance.ResumeMusic();
        // Restores the animator speed that TutorialPauseGame sets to 0.
        hControllerScriptCS.SetAnimatorSpeed(1f);
    }

    /// <summary>
    /// Restarts the 3-2-1 countdown; RefreshCountDown puts gameState back to Run when it ends.
    /// </summary>
    public void StartCountDown() {
        gameState = GameState.Countdown;
        countState = CountdownState.Start;
    }

    public void ReviveGame() {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_revive, false, 0);
        hPlayerControllerCS.Revive();
        hCameraControllerCS.Revive();
        hControllerScriptCS.Revive();
        AudioManager.Instance.ResumeMusic();
        AudioManager.Instance.ChangeBgmVolume(1f);
        // Lives are read again after PlayerController.Revive so that the UI shows the revived
        // count.
        iCurrentLife = hPlayerControllerCS.GetPlayerLives();
        UISystem.Instance.gameUIMgr.Revive(iCurrentLife);
        gameState = GameState.Run;
    }

    public void failGame()
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_settle, false, 0);
        // Rewards are rolled before CalculateResult, so the reward lists are already filled when
        // GameOver listeners run.
        GamingRewardModule.GetInstance().ProduceReward();
        CalculateResult(false);
        if (GameOver != null)
        {
            GameOver();
        }
    }

    /// <summary>
    /// Coroutine: enters Death, waits two seconds of scaled time and clears all powerups. It then
    /// revives using a rebirth item first, otherwise a month card once per component, and otherwise
    /// hands the death to PlayerController.HandleDie.
    /// </summary>
    public IEnumerator setupDeathMenu()
    {
        gameState = GameState.Death;
        UISystem.Instance.gameUIMgr.SetPauseState(false);
        yield return new WaitForSeconds(2);
        hPowerupsMainControllerCS.deactivateAllPowerups();

        if (LuckyBlessingModule.GetInstance().RebirthItemCount > 0)
        {
            LuckyBlessingModule.GetInstance().RebirthItemCount--;
            ReviveGame();
        }
        else if (ShopModule.Instance.GetMonthCardDays() > 0 && !isMonthCardRevive)
        {
            UISystem.Instance.gameUIMgr.CreateMonthCardReve();
            ReviveGame();
            isMonthCardRevive = true;

        }
        else
        {
            hPlayerControllerCS.HandleDie();
        }
    }

    IEnumerator ProtectiveCapActiveTime()
    {
        yield return new WaitForSeconds(0.5f);
        hPowerupsMainControllerCS.SetProtectiveCapActive(false);
    }

    void OnApplicationPause(bool pause)
    {
        // Outside the editor, the game pauses through the UI pause button on return, but only when
        // it is not already paused and the countdown has finished.
        if (!Application.isEditor && gameState != GameState.Pause && !pause)//如果应用由后台进入前台
        {
            if (countState == CountdownState.End)
            {
                UISystem.Instance.gameUIMgr.ClickPauseBtn(null);
            }
        }
    }

    /// <summary>
    /// Each hit restarts the lapse timer. Count and score grow only for the first 10 hits; for
    /// example, an 11th hit shows the same score with count 10. The UI receives bComboStart before
    /// it is set, so the first hit of a combo passes false.
    /// </summary>
    public void SetComboScore(int value)
    {
        fComboBreakTime = 1.0f;
        if (iComboCount <= 9)
        {
            ++iComboCount;
            iComboScore += value;
        }
        UISystem.Instance.gameUIMgr.CreateNpcScore(iComboScore, bComboStart, iComboCount);
        bComboStart = true;
    }

    public void IncreaseLife(int value)
    {
        // Total and current life are both set to the new value, so the UI shows the increase as a
        // raised maximum.
        iCurrentLife = iCurrentLife + value;
        UISystem.Instance.gameUIMgr.SetTotalLife(iCurrentLife);

        UISystem.Instance.gameUIMgr.SetCurrentLife(iCurrentLife);
    }

    /// <summary>
    /// Achievement counters are fed from GameEvent totals and the current mileage. Endless always
    /// applies the pet and character bonuses to gold and score, while Mission applies them only on
    /// victory.
    /// </summary>
    public void CalculateResult(bool victory)
    {
        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.game_fail, GameEvent.GetInt("DeathCount"));
        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.game_distance, Convert.ToInt32(hControllerScriptCS.getCurrentMileage()));
        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.game_hinder, GameEvent.GetInt("ObstacleCount"));

        PetData petData = PetModule.Instance.GetCurrentPetData();
        CharacterData characterData = CharacterModule.Instance.GetCurrentCharacterData();
        if (ModeSelector.GetInstance().Mode == ParkourMode.Endless)
        {
            bonusHelper.AdditionGold(bonusHelper.GetGoldForUI(), petData, characterData);
            bonusHelper.AdditionScore(bonusHelper.GetScoreForUI(), petData, characterData);
        }
        else if (ModeSelector.GetInstance().Mode == ParkourMode.Mission)
        {
            if (victory)
            {
                bonusHelper.AdditionGold(bonusHelper.GetGoldForUI(), petData, characterData);
                bonusHelper.AdditionScore(bonusHelper.GetScoreForUI(), petData, characterData);
            }

            // Print Log
            if (GameDataManager.DEBUG_MODE)
            {
                Debug.Log("****************************************************************");
                Debug.Log("CollectCurrency:" + GameEvent.GetInt("CollectCurrency").ToString());
                Debug.Log("CollectRedPacket:" + GameEvent.GetInt("CollectRedPacket").ToString());
                Debug.Log("CollectCrystal:" + GameEvent.GetInt("CollectCrystal").ToString());
                Debug.Log("CollectBumbersoll:" + GameEvent.GetInt("CollectBumbersoll").ToString());
                Debug.Log("KickNPC:" + GameEvent.GetInt("KickNpc").ToString());
                Debug.Log("UseTime:" + GameEvent.GetInt("UseTime").ToString());
                Debug.Log("****************************************************************");
            }
        }

        if (victory)
        {
            OnGameVictory();
        }
        else
        {
            hControllerScriptCS.mecanimControl.CrossFade("Idle_1", 1);
        }
    }

    private void OnGameVictory()
    {
        hCameraControllerCS.SetCameraState(CameraControllerCS.CameraState.MissionComplete);
        hPlayerControllerCS.OnGameVictory();
        UISystem.Instance.CloseUI(GameUI.UIName);
        UISystem.Instance.gameLevelUIMgr.GetGamePanel().SetActive(false);

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_success, false, 0);
    }

    /// <summary>
    /// A Critical hit empties all lives; any other hit removes one, clamped at 0. Always returns
    /// true.
    /// </summary>
    public bool decrementLife(HurtType type)
    {
        if(type == HurtType.Critical)
        {
            iCurrentLife = 0;
        }
        else
        {
            --iCurrentLife;
            if (iCurrentLife < 0)
            {
                iCurrentLife = 0;
            }
        }

        return true;
    }

    public bool isGameRun()
    {
        if (gameState == GameState.Run)
        {
            return true;
        }

        return false;
    }

    public void SetGameState(GameState state)
    {
        gameState = state;
    }

    public bool isCountDownEnd()
    {
        return countState == CountdownState.End;
    }

    public int getCurrencyCount()
    {
        return hPowerupsMainControllerCS.getCurrencyUnits();
    }

    public void alterCurrencyCount(int iValue)
    {
        iCurrencyCount = iCurrencyCount + iValue;
    }

    private void calculateScoreByDistance()
    {        
        // The multiplier is the whole number of 4000-unit steps, capped at 8. For example, 8000
        // distance gives 2 * 0.5 * 8000 + 2 * 8000 = 24000, while below 4000 the score is just
        // twice the distance.
        iCurrentScore = Convert.ToInt32(Mathf.Min((int)(fCurrentDistance * 0.00025), 8) * 0.5 * fCurrentDistance + fCurrentDistance * 2);        
    }      

    public int getCurrentLife()
    {
        return iCurrentLife;
    }

    public bool isLifeZero()
    {
        if (iCurrentLife <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the Pause state and freezes the animator; TutorialResumeGame undoes both through
    /// resumeGame.
    /// </summary>
    public void TutorialPauseGame()
    {
        pauseGame();
        hControllerScriptCS.SetAnimatorSpeed(0);
    }

    public void TutorialResumeGame()
    {
        resumeGame();
    }

}
