/*
 * Shows the endless-mode start screen together with the shared top status bar; its button hands
 * control to the endless run. Open attaches the top bar with back and recharge callbacks and
 * tweens the panel in, and a tutorial step may follow once the tween finishes. Back returns to the
 * main menu and resets the mode.
 */
using UnityEngine;

public class StartEndlessUI
{
    public GameObject startEndlessBtn;
    public GameObject mainRoot;

    public GameObject animPanel;

    public static string UIName { get { return typeof(StartEndlessUI).Name; } }

    public StartEndlessUI()
    {
        Transform tf = UISystem.Instance.FindSceneRoot(UIName);

        mainRoot = tf.gameObject;
        animPanel = tf.Find("Anim").gameObject;

        startEndlessBtn = tf.Find("Anim/Start").gameObject;
    }
}

public class StartEndlessUIMgr : BaseUIMgr
{
    StartEndlessUI startEndlessUI;

    public StartEndlessUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(StartEndlessUI.UIName, this);
    }

    public override void Init()
    {
        startEndlessUI = new StartEndlessUI();

        UIEventListener.Get(startEndlessUI.startEndlessBtn).onClick = StartEndlessGame;
    }

    /// <summary>
    /// Sets the mode to Endless before the screen is removed and SelectEndless is called, then
    /// clears the Android back handler.
    /// </summary>
    public void StartEndlessGame(GameObject go)
    {
        DeviceManager.Instance.GeneralEventReport("GenlClick_Endless");

        DeviceManager.Instance.GeneralEventReport("GenlClick_EStartGame");

        ModeSelector.GetInstance().Mode = ParkourMode.Endless;
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_start_game, false, 0);

        UISystem.Instance.DelUI(StartEndlessUI.UIName);

        ModeSelector.GetInstance().SelectEndless();

        DeviceManager.Instance.AndroidBackEvent = null;
    }

    public override void Open()
    {
        gFunction.ShowTopStatusUI(startEndlessUI.mainRoot, EnterRechargeShop.StartEndlessPrepare, BackMainMenu, ToRechargeShopEvent);

        startEndlessUI.animPanel.SetActive(true);
        CommonFuns.PlayTweenBounceInAnim(startEndlessUI.animPanel, 0.4f, new Vector3(-400f, 0f), new Vector3(0f, 0f), AnimationFinished);
    }

    void AnimationFinished()
    {
        // Opens tutorial 18 only when CheckLastTutorial(17) reports true.
        if (TutorialManager.Instance.CheckLastTutorial(17))
        {
            TutorialManager.Instance.OpenTutorialMore(18);
        }
    }

    public override void Close()
    {
       
    }

    public override void Destroy()
    {
       
    }

    #region Getter Setter

    public GameObject GetEnterBtnObj()
    {
        return startEndlessUI.startEndlessBtn;
    }

    void ToRechargeShopEvent()
    {
        // 音效
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        // Closes this screen with CloseUI, not the DelUI used elsewhere, and opens the recharge
        // shop.
        UISystem.Instance.CloseUI(StartEndlessUI.UIName);
        UISystem.Instance.ShowUI(RechargeShopUI.UIName);
    }

    public void BackMainMenu()
    {
        ModeSelector.GetInstance().Mode = ParkourMode.None;

        // 音效
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        // Locks the top bar's buttons while the bar is still open. SetClickButton returns early
        // once the bar is gone, so this call must come before the DelUI below.
        UISystem.Instance.topStatusUIMgr.SetClickButton(false);

        // The character controller is fetched before the UIs are removed, and told to play
        // IdleDown only after the menu is shown.
        MecanimControl main = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
        BackgroundChar.bCanSwiep = true;

        UISystem.Instance.DelUI(TopStatusUI.UIName);
        UISystem.Instance.DelUI(StartEndlessUI.UIName);

        UISystem.Instance.ShowUI(MenuUI.UIName);
        main.Play("IdleDown");

        GameDataManager.Instance.ChangeMenuCameraView();
    }

    #endregion
}
