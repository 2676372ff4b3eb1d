/*
 * Shows a month-card purchase tip and resumes the flow it interrupted. MonthCardTipUI finds the
 * close and buy buttons and their labels. The manager registers itself on construction. Init wires
 * both buttons and the back key and writes the price into the buy label. Callers set
 * enterMonthCardTipUIType to record where the tip came from. Closing and EnterGame each act on
 * that origin and then reset it to eNormal, while buying is handed to the menu manager.
 */
using UnityEngine;

public class MonthCardTipUI
{
    public GameObject closeBtn;
    public GameObject getBtn;

    public UILabel titleLabel;
    public UILabel getLabel;

    public MonthCardTipUI()
    {
        Transform tempRoot = UISystem.Instance.FindSceneRoot(UIName);
        closeBtn = tempRoot.Find("CloseButton").gameObject;
        getBtn = tempRoot.Find("BuyBtn").gameObject;

        titleLabel = tempRoot.Find("Title/Label").GetComponent<UILabel>();
        getLabel = tempRoot.Find("BuyBtn/Label").GetComponent<UILabel>();
    }

    public static string UIName
    {
        get
        {
            return typeof(MonthCardTipUI).Name;
        }
    }
}

public class MonthCardTipUIMgr : BaseUIMgr
{
    /// <summary>
    /// eNormal is the reset value, so a caller must set the origin again before each use for
    /// origin-specific handling to happen.
    /// </summary>
    public enum EnterMonthCardTipUIType
    {
        eNormal = 0,
        eLevelCondition,                    // 关卡条件
        eGameLevelSuccess,                  // 关卡结束
        eSelectLevel,                       // 选关界面
    }

    public EnterMonthCardTipUIType enterMonthCardTipUIType = EnterMonthCardTipUIType.eNormal;

    MonthCardTipUI monthCardTipUI;

    public MonthCardTipUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(MonthCardTipUI.UIName, this);
    }

    public override void Init()
    {
        DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;

        monthCardTipUI = new MonthCardTipUI();
        UIEventListener.Get(monthCardTipUI.closeBtn).onClick = OnClickCloseBtn;
        UIEventListener.Get(monthCardTipUI.getBtn).onClick = OnClickBuyBtn;

        // The price fetched for index 8 is converted by FenToYuan and substituted for the "@@"
        // placeholder in the localized text.
        int nTempPrice = SDKManager.Instance.GetCashPrice(8);
        monthCardTipUI.getLabel.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", CommonFuns.FenToYuan(nTempPrice));
        monthCardTipUI.getLabel.spacingX = 0;
        monthCardTipUI.getLabel.fontSize = 40;
    }

    /// <summary>
    /// 关闭月卡提示窗口.
    /// </summary>
    private void OnClickCloseBtn(GameObject go)
    {
        // The tip closes first. Then eLevelCondition enters the game, eSelectLevel restores the
        // select-level back key, and eGameLevelSuccess does nothing. OpenTouchScene runs for every
        // origin.
        UISystem.Instance.CloseUI(MonthCardTipUI.UIName);
        if (enterMonthCardTipUIType == EnterMonthCardTipUIType.eLevelCondition)
        {
            UISystem.Instance.levelConditionUIMgr.EnterGame();
        }
        else if (enterMonthCardTipUIType == EnterMonthCardTipUIType.eGameLevelSuccess)
        {
        }
        else if (enterMonthCardTipUIType == EnterMonthCardTipUIType.eSelectLevel)
        {
            UISystem.Instance.selectLevelUIMgr.SetAndroidBack();
        }

        enterMonthCardTipUIType = EnterMonthCardTipUIType.eNormal;
        UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
    }

    /// <summary>
    /// 购买月卡.
    /// </summary>
    private void OnClickBuyBtn(GameObject go)
    {
        // The purchase source and event type are recorded before BuyMonthChard is called, so the
        // purchase flow can read them.
        UISystem.Instance.menuUIMgr.eMonthCardFrom = MenuUIMgr.EMonthCardFrom.MonthCardTip;
        SDKManager.Instance.umEventType = UMEventType.Pop;
        UISystem.Instance.menuUIMgr.BuyMonthChard();
    }

    private void OnClickAndroidBackButton()
    {
        OnClickCloseBtn(monthCardTipUI.closeBtn);
    }

    /// <summary>
    /// 设置设置固定文本
    /// </summary>
    private void SetConstLabelText()
    {
        monthCardTipUI.titleLabel.text = string.Empty;
        monthCardTipUI.getLabel.text = string.Empty;
    }

    /// <summary>
    /// 进入关卡.
    /// </summary>
    public void EnterGame()
    {
        // Unlike the close handler, only eSelectLevel closes the tip here. The eLevelCondition
        // case hands off without closing it.
        if (enterMonthCardTipUIType == EnterMonthCardTipUIType.eLevelCondition)
        {
            UISystem.Instance.levelConditionUIMgr.EnterGame();
        }
        else if (enterMonthCardTipUIType == EnterMonthCardTipUIType.eGameLevelSuccess)
        {

        }
        else if (enterMonthCardTipUIType == EnterMonthCardTipUIType.eSelectLevel)
        {
            UISystem.Instance.CloseUI(MonthCardTipUI.UIName);
            UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
        }

        enterMonthCardTipUIType = EnterMonthCardTipUIType.eNormal;
    }
}
