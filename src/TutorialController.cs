/*
 * Runs the first-play movement tutorial and forwards each physics step to the level or endless
 * tutorial of TutorialManager. Until a saved IsFirstPlay flag is set, PlayerGuide watches this
 * object's x position. At four fixed distances per mode it pauses the game, freezes the animator
 * and shows a prompt. After a short delay controls come back on, and only the matching swipe, read
 * from SwipeControllerCS, resumes the run and performs the move. Each step has a "has" flag so it
 * fires once and an "is" flag so it waits for input. The left step saves the flag, and the next
 * call then marks every guide done.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{
    ///////////////////// private access variables //////////////////////
    private ControllerScriptCS      hControllerScriptCS;
    private InGameScriptCS          hInGameScriptCS;
    private PlayerController        hPlayerControllerCS;
    private SwipeControllerCS       hSwipeControllerCS;
    private CharacterEffectController hCharEffectCtrlCS;
    ///////////////////// private access variables //////////////////////

    ///////////////////// private cache variables //////////////////////
    private bool bGameControlGuide;       //has played player control guide 
    private bool bGameOneGuide;           //has played first guide 
    private bool bGameTwoGuide;           //has played second guide 
    private bool bGameThreeGuide;         //has played third guide 
    private bool bGameNPCGuide;           //has played NPC guide 
    /// <summary>
    /// Each "has" flag stops its step from starting twice, while the matching "is" flag stays true
    /// from the pause until the right swipe arrives.
    /// </summary>
    private bool hasGuideUp = false;      //just show the tip once
    private bool isGuideUp = false;       //guid is available
    private bool hasGuideDown = false;      //just show the tip once
    private bool isGuideDown = false;     //guid is available
    private bool hasGuideLeft = false;      //just show the tip once
    private bool isGuideLeft = false;     //guid is available
    private bool hasGuideRight = false;      //just show the tip once
    private bool isGuideRight = false;    //guid is available
    private bool hadGuideMagnet = false;  //had play magnet guide or not
    private bool hasGuideNPC = false;  //just show the tip once
    private bool hasGuideCap = false;  
    private bool hasGuideSpinach = false;  
    private bool hasGuideBuyMagnet = false;
    ///////////////////// private cache variables //////////////////////

    #region Unity Callback Methods
    // Use this for initialization
    void Start()
    {
        // All five components are looked up on this same GameObject, so transform.position read
        // below belongs to the object carrying these controllers.
        hInGameScriptCS = (InGameScriptCS)GetComponent(typeof(InGameScriptCS));
        hControllerScriptCS =(ControllerScriptCS)GetComponent(typeof(ControllerScriptCS));
        hSwipeControllerCS = (SwipeControllerCS)transform.GetComponent(typeof(SwipeControllerCS));
        hPlayerControllerCS = (PlayerController)GetComponent(typeof(PlayerController));
        hCharEffectCtrlCS = (CharacterEffectController)GetComponent(typeof(CharacterEffectController));

        GameDataManager.Instance.hTutorialControllerCS = this;
    }

    /// <summary>
    /// A swipe set in the swipe controller's Update waits there until one of these fixed steps
    /// reads it.
    /// </summary>
    void FixedUpdate()
    {
        //player controller tutorial
        if (!bGameControlGuide || !bGameOneGuide || !bGameTwoGuide || !bGameThreeGuide  || !bGameNPCGuide )
        {
            PlayerGuide();
        }

        //Levle Mode
        if (TutorialManager.Instance.CheckLevelTutorial())
        {
            TutorialManager.Instance.LevelTutorial(hInGameScriptCS,hControllerScriptCS);
        }
        //Endless Mode
        else if ( TutorialManager.Instance.CheckEndlessTutorial())
        {
            TutorialManager.Instance.EndlessPetForTutorial(hInGameScriptCS);
        }
    } 
    #endregion

    public void resumeGameRightNow()
    {
        hInGameScriptCS.resumeGame();
    }

    private void PlayerGuide()
    {
        // A PlayerPrefs default of 0 means a fresh install runs the guide; once 1 is saved, or
        // once bGameControlGuide is set, the else branch runs on every step instead.
        if ( PlayerPrefs.GetInt("IsFirstPlay",0) == 0 && !bGameControlGuide)
        {
			if ( ModeSelector.GetInstance().Mode == ParkourMode.Endless )
			{
				// Before the first guide point, controls are held off so the player cannot act
				// ahead of the tutorial.
				if (transform.position.x < 1050)
				{
					hControllerScriptCS.bControlsEnabled = false;
				
				}
				//first guide
				if (transform.position.x >= 1050 && !hasGuideUp) 
				{
					UISystem.Instance.gameUIMgr.UpGuideStart();
					StartCoroutine (WaitForFingerOnSomeSeconds ());
					
					hInGameScriptCS.pauseGame ();
					hControllerScriptCS.SetAnimatorSpeed (0);
					isGuideUp = true;
					hasGuideUp = true;
					UISystem.Instance.gameUIMgr.SetPauseState (false);
				}
				// The swipe is read only when both earlier conditions hold, because the && stops
				// evaluation early; since reading clears the buffer, a swipe in a different
				// direction read here is thrown away and the player must swipe again.
				if (isGuideUp && hControllerScriptCS.bControlsEnabled && hSwipeControllerCS.getSwipeDirection () == SwipeControllerCS.SwipeDirection.Jump) 
				{
					resumeGameRightNow ();
					hControllerScriptCS.HandleJump ();
					UISystem.Instance.gameUIMgr.UpGuideEnd ();
				
					isGuideUp = false;
					// Controls go off again after the move, so the player runs on untouched until
					// the next guide point turns them on.
					hControllerScriptCS.bControlsEnabled = false;
					UISystem.Instance.gameUIMgr.SetPauseState (true);
				}
				//second guide
				if (transform.position.x >= 1320 && !hasGuideDown) 
				{
					UISystem.Instance.gameUIMgr.DownGuideStart();
					
					StartCoroutine (WaitForFingerOnSomeSeconds ());
					
					hInGameScriptCS.pauseGame ();
					hControllerScriptCS.SetAnimatorSpeed (0);
					isGuideDown = true;
					hasGuideDown = true;
					UISystem.Instance.gameUIMgr.SetPauseState (false);
				}
				if (isGuideDown && hControllerScriptCS.bControlsEnabled && hSwipeControllerCS.getSwipeDirection () == SwipeControllerCS.SwipeDirection.Duck) 
				{
					resumeGameRightNow ();
					
					// The animator was frozen at the pause, so its speed goes back to 1 before the
					// duck starts.
					hControllerScriptCS.SetAnimatorSpeed (1);
					hControllerScriptCS.duckPlayer ();
					UISystem.Instance.gameUIMgr.DownGuideEnd ();
				
					isGuideDown = false;
					hControllerScriptCS.bControlsEnabled = false;

					UISystem.Instance.gameUIMgr.SetPauseState (true);
				}
				//fourth guide
				if (transform.position.x >= 1450 && !hasGuideRight) 
				{
					// Before the right prompt, the duck from the previous step is cancelled: the
					// sliding effect is hidden, the duck state is cleared and the front collider
					// is scaled up by 2, which the "has" flag limits to once per run.
					hCharEffectCtrlCS.slidingEffect.SetActive(false);	
					
					hControllerScriptCS.InDuckState = false;
					GameObject.Find("PlayerFrontCollider").transform.localScale *= 2;
					
					UISystem.Instance.gameUIMgr.RightGuideStart ();

					StartCoroutine (WaitForFingerOnSomeSeconds ());
					
					hInGameScriptCS.pauseGame ();
					hControllerScriptCS.SetAnimatorSpeed (0);
					hControllerScriptCS.EnbaleAnim ("DuckAnim", false);
					isGuideRight = true;
					hasGuideRight = true;
					UISystem.Instance.gameUIMgr.SetPauseState (false);
				}
				if (isGuideRight && hControllerScriptCS.bControlsEnabled&& hSwipeControllerCS.getSwipeDirection() == SwipeControllerCS.SwipeDirection.Right)
				{
					resumeGameRightNow();
					
					hControllerScriptCS.SetAnimatorSpeed(1);
					
					// The lane changes only if isChangeLaneOK allows it; the old lane is kept in
					// LastLanePosition before LanePosition is raised by one.
					if(hControllerScriptCS.isChangeLaneOK(hControllerScriptCS.LanePosition,false))
					{
						hControllerScriptCS.LastLanePosition = hControllerScriptCS.LanePosition;
						hControllerScriptCS.LanePosition += 1;
						
						hControllerScriptCS.strafePlayer(SwipeControllerCS.SwipeDirection.Right);
					}

					UISystem.Instance.gameUIMgr.RightGuideEnd ();

					// isGuideRight stays true until the end of this frame, when WaitForAFrameRight
					// clears it.
					StartCoroutine (WaitForAFrameRight ());
					hControllerScriptCS.bControlsEnabled = false;
					UISystem.Instance.gameUIMgr.SetPauseState (true);
				}
				//fifth guide
				if (transform.position.x >= 1700 && !hasGuideLeft) 
				{
					UISystem.Instance.gameUIMgr.LeftGuideStart ();

					StartCoroutine (WaitForFingerOnSomeSeconds ());
					
					hInGameScriptCS.pauseGame ();
					hControllerScriptCS.SetAnimatorSpeed (0);
					isGuideLeft = true;
					hasGuideLeft = true;
					UISystem.Instance.gameUIMgr.SetPauseState (false);
				}
				if (isGuideLeft && hControllerScriptCS.bControlsEnabled && hSwipeControllerCS.getSwipeDirection () == SwipeControllerCS.SwipeDirection.Left ) 
				{
					resumeGameRightNow ();
					
					hControllerScriptCS.SetAnimatorSpeed (1);
					
					if (hControllerScriptCS.isChangeLaneOK (hControllerScriptCS.LanePosition, true)) 
					{
						hControllerScriptCS.LastLanePosition = hControllerScriptCS.LanePosition;
						hControllerScriptCS.LanePosition -= 1;
						
						hControllerScriptCS.strafePlayer (SwipeControllerCS.SwipeDirection.Left);
					}
					
					UISystem.Instance.gameUIMgr.LeftGuideEnd ();

					StartCoroutine (WaitForAFrameLeft ());
					// Finishing the left step ends the tutorial: the saved flag makes later runs
					// go straight to the else branch, and bGameControlGuide stops this branch for
					// the rest of this run.
					PlayerModule.Instance.IsFirstPlay = false;
					PlayerPrefs.SetInt("IsFirstPlay",1);
					PlayerPrefs.Save ();
					this.bGameControlGuide = true;
					UISystem.Instance.gameUIMgr.SetPauseState (true);
				}
			}
			else if ( ModeSelector.GetInstance().Mode == ParkourMode.Mission )
			{
				// Mission mode repeats the same four steps at shorter distances (220, 490, 560 and
				// 770); controls are also forced off between 570 and 770, the stretch before the
				// left prompt.
				if ( transform.position.x > 570 )
				{
					if ( transform.position.x < 770 )
					{
						hControllerScriptCS.bControlsEnabled = false;
					}
				}
				if ( transform.position.x < 220 )
				{
					hControllerScriptCS.bControlsEnabled = false;
				}
				//first guide
				if (transform.position.x >= 220 && !hasGuideUp) 
				{
					UISystem.Instance.gameUIMgr.UpGuideStart();
					StartCoroutine (WaitForFingerOnSomeSeconds ());
					
					hInGameScriptCS.pauseGame ();
					hControllerScriptCS.SetAnimatorSpeed (0);
					isGuideUp = true;
					hasGuideUp = true;
					UISystem.Instance.gameUIMgr.SetPauseState (false);
				}
				if (isGuideUp && hControllerScriptCS.bControlsEnabled && hSwipeControllerCS.getSwipeDirection () == SwipeControllerCS.SwipeDirection.Jump) 
				{
					resumeGameRightNow ();
					hControllerScriptCS.HandleJump ();
					UISystem.Instance.gameUIMgr.UpGuideEnd ();
				
					isGuideUp = false;
					hControllerScriptCS.bControlsEnabled = false;
					UISystem.Instance.gameUIMgr.SetPauseState (true);
				}
				//second guide
				if (transform.position.x >= 490 && !hasGuideDown) 
				{
					UISystem.Instance.gameUIMgr.DownGuideStart();
					
					StartCoroutine (WaitForFingerOnSomeSeconds ());
					
					hInGameScriptCS.pauseGame ();
					hControllerScriptCS.SetAnimatorSpeed (0);
					isGuideDown = true;
					hasGuideDown = true;
					UISystem.Instance.gameUIMgr.SetPauseState (false);
				}
				if (isGuideDown && hControllerScriptCS.bControlsEnabled && hSwipeControllerCS.getSwipeDirection () == SwipeControllerCS.SwipeDirection.Duck) 
				{
					resumeGameRightNow ();
					
					hControllerScriptCS.SetAnimatorSpeed (1);
					hControllerScriptCS.duckPlayer ();
					UISystem.Instance.gameUIMgr.DownGuideEnd ();
				
					isGuideDown = false;
					hControllerScriptCS.bControlsEnabled = false;

					UISystem.Instance.gameUIMgr.SetPauseState (true);
				}
				//fourth guide
				if (transform.position.x >= 560 && !hasGuideRight) 
				{
					hControllerScriptCS.EnbaleAnim ("DuckAnim", false);
					hCharEffectCtrlCS.slidingEffect.SetActive(false);	
					
					hControllerScriptCS.InDuckState = false;
					GameObject.Find("PlayerFrontCollider").transform.localScale *= 2;
					
					UISystem.Instance.gameUIMgr.RightGuideStart ();

					StartCoroutine (WaitForFingerOnSomeSeconds ());
					
					hInGameScriptCS.pauseGame ();
					hControllerScriptCS.SetAnimatorSpeed (0);
					isGuideRight = true;
					hasGuideRight = true;
					UISystem.Instance.gameUIMgr.SetPauseState (false);
				}
				if (isGuideRight && hControllerScriptCS.bControlsEnabled&& hSwipeControllerCS.getSwipeDirection() == SwipeControllerCS.SwipeDirection.Right)
				{
					resumeGameRightNow();
					
					hControllerScriptCS.SetAnimatorSpeed(1);
					
					if(hControllerScriptCS.isChangeLaneOK(hControllerScriptCS.LanePosition,false))
					{
						hControllerScriptCS.LastLanePosition = hControllerScriptCS.LanePosition;
						hControllerScriptCS.LanePosition += 1;
						
						hControllerScriptCS.strafePlayer(SwipeControllerCS.SwipeDirection.Right);
					}

					UISystem.Instance.gameUIMgr.RightGuideEnd ();

					StartCoroutine (WaitForAFrameRight ());
					hControllerScriptCS.bControlsEnabled = false;
					UISystem.Instance.gameUIMgr.SetPauseState (true);
				}
				//fifth guide
				if (transform.position.x >= 770 && !hasGuideLeft) 
				{
					this.hControllerScriptCS.bControlsEnabled = false;
					
					UISystem.Instance.gameUIMgr.LeftGuideStart ();

					StartCoroutine (WaitForFingerOnSomeSeconds ());
					
					hInGameScriptCS.pauseGame ();
					hControllerScriptCS.SetAnimatorSpeed (0);
					isGuideLeft = true;
					hasGuideLeft = true;
					UISystem.Instance.gameUIMgr.SetPauseState (false);
				}
				if (isGuideLeft && hControllerScriptCS.bControlsEnabled && hSwipeControllerCS.getSwipeDirection () == SwipeControllerCS.SwipeDirection.Left ) 
				{
					resumeGameRightNow ();
					
					hControllerScriptCS.SetAnimatorSpeed (1);
					
					if (hControllerScriptCS.isChangeLaneOK (hControllerScriptCS.LanePosition, true)) 
					{
						hControllerScriptCS.LastLanePosition = hControllerScriptCS.LanePosition;
						hControllerScriptCS.LanePosition -= 1;
						
						hControllerScriptCS.strafePlayer (SwipeControllerCS.SwipeDirection.Left);
					}
					
					UISystem.Instance.gameUIMgr.LeftGuideEnd ();

					StartCoroutine (WaitForAFrameLeft ());
					PlayerModule.Instance.IsFirstPlay = false;
					PlayerPrefs.SetInt("IsFirstPlay",1);
					PlayerPrefs.Save ();
					this.bGameControlGuide = true;
					UISystem.Instance.gameUIMgr.SetPauseState (true);
				}
			}


        }
        else
        {
            // Players past the tutorial get every guide marked done, which stops FixedUpdate from
            // calling PlayerGuide after this. After the left step sets bGameControlGuide, the next
            // call also lands here, and that is what turns controls back on once the tutorial
            // ends.
            bGameControlGuide = true;
            bGameOneGuide     = true;
            bGameNPCGuide     = true;
            bGameTwoGuide     = true;
            bGameThreeGuide   = true;
            PlayerModule.Instance.IsFirstPlay = false;
            hControllerScriptCS.bControlsEnabled = true;
        }
    }

    /// <summary>
    /// This delay between a prompt and the accepted swipe is the only place inside the first-play
    /// branch where controls are turned back on.
    /// </summary>
    IEnumerator WaitForFingerOnSomeSeconds()
    {
        yield return new WaitForSeconds(0.3f);
        hControllerScriptCS.bControlsEnabled = true;
    }

    /// <summary>
    /// Waits until the end of the current frame before clearing isGuideLeft.
    /// </summary>
    IEnumerator WaitForAFrameLeft()
    {
        yield return new WaitForEndOfFrame();
        this.isGuideLeft = false;
    }

    IEnumerator WaitForAFrameRight()
    {
        yield return new WaitForEndOfFrame();
        this.isGuideRight = false;
    }
}
