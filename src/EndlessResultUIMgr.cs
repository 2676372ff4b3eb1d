/*
 * Runs the endless-mode result screen. It fills the reward, gold, score and distance labels, then
 * plays a timed chain of coroutines on Boot.Instance: reward items drop in, a new distance record
 * is checked, bonus gold is added, and the total is credited to the player. Init must build the
 * view before SetResultInfo stores the run's results, and Open zeroes the labels and starts the
 * chain. The buttons stay inert until the last step sets m_bAnimFinish. Chain coroutines are
 * tracked so leaving to the menu can stop them, and the gold scroll has its own handle so each
 * gold addition replaces it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndlessResultUIMgr : BaseUIMgr
{
    private EndlessResultUI endlessResultUI;

    private List<BoxRewardItem> m_RewardItemList = new List<BoxRewardItem>();
    private GameObject m_PrebRewardItem;
    /// <summary>
    /// Number of steps each counter scroll takes to reach its target; the increment per step is
    /// target / 30.
    /// </summary>
    private readonly int TotalCount = 30;
    /// <summary>
    /// Gold shown and finally credited; it starts at the run's gold and grows with each bonus in
    /// PlayDoubleGoldAni.
    /// </summary>
    private int m_ReceiveTotalGold = 0;
    private int m_CurrentScore = 0;
    private int m_CurrentDistance = 0;
    /// <summary>
    /// The run's own gold, kept apart from m_ReceiveTotalGold so each bonus is computed from the
    /// base amount, not from bonuses already added.
    /// </summary>
    private int m_GamingGold = 0;

    /// <summary>
    /// Gate for all three buttons; false from Open until PlayDoubleGoldAni has credited the gold.
    /// </summary>
    private bool m_bAnimFinish = false;

    /// <summary>
    /// Handles of chain coroutines started on Boot.Instance, stopped together by StopAllSoroutine.
    /// </summary>
    private List<Coroutine> m_Coroutines = new List<Coroutine>();
    /// <summary>
    /// Handle of the running gold scroll, kept outside m_Coroutines so AddTotalGold can stop just
    /// this one before starting the next.
    /// </summary>
    private Coroutine m_GoldScrollCoroutine;

    public EndlessResultUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(EndlessResultUI.UIName, this);
    }

    public override void Init()
    {
        endlessResultUI = new EndlessResultUI();
        // The reward prefab is loaded once here and instantiated per reward in AddRewardItemAni.
        m_PrebRewardItem = Resources.Load("UI/Item/" + PrizeItem.Name) as GameObject;

        endlessResultUI.lb_MeterMark.text = LanguageManager.Instance.XMLGetText("Game_Meter");
        endlessResultUI.lb_RewardNone.text = LanguageManager.Instance.XMLGetText("Endless_Result_04");
        endlessResultUI.lb_RewardTitle.text = LanguageManager.Instance.XMLGetText("Endless_Result_02");
        endlessResultUI.lb_DistanceTitle.text = LanguageManager.Instance.XMLGetText("Endless_Result_01");

        UIEventListener.Get(endlessResultUI.bt_Share).onClick = WeChatShareClicked;
        UIEventListener.Get(endlessResultUI.bt_Back).onClick = ExitEndlessClicked;
        UIEventListener.Get(endlessResultUI.bt_Restart).onClick = RestartClicked;

        DeviceManager.Instance.AndroidBackEvent = null;
    }

    public override void Open()
    {
        IOSSetting();

        // Locks the buttons again on every opening and zeroes the three counters, because the
        // scroll coroutines count up from whatever number the labels show.
        m_bAnimFinish = false;
        SetGoldScoreDistance();

        StartTrackedCoroutine(PlayFallAnimation());
    }

    public override void Close()
    {

    }

    public override void Destroy()
    {

    }

    private void SetBestDistance(int value)
    {
        // The localized template carries a "@@" placeholder that is replaced by the distance, e.g.
        // 1200 is inserted as "1200".
        endlessResultUI.lb_Best.text = LanguageManager.Instance.XMLGetText("Endless_Result_03").Replace("@@", value.ToString());
    }

    private void SetGoldScoreDistance(int gold = 0, int score = 0, int distance = 0)
    {
        endlessResultUI.lb_Gold.text = gold.ToString();
        endlessResultUI.lb_Score.text = score.ToString();
        endlessResultUI.lb_Distance.text = distance.ToString();
        ResetDistanceMeterPos();
    }

    /// <summary>
    /// Places the meter unit label right after the distance number: its x is the distance label's x
    /// plus that label's width, so as the number gains digits and widens, the unit moves with it.
    /// </summary>
    private void ResetDistanceMeterPos()
    {
        if (endlessResultUI.lb_Distance == null)
        {
            return;
        }

        Vector3 distancePos = endlessResultUI.lb_Distance.transform.localPosition;
        float distanceWidth = endlessResultUI.lb_Distance.width;
        endlessResultUI.lb_MeterMark.transform.localPosition = new Vector3(distancePos.x + distanceWidth, distancePos.y, 0);
    }

    /// <summary>
    /// The language code selects the matching name field, and any code other than CHIF, ENG, JAP or
    /// KOR falls back to name_chij. Types other than Fragment and ActiveItem all get one fixed
    /// localized text. For active items the id is cast to ActiveItemType.
    /// </summary>
    private string GetRewardItemName(GameRewardItemType type, int id)
    {
        if (type == GameRewardItemType.Fragment)
        {
            if (LanguageManager.Instance.GetLanguage().Equals("CHIF"))
            {
                return FragmentModule.GetInstance().fragmentConfig.GetFragment(id).name_chif;
            }
            if (LanguageManager.Instance.GetLanguage().Equals("ENG"))
            {
                return FragmentModule.GetInstance().fragmentConfig.GetFragment(id).name_eng;
            }
            if (LanguageManager.Instance.GetLanguage().Equals("JAP"))
            {
                return FragmentModule.GetInstance().fragmentConfig.GetFragment(id).name_jap;
            }
            if (LanguageManager.Instance.GetLanguage().Equals("KOR"))
            {
                return FragmentModule.GetInstance().fragmentConfig.GetFragment(id).name_kor;
            }
            else
            {
                return FragmentModule.GetInstance().fragmentConfig.GetFragment(id).name_chij;
            }
        }
        else if (type == GameRewardItemType.ActiveItem)
        {
            if (LanguageManager.Instance.GetLanguage().Equals("CHIF"))
            {
                return ActiveItemModule.Instance.GetActiveItem((ActiveItemType)id).name_chif;
            }
            if (LanguageManager.Instance.GetLanguage().Equals("ENG"))
            {
                return ActiveItemModule.Instance.GetActiveItem((ActiveItemType)id).name_eng;
            }
            if (LanguageManager.Instance.GetLanguage().Equals("JAP"))
            {
                return ActiveItemModule.Instance.GetActiveItem((ActiveItemType)id).name_jap;
            }
            if (LanguageManager.Instance.GetLanguage().Equals("KOR"))
            {
                return ActiveItemModule.Instance.GetActiveItem((ActiveItemType)id).name_kor;
            }
            else
            {
                return ActiveItemModule.Instance.GetActiveItem((ActiveItemType)id).name_chij;
            }
        }
        else
        {
            return LanguageManager.Instance.XMLGetText("youxizhong004");
        }

    }

    #region 各种按钮回调
    /// <summary>
    /// Ignored until the result chain finishes. Stops every tracked coroutine and the gold scroll
    /// before removing the UI, so none keep writing to its labels, then returns to the menu state.
    /// </summary>
    public void ExitEndlessClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        StopAllSoroutine();
        UISystem.Instance.DelUI(EndlessResultUI.UIName);
        Boot.Instance.stateMachine.ChangeState(MenuState.StateName);
    }

    void WeChatShareClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        // Sharing is deferred by WaitForScreenShot's one-second wait, giving the capture time to
        // be written first.
        Application.CaptureScreenshot("Screenshot.png");
        StartTrackedCoroutine(WaitForScreenShot());
    }

    void RestartClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        // Removes the result UI and resets the team's characters before entering the game state
        // for a new run.
        UISystem.Instance.DelUI(EndlessResultUI.UIName);
        TeamManager.Instance.ResetTeamCharacter();
        Boot.Instance.stateMachine.ChangeState(GameState.StateName);
    }

    private void SetWeChatShareState()
    {
        // SetResultInfo calls this on every result, so the share button is hidden each time.
        endlessResultUI.bt_Share.SetActive(false);
    }
    #endregion

    private void IOSSetting()
    {

    }

    #region 结算动画
    /// <summary>
    /// Stops each tracked coroutine, skipping null handles, and empties the list. The gold scroll
    /// is stopped separately because AddTotalGold starts it without StartTrackedCoroutine.
    /// </summary>
    private void StopAllSoroutine()
    {
        foreach (Coroutine c in m_Coroutines)
        {
            if (c != null)
            {
                Boot.Instance.StopCoroutine(c);
            }
        }
        m_Coroutines.Clear();
        if (m_GoldScrollCoroutine != null)
        {
            Boot.Instance.StopCoroutine(m_GoldScrollCoroutine);
            m_GoldScrollCoroutine = null;
        }
    }

    private void StartTrackedCoroutine(IEnumerator routine)
    {
        m_Coroutines.Add(Boot.Instance.StartCoroutine(routine));
    }

    /// <summary>
    /// goldNum seeds both the running total and the base used for bonuses. The method also fills
    /// the buff area, shows the stored best distance and hides the share button, so Init must have
    /// run first.
    /// </summary>
    public void SetResultInfo(List<BoxRewardItem> itemList, int goldNum = 0, int scoreNum = 0, int distanceNum = 0)
    {
        m_RewardItemList = itemList;
        m_ReceiveTotalGold = goldNum;
        m_GamingGold = goldNum;
        m_CurrentScore = scoreNum;
        m_CurrentDistance = distanceNum;
        gFunction.SetResultBuffState(endlessResultUI.tf_BuffParent);
        SetBestDistance(PlayerModule.Instance.GetBestDistanceRecord());
        SetWeChatShareState();
    }

    /// <summary>
    /// After 1 s the reward items start dropping. 0.28 s later the gold counter scrolls toward the
    /// base gold (adding 0 shows no "+" popup) while score and distance scroll in parallel.
    /// </summary>
    private IEnumerator PlayFallAnimation()
    {
        yield return new WaitForSeconds(1.0f);
        StartTrackedCoroutine(AddRewardItemAni());

        yield return new WaitForSeconds(0.28f);
        AddTotalGold(0, 10);
        // 盛装得分
        StartTrackedCoroutine(PlayScoreScrollAni(m_CurrentScore));
        //设置距离
        StartTrackedCoroutine(PlayDistanceScrollAni(m_CurrentDistance));
    }

    private IEnumerator AddRewardItemAni()
    {
        // Clears rewards left by a previous opening. Children are destroyed from the last index
        // down with DestroyImmediate, so remaining indices stay valid and the parent is empty
        // before new items are added.
        int count = endlessResultUI.tf_RewardParent.childCount;
        for (int i = count; i > 0; i--)
        {
            Object.DestroyImmediate(endlessResultUI.tf_RewardParent.GetChild(i - 1).gameObject);
        }

        if (m_RewardItemList.Count <= 0)
        {
            endlessResultUI.lb_RewardNone.gameObject.SetActive(true);
        }
        else
        {
            endlessResultUI.lb_RewardNone.gameObject.SetActive(false);
            // Slot positions exist for one to three items, centred on zero: two items sit at x -60
            // and 60, three at -100, 0 and 100.
            Vector3[] v3PosArray = RewardItemPosArray(m_RewardItemList.Count);
            for (int i = 0; i < m_RewardItemList.Count; i++)
            {
                GameObject item = CommonFuns.InstantiateObject(m_PrebRewardItem, endlessResultUI.tf_RewardParent);
                item.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                item.transform.localPosition = v3PosArray[i];
                // Gives each item a numbered name by replacing the "(Clone)" suffix with a
                // two-digit index, so the third item's name ends in "03".
                item.name = item.name.Replace("(Clone)", (i + 1).ToString("D2"));
                PrizeItem script = item.GetComponent<PrizeItem>();
                script.SetIcon(m_RewardItemList[i].id);
                script.SetNum(m_RewardItemList[i].count);
                script.SetName(GetRewardItemName(m_RewardItemList[i].type, m_RewardItemList[i].id));
                script.PlayMainTween(0.8f, true);
                // The 0.8 s wait matches the item's tween length, so items drop in one after
                // another.
                yield return new WaitForSeconds(0.8f);
            }
        }

        // A new record adds a 0.7 s pause before the gold bonuses play.
        if (PlayRecordAni())
        {
            yield return new WaitForSeconds(0.7f);
        }
        StartTrackedCoroutine(PlayDoubleGoldAni());

    }

    private bool PlayRecordAni()
    {
        // Only a strictly longer distance counts; equalling the record returns false. A new record
        // is saved, shown in the best label, sent to the rank list and marked with the new-record
        // badge.
        if (m_CurrentDistance > PlayerModule.Instance.GetBestDistanceRecord())
        {
            PlayerModule.Instance.SetBestDistanceRecord(m_CurrentDistance);
            SetBestDistance(m_CurrentDistance);
            // 更改彩蛋排名数据
            RankListManager.GetInstance().UpdatePlayerRankInfo(MoneyAndScoreControll.GetInstance().GetScoreAddition());
            endlessResultUI.ts_NewRecord.gameObject.SetActive(true);

            return true;
        }

        return false;
    }

    IEnumerator PlayDoubleGoldAni()
    {
        //被动道具加金币
        if (PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.SpinachGold))
        {
            AddTotalGold(m_GamingGold, 10);
            yield return new WaitForSeconds(0.2f);
        }

        if (ActivityModule.Instance.IsActivityOpen(ActivityType.GBA))
        {
            GameBuffActivity activity = ActivityModule.Instance.GetActivity(ActivityType.GBA) as GameBuffActivity;
            float goldBuffValue = activity.GetGameBuff(GameBuffType.GoldBuff).buffValue;
            if (goldBuffValue > 1.0f)
            {
                // The bonus fraction is rounded to whole percent and the product divided as
                // integers: 250 gold with a buff of 1.5 gives 250 * 50 / 100 = 125.
                float addGold = m_GamingGold * Mathf.RoundToInt((goldBuffValue - 1) * 100) / 100;
                // Snaps the gold label to the current total, so the next scroll starts from there
                // rather than from a partial value left by the stopped scroll.
                endlessResultUI.lb_Gold.text = m_ReceiveTotalGold.ToString();
                AddTotalGold((int)addGold, 10 * 2);
                yield return new WaitForSeconds(0.2f);
            }
        }

        //level完成
        DeviceManager.Instance.UMBonusReport("Level", 1, m_ReceiveTotalGold, 5);
        // The final total is credited only after every bonus, and the buttons unlock on the next
        // line.
        PlayerModule.Instance.HandleGold(m_ReceiveTotalGold, true);
        m_bAnimFinish = true;

        // Tutorial 124 opens once the results are final, if its state check passes.
        if (TutorialManager.Instance.CheckTutorialState(124))
        {
            TutorialManager.Instance.OpenTutorialOnce(124);
        }
    }

    private Vector3[] RewardItemPosArray(int rewardItemNum)
    {
        switch (rewardItemNum)
        {
            case 1:
                return new Vector3[] { new Vector3(0, 0, 0) };
            case 2:
                return new Vector3[] { new Vector3(-60f, 0.0f, 0.0f), new Vector3(60f, 0.0f, 0.0f) };
            case 3:
                return new Vector3[] { new Vector3(-100f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), new Vector3(100f, 0.0f, 0.0f) };
            default:
                return null;
        }
    }

    private void AddTotalGold(int addNum = 0, int speed = 10)
    {
        // Adds to the total first so the restarted scroll targets the new sum. The running scroll
        // is stopped because two scrolls would both write to the gold label.
        m_ReceiveTotalGold += addNum;
        PlayAddGoldAni(addNum);
        if (m_GoldScrollCoroutine != null)
        {
            Boot.Instance.StopCoroutine(m_GoldScrollCoroutine);
        }
        m_GoldScrollCoroutine = Boot.Instance.StartCoroutine(PlayGoldScrollAni(m_ReceiveTotalGold));
    }

    private void PlayAddGoldAni(int addNum)
    {
        // Zero or negative amounts show no popup.
        if (addNum <= 0)
        {
            return;
        }
        endlessResultUI.lb_AddGold.text = "+" + addNum;
        endlessResultUI.lb_AddGold.gameObject.SetActive(true);
        TweenAlpha ta = endlessResultUI.lb_AddGold.gameObject.GetComponent<TweenAlpha>();
        TweenPosition tp = endlessResultUI.lb_AddGold.gameObject.GetComponent<TweenPosition>();

        ta.ResetToBeginning();
        tp.ResetToBeginning();
        ta.PlayForward();
        tp.PlayForward();
        // The popup hides itself when the alpha tween ends.
        ta.SetOnFinished(() =>
        {
            endlessResultUI.lb_AddGold.gameObject.SetActive(false);
        });
    }

    private IEnumerator PlayGoldScrollAni(int targetGold)
    {
        UILabel label = endlessResultUI.lb_Gold;
        // Totals below 30 are shown at once. Larger ones rise by target / 30 per step from the
        // value on the label, e.g. 300 climbs 10 per step and the last step clamps to exactly 300.
        int speed = targetGold / TotalCount;
        if (targetGold < TotalCount)
        {
            label.text = targetGold.ToString();
        }
        else
        {
            while (true)
            {
                yield return new WaitForSeconds(0.001f);
                // Reads the current count back from the label, so the label must already hold a
                // number, as Open ensures.
                int temp = int.Parse(label.text) + speed;
                if (temp >= targetGold)
                {
                    label.text = targetGold.ToString();
                    break;
                }
                label.text = temp.ToString();
            }
        }
    }

    private IEnumerator PlayScoreScrollAni(int targetScore)
    {
        UILabel label = endlessResultUI.lb_Score;
        // At least 1 per step, so small targets still finish: 95 gives 3 per step, 0, 3, ..., 93,
        // then 96 clamps to 95.
        int speed = Mathf.Max(1, targetScore / TotalCount);
        while (true)
        {
            yield return new WaitForSeconds(0.001f);
            int temp = int.Parse(label.text) + speed;
            if (temp >= targetScore)
            {
                label.text = targetScore.ToString();
                break;
            }
            label.text = temp.ToString();
        }
    }

    private IEnumerator PlayDistanceScrollAni(int targetDistance)
    {
        UILabel label = endlessResultUI.lb_Distance;
        // Same stepping as the score scroll. The unit label is repositioned on every step because
        // the number's width changes.
        int speed = Mathf.Max(1, targetDistance / TotalCount);
        while (true)
        {
            yield return new WaitForSeconds(0.001f);
            int temp = int.Parse(label.text) + speed;
            if (temp >= targetDistance)
            {
                label.text = targetDistance.ToString();
                ResetDistanceMeterPos();
                break;
            }
            label.text = temp.ToString();
            ResetDistanceMeterPos();
        }
    }

    IEnumerator WaitForScreenShot()
    {
        yield return new WaitForSeconds(1.0f);
        SDKManager.Instance.Share();
    }

    /// <summary>
    /// Returns the back button object; it exists only after Init has built the view.
    /// </summary>
    public GameObject GetBackToMenuBtn()
    {
        return endlessResultUI.bt_Back;
    }

    #endregion
}
