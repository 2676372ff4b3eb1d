/*
 * Drives the in-level star-rating panel and the level-goal banner through one GameLevelUI object,
 * which Init creates and every other method reads. Callers must run Init before Open or any
 * setter. Stars follow one cycle: SetTimeUI shows all three as earned, SetEvaluateStarTime turns
 * one back to its background, and StarOne, StarTwo and StarThree restore it with a scale tween.
 * LevelGoal shows the banner and starts ArrowMove on Boot; bArrowMove stays true until ArrowMove
 * hides the banner, or, when tutorial 109 freezes time, until ContinueLevelGoalAni runs.
 */
using UnityEngine;
using System.Collections;

public class GameLevelUIMgr : BaseUIMgr
{ 
    /// <summary>
    /// Null until Init runs, so calling Open or any setter before Init throws a
    /// NullReferenceException.
    /// </summary>
    GameLevelUI gameLevelUI;
    /// <summary>
    /// Set to true by LevelGoal and back to false when ArrowMove or LevelGoalDisappearAni hides the
    /// banner; other code reads and writes it through GetbArrowMove and SetbArrowMove.
    /// </summary>
    bool bArrowMove;
    /// <summary>
    /// Only SetTargetNum writes this, and the Star coroutines read it to decide on the prompt text,
    /// so SetTargetNum must run first; until then it holds the enum's default value.
    /// </summary>
    ConditionType conditionType;

    public GameLevelUIMgr()
        : base()
    {
        // Registration happens in the constructor, so UISystem can find this manager by name
        // before Init has built the UI object.
        UISystem.Instance.RegisterUIMgr(GameLevelUI.UIName, this);
    }

    public override void Init()
    {
        gameLevelUI = new GameLevelUI();
    }

    public override void Open()
    {
        gameLevelUI.playerSignIcon.spriteName = "icon_tip";
    }

    public override void Close()
    {

    }

    public override void Destroy()
    {

    }

    public void SetTimeUI()
    {
        // Hides every background and shows every foreground, so all three stars start as earned;
        // SetEvaluateStarTime later reverses them one at a time.
        gameLevelUI.evaluateStarBg_01.SetActive(false);
        gameLevelUI.evaluateStarBg_02.SetActive(false);
        gameLevelUI.evaluateStarBg_03.SetActive(false);

        gameLevelUI.evaluateStarFg_01.SetActive(true);
        gameLevelUI.evaluateStarFg_02.SetActive(true);
        gameLevelUI.evaluateStarFg_03.SetActive(true);

        gameLevelUI.evaluateStar.transform.localPosition = new Vector3(0, -100, 0);
    }

    public void SetSchedule(float amount)
    {
        gameLevelUI.evaluateStarScheduleFg.fillAmount = amount;
    }

    public void SetEvaluateStarTime(int num)
    {
        // num is the zero-based index of the star to take away: 2 turns off the third star, 1 the
        // second and 0 the first. Any other value changes nothing.
        if (num == 2)
        {
            gameLevelUI.evaluateStarFg_03.SetActive(false);
            gameLevelUI.evaluateStarBg_03.SetActive(true);
        }
        else if (num == 1)
        {
            gameLevelUI.evaluateStarFg_02.SetActive(false);
            gameLevelUI.evaluateStarBg_02.SetActive(true);
        }
        else if (num == 0)
        {
            gameLevelUI.evaluateStarFg_01.SetActive(false);
            gameLevelUI.evaluateStarBg_01.SetActive(true);
        }
    }

    public void SetTitle(int id)
    {
        // For example, id 3 gives the sprite "Icon_sign_3". MakePixelPerfect then resizes the
        // widget to that sprite's own size, so sprites of different sizes still display correctly.
        gameLevelUI.evaluateStarTitle.spriteName = "Icon_sign_" + id;
        gameLevelUI.evaluateStarTitle.MakePixelPerfect();
    }

    public void SetEvaluateStarNum(ConditionType type, int totalNum, int currentNum)
    {
        // UseTime shows the time left, clamped at zero. With totalNum 60 and currentNum 45 it
        // shows "15秒"; with currentNum 70 it shows "0秒" instead of a negative number. The other
        // types show currentNum unchanged.
        if (type == ConditionType.UseTime)
        {
            //用时(倒计时)
            if (totalNum - currentNum <= 0)
            {
                gameLevelUI.evaluateStarNum.text = "0秒";
            }
            else
            {
                gameLevelUI.evaluateStarNum.text = (totalNum - currentNum).ToString() + "秒";
            }
        }
        else if (type == ConditionType.Distance)
        {
            //移动距离
            gameLevelUI.evaluateStarNum.text = currentNum.ToString() + "米";
        }
        else
        {
            //收集红包
            gameLevelUI.evaluateStarNum.text = currentNum.ToString() + "个";
        }
    }

