/*
 * Drives the level-details panel shown before a mission starts. Level must be called before Open,
 * because Open passes the stored scene and level to MissionModule, and EvaluateStar, SetUI and
 * SetQuestTitle all read the preview it returns. From that preview the panel shows earned stars,
 * star targets, rewards, the title and the current goal. When the payment flag is set and the
 * tutorial is finished, the panel also adds a month-card item, randomly shows an ad area and may
 * swap the enter and boost buttons. In that state, entering a mission may open a pet gift panel
 * instead of starting right away.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelConditionUIMgr : BaseUIMgr
{
    LevelConditionUI levelConditionUI;

    /// <summary>
    /// Candidate pet ids for RandomGiftOrEnterGame; each is kept only if the pet config contains it
    /// and the player does not own it.
    /// </summary>
    int[] id = new int[] { 20004, 20005, 20006 };
    /// <summary>
    /// Scratch list refilled on every RandomGiftOrEnterGame call with the ids from id that pass the
    /// filter.
    /// </summary>
    List<int> IdList = new List<int>();

    private int m_nLevelScene;
    private int m_nLevel;
    /// <summary>
    /// Reset to 0 on each Open, then overwritten by EvaluateStar with the preview's currentStar.
    /// </summary>
    private int m_nEvaluateStar;
    /// <summary>
    /// Button positions recorded when PlayTimesCount is exactly 5 and reused for every later swap
    /// on multiples of 5.
    /// </summary>
    Vector3 enterGamePos;
    Vector3 intensifyPos;

    GameObject monthCardItemPreb;

    /// <summary>
    /// Set on each Open; getPreview returns null before the first Open.
    /// </summary>
    private MissionModule.MissionPreview preview;

    public LevelConditionUIMgr()
    {
        // Registering in the constructor lets UISystem find this manager by the panel's UIName.
        UISystem.Instance.RegisterUIMgr(LevelConditionUI.UIName, this);
    }

    public override void Init()
    {
        levelConditionUI = new LevelConditionUI();
        // The prefab is loaded once here and instantiated again on each Open that takes the
        // payment branch.
        monthCardItemPreb = Resources.Load("UI/Item/" + MonthCardItem.UIName) as GameObject;
        UIEventListener.Get(levelConditionUI.enterGameBtn).onClick = OnClickEnterGame;                  //进入游戏
        UIEventListener.Get(levelConditionUI.levelConditionClose).onClick = OnClickClose;               //返回关卡
        UIEventListener.Get(levelConditionUI.intensifyBtn).onClick = OnClickIntensify;                  //增益
        UISystem.Instance.ResetUITween(levelConditionUI.intensifyXin_01);
        UISystem.Instance.ResetUITween(levelConditionUI.intensifyXin_02);
    }

    public override void Open()
    {
        //每次打开关卡详细界面的时候恢复android返回键
        SetAndroidBack();
        //默认显示0星
        m_nEvaluateStar = 0;
        // Fetched before EvaluateStar and SetUI because both read it; if Level was never called,
        // scene and level are still 0.
        preview = MissionModule.GetInstance().GetMissionPreview(m_nLevelScene, m_nLevel);
      
        if (GameDataManager.LmPayment && TutorialManager.Instance.CheckTutorialFinish)
        {
            // A new month-card instance is parented under the panel on every such Open.
            GameObject go = CommonFuns.InstantiateObject(monthCardItemPreb, levelConditionUI.tLevelCondition);
            go.transform.localPosition = new Vector3(10, -15, 0);
        }
        else
        {
            //进入游戏按钮
            levelConditionUI.intensifyBtn.SetActive(false);
            // With the boost button hidden, the enter button moves to a single centered position
            // and its label shows the juese008 text.
            levelConditionUI.enterGameBtn.transform.localPosition = new Vector3(0, -345, 0);
            levelConditionUI.enterGameValue.text = LanguageManager.Instance.XMLGetText("juese008");
        }
        EvaluateStar();
        SetUI();

        // The panel slides from x = -400 to its rest position over 0.4 seconds; the tutorial step
        // runs only after the tween ends, so it sees the panel in place.
        CommonFuns.PlayTweenBounceInAnim(levelConditionUI.tLevelCondition.gameObject, 0.4f, new Vector3(-400, 0, 0), Vector3.zero,
            () =>
            {
                //新手引导
                if (TutorialManager.Instance.NextTutorialState) TutorialManager.Instance.LevelConditionTutorial();
            });
    }

    public override void Close()
    {
    }

    public override void Destroy()
    {

    }

    //设置星级、目标、奖励
    public void Level(int iLevelScene, int iLevel)
    {
        // Only stores the values; nothing on screen changes until the next Open fetches the
        // preview for them.
        m_nLevelScene = iLevelScene;
        m_nLevel = iLevel;
    }

    public MissionModule.MissionPreview getPreview()
    {
        return preview;
    }

    void EvaluateStar()
    {
        //刷新前把进度条归0
        levelConditionUI.sp_Progress.height = 0;

        //设置评定星星
        m_nEvaluateStar = preview.currentStar;
        // The checks are cumulative: each one that passes lights its star and trophy and
        // overwrites the bar height, so 0 stars leaves 0, 1 star gives 50, 2 give 180, and 3 or
        // more give 330.
        if (m_nEvaluateStar >= 1)
        {
            levelConditionUI.evaluateStarFg_01.SetActive(true);
            levelConditionUI.evaluateStarBg_01.SetActive(false);
            levelConditionUI.rewardStateY_01.SetActive(true);                                       //星星对应的奖杯
            levelConditionUI.sp_Progress.height = 50;
        }
        if (m_nEvaluateStar >= 2)
        {
            levelConditionUI.evaluateStarFg_02.SetActive(true);
            levelConditionUI.evaluateStarBg_02.SetActive(false);
            levelConditionUI.rewardStateY_02.SetActive(true);
            levelConditionUI.sp_Progress.height = 180;
        }
        if (m_nEvaluateStar >= 3)
        {
            levelConditionUI.evaluateStarFg_03.SetActive(true);
            levelConditionUI.evaluateStarBg_03.SetActive(false);
            levelConditionUI.rewardStateY_03.SetActive(true);
            levelConditionUI.sp_Progress.height = 330;
        }

    }

    void SetUI()
    {
        //设置评定条件//
        for (int i = 0; i < levelConditionUI.lb_StarTarget.Count; i++)
        {
            // Assumes starNeedCount has at least as many entries as lb_StarTarget; a need of 12
            // shows as x12.
            levelConditionUI.lb_StarTarget[i].text = "x" + preview.starNeedCount[i];
        }

        //设置星级对应的奖章
        levelConditionUI.reward_Star01.text = "x " + preview.starReward[0];
        // starReward is read at indexes 0 to 2 directly, so the preview must carry three rewards.
        levelConditionUI.reward_Star02.text = "x " + preview.starReward[1];
        levelConditionUI.reward_Star03.text = "x " + preview.starReward[2];

        //标题等文字
        string strLevel = LanguageManager.Instance.XMLGetText("Chi_Num_" + m_nLevel.ToString("D2"));
        // Level 7 is padded to look up Chi_Num_07, and that text replaces the @@ marker in the
        // title template.
        levelConditionUI.lb_LevelTitle.text = LanguageManager.Instance.XMLGetText("Mission_Level_Title").Replace("@@", strLevel);
        SetQuestTitle();

        if (GameDataManager.LmPayment && TutorialManager.Instance.CheckTutorialFinish)
        {
            // Integer Random.Range excludes its upper bound, so Xx is 0 or 1 with equal odds: 0
            // shows the ad area, 1 the plain lower background.
            int Xx = Random.Range(0, 2);
            if (Xx == 0)
            {
                levelConditionUI.Ad.SetActive(true);
                levelConditionUI.downBg.SetActive(false);
            }
            else
            {
                levelConditionUI.Ad.SetActive(false);
                levelConditionUI.downBg.SetActive(true);
            }

            if (GameDataManager.Instance.PlayTimesCount == 5)
            {
                // Recorded only at exactly 5, before the swap below moves the buttons.
                enterGamePos = levelConditionUI.enterGameBtn.transform.localPosition;
                intensifyPos = levelConditionUI.intensifyBtn.transform.localPosition;
            }

            // On counts 5, 10, 15 and so on, the enter button takes the recorded boost position
            // and the boost button takes the recorded enter position; 0 is excluded even though 0
            // % 5 is 0.
            if (GameDataManager.Instance.PlayTimesCount != 0 && GameDataManager.Instance.PlayTimesCount % 5 == 0)
            {
                levelConditionUI.enterGameBtn.transform.localPosition = intensifyPos;
                levelConditionUI.intensifyBtn.transform.localPosition = enterGamePos;
            }
        }
    }

    void SetQuestTitle()
    {
        //标题sprite
        levelConditionUI.questTitleFg.spriteName = "Icon_sign_" + preview.Id;
        // The sprite name is built from the preview Id, and MakePixelPerfect resizes the widget to
        // that sprite's native size.
        levelConditionUI.questTitleFg.MakePixelPerfect();
        //关卡任务
        levelConditionUI.lb_QuestTitle.text = preview.missionTarget_chij;
        //当前目标
        if (preview.currentStar >= 3)
        {
            // With three or more stars, the goal repeats the three-star target starNeedCount[2].
            // The mission text is picked by language code, and a code other than these five leaves
            // currentGoal unchanged.
            if (LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
                levelConditionUI.currentGoal.text = preview.missionTarget_chij + (string.Format(preview.starTarget, preview.starNeedCount[2])) + "就能获得三星奖励";
            else if (LanguageManager.Instance.GetLanguage().Equals("CHIF"))
                levelConditionUI.currentGoal.text = preview.missionTarget_chif + (string.Format(preview.starTarget, preview.starNeedCount[2])) + "就能获得三星奖励";
            else if (LanguageManager.Instance.GetLanguage().Equals("ENG"))
                levelConditionUI.currentGoal.text = preview.missionTarget_eng + (string.Format(preview.starTarget, preview.starNeedCount[2])) + "就能获得三星奖励";
            else if (LanguageManager.Instance.GetLanguage().Equals("JAP"))
                levelConditionUI.currentGoal.text = preview.missionTarget_jap + (string.Format(preview.starTarget, preview.starNeedCount[2])) + "就能获得三星奖励";
            else if (LanguageManager.Instance.GetLanguage().Equals("KOR"))
                levelConditionUI.currentGoal.text = preview.missionTarget_kor + (string.Format(preview.starTarget, preview.starNeedCount[2])) + "就能获得三星奖励";
        }
        else
        {
            // Below three stars, currentStar indexes the next target: with 1 star,
            // starNeedCount[1] is formatted into starTarget and the text names reward 2. The same
            // fixed Chinese suffix is appended in every language.
            if (LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
                levelConditionUI.currentGoal.text = preview.missionTarget_chij + (string.Format(preview.starTarget, preview.starNeedCount[preview.currentStar])) + "就能获得" + (preview.currentStar + 1) + "星奖励";
            else if (LanguageManager.Instance.GetLanguage().Equals("CHIF"))
                levelConditionUI.currentGoal.text = preview.missionTarget_chif + (string.Format(preview.starTarget, preview.starNeedCount[preview.currentStar])) + "就能获得" + (preview.currentStar + 1) + "星奖励";
            else if (LanguageManager.Instance.GetLanguage().Equals("ENG"))
                levelConditionUI.currentGoal.text = preview.missionTarget_eng + (string.Format(preview.starTarget, preview.starNeedCount[preview.currentStar])) + "就能获得" + (preview.currentStar + 1) + "星奖励";
            else if (LanguageManager.Instance.GetLanguage().Equals("JAP"))
                levelConditionUI.currentGoal.text = preview.missionTarget_jap + (string.Format(preview.starTarget, preview.starNeedCount[preview.currentStar])) + "就能获得" + (preview.currentStar + 1) + "星奖励";
            else if (LanguageManager.Instance.GetLanguage().Equals("KOR"))
                levelConditionUI.currentGoal.text = preview.missionTarget_kor + (string.Format(preview.starTarget, preview.starNeedCount[preview.currentStar])) + "就能获得" + (preview.currentStar + 1) + "星奖励";
        }
    }

    //进入游戏按钮
    public void OnClickEnterGame(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_start_game, false, 0.0f);
        AudioManager.Instance.StopMusic();

        // When the panel was opened directly from level select, the current level is advanced once
        // and the flag is cleared.
        if (UISystem.Instance.selectLevelUIMgr.bDirectEnterLevelCondition)
        {
            TeamManager.CurrentLevel++;
            UISystem.Instance.selectLevelUIMgr.bDirectEnterLevelCondition = false;
        }

        // The choice between a gift panel and starting the mission is made before both panels are
        // removed.
        RandomGiftOrEnterGame();
        UISystem.Instance.DelUI(LevelConditionUI.UIName);
        UISystem.Instance.DelUI(SelectLevelUI.UIName);
        // Counted after the panel closes, so the next Open's SetUI sees the new value for the
        // multiple-of-5 button swap.
        GameDataManager.Instance.PlayTimesCount++;
    }

    private void RandomGiftOrEnterGame()
    {
        if (GameDataManager.LmPayment && TutorialManager.Instance.CheckTutorialFinish)
        {
            // Range(0, 100) yields 0 to 99, so the gift branch is taken on 30 of 100 values, a 30%
            // chance.
            int value = Random.Range(0, 100);
            if (value >= 0 && value < 30)
            {
                // Cleared first because the list is a field kept between calls.
                IdList.Clear();
                for (int i = 0; i < id.Length; i++)
                {
                    if (PetModule.Instance.petConfig.GetDic().ContainsKey(id[i]) && !PetModule.Instance.HasPet(id[i]))
                    {
                        IdList.Add(id[i]);
                    }
                }
                if (IdList.Count <= 0)
                {
                    // With no candidate from id, the pet gift panel is still shown if any of pets
                    // 20001, 20002 or 20003 is missing; the mission starts at once only when all
                    // three are owned.
                    if (!PetModule.Instance.HasPet(20001) || !PetModule.Instance.HasPet(20002) || !PetModule.Instance.HasPet(20003))
                    {
                        UISystem.Instance.ShowUI(PetGiftUI.UIName);
                        UISystem.Instance.petGiftUIMgr.enterType = PetGiftUIMgr.EnterPetGiftType.SelectLevel;
                    }
                    else
                    {
                        EnterGame();
                    }
                }
                else
                {
                    // 0 or 1 with equal odds. In either case enterType is then set on the pet gift
                    // manager, and this path does not call EnterGame.
                    int Xn = Random.Range(0, 2);
                    if (Xn == 0)
                    {
                        UISystem.Instance.ShowUI(PetGiftUI.UIName);
                    }
                    else if (Xn == 1)
                    {
                        UISystem.Instance.ShowUI(GoodGiftPetUI.UIName);
                    }
                    UISystem.Instance.petGiftUIMgr.enterType = PetGiftUIMgr.EnterPetGiftType.SelectLevel;
                }
            }
            else
            {
                EnterGame();
            }
        }
        else
        {
            EnterGame();
        }
    }

    public void EnterGame()
    {
        // Starts the mission with the scene and level stored by Level, then clears the Android
        // back handler.
        ModeSelector.GetInstance().SelectMission(m_nLevelScene, m_nLevel);
        DeviceManager.Instance.AndroidBackEvent = null;
    }

    void OnClickClose(GameObject go)
    {
        // Removes this panel, gives touch back to level select, clears its direct-entry flag and
        // hands the back key to level select.
        UISystem.Instance.DelUI(LevelConditionUI.UIName);
        UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
        UISystem.Instance.selectLevelUIMgr.bDirectEnterLevelCondition = false;
        UISystem.Instance.selectLevelUIMgr.SetAndroidBack();
    }

    void OnClickIntensify(GameObject go)
    {
        // The panel content is only hidden, not deleted, while SelectLevelUI is closed. enterState
        // tells the boost panel it was reached from here.
        levelConditionUI.levelCondition.SetActive(false);
        UISystem.Instance.CloseUI(SelectLevelUI.UIName);
        UISystem.Instance.ShowUI(IntensifyUI.UIName);
        UISystem.Instance.intensifyUIMgr.enterState = IntensifyUIMgr.EnterState.LevelCondition;
    }

    public GameObject GetLevelCondition() { return levelConditionUI.levelCondition; }

    /*
     * Android 设备返回按键响应函数
     */
    void OnClickAndroidBackButton()
    {
        // Routes the back key through the same path as the close button.
        OnClickClose(levelConditionUI.levelConditionClose);
    }

    /// <summary>
    /// 设置设备Android返回键
    /// </summary>
    public void SetAndroidBack()
    {
        //点击返回键历史无效bug修改
        DeviceManager.Instance.AndroidBackEvent = null;
    }

    public GameObject GetEnterGameBtnObj()
    {
        return levelConditionUI.enterGameBtn;
    }

    public GameObject GetUpBgObj()
    {
        return levelConditionUI.upBgObj;
    }

}
