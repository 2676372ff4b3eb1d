/*
 * Renders the shared top bar with gold and diamond counts, a back button and two recharge buttons,
 * and lets other screens decide what those buttons do. SetBackRechargeEvent stores the callbacks,
 * and SetPanelDepth stacks the bar above a host panel and snaps the counts. UpdateCurrency then
 * animates each count toward the player's current total in a coroutine run on Boot. m_iLastGoldNum
 * and m_iLastDiamondNum hold the last target values, so a new update can restart an animation from
 * a known number.
 */
using UnityEngine;
using System;
using System.Collections;
/// <summary>
/// Caches the bar's panel, buttons, plus icons and count labels, each looked up once under the root
/// found by UIName.
/// </summary>
public class TopStatusUI
{
    #region UI Member

    public UIPanel pl_Main;

    public UnityEngine.GameObject obj_Main;
    public UnityEngine.GameObject obj_AddGoldIcon;
    public UnityEngine.GameObject obj_AddDiamondIcon;

    public UnityEngine.GameObject bt_Back;
    public UnityEngine.GameObject bt_AddGold;
    public UnityEngine.GameObject bt_AddDiamond;

    public UILabel lb_Gold;
    public UILabel lb_Diamond;

    #endregion

    //UI脚本的命名空间相对路径名
    public static string UIName { get { return typeof(TopStatusUI).Name; } }

    public TopStatusUI()
    {
        Transform tf = UISystem.Instance.FindSceneRoot(UIName);

        //主界面
        pl_Main = tf.GetComponent<UIPanel>();

        obj_Main = tf.gameObject;
        obj_AddGoldIcon = tf.FindChild("Bar/GoldButton/Add").gameObject;
        obj_AddDiamondIcon = tf.FindChild("Bar/DiamondButton/Add").gameObject;

        bt_Back = tf.FindChild("Bar/BackButton").gameObject;
        bt_AddGold = tf.FindChild("Bar/GoldButton").gameObject;
        bt_AddDiamond = tf.FindChild("Bar/DiamondButton").gameObject;

        lb_Gold = tf.FindChild("Bar/GoldButton/Label").GetComponent<UILabel>();
        lb_Diamond = tf.FindChild("Bar/DiamondButton/Label").GetComponent<UILabel>();
    }
}

public class TopStatusUIMgr : BaseUIMgr
{
    TopStatusUI topStatusUI;

    /// <summary>
    /// The divisor for the scroll step, and the gap below which a count is written without
    /// animating.
    /// </summary>
    private const int TotalCount = 30;

    private System.Action m_EnterRechargeEvent;
    private System.Action m_BackEvent;

    private int m_iLastGoldNum = 0;
    private int m_iLastDiamondNum = 0;

    /// <summary>
    /// Handles of the running count coroutines, kept so that a newer update or Destroy can stop
    /// them.
    /// </summary>
    private IEnumerator m_GoldScrollAni = null;
    private IEnumerator m_DiamondScrollAni = null;

    /// <summary>
    /// Mirrors whether the handlers are attached. SetClickButton sets it, and HideToRechargeButton
    /// leaves it alone.
    /// </summary>
    private bool m_bBackAvailable = true;

