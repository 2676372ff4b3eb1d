using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 结算界面
/// </summary>
public class MissionResultUI
{
    public List<GameObject> obj_StarList = new List<GameObject>();
    public List<GameObject> obj_StarUnFinishList = new List<GameObject>();
    public List<GameObject> obj_StarEffectList = new List<GameObject>();

    public List<UILabel> lb_StarRewardList = new List<UILabel>();
    public List<TweenScale> ts_StarFinishList = new List<TweenScale>();

    public Transform tf_MonthCard;
    public Transform tf_BuffParent;

    public GameObject bt_Share;
    public GameObject bt_Continue;
    public GameObject bt_Intensify;

    public GameObject obj_Bottom;
    public GameObject obj_Success;
    public GameObject obj_Failure;
    public GameObject obj_AddGold;

    public UILabel lb_TotalGold;
    public UILabel lb_PassName;
    public UILabel lb_Continue;
    public UILabel lb_Intensify;

    public MissionResultUI()
    {
        Transform tf_Root = UISystem.Instance.FindSceneRoot(UIName);
        tf_BuffParent = tf_Root.FindChild("Bottom/Side");
        tf_MonthCard = tf_Root.FindChild("Bottom/MonthCard");
        bt_Share = tf_Root.FindChild("ShareBtn").gameObject;
        bt_Continue = tf_Root.FindChild("ContinueBtn").gameObject;
        bt_Intensify = tf_Root.FindChild("IntensifyBtn").gameObject;
        obj_Bottom = tf_Root.FindChild("Bottom").gameObject;
        obj_Success = tf_Root.FindChild("Success").gameObject;
        obj_Failure = tf_Root.FindChild("Failure").gameObject;
        obj_AddGold = tf_Root.FindChild("Bottom/Gold/Add").gameObject;

        for (int i = 0; i < 3; i++)
        {
            obj_StarList.Add(tf_Root.FindChild("Success/Middle/Star_" + (i + 1).ToString("D2")).gameObject);
            obj_StarUnFinishList.Add(tf_Root.FindChild("Bottom/Reward/Star_" + (i + 1).ToString("D2") + "/StateN").gameObject);
            obj_StarEffectList.Add(tf_Root.FindChild("Success/Particle/Star/Effect_" + (i + 1).ToString("D2")).gameObject);

        }
        lb_TotalGold = tf_Root.FindChild("Bottom/Gold/Num").GetComponent<UILabel>();
        lb_PassName = tf_Root.FindChild("Bottom/Gold/Name").GetComponent<UILabel>();
        lb_Continue = tf_Root.FindChild("ContinueBtn/Label").GetComponent<UILabel>();
        lb_Intensify = tf_Root.FindChild("IntensifyBtn/Label").GetComponent<UILabel>();
        for (int i = 0; i < 3; i++)
        {
            lb_StarRewardList.Add(tf_Root.FindChild("Bottom/Reward/Star_" + (i + 1).ToString("D2") + "/Coin/Label").GetComponent<UILabel>());
        }
        for (int i = 0; i < 3; i++)
        {
            ts_StarFinishList.Add(tf_Root.FindChild("Bottom/Reward/Star_" + (i + 1).ToString("D2") + "/StateY").GetComponent<TweenScale>());
        }
    }

    public static string UIName
    {
        get
        {
            return typeof(MissionResultUI).Name;
        }
    }
}

public class MissionResultUIMgr : BaseUIMgr
{
    private MissionResultUI missionResultUI;
    private GameObject monthCardItemPreb;

    private MissionModule.MissionPreview m_MissionPreview;

    private int m_CurrentStar;
    private int m_CurrentBestStar;
    private int m_ReceiveTotalGold;
    private int m_GamingGold;

    private List<Coroutine> m_Coroutines = new List<Coroutine>();

    /// <summary>
    /// 动画是否执行完成
    /// </summary>
    private bool m_bAnimFinish;
    /// <summary>
    /// 继续按钮是否可点击
    /// </summary>
    private bool m_bContinueBtnClicked;

