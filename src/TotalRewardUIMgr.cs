/*
 * Drives a window that shows the cumulative recharge or consumption reward tiers of one activity.
 * The caller must set the activity type through SetActivityType before Init, because Init looks
 * the activity up by that type. Each Open rebuilds the labels, the progress header, and one reward
 * row plus one star marker per tier, then slides the panel in after a short delay. The close and
 * recharge buttons do nothing until that slide finishes. Claiming a tier from either its row or
 * its star goes through ActionCallBack, keyed by tier grade, so both widgets and the activity
 * state stay in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
//**********************************
//Class Name:TotalRewardUIMgr
//Description:累计奖励窗体
//Create Time:2019年1月26日
//*********************************
public class TotalRewardUIMgr : BaseUIMgr
{
    private TotalRewardUI totalRewardUI;
    /// <summary>
    /// Prefab loaded once in Init and instantiated once per reward tier in SortItems.
    /// </summary>
    private GameObject m_PrebItem;
    private ActivityType m_ActivityType;
    /// <summary>
    /// Fetched once in Init from the type set at that moment, so a later type change alters labels
    /// and row text but not which activity's data is shown.
    /// </summary>
    private TotalRechargeActivity currentActivity;
    /// <summary>
    /// False from Open until the entry slide ends; both button handlers return early while it is
    /// false.
    /// </summary>
    private bool m_bAnimFinish;
    /// <summary>
    /// Keyed by tier grade, so two tiers with the same grade make Add throw in SortItems.
    /// </summary>
    private Dictionary<int, TotalRewardStar> currentStarDic = new Dictionary<int, TotalRewardStar>();
    private Dictionary<int, GameRewardItem> currentRewardDic = new Dictionary<int, GameRewardItem>();

    public TotalRewardUIMgr()
    {
        // Registers under TotalRewardUI.UIName so UISystem can find this manager by that name.
        UISystem.Instance.RegisterUIMgr(TotalRewardUI.UIName, this);
    }

    public override void Init()
    {
        totalRewardUI = new TotalRewardUI();
        // The cast is applied for both recharge and consume types, so either type must map to a
        // TotalRechargeActivity.
        currentActivity = (TotalRechargeActivity)ActivityModule.Instance.GetActivity(m_ActivityType);
        m_PrebItem = Resources.Load("UI/Item/GameRewardItem") as GameObject;
        UIEventListener.Get(totalRewardUI.bt_Close).onClick = CloseUI;
        UIEventListener.Get(totalRewardUI.bt_Recharge).onClick = OnClickToRecharge;
    }

    public override void Open()
    {
        // The Android back key goes through the same animation-gated close as the close button.
        DeviceManager.Instance.AndroidBackEvent = CloseUI;
        InitData();
        m_bAnimFinish = false;
        // Hidden first so the panel does not show in its final place during the 0.1 second wait
        // before the slide.
        totalRewardUI.obj_Animation.SetActive(false);
        Boot.Instance.StartCoroutine(PlayEnterWait());
    }

    public override void Close()
    {

    }

    public override void Destroy()
    {

    }

    IEnumerator PlayEnterWait()
    {
        yield return new WaitForSeconds(0.1f);
        StartAnimation();
    }

    private void StartAnimation()
    {
        totalRewardUI.obj_Animation.SetActive(true);
        
        // Slides from x -400 to x 0 at a fixed y of 25 over 0.4 seconds, then calls
        // AnimationFinish.
        CommonFuns.PlayTweenBounceInAnim(totalRewardUI.obj_Animation, 0.4f, new Vector3(-400, 25f, 0), new Vector3(0f, 25f, 0f), AnimationFinish);

    }

    private void AnimationFinish()
    {
        m_bAnimFinish = true;

        Boot.Instance.StopCoroutine("PlayEnterWait");
    }

    /// <summary>
    /// Write-only; Init reads m_ActivityType, so this must be set before Init runs.
    /// </summary>
    public ActivityType SetActivityType
    {
        set { m_ActivityType = value; }
    }

    private void InitData()
    {
        // Static texts first, then live figures, then tier rows and stars.
        ConstSetting();
        InitTopInfo();
        SortItems();
    }

    private void ConstSetting()
    {
        LanguageManager languageManager = LanguageManager.Instance;
        string strKey1 = languageManager.XMLGetText("Item_Reward");
        string strKey2 = languageManager.XMLGetText("Item_Accumulate");
        string strKey3 = languageManager.XMLGetText("Item_Recharge");
        // For the consume type the recharge word is swapped, and that word feeds the count, title
        // and next-goal labels.
        if (m_ActivityType == ActivityType.TotalConsumeReward)
            strKey3 = languageManager.XMLGetText("Item_Consume");

        totalRewardUI.lb_CountName.text = "已" + strKey3;
        totalRewardUI.lb_Title.text = strKey2 + strKey3 + strKey1;
        totalRewardUI.lb_NextAgain.text = languageManager.XMLGetText("Item_Again") + strKey3;
        totalRewardUI.lb_TimeName.text = languageManager.XMLGetText("Activity_Time");
        totalRewardUI.lb_NextReward.text = languageManager.XMLGetText("Receive_Next_Reward");
        totalRewardUI.lb_ButtonRecharge.text = languageManager.XMLGetText("Item_Recharge_Go");
    }

    private void InitTopInfo()
    {
        totalRewardUI.lb_TimeValue.text = currentActivity.startDate.ToString("yyyy.MM.dd") + " - " + currentActivity.endDate.ToString("yyyy.MM.dd");
        string strRecharge = string.Empty;
        string strNowCount = string.Empty;
        strNowCount += currentActivity.GetCurrentRecord();
        // The first NoComplete tier is the next target, and the amount still needed is its limit
        // minus the current record; for example, a limit of 300 and a record of 120 show 180.
        if (currentActivity.rewardItemsList.Find(o => o.state == RewardState.NoComplete) != null)
            strRecharge += currentActivity.rewardItemsList.Find(o => o.state == RewardState.NoComplete).limit - currentActivity.GetCurrentRecord();
        else
        {
            // When no tier is NoComplete, the remaining amount is 0 and the normal next-goal panel
            // is replaced by the max-reward label.
            strRecharge += 0;
            totalRewardUI.lb_NextMax.text = LanguageManager.Instance.XMLGetText("Receive_Reward_Max");
            totalRewardUI.obj_NextNormal.SetActive(false);
            totalRewardUI.lb_NextMax.gameObject.SetActive(true);
        }
        
        if (m_ActivityType == ActivityType.TotalConsumeReward)
        {
            totalRewardUI.lb_NextConsume.text = strRecharge;
            totalRewardUI.lb_CountConsume.text = strNowCount;
        }
        else
        {
            // Only recharge figures get the currency unit text appended; consume figures stay bare
            // numbers.
            string strKey = LanguageManager.Instance.XMLGetText("Item_Yuan");
            strRecharge += strKey;
            strNowCount += strKey;
            totalRewardUI.lb_NextRecharge.text = strRecharge;
            totalRewardUI.lb_CountRecharge.text = strNowCount;
        }

        totalRewardUI.sd_Progress.value = currentActivity.GetProgress();
        // Any type other than TotalRechargeReward shows the consume widgets.
        var isRecharge = m_ActivityType == ActivityType.TotalRechargeReward;
        totalRewardUI.obj_NextConsume.SetActive(!isRecharge);
        totalRewardUI.obj_CountConsume.SetActive(!isRecharge);
        totalRewardUI.lb_NextRecharge.gameObject.SetActive(isRecharge);
        totalRewardUI.lb_CountRecharge.gameObject.SetActive(isRecharge);
    }

    private void SortItems()
    {
        // Clearing is needed because Add would throw on the grades left from the previous Open.
        if (currentRewardDic.Count != 0)
            currentRewardDic.Clear();

        if (currentStarDic.Count != 0)
            currentStarDic.Clear();

        // Walks backwards because DestroyImmediate removes the child at once, which would shift
        // the indices of a forward loop.
        for (int i = totalRewardUI.tf_ItemsParent.childCount; i>0; i--)
        {
            UnityEngine.Object.DestroyImmediate(totalRewardUI.tf_ItemsParent.GetChild(i - 1).gameObject);
        }
        for (int i = totalRewardUI.tf_StarParent.childCount; i > 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(totalRewardUI.tf_StarParent.GetChild(i - 1).gameObject);
        }

        for (int i = 0; i < currentActivity.rewardItemsList.Count; i++)
        {
            GameObject obj = CommonFuns.InstantiateObject(m_PrebItem, totalRewardUI.tf_ItemsParent);
            // Rows are 120 apart from y 220 downward: 220, 100, -20 and so on.
            obj.transform.localPosition = new Vector3(0, 220 - 120 * i, 0);
            var item = obj.GetComponent<GameRewardItem>();
            if (m_ActivityType == ActivityType.TotalRechargeReward)
                item.Init(currentActivity.rewardItemsList[i], ActionCallBack, string.Format("充值满"), string.Format("{0}元", currentActivity.rewardItemsList[i].limit), ActivityType.TotalRechargeReward);
            else if (m_ActivityType == ActivityType.TotalConsumeReward)
                item.Init(currentActivity.rewardItemsList[i], ActionCallBack, string.Format("消费满"), string.Format("{0}", currentActivity.rewardItemsList[i].limit), ActivityType.TotalConsumeReward);
            currentRewardDic.Add(currentActivity.rewardItemsList[i].grade, item);

            // Stars spread over 520 units starting after x -290; with 4 tiers the spacing is 130,
            // giving x -160, -30, 100 and 230, so the last star always lands at 230.
            float distenceValue = 520f / currentActivity.rewardItemsList.Count;
            GameObject obj1 = CommonFuns.InstantiateObject(Resources.Load("UI/Item/" + TotalRewardStar.Name) as GameObject,totalRewardUI.tf_StarParent);
            obj1.transform.localPosition = new Vector3(-290f + distenceValue * (i + 1), 0, 0);
            var star = obj1.GetComponent<TotalRewardStar>();
            star.Init(currentActivity.rewardItemsList[i], ClickedStarReceive);
            currentStarDic.Add(currentActivity.rewardItemsList[i].grade, star);
        }
    }

    /// <summary>
    /// Called by a reward row when it is claimed and by ClickedStarReceive; it marks the star,
    /// records the claim on the activity, then reports that tier's items to the SDK.
    /// </summary>
    private void ActionCallBack(int grade)
    {
        //RefreshStarDic
        Debug.Log("Refresh Star Success");
        currentStarDic[grade].Receive();

        //Refresh RechargeActivity
        currentActivity.GetReward(grade);

        var item = currentActivity.rewardItemsList.Find(o => o.grade == grade);
        SDKManager.Instance.UMActivityBonus(item.items);
    }

    private void ClickedStarReceive(int grade)
    {
        // A star click marks the matching row as received, then follows the same path a row claim
        // takes.
        currentRewardDic[grade].Recieve();
        ActionCallBack(grade);
    }

    private void CloseUI()
    {
        // Parameterless overload for the back event, which passes no button.
        CloseUI(null);
    }

    private void CloseUI(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        // Deletes this window and returns to the activity list.
        UISystem.Instance.DelUI(TotalRewardUI.UIName);
        UISystem.Instance.ShowUI(ActivityUI.UIName);
    }

    private void OnClickToRecharge(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        // Unlike the close button, this closes rather than deletes the window, and it tells the
        // shop it was entered from this reward view before showing it.
        UISystem.Instance.CloseUI(TotalRewardUI.UIName);
        UISystem.Instance.rechargeShopUIMgr.EnterRechargeShopType = EnterRechargeShop.TotalReward;
        UISystem.Instance.ShowUI(RechargeShopUI.UIName);
    }
}