    public TopStatusUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(TopStatusUI.UIName, this);
    }

    public override void Init()
    {
        topStatusUI = new TopStatusUI();

        m_bBackAvailable = true;

        UIEventListener.Get(topStatusUI.bt_Back).onClick = BackButtonClicked;
        UIEventListener.Get(topStatusUI.bt_AddGold).onClick = EnterRechargeShop;
        UIEventListener.Get(topStatusUI.bt_AddDiamond).onClick = EnterRechargeShop;
    }

    public override void Open()
    {
        
    }

    public override void Close()
    {

    }

    public override void Destroy()
    {
        // Stops any count animation still running on Boot, so it does not keep writing to the
        // labels after teardown.
        if (m_GoldScrollAni != null)
            Boot.Instance.StopCoroutine(m_GoldScrollAni);
        if (m_DiamondScrollAni != null)
            Boot.Instance.StopCoroutine(m_DiamondScrollAni);
        m_GoldScrollAni = null;
        m_DiamondScrollAni = null;
    }

    /// <summary>
    /// A null argument leaves the previously stored callback in place. The back callback also
    /// becomes the Android back handler.
    /// </summary>
    public void SetBackRechargeEvent(System.Action backEvent, System.Action rechargeEvent)
    {
        if (backEvent != null)
        {
            DeviceManager.Instance.AndroidBackEvent = backEvent;
            m_BackEvent = backEvent;
        }

        if (rechargeEvent != null)
        {
            m_EnterRechargeEvent = rechargeEvent;
        }
    }

    /// <summary>
    /// Places the bar one depth above the given panel. Without a UIPanel on panelObj the depth
    /// stays as it is, but the counts are still refreshed.
    /// </summary>
    public void SetPanelDepth(GameObject panelObj)
    {
        UIPanel panel = panelObj.GetComponent<UIPanel>();

        if (panel != null)
        {
            topStatusUI.pl_Main.depth = panel.depth + 1;
            topStatusUI.pl_Main.sortingOrder = 0;
        }

        this.UpdateOriginalCurrency();
    }

    /// <summary>
    /// Clamps each total to 0..9999999, writes it straight to its label without animating, and
    /// records it as the last value.
    /// </summary>
    private void UpdateOriginalCurrency()
    {
        int iGold = PlayerModule.Instance.GetGold();
        int iDiamond = PlayerModule.Instance.GetDiamond();

        if (iGold < 0)
            iGold = 0;
        else if (iGold > 9999999)
            iGold = 9999999;

        if (iDiamond < 0)
            iDiamond = 0;
        else if (iDiamond > 9999999)
            iDiamond = 9999999;

        m_iLastGoldNum = iGold;
        m_iLastDiamondNum = iDiamond;

        topStatusUI.lb_Gold.text = iGold.ToString();
        topStatusUI.lb_Diamond.text = iDiamond.ToString();
    }

    public void UpdateCurrency()
    {
        if (!UISystem.Instance.IsOpening(TopStatusUI.UIName))
            return;

        int iGold = PlayerModule.Instance.GetGold();
        int iDiamond = PlayerModule.Instance.GetDiamond();

        if (iGold < 0)
            iGold = 0;
        else if (iGold > 9999999)
            iGold = 9999999;

        if (iDiamond < 0)
            iDiamond = 0;
        else if (iDiamond > 9999999)
            iDiamond = 9999999;

        // Resets the labels to the last targets first, so if an earlier scroll was cut off midway,
        // the new one starts from that target rather than from the partial value.
        topStatusUI.lb_Gold.text = m_iLastGoldNum.ToString();
        topStatusUI.lb_Diamond.text = m_iLastDiamondNum.ToString();

        if (m_iLastGoldNum != iGold)
        {
            m_iLastGoldNum = iGold;

            if (m_GoldScrollAni != null)
                Boot.Instance.StopCoroutine(m_GoldScrollAni);
            // Stops any running gold scroll before starting one toward the new total.
            m_GoldScrollAni = PlayGoldScrollAni(iGold);
            Boot.Instance.StartCoroutine(m_GoldScrollAni);
        }

        if (m_iLastDiamondNum != iDiamond)
        {
            m_iLastDiamondNum = iDiamond;

            if (m_DiamondScrollAni != null)
                Boot.Instance.StopCoroutine(m_DiamondScrollAni);
            m_DiamondScrollAni = PlayDiamondScrollAni(iDiamond);
            Boot.Instance.StartCoroutine(m_DiamondScrollAni);
        }
    }

    /// <summary>
    /// Counts the label toward targetGold in steps of max(target, shown) / 30, at least 1. For
    /// example, with 1000 shown and a target of 4000 the step is 133, giving 23 steps with the last
    /// clamped to exactly 4000; a gap under 30 is written at once. The label text must parse as an
    /// int.
    /// </summary>
    private IEnumerator PlayGoldScrollAni(int targetGold)
    {
        UILabel label = topStatusUI.lb_Gold;

        bool addFlag = true;

        int speed = Math.Max(targetGold, int.Parse(label.text)) / TotalCount;
        if (speed < 1)
            speed = 1;

        if (targetGold < int.Parse(label.text))
            addFlag = false;

        if (Math.Abs(targetGold - int.Parse(label.text)) < TotalCount)
        {
            label.text = targetGold.ToString();
        }
        else
        {
            while (true)
            {
                // Resumes no sooner than the next frame, so the count moves about one step per
                // frame.
                yield return new WaitForSeconds(0.001f);

                int temp = 0;

                if (addFlag)
                {
                    temp = int.Parse(label.text) + speed;

                    // A step that reaches or passes the target ends the loop with the exact target
                    // written.
                    if (temp >= targetGold)
                    {
                        label.text = targetGold.ToString();

                        break;
                    }

                    label.text = temp.ToString();
                }
                else
                {
                    temp = int.Parse(label.text) - speed;

                    if (temp <= targetGold)
                    {
                        label.text = targetGold.ToString();

                        break;
                    }

                    label.text = temp.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Uses the same stepping as the gold scroll, applied to the diamond label. For example, with
    /// 5000 shown and a target of 500 the step is 5000 / 30 = 166, counting down until the next
    /// step would reach or pass 500.
    /// </summary>
    private IEnumerator PlayDiamondScrollAni(int targetDiamond)
    {
        UILabel label = topStatusUI.lb_Diamond;

        bool addFlag = true;

        int speed = Math.Max(targetDiamond, int.Parse(label.text)) / TotalCount;
        if (speed < 1)
            speed = 1;

        if (targetDiamond < int.Parse(label.text))
            addFlag = false;

        if (Math.Abs(targetDiamond - int.Parse(label.text)) < TotalCount)
        {
            label.text = targetDiamond.ToString();
        }
        else
        {
            while (true)
            {
                yield return new WaitForSeconds(0.001f);

                int temp = 0;

                if (addFlag)
                {
                    temp = int.Parse(label.text) + speed;

                    if (temp >= targetDiamond)
                    {
                        label.text = targetDiamond.ToString();

                        break;
                    }

                    label.text = temp.ToString();
                }
                else
                {
                    temp = int.Parse(label.text) - speed;

                    if (temp <= targetDiamond)
                    {
                        label.text = targetDiamond.ToString();

                        break;
                    }

                    label.text = temp.ToString();
                }
            }
        }
    }
    /// <summary>
    /// Does nothing while the bar is not open. Passing false clears all three handlers; passing
    /// true re-attaches them, including both recharge handlers even if HideToRechargeButton(true)
    /// had removed them.
    /// </summary>
    public void SetClickButton(bool isClick = true)
    {
        if (!UISystem.Instance.IsOpening(TopStatusUI.UIName))
            return;

        if (!isClick)
        {
            m_bBackAvailable = false;

            UIEventListener.Get(topStatusUI.bt_Back).onClick = null;
            UIEventListener.Get(topStatusUI.bt_AddGold).onClick = null;
            UIEventListener.Get(topStatusUI.bt_AddDiamond).onClick = null;
        }
        else
        {
            m_bBackAvailable = true;

            UIEventListener.Get(topStatusUI.bt_Back).onClick = BackButtonClicked;
            UIEventListener.Get(topStatusUI.bt_AddGold).onClick = EnterRechargeShop;
            UIEventListener.Get(topStatusUI.bt_AddDiamond).onClick = EnterRechargeShop;
        }
    }

    public bool IsBackButtonAvailabel()
    {
        return m_bBackAvailable;
    }

    public GameObject GetMainObject()
    {
        return topStatusUI.obj_Main;
    }

    public GameObject GetBackButton()
    {
        return topStatusUI.bt_Back;
    }

    /// <summary>
    /// Hides or shows the plus icons, and removes or restores only the two recharge handlers.
    /// </summary>
    public void HideToRechargeButton(bool bHide)
    {
        topStatusUI.obj_AddGoldIcon.SetActive(!bHide);
        topStatusUI.obj_AddDiamondIcon.SetActive(!bHide);

        if (bHide)
        {
            UIEventListener.Get(topStatusUI.bt_AddGold).onClick = null;
            UIEventListener.Get(topStatusUI.bt_AddDiamond).onClick = null;
        }
        else
        {
            UIEventListener.Get(topStatusUI.bt_AddGold).onClick = EnterRechargeShop;
            UIEventListener.Get(topStatusUI.bt_AddDiamond).onClick = EnterRechargeShop;
        }
    }

    private void EnterRechargeShop(GameObject btn)
    {
        // Ignored while the recharge shop is already open or before a recharge callback has been
        // set.
        if (!UISystem.Instance.IsOpening(RechargeShopUI.UIName))
        {
            if (m_EnterRechargeEvent != null)
                m_EnterRechargeEvent();
        }
    }

    private void BackButtonClicked(GameObject btn)
    {
        if (m_BackEvent != null)
            m_BackEvent();
    }
}