    public MissionResultUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(MissionResultUI.UIName, this);
    }

    public override void Init()
    {
        missionResultUI = new MissionResultUI();
        monthCardItemPreb = Resources.Load("UI/Item/" + MonthCardItem.UIName) as GameObject;

        missionResultUI.lb_Continue.text = LanguageManager.Instance.XMLGetText("Item_Continue_Game");

        UIEventListener.Get(missionResultUI.bt_Share).onClick = WeChatShareClicked;
        UIEventListener.Get(missionResultUI.bt_Continue).onClick = ContinueClicked;
        UIEventListener.Get(missionResultUI.bt_Intensify).onClick = IntensifyClicked;
    }

    public override void Open()
    {
        IOSSetting();

        m_bAnimFinish = false;
        m_bContinueBtnClicked = false;
        m_MissionPreview = UISystem.Instance.levelConditionUIMgr.getPreview();
        m_Coroutines.Add(Boot.Instance.StartCoroutine(PlayFallAnimation()));
    }

    public override void Close() { }
    public override void Destroy() { }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        if (!m_bContinueBtnClicked)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        StopAllSoroutine();
        UISystem.Instance.DelUI(MissionResultUI.UIName);

        UISystem.Instance.selectLevelUIMgr.bEnterFromInGame = true;
        Boot.Instance.stateMachine.ChangeState(MenuState.StateName);
    }

    /// <summary>
    /// 再次挑战
    /// </summary>
    private void RestartGameAgain(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        if (!m_bContinueBtnClicked)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        StopAllSoroutine();
        UISystem.Instance.DelUI(MissionResultUI.UIName);

        UISystem.Instance.selectLevelUIMgr.bEnterFromInGame = true;
        ModeSelector.GetInstance().RestartGame();
    }

    /// <summary>
    /// 微信分享
    /// </summary>
    private void WeChatShareClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        // 截屏
        Application.CaptureScreenshot("Screenshot.png");
        m_Coroutines.Add(Boot.Instance.StartCoroutine(WaitForScreenShot()));
    }

    /// <summary>
    /// 强化背包
    /// </summary>
    private void IntensifyClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);

        UISystem.Instance.ShowUI(IntensifyUI.UIName);
        UISystem.Instance.intensifyUIMgr.enterState = IntensifyUIMgr.EnterState.GameLevelFail;
    }

    /// <summary>
    /// 设置ios横竖屏
    /// </summary>
    void IOSSetting()
    {
#if UNITY_IPHONE
        var screenName = gFunction.ReturnSetScreen();
        Screen.orientation = ScreenOrientation.Portrait;
        gFunction.Set_Screen();
        if(screenName == ""){
            Screen.orientation = ScreenOrientation.Portrait;
        }else{
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToPortrait = false;
        }
#endif
    }

    /// <summary>
    /// 停止所有协程
    /// </summary>
    void StopAllSoroutine()
    {
        foreach (Coroutine routine in m_Coroutines)
        {
            Boot.Instance.StopCoroutine(routine);
        }
        m_Coroutines.Clear();
    }

    /// <summary>
    /// 设置显示星星
    /// </summary>
    public void SetResultInfo(int starNum = 0, int gameGoldNum = 0)
    {
        bool bWin = starNum > 0 ? true : false;
        m_ReceiveTotalGold = 0;
        m_GamingGold = gameGoldNum;
        m_CurrentStar = starNum;
        m_CurrentBestStar = UISystem.Instance.levelConditionUIMgr.getPreview().currentStar;

        missionResultUI.lb_TotalGold.text = gameGoldNum.ToString();

        PlayMissionSound(bWin);
        UMEventLevelState(bWin);

        SetRewardInfo();
        SetStateInfo(bWin);
        AddTotalGold(gameGoldNum, 10);

        gFunction.SetResultBuffState(missionResultUI.tf_BuffParent);
        SetMonthCardState();
        SetWeChatShareState();

    }

    private void SetRewardInfo()
    {
        for (int i = 0; i < missionResultUI.obj_StarList.Count; i++)
        {
            missionResultUI.lb_StarRewardList[i].text = m_MissionPreview.starReward[i].ToString();

            if (i < m_CurrentBestStar)
            {
                missionResultUI.ts_StarFinishList[i].gameObject.SetActive(true);
                missionResultUI.ts_StarFinishList[i].transform.localScale = Vector3.one;
            }
        }
    }

    private void SetStateInfo(bool bWin = false)
    {
        missionResultUI.obj_Success.SetActive(bWin);
        missionResultUI.obj_Failure.SetActive(!bWin);
        missionResultUI.obj_Bottom.SetActive(true);
    }

    /// <summary>
    /// 添加金币
    /// </summary>
    /// <param name="addNum">添加数量.</param>
    /// <param name="speed">金币滚动速度.</param>
    private void AddTotalGold(int addNum = 0, int speed = 10)
    {
        m_ReceiveTotalGold += addNum;
        PlayAddGoldAni(addNum);
        m_Coroutines.Add(Boot.Instance.StartCoroutine(PlayGoldScrollAni(speed)));
    }

    /// <summary>
    /// 播放添加显示动画.
    /// </summary>
    /// <param name="addNum">金币数量</param>
    private void PlayAddGoldAni(int addNum)
    {
        if (addNum <= 0)
        {
            return;
        }
        missionResultUI.obj_AddGold.SetActive(true);
        UILabel label = missionResultUI.obj_AddGold.GetComponent<UILabel>();
        label.text = "+" + addNum;
        TweenAlpha tweenAlpha = missionResultUI.obj_AddGold.GetComponent<TweenAlpha>();
        TweenPosition tweenPosition = missionResultUI.obj_AddGold.GetComponent<TweenPosition>();
        tweenAlpha.ResetToBeginning();
        tweenPosition.ResetToBeginning();
        tweenAlpha.PlayForward();
        tweenPosition.PlayForward();
        tweenAlpha.SetOnFinished(delegate ()
        {
            missionResultUI.obj_AddGold.SetActive(false);
        });
    }

    private IEnumerator PlayGoldScrollAni(int speed = 0)
    {
        UILabel label = missionResultUI.lb_TotalGold;
        while (true)
        {
            yield return new WaitForSeconds(0.001f);
            int temp = int.Parse(label.text) + speed;
            if (temp >= m_ReceiveTotalGold)
            {
                label.text = m_ReceiveTotalGold.ToString();
                break;
            }
            label.text = temp.ToString();
        }
    }

    IEnumerator PlayFallAnimation()
    {
        //先播放坠落动画
        yield return new WaitForSeconds(1f);

        m_Coroutines.Add(Boot.Instance.StartCoroutine(PlayStarEffect()));

        yield return new WaitForSeconds(0.28f);
        m_bAnimFinish = true;
    }

    IEnumerator PlayStarEffect()
    {
        for (int i = 0; i < m_CurrentStar; i++)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_star);
            missionResultUI.obj_StarList[i].SetActive(true);
            Vector3 maxScale = new Vector3(1.4f, 1.4f, 1.4f);
            Vector3 finalScale = Vector3.one;
            if (i == 1)
            {
                maxScale = new Vector3(2f, 2f, 2f);
                finalScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            iTween.ScaleTo(missionResultUI.obj_StarList[i],
                iTween.Hash("time", 0.5f, "scale", maxScale));
            iTween.ScaleTo(missionResultUI.obj_StarList[i],
                iTween.Hash("time", 0.2f, "delay", 0.5f, "scale", finalScale));
            yield return new WaitForSeconds(0.7f);
            StarEffectEnd(i);
        }
        if (m_CurrentStar > 0)
        {
            m_Coroutines.Add(Boot.Instance.StartCoroutine(PlayDoubleGoldAni()));
        }
        else
        {
            m_bContinueBtnClicked = true;
            TutorialManager.Instance.LevelFailResultTutorial(TeamManager.CurrentLevel);
        }
    }

    private void StarEffectEnd(int starIndex)
    {
        if (m_CurrentStar > m_CurrentBestStar && starIndex > (m_CurrentBestStar - 1))
        {
            AddTotalGold(m_MissionPreview.starReward[starIndex]);

            missionResultUI.ts_StarFinishList[starIndex].gameObject.SetActive(true);
            missionResultUI.ts_StarFinishList[starIndex].PlayForward();
            missionResultUI.ts_StarFinishList[starIndex].SetOnFinished(delegate ()
            {
                missionResultUI.obj_StarUnFinishList[starIndex].gameObject.SetActive(false);
            });
        }
        PlayParticle(missionResultUI.obj_StarEffectList[starIndex]);
    }

    IEnumerator PlayDoubleGoldAni()
    {
        if (PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.SpinachGold))
        {
            missionResultUI.lb_TotalGold.text = m_ReceiveTotalGold.ToString();
            AddTotalGold(m_GamingGold, 20);
            yield return new WaitForSeconds(0.2f);
        }

        if (ActivityModule.Instance.IsActivityOpen(ActivityType.GameBuffActivity))
        {
            GameBuffActivity gameBuffActivity = ActivityModule.Instance.GetActivity(ActivityType.GameBuffActivity) as GameBuffActivity;
            float goldBuffValue = gameBuffActivity.GetGameBuff(GameBuffType.GoldBuff).buffValue;
            if (goldBuffValue > 1)
            {
                int addGold = m_GamingGold * Mathf.RoundToInt((goldBuffValue - 1) * 100) / 100;
                missionResultUI.lb_TotalGold.text = m_ReceiveTotalGold.ToString();
                AddTotalGold(addGold, 20);
                yield return new WaitForSeconds(0.2f);
            }
        }

        DeviceManager.Instance.UMBonusReport("Level", 1, m_ReceiveTotalGold, 5);
        PlayerModule.Instance.HandleGold(m_ReceiveTotalGold, true);

        m_bContinueBtnClicked = true;
        TutorialManager.Instance.LevelSuccessResultTutorial();
    }

    /// <summary>
    /// 月卡状态
    /// </summary>
    private void SetMonthCardState()
    {
        if (GameDataManager.LmPayment && TutorialManager.Instance.CheckTutorialFinish)
        {
            missionResultUI.tf_MonthCard.gameObject.SetActive(true);
            CommonFuns.InstantiateObject(monthCardItemPreb, missionResultUI.tf_MonthCard);
        }
        else
        {
            missionResultUI.tf_MonthCard.gameObject.SetActive(false);
        }
    }

    private void SetWeChatShareState()
    {
        missionResultUI.bt_Share.SetActive(false);
    }

    /// <summary>
    /// 播放粒子
    /// </summary>
    /// <param name="particleTrans"></param>
    private void PlayParticle(Transform particleTrans)
    {
        if (particleTrans == null)
        {
            return;
        }
        if (!particleTrans.gameObject.activeSelf)
        {
            particleTrans.gameObject.SetActive(true);
        }
        for (int i = 0; i < particleTrans.childCount; i++)
        {
            ParticleSystem ps = particleTrans.GetChild(i).GetComponent<ParticleSystem>();
            ps.Play();
        }
    }

    /// <summary>
    /// 播放粒子
    /// </summary>
    private void PlayParticle(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        if (!obj.gameObject.activeSelf)
        {
            obj.gameObject.SetActive(true);
        }
        ParticleSystem ps = obj.GetComponent<ParticleSystem>();
        ps.Play();
    }

    /// <summary>
    /// 设置continue按钮文字.
    /// </summary>
    public GameObject GetContinueObj(bool bSuccess = true)
    {
        if (!bSuccess)
        {
            missionResultUI.lb_Continue.text = LanguageManager.Instance.XMLGetText("Item_Again_Times");
        }
        else
        {
            missionResultUI.lb_Continue.text = LanguageManager.Instance.XMLGetText("Item_Continue_Game");
        }
        return missionResultUI.bt_Continue;
    }

    /// <summary>
    /// 关卡失败重新开始游戏
    /// </summary>
    public void FailForAgainClicked()
    {
        StopAllSoroutine();
        UISystem.Instance.DelUI(MissionResultUI.UIName);

        ModeSelector.GetInstance().SelectMission(UISystem.Instance.selectLevelUIMgr.getScene(), TeamManager.CurrentLevel);
        GameDataManager.Instance.PlayTimesCount++;
    }

    IEnumerator WaitForScreenShot()
    {
        yield return new WaitForSeconds(1f);
        SDKManager.Instance.Share();
    }

    #region sounds
    private void PlayMissionSound(bool bWin)
    {
        AudioManager.Instance.StopMusic();
        if (!bWin)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_fail);
        }
        else
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_success_bg);
        }
    }
    #endregion

    #region 统计相关
    /// <summary>
    /// 友盟数据统计
    /// </summary>
    /// <param name="bWin"></param>
    private void UMEventLevelState(bool bWin)
    {
        if (bWin)
        {
            DeviceManager.Instance.UMFinishLevel(UISystem.Instance.selectLevelUIMgr.getScene(), TeamManager.CurrentLevel);
        }
        else
        {
            DeviceManager.Instance.UMFailLevel(UISystem.Instance.selectLevelUIMgr.getScene(), TeamManager.CurrentLevel);
        }
    }

    #endregion
}
