/*
 * Runs the lottery screen. The constructor registers it with UISystem, and Init fills the labels
 * and wires the button handlers. Open slides the main panel in, and every wired handler ignores
 * clicks until that tween reports completion through m_bAnimFinish. A single draw is paid in gold
 * and resolved at once by Success, while the ten-draw button only starts a cash purchase through
 * gFunction.BuyItem. Success rolls weighted prizes from lotteryConfig, grants them and starts the
 * SortPrize coroutine that lays out the result items. The Android back handler is switched between
 * nothing, CloseSuccessPanel and CloseLotteryUI as the result panel opens and closes, and
 * BackEnterLottery restores whichever screen is recorded in m_EnterLottery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LotteryUIMgr : BaseUIMgr
{
    private const int K_LOTTERY_COST = 1000; // 抽一次彩票的金币价格
    /// <summary>
    /// Exclusive upper bound of each draw roll; GetPrizeID maps a roll in 0..99999 onto cumulative
    /// weight ranges scaled by this value.
    /// </summary>
    private const int K_LOTTERY_RANDOM_MAX = 100000; // 彩票随机数范围
    /// <summary>
    /// In this class it is only written into lb_MorePriceIos; the ten-draw purchase itself is
    /// priced through SDKManager.GetCashPrice.
    /// </summary>
    private const int K_LOTTERY_MORE_COST = 140; // 抽十次彩票的钻石价格

    // UI组件接口
    private LotteryUI lotteryUI = null;
    // 记录表类
    private LotteryConfig lotteryConfig = null;
    // 彩票类型
    private ELotteryType m_CurrentType = ELotteryType.None;
    // 进入类型
    private EnterLottery m_EnterLottery = EnterLottery.None;
    // 抽奖结果动画预置体
    private GameObject m_PrebPrizeItem = null;
    // Anim执行完成标签
    private bool m_bAnimFinish = false;
    /// <summary>
    /// Write-only. BackEnterLottery reads the stored value when the lottery closes to decide which
    /// screen to restore, and the value stays until it is set again.
    /// </summary>
    public EnterLottery EnterLotteryType
    {
        set
        {
            m_EnterLottery = value;
        }
    }
    /// <summary>
    /// Registering here lets UISystem find this manager under LotteryUI.UIName; the view itself is
    /// only built later in Init.
    /// </summary>
    public LotteryUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(LotteryUI.UIName, this);
    }

    public override void Init()
    {
        lotteryUI = new LotteryUI();
        // Uses ShopModule's LotteryConfig instance, so the weight tables and the AddRecord calls
        // in Success all go through that shared object.
        lotteryConfig = ShopModule.Instance.lotteryConfig;

        // 选择的奖品对象
        m_PrebPrizeItem = Resources.Load("UI/Item/" + LotteryPrizeItem.Name) as GameObject;

        // Localization
        LanguageManager languageManager = LanguageManager.Instance;
        // Same price key that BuyMoreClicked passes when the purchase is made.
        int nPrice = SDKManager.Instance.GetCashPrice(9);
        lotteryUI.lb_Single.text = languageManager.XMLGetText("Item_Buy");
        lotteryUI.lb_More.text = languageManager.XMLGetText("Item_Buy");
        // Raises lb_More by 10 units relative to its current local position, while lb_MorePrice is
        // made visible.
        lotteryUI.lb_More.transform.localPosition += new Vector3(0f, 10f, 0f);
        lotteryUI.lb_MorePrice.text = "¥" + CommonFuns.ToYuan(nPrice);
        lotteryUI.lb_MorePrice.gameObject.SetActive(true);
        lotteryUI.lb_SuccessAgain.text = languageManager.XMLGetText("Item_Again_Times");
        lotteryUI.lb_SuccessTitle.text = languageManager.XMLGetText("Success_Title");
        lotteryUI.lb_SuccessConfirm.text = languageManager.XMLGetText("Item_Confirm");
        lotteryUI.lb_MoreIos.text = languageManager.XMLGetText("Item_Challenge");
        lotteryUI.lb_SinglePrice.text = K_LOTTERY_COST.ToString();
        lotteryUI.lb_MorePriceIos.text = K_LOTTERY_MORE_COST.ToString();

        // Event
        UIEventListener.Get(lotteryUI.bt_More).onClick = BuyMoreClicked;
        UIEventListener.Get(lotteryUI.bt_Single).onClick = BuySingleClicked;
        UIEventListener.Get(lotteryUI.bt_SuccessAgain).onClick = BuyAgainClicked;
        UIEventListener.Get(lotteryUI.bt_SuccessConfirm).onClick = CloseSuccessPanel;
        UIEventListener.Get(lotteryUI.bt_MoreIos).onClick = BuyMoreClicked;
        // CloseLotteryUI takes no argument, so a wrapper adapts it to the onClick signature, which
        // passes the clicked GameObject.
        UIEventListener.Get(lotteryUI.bt_Close).onClick = delegate (GameObject go) { CloseLotteryUI(); };
    }

    /// <summary>
    /// 当抽奖界面开启时
    /// </summary>
    public override void Open()
    {
        gFunction.ShowTopStatusUI(lotteryUI.obj_Main, EnterRechargeShop.None,
            CloseLotteryUI, null);
        UISystem.Instance.topStatusUIMgr.HideToRechargeButton(true);
        // Always called with true here, so bt_More is shown and bt_MoreIos is hidden.
        ButtonPartformSetting(true);

        // Reset before the tween starts so that every button handler ignores clicks until
        // AnimationFinish sets it back to true; the panel stays inactive until StartAnimation
        // runs.
        m_bAnimFinish = false;
        lotteryUI.obj_Animation.SetActive(false);
        Boot.Instance.StartCoroutine(PlayEnterWait());
    }

    public override void Close()
    {

    }

    public override void Destroy()
    {

    }

    #region Show
    /// <summary>
    /// 播放开始的等待时间
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayEnterWait()
    {
        yield return new WaitForSeconds(0.1f);
        StartAnimation();
    }

    /// <summary>
    /// 开始动画
    /// </summary>
    private void StartAnimation()
    {
        //                      动画名称                 持续时间     开始坐标              结束坐标
        lotteryUI.obj_Animation.SetActive(true);
        // Slides obj_Animation from x = -400 to 0 over 0.4 seconds, with y held at -24, and calls
        // AnimationFinish when it is done.
        CommonFuns.PlayTweenBounceInAnim(lotteryUI.obj_Animation,
            0.4f,
            new Vector3(-400.0f, -24.0f, 0.0f),
            new Vector3(0.0f, -24.0f, 0.0f),
            AnimationFinish);
    }

    /// <summary>
    /// 动画播放完成回调
    /// </summary>
    private void AnimationFinish()
    {
        // In this class this is the only place that sets the flag to true, which unblocks the
        // buttons after Open.
        m_bAnimFinish = true;
        Boot.Instance.StopCoroutine("PlayEnterWait");
    }
    #endregion

    #region Close
    /// <summary>
    /// 关闭抽奖面板
    /// </summary>
    private void CloseLotteryUI()
    {
        // Both the close button and the Android back handler land here, so closing is ignored
        // until the entry tween ends.
        if (m_bAnimFinish == false)
        {
            // 动画时无法关闭
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        // The lottery UI is removed first, then BackEnterLottery restores the screen that opened
        // it.
        UISystem.Instance.DelUI(LotteryUI.UIName);
        BackEnterLottery();
    }
    #endregion

    /// <summary>
    /// 购买一次事件
    /// </summary>
    /// <param name="btn"></param>
    private void BuySingleClicked(GameObject btn)
    {
        if (m_bAnimFinish == false)
        {
            // 动画时无法关闭
            return;
        }

        // BuyAgainClicked calls this with null after playing its own click sound, so the null
        // check keeps the sound from playing twice.
        if (btn != null)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        }

        // Gold is only checked here; the cost is subtracted later in Success, after the prizes are
        // granted.
        if (PlayerModule.Instance.GetGold() >= K_LOTTERY_COST)
        {
            m_CurrentType = ELotteryType.Single;
            Success();
            // 和任务一致，使用星星货币进行UMeng奖励记录。
            DeviceManager.Instance.UMVtBuyReport(UMEventName.SingleLottery.ToString(), 1,
                K_LOTTERY_COST);
            DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.SingleLottery);
        }
        else
        {
            // When gold is short, no draw happens and m_CurrentType keeps its previous value; the
            // shortage tip is built from recharge data looked up in the diamond config.
            RechargeData rechargeData = ShopModule.Instance.diamondConfig.GetRechargeData(CurrencyType.Gold,
                13);
            gFunction.CurrencyShortageTips(rechargeData);
        }
    }

    /// <summary>
    /// 购买十次事件
    /// </summary>
    /// <param name="btn"></param>
    private void BuyMoreClicked(GameObject btn)
    {
        if (m_bAnimFinish == false)
        {
            // 动画时无法关闭
            return;
        }

        if (btn != null)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        }

        // Set before the purchase starts, so if Success runs while this value stands, it draws ten
        // prizes and uses the grid layout in SortPrize.
        m_CurrentType = ELotteryType.More;

        // This method neither calls Success nor changes currencies. It replaces the @@ placeholder
        // in the localized text with the FenToYuan price and hands the text to gFunction.BuyItem.
        int price = SDKManager.Instance.GetCashPrice(9);
        string name = LanguageManager.Instance.XMLGetText("Lottery_Buy_Rmb");
        name = name.Replace("@@", CommonFuns.FenToYuan(price));
        gFunction.BuyItem(name, PurchaseHelper.CallType.BuyLottery, 10, price);

        //UMeng打点：购十次进度漏斗
        SDKManager.Instance.umEventType = UMEventType.Genl;
        SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyTenAdventure, true);
    }

    private void BuyAgainClicked(GameObject btn)
    {
        if (m_bAnimFinish == false)
        {
            // 动画时无法关闭
            return;
        }

        // The sound is played here, and the buy handlers receive null so that they skip their own.
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        // Any type other than Single, including None, repeats the ten-draw purchase.
        if (m_CurrentType == ELotteryType.Single)
        {
            BuySingleClicked(null);
        }
        else
        {
            BuyMoreClicked(null);
        }
    }

    /// <summary>
    /// Parameterless overload so that CloseSuccessPanel fits the AndroidBackEvent delegate assigned
    /// at the end of SortPrize.
    /// </summary>
    private void CloseSuccessPanel()
    {
        CloseSuccessPanel(null);
    }
    private void CloseSuccessPanel(GameObject btn)
    {
        if (m_bAnimFinish == false)
        {
            // 动画时无法关闭
            return;
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        m_CurrentType = ELotteryType.None;
        lotteryUI.obj_SuccessPanel.SetActive(false);
        Boot.Instance.StopCoroutine("UpdateSuccessInfo");
        // Returns the Android back key to CloseLotteryUI now that the result panel is hidden;
        // Success cleared the handler and SortPrize pointed it at CloseSuccessPanel.
        DeviceManager.Instance.AndroidBackEvent = CloseLotteryUI;
    }

    /// <summary>
    /// 执行抽奖结果函数
    /// </summary>
    public void Success()
    {
        // The back key does nothing while results are rolled and revealed; SortPrize assigns
        // CloseSuccessPanel once the reveal finishes.
        DeviceManager.Instance.AndroidBackEvent = null;

        // 获得彩票结果
        List<RewardInfo> prizeDic = new List<RewardInfo>();

        // Only Single yields one draw; More, or any other value, yields ten.
        int count = m_CurrentType == ELotteryType.Single ? 1 : 10;

        for (int i = 0; i < count; i++)
        {
            int lotteryRandom = UnityEngine.Random.Range(0, K_LOTTERY_RANDOM_MAX);
            // Each draw maps its roll through the weight table for the current type; a roll at or
            // beyond the summed weights gives -1, which is logged and still passed to
            // GetPrizeInfoByID.
            int prizeID = GetPrizeID(lotteryRandom, lotteryConfig.GetPercentDic(m_CurrentType));
            if (prizeID == -1)
            {
                Debug.Log("Out of Range!");
            }
            RewardInfo rewardInfoTemp = lotteryConfig.GetPrizeInfoByID(prizeID);

            prizeDic.Add(rewardInfoTemp);
        }

        // The coroutine runs up to its first wait immediately, clearing the old items and placing
        // the first prize; the rest of the reveal continues on later frames after this method
        // returns.
        Boot.Instance.StartCoroutine(SortPrize(prizeDic));

        // 修改数据
        RewardTools.AddRewardInfo(prizeDic);
        // Rewards are granted and the draw is recorded before any cost is taken; only the single
        // draw subtracts gold here.
        lotteryConfig.AddRecord(m_CurrentType);
        if (m_CurrentType == ELotteryType.Single)
        {
            PlayerModule.Instance.HandleGold(-K_LOTTERY_COST, false);
        }

        // 修改界面
        UISystem.Instance.topStatusUIMgr.UpdateCurrency();
        UISystem.Instance.menuUIMgr.UpdateCurrency();

        // 成功界面激活
        lotteryUI.obj_SuccessPanel.SetActive(true);

        SDKManager.Instance.UMLotteryBonus(prizeDic);
    }

    /// <summary>
    /// 展示抽奖结果
    /// </summary>
    /// <param name="prizeDic"></param>
    /// <returns></returns>
    private IEnumerator SortPrize(List<RewardInfo> prizeDic)
    {
        // 播放动画前隐藏按钮和消失
        lotteryUI.bt_SuccessAgain.SetActive(false);
        // The result buttons and the prize name stay hidden until the reveal loop ends, so the
        // panel cannot be confirmed or repeated mid-animation.
        lotteryUI.bt_SuccessConfirm.SetActive(false);
        lotteryUI.lb_SuccessName.gameObject.SetActive(false);


        // 先清空子对象
        int count = lotteryUI.tf_SuccessReward.childCount;
        for (int i = count; i >= 1; i--)
        {
            // Children are destroyed from the last index down, because DestroyImmediate removes
            // each one at once and shifts the indices of the children after it.
            GameObject.DestroyImmediate(lotteryUI.tf_SuccessReward.GetChild(i - 1).gameObject);
        }

        // 生成子对象
        count = 0;
        for (int i = 0; i < prizeDic.Count; ++i)
        {
            GameObject obj = CommonFuns.InstantiateObject(m_PrebPrizeItem, lotteryUI.tf_SuccessReward);
            // Replaces the clone suffix with a two-digit position, so the third item's name ends
            // in 03 instead of (Clone).
            obj.name = obj.name.Replace("(Clone)", (count + 1).ToString("D2"));
            obj.transform.localPosition = Vector3.zero;

            LotteryPrizeItem script = obj.GetComponent<LotteryPrizeItem>();

            script.SetIcon(prizeDic[i].type.ToLower());
            script.SetNum(prizeDic[i].num);

            // A single prize tweens from the centre to (0, 50), fills the name label and waits 0.7
            // s.
            if (m_CurrentType == ELotteryType.Single)
            {
                lotteryUI.lb_SuccessName.text = RewardTools.GetSingleRewardName(prizeDic[i].type);
                script.PlayTweenAnim(0.5f, Vector3.zero, new Vector3(0f, 50f, 0f));
                yield return new WaitForSeconds(0.7f);
            }
            else
            {
                // Ten prizes fill a 5-column grid. The column is count % 5, giving x = -240 + 120
                // * column (-240 to 240), and the row is count / 5, giving y = 120 - 150 * row.
                // The seventh item (count 6) lands at (-120, -30).
                int widthID = count % 5;
                int heightID = count / 5;

                // 缩小奖品img
                obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                script.PlayTweenAnim(0.2f, Vector3.zero,
                    new Vector3(-240 + 120 * widthID, 120 - 150 * heightID, 0f));
                yield return new WaitForSeconds(0.4f);
            }
            count++;
        }

        /// 播放动画完毕后显示
        if (m_CurrentType == ELotteryType.Single)
        {
            lotteryUI.lb_SuccessName.gameObject.SetActive(true);
        }
        lotteryUI.bt_SuccessAgain.SetActive(true);
        lotteryUI.bt_SuccessConfirm.SetActive(true);

        // A short 0.2 s pause after the buttons appear, before the back key is pointed at
        // CloseSuccessPanel.
        yield return new WaitForSeconds(0.2f);

        // 添加嵌套了一层抽奖的时，需要返回到上一层抽奖界面
        DeviceManager.Instance.AndroidBackEvent = CloseSuccessPanel;
    }

    /// <summary>
    /// 返回开启抽奖
    /// </summary>
    public void BackEnterLottery()
    {
        // For None or any value not listed, nothing is restored beyond the DelUI already done by
        // CloseLotteryUI. The Pet case leaves the top status UI in place and hands control to the
        // pet manager.
        switch (m_EnterLottery)
        {
            case EnterLottery.Menu:
                UISystem.Instance.DelUI(TopStatusUI.UIName);
                UISystem.Instance.menuUIMgr.SetAndroidBack();
                break;
            case EnterLottery.Pet:
                UISystem.Instance.petUIMgr.LotteryCloseEvent();
                break;
            case EnterLottery.SelectLevel:
                UISystem.Instance.DelUI(TopStatusUI.UIName);
                UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
                UISystem.Instance.selectLevelUIMgr.SetAndroidBack();
                break;
        }
    }

    /// <summary>
    /// 根据随机数确定奖品
    /// </summary>
    /// <param name="index">从0开始，小于K_LOTTERY_RANDOM_MAX</param>
    /// <returns></returns>
    private int GetPrizeID(int index, Dictionary<int, float> pointDic)
    {
        // Walks the weights in the order the dictionary enumerates its keys, and each id covers
        // [start, start + weight) of the scaled range. Example with weights {5: 0.3, 8: 0.7}: roll
        // 45000 misses [0, 30000), falls in [30000, 100000) and returns 8. A roll at or past the
        // scaled total returns -1.
        float minPercent = 0.0f;
        foreach (int id in pointDic.Keys)
        {
            float maxPercent = minPercent + pointDic[id];

            if (IsLeftCloseRange(index, minPercent, maxPercent))
            {
                return id;
            }
            minPercent = maxPercent;
        }
        return -1;
    }

    private bool IsLeftCloseRange(int index, float minPercent, float maxPercent)
    {
        // Both bounds are scaled by K_LOTTERY_RANDOM_MAX and truncated to int; the lower bound is
        // included and the upper excluded, so neighbouring ids get ranges that do not overlap.
        int minValue = (int)(K_LOTTERY_RANDOM_MAX * minPercent);
        int maxValue = (int)(K_LOTTERY_RANDOM_MAX * maxPercent);
        if (index >= minValue && index < maxValue)
        {
            return true;
        }
        return false;
    }



    /// <summary>
    /// The parameter chooses between the two ten-draw buttons; the single-draw button and its price
    /// are shown either way.
    /// </summary>
    private void ButtonPartformSetting(bool isAndroid)
    {
        lotteryUI.bt_More.SetActive(isAndroid);
        lotteryUI.bt_MoreIos.SetActive(!isAndroid);
        lotteryUI.bt_Single.SetActive(true);
        lotteryUI.obj_SinglePrice.SetActive(true);
    }
}