    public void SetDistanceSign(float value)
    {
        // x stays at -165 and y moves across a 300-unit range. A value of 1 gives y -200, 0.5
        // gives -50 and 0 gives 100, so a larger value moves the sign down.
        gameLevelUI.evaluateStarDistanceSign.transform.localPosition = new Vector3(-165, -200 + 300f * (1 - value), 0);
    }

    public void SetTargetNum(ConditionType type, Mission mission)
    {
        // Every branch below writes the same three labels, so the type only affects the stored
        // field. GetTarget(1) to GetTarget(3) fill labels 01 to 03; a count of 5 shows "x5".
        conditionType = type;
        if (type == ConditionType.UseTime)
        {
            gameLevelUI.evaluateStarTargetNum_01.text = "x" + mission.GetTarget(1).count;
            gameLevelUI.evaluateStarTargetNum_02.text = "x" + mission.GetTarget(2).count;
            gameLevelUI.evaluateStarTargetNum_03.text = "x" + mission.GetTarget(3).count;
        }
        else if (type == ConditionType.Distance)
        {
            gameLevelUI.evaluateStarTargetNum_01.text = "x" + mission.GetTarget(1).count;
            gameLevelUI.evaluateStarTargetNum_02.text = "x" + mission.GetTarget(2).count;
            gameLevelUI.evaluateStarTargetNum_03.text = "x" + mission.GetTarget(3).count;
        }
        else
        {
            gameLevelUI.evaluateStarTargetNum_01.text = "x" + mission.GetTarget(1).count;
            gameLevelUI.evaluateStarTargetNum_02.text = "x" + mission.GetTarget(2).count;
            gameLevelUI.evaluateStarTargetNum_03.text = "x" + mission.GetTarget(3).count;
        }
    }

    public void CurrentStarOne()
    {
        // Enabling the TweenScale component starts it playing; the matching Star coroutine turns
        // it off 0.4 seconds later.
        gameLevelUI.evaluateStarFg_01.GetComponent<TweenScale>().enabled = true;
    }

    public void CurrentStarTwo()
    {
        gameLevelUI.evaluateStarFg_02.GetComponent<TweenScale>().enabled = true;
    }

    public void CurrentStarThree()
    {
        gameLevelUI.evaluateStarFg_03.GetComponent<TweenScale>().enabled = true;
    }

    public IEnumerator StarOne()
    {
        // This is the reverse of SetEvaluateStarTime(0). For UseTime the coroutine ends after 0.4
        // seconds; for other types the prompt stays until 0.7 seconds. WaitForSeconds uses scaled
        // time, so the coroutine stalls while Time.timeScale is 0.
        gameLevelUI.evaluateStarFg_01.SetActive(true);
        gameLevelUI.evaluateStarBg_01.SetActive(false);

        CurrentStarOne();

        if (conditionType != ConditionType.UseTime)
        {
            gameLevelUI.evaluateStarPromptText_01.SetActive(true);
        }

        yield return new WaitForSeconds(0.4f);

        // Disabling the tween stops it at its current scale; nothing here resets the scale.
        gameLevelUI.evaluateStarFg_01.GetComponent<TweenScale>().enabled = false;

        if (conditionType != ConditionType.UseTime)
        {
            yield return new WaitForSeconds(0.3f);
            gameLevelUI.evaluateStarPromptText_01.SetActive(false);
        }
    }

    public IEnumerator StarTwo()
    {
        // Same timing as StarOne, applied to the second star and its prompt.
        gameLevelUI.evaluateStarFg_02.SetActive(true);
        gameLevelUI.evaluateStarBg_02.SetActive(false);

        CurrentStarTwo();

        if (conditionType != ConditionType.UseTime)
        {
            gameLevelUI.evaluateStarPromptText_02.SetActive(true);
        }

        yield return new WaitForSeconds(0.4f);

        gameLevelUI.evaluateStarFg_02.GetComponent<TweenScale>().enabled = false;

        if (conditionType != ConditionType.UseTime)
        {
            yield return new WaitForSeconds(0.3f);
            gameLevelUI.evaluateStarPromptText_02.SetActive(false);
        }
    }

    public IEnumerator StarThree()
    {
        // Same timing as StarOne, applied to the third star and its prompt.
        gameLevelUI.evaluateStarFg_03.SetActive(true);
        gameLevelUI.evaluateStarBg_03.SetActive(false);

        CurrentStarThree();

        if (conditionType != ConditionType.UseTime)
        {
            gameLevelUI.evaluateStarPromptText_03.SetActive(true);
        }

        yield return new WaitForSeconds(0.4f);

        gameLevelUI.evaluateStarFg_03.GetComponent<TweenScale>().enabled = false;

        if (conditionType != ConditionType.UseTime)
        {
            yield return new WaitForSeconds(0.3f);
            gameLevelUI.evaluateStarPromptText_03.SetActive(false);
        }
    }

