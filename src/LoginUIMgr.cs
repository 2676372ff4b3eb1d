/// <summary>
/// Drives the login screen built by LoginUI. Init wires the test-version confirm button to exit the
/// game through the SDK, keeps the thumb's x at progress value times 505, and stretches the
/// background and shadow to full screen. Open resets the status text and sets the bar to zero.
/// Callers then update the text and value, toggle the loading panel, and show the test-version
/// panel, which is activated only if it is not already active. Init must run first, since every
/// other call uses the cached LoginUI.
/// </summary>
public class LoginUIMgr : BaseUIMgr
{
    LoginUI loginUI;
    public LoginUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(LoginUI.UIName, this);
    }

    public override void Init()
    {
        loginUI = new LoginUI();
        UIEventListener.Get(loginUI.testVerConfirmBtn).onClick = OnClickToQuitGame;
        loginUI.progressBar.onChange.Add(new EventDelegate(() => {
            loginUI.thumbSprite.transform.localPosition = new UnityEngine.Vector3(loginUI.progressBar.value * 505, 0, 0);
        }));
        UISystem.Instance.SetSpriteFullScreen(loginUI.background);
        UISystem.Instance.SetSpriteFullScreen(loginUI.testVerShadow);
    }

    void OnClickToQuitGame(UnityEngine.GameObject go)
    {
        SDKManager.Instance.ExitGame(true);
    }

    public override void Open()
    {
        UpdateProgressText("正在加载资源...");
        UpdateProgressBar(0);
    }

   

    public void UpdateProgressText(string text)
    {
        loginUI.updateResLabel.text = text;
    }

   

    public void UpdateProgressBar(float value)
    {
        loginUI.progressBar.value = value;
    }

    public void ShowTestVersionPanel()
    {
        if (!loginUI.testVerPanel.activeSelf)
            loginUI.testVerPanel.SetActive(true);
    }

    public void SetLoadProgress(bool isDraw)
    {
        if (isDraw == false)
        {
            loginUI.loadResPanel.SetActive(false);
        }
        else
        {
            loginUI.loadResPanel.SetActive(true);
        }
    }

    public override void Close()
    {
    }

    public override void Destroy()
    {
    }
}