    public GameObject GetGamePanel()
    {
        return gameLevelUI.gamePanel;
    }

    public void SetLevelGoalValue(string label)
    {
        gameLevelUI.levelGoalValue.text = label;        
    }

    public void SetLevelGoalSign(int id)
    {
        gameLevelUI.levelGoalSign.spriteName = "Icon_sign_" + id;
        gameLevelUI.levelGoalSign.MakePixelPerfect();    
    }

    public void LevelGoalScale()
    {
        // iTween.ScaleAdd adds 0.5 to each axis over 0.5 seconds. The amount is relative, so each
        // call makes the banner larger than the last one did.
        iTween.ScaleAdd(gameLevelUI.levelGoal, new Vector3(0.5f, 0.5f, 0.5f), 0.5f);
    }

    public IEnumerator LevelGoal()
    {
        UISystem.Instance.gameUIMgr.SetPauseState(false);

        yield return new WaitForSeconds(0.2f);
        
        gameLevelUI.levelGoal.SetActive(true);
        CommonFuns.PlayTweenBounceInAnim(gameLevelUI.levelGoal, 0.6f, Vector3.zero);
        bArrowMove = true;
        // The coroutine runs on Boot's instance, so it keeps going after this method returns and
        // stops if Boot's object is disabled or destroyed.
        Boot.Instance.StartCoroutine(ArrowMove());  
    }

    IEnumerator ArrowMove()
    {
        // The banner stays on screen for 2 seconds of scaled time.
        yield return new WaitForSeconds(2f);

        // On this branch the banner stays up and bArrowMove stays true. Both change only after
        // ContinueLevelGoalAni restores the time scale and runs the exit animation.
        if (TutorialManager.Instance.CheckTutorialState(109))
        {
            Time.timeScale = 0;
            TutorialManager.Instance.OpenTutorialOnce(109);
        }
        else
        {
            // The 1-second wait matches the 1-second move, so the banner is hidden just as it
            // reaches local y 700.
            iTween.MoveTo(gameLevelUI.levelGoal, iTween.Hash("time", 1f, "position", new Vector3(0, 700, 0), "isLocal", true));
            yield return new WaitForSeconds(1f);
            gameLevelUI.levelGoal.SetActive(false);
            bArrowMove = false;
        }
    }

    public void LeftArrowMove()
    {
        // Each call moves all four arrows 2 units to the right. Y and Z are always reset to 0.
        gameLevelUI.levelGoalLeftArrow_01.transform.localPosition = new Vector3(gameLevelUI.levelGoalLeftArrow_01.transform.localPosition.x + 2, 0, 0);
        gameLevelUI.levelGoalLeftArrow_02.transform.localPosition = new Vector3(gameLevelUI.levelGoalLeftArrow_02.transform.localPosition.x + 2, 0, 0);
        gameLevelUI.levelGoalLeftArrow_03.transform.localPosition = new Vector3(gameLevelUI.levelGoalLeftArrow_03.transform.localPosition.x + 2, 0, 0);
        gameLevelUI.levelGoalLeftArrow_04.transform.localPosition = new Vector3(gameLevelUI.levelGoalLeftArrow_04.transform.localPosition.x + 2, 0, 0);

        // At most one arrow wraps per call. An arrow that passes -115 is placed 75 units (300/4)
        // to the left of the arrow before it in the cycle 04, 01, 02, 03. With the arrows at -114,
        // -189, -264 and -339, arrow 01 moves to -414, so the spacing stays at 75.
        if (gameLevelUI.levelGoalLeftArrow_01.transform.localPosition.x > -115)
        {
            gameLevelUI.levelGoalLeftArrow_01.transform.localPosition = new Vector3(
                gameLevelUI.levelGoalLeftArrow_04.transform.localPosition.x - (300f / 4f), 0, 0);
        }
        else if (gameLevelUI.levelGoalLeftArrow_02.transform.localPosition.x > -115)
        {
            gameLevelUI.levelGoalLeftArrow_02.transform.localPosition = new Vector3(
                gameLevelUI.levelGoalLeftArrow_01.transform.localPosition.x - (300f / 4f), 0, 0);
        }
        else if (gameLevelUI.levelGoalLeftArrow_03.transform.localPosition.x > -115)
        {
            gameLevelUI.levelGoalLeftArrow_03.transform.localPosition = new Vector3(
                gameLevelUI.levelGoalLeftArrow_02.transform.localPosition.x - (300f / 4f), 0, 0);
        }
        else if (gameLevelUI.levelGoalLeftArrow_04.transform.localPosition.x > -115)
        {
            gameLevelUI.levelGoalLeftArrow_04.transform.localPosition = new Vector3(
                gameLevelUI.levelGoalLeftArrow_03.transform.localPosition.x - (300f / 4f), 0, 0);
        }
    }

    public void RightArrowMove()
    {
        // This mirrors LeftArrowMove: the arrows move 2 units to the left each call, and an arrow
        // below 115 wraps to 75 units right of the arrow before it in the cycle.
        gameLevelUI.levelGoalRightArrow_01.transform.localPosition = new Vector3(gameLevelUI.levelGoalRightArrow_01.transform.localPosition.x - 2, 0, 0);
        gameLevelUI.levelGoalRightArrow_02.transform.localPosition = new Vector3(gameLevelUI.levelGoalRightArrow_02.transform.localPosition.x - 2, 0, 0);
        gameLevelUI.levelGoalRightArrow_03.transform.localPosition = new Vector3(gameLevelUI.levelGoalRightArrow_03.transform.localPosition.x - 2, 0, 0);
        gameLevelUI.levelGoalRightArrow_04.transform.localPosition = new Vector3(gameLevelUI.levelGoalRightArrow_04.transform.localPosition.x - 2, 0, 0);

        if (gameLevelUI.levelGoalRightArrow_01.transform.localPosition.x < 115)
        {
            gameLevelUI.levelGoalRightArrow_01.transform.localPosition = new Vector3(
                gameLevelUI.levelGoalRightArrow_04.transform.localPosition.x + (300f / 4f), 0, 0);
        }
        else if (gameLevelUI.levelGoalRightArrow_02.transform.localPosition.x < 115)
        {
            gameLevelUI.levelGoalRightArrow_02.transform.localPosition = new Vector3(
                gameLevelUI.levelGoalRightArrow_01.transform.localPosition.x + (300f / 4f), 0, 0);
        }
        else if (gameLevelUI.levelGoalRightArrow_03.transform.localPosition.x < 115)
        {
            gameLevelUI.levelGoalRightArrow_03.transform.localPosition = new Vector3(
                gameLevelUI.levelGoalRightArrow_02.transform.localPosition.x + (300f / 4f), 0, 0);
        }
        else if (gameLevelUI.levelGoalRightArrow_04.transform.localPosition.x < 115)
        {
            gameLevelUI.levelGoalRightArrow_04.transform.localPosition = new Vector3(
                gameLevelUI.levelGoalRightArrow_03.transform.localPosition.x + (300f / 4f), 0, 0);
        }
    }

    public bool GetbArrowMove()
    {
        return bArrowMove;
    }

    public void SetbArrowMove(bool bArrow)
    {
        bArrowMove = bArrow;
    }

    public GameObject GetLevelGoal()
    {
        return gameLevelUI.levelGoal;
    }

    void SetConstLabelText()
    {
    }

    public bool IsUpgradeThisCharacter()
    {
        // A negative level also returns true.
        int current_lv = CharacterModule.Instance.GetCurrentCharacter().level;

        if (current_lv < 2)// level 0 and level 1 need to display about upgrade penguin.
        {
            return true;
        }
        else return false;
    }

    void WeiXinShare()
    {
        // The screenshot file is not written during this call, so Share waits one second of scaled
        // time in WaitForScreenshot. With Time.timeScale at 0, Share is never called.
        Application.CaptureScreenshot("Screenshot.png");
        Boot.Instance.StartCoroutine(WaitForScreenshot());        
    }

    IEnumerator WaitForScreenshot()
    {
        yield return new WaitForSeconds(1);
        SDKManager.Instance.Share();
    }

    public void ContinueLevelGoalAni()
    {
        // The time scale must be restored first. LevelGoalDisappearAni waits with WaitForSeconds,
        // which would never finish while Time.timeScale is 0.
        Time.timeScale = 1;
        Boot.Instance.StartCoroutine(LevelGoalDisappearAni());
    }

    IEnumerator LevelGoalDisappearAni()
    {
        // The exit target here is y 600, while ArrowMove's exit target is y 700; both moves take 1
        // second.
        iTween.MoveTo(gameLevelUI.levelGoal, iTween.Hash("time", 1f, "position", new Vector3(0, 600, 0), "isLocal", true));
        yield return new WaitForSeconds(1f);
        gameLevelUI.levelGoal.SetActive(false);
        bArrowMove = false;
    }

    public GameObject GetLevelGoalInfoObj()
    {
        return gameLevelUI.levelGoalInfo;
    }
}
