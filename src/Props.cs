/*
 * Drives the in-run item bar for five power-ups: three bought items, an aircraft offer shown at
 * the start of a run, and a blessing offer for players at VIP level 2 or above. Start finds every
 * widget under the Props node and wires the five button handlers. Each frame, Update drains the
 * cooldown shadow of every busy slot and, after the tutorial, counts down the two start-of-run
 * offers. A click spends an item, or opens its purchase dialog, and asks the power-up controller
 * to start the power-up. SetTotalTime, called from outside, fills the time arrays that the shadows
 * read.
 */
using UnityEngine;

public class Props : MonoBehaviour
{
    private InGameScriptCS hInGameScriptCS;
    private GameObject props;
    public GameObject magnetShadow;
    private UISprite magnetShadowSprite;
    public GameObject magnetBtn;
    private UIButton magnetUIButton;
    public UILabel magnetUILabel;
    private GameObject magnetTotalGold;
    private UILabel magnetGoldNum;

    public GameObject invincibleShadow;
    public GameObject invincibleBtn;
    private UISprite invincibleShadowSprite;
    private UIButton invincibleUIButton;
    private UILabel invincibleUILabel;
    private GameObject invincibleTotalGold;
    private UILabel invincibleGoldNum;

    public GameObject helmetShadow;
    public GameObject helmetBtn;
    private UISprite helmetShadowSprite;
    private UIButton helmetUIButton;
    private UILabel helmetUILabel;
    private GameObject helmetTotalGold;
    private UILabel helmetGoldNum;

    public GameObject aerocraft;
    private GameObject aerocraftShadow;
    private UISprite aerocraftSprite;
    private GameObject aerocraftBtn;
    private GameObject aerocraftCountdown;
    private UILabel aerocraftCount;


    public GameObject blessing;
    private GameObject luckBlessing;
    private GameObject blessingShadow;
    private UISprite blessingSprite;
    private GameObject blessingBtn;
    private GameObject blessingCountdown;
    private UILabel blessingCount;

    private GameObject blessingTitle;
    private UILabel blessingTitleLabel;

    private PowerupsMainControllerCS hPowerupsMainControllerCS;

    /// <summary>
    /// Both arrays are indexed by a PowerUps value converted to int and are sized to the enum's
    /// member count, so the enum values must run from zero upward. Active time counts down from the
    /// total, and active divided by total is the shadow fill.
    /// </summary>
    private float[] fPropsTotalTime;
    private float[] fPropsActiveTime;
    private int iPropsCount;
    /// <summary>
    /// Seconds left on the aircraft offer. It drops at 0.8 times real time and the offer closes at
    /// 1.1, so from 4.9 it lasts (4.9 - 1.1) / 0.8 = 4.75 seconds and its label reads 4, 3, 2, 1.
    /// </summary>
    private float m_nPropsTime = 4.9f;
    private float m_nBlessingPropsTime = 4.9f;
    /// <summary>
    /// How long the blessing title stays up after the blessing ends. BlessingTitleLabel resets it
    /// to 1.0, so only the first showing lasts 1.5 seconds.
    /// </summary>
    private float m_nBlessingTitleTime = 1.5f;
    /// <summary>
    /// Nonzero while an outside countdown set through SetCountdown runs; every click handler and
    /// the start-of-run offers wait for it to return to zero.
    /// </summary>
    private int m_nCountDown;
    /// <summary>
    /// Set once the aircraft offer is used, expires or was never available, so it is not shown
    /// again in this run. The blessing flag below works the same way.
    /// </summary>
    private bool isActiveAerocraft;
    private bool isActiveBlessing;

	// Use this for initialization
	void Start () 
    {
        // Every widget is found by path under the game UI root, and public fields set in the
        // Inspector are overwritten, so the prefab hierarchy names must match these paths.
        Transform gameTransform = UISystem.Instance.FindSceneRoot(GameUI.UIName);

        iPropsCount = System.Enum.GetValues(typeof(PowerUps)).Length; 
        fPropsTotalTime = new float[iPropsCount];
        fPropsActiveTime = new float[iPropsCount];

        for (int i = 0; i < iPropsCount; ++i)
        {
            fPropsActiveTime[i] = 0;
            fPropsTotalTime[i] = 0;
        }
        
        // A GameObject named Player must carry InGameScriptCS here and PowerupsMainControllerCS
        // further down.
        hInGameScriptCS = GameObject.Find("Player").GetComponent<InGameScriptCS>();
        props = gameTransform.Find("Props").gameObject;

        magnetShadow = props.transform.FindChild("Magnet/MagnetShadow").gameObject;
        magnetBtn = props.transform.FindChild("Magnet/MagnetBtn").gameObject;
        magnetShadowSprite = magnetShadow.transform.GetComponent<UISprite>();
        magnetUIButton = magnetBtn.transform.GetComponent<UIButton>();
        magnetUILabel = props.transform.Find("Magnet/NumBg/Num").GetComponent<UILabel>();
        magnetTotalGold = props.transform.FindChild("Magnet/TotalGold").gameObject;
        magnetGoldNum = props.transform.FindChild("Magnet/TotalGold/Gold").GetComponent<UILabel>();

        invincibleShadow = props.transform.FindChild("Invincible/InvincibleShadow").gameObject;
        invincibleBtn = props.transform.FindChild("Invincible/InvincibleBtn").gameObject;
        invincibleShadowSprite = invincibleShadow.transform.GetComponent<UISprite>();
        invincibleUIButton = invincibleBtn.transform.GetComponent<UIButton>();
        invincibleUILabel = props.transform.Find("Invincible/NumBg/Num").GetComponent<UILabel>();
        invincibleTotalGold = props.transform.FindChild("Invincible/TotalGold").gameObject;
        invincibleGoldNum = props.transform.FindChild("Invincible/TotalGold/Gold").GetComponent<UILabel>();

        helmetShadow = props.transform.FindChild("Helmet/HelmetShadow").gameObject;
        helmetBtn = props.transform.FindChild("Helmet/HelmetBtn").gameObject;
        helmetShadowSprite = helmetShadow.transform.GetComponent<UISprite>();
        helmetUIButton = helmetBtn.transform.GetComponent<UIButton>();
        helmetUILabel = props.transform.Find("Helmet/NumBg/Num").GetComponent<UILabel>();
        helmetTotalGold = props.transform.FindChild("Helmet/TotalGold").gameObject;
        helmetGoldNum = props.transform.FindChild("Helmet/TotalGold/Gold").GetComponent<UILabel>();


        aerocraft = props.transform.FindChild("Aerocraft").gameObject;
        aerocraftShadow = aerocraft.transform.FindChild("AerocraftShadow").gameObject;
        aerocraftSprite = aerocraftShadow.transform.GetComponent<UISprite>();
        aerocraftBtn = aerocraft.transform.FindChild("AerocraftBtn").gameObject;
        aerocraftCount = aerocraft.transform.FindChild("CountdownAerocraft").GetComponent<UILabel>();
        aerocraftCountdown = aerocraft.transform.FindChild("CountdownAerocraft").gameObject;

        blessing = props.transform.FindChild("Blessing").gameObject;
        luckBlessing = blessing.transform.FindChild("LuckBlessing").gameObject;
        blessingShadow = blessing.transform.FindChild("LuckBlessing/BlessingShadow").gameObject;
        blessingSprite = blessingShadow.transform.GetComponent<UISprite>();
        blessingBtn = blessing.transform.FindChild("LuckBlessing/BlessingBtn").gameObject;
        blessingCount = blessing.transform.FindChild("LuckBlessing/CountdownBlessing").GetComponent<UILabel>();
        blessingCountdown = blessing.transform.FindChild("LuckBlessing/CountdownBlessing").gameObject;
        blessingTitle = blessing.transform.FindChild("blessingTitle").gameObject;
        blessingTitleLabel = blessing.transform.FindChild("blessingTitle").GetComponent<UILabel>();


        hPowerupsMainControllerCS = (GameObject.Find("Player").GetComponent(typeof(PowerupsMainControllerCS)) as PowerupsMainControllerCS);

        UIEventListener.Get(magnetBtn).onClick = ClickMagnet;
        UIEventListener.Get(invincibleBtn).onClick = ClickInvincible;
        UIEventListener.Get(helmetBtn).onClick = ClickHelmet;
        UIEventListener.Get(aerocraftBtn).onClick = ClickAerocra;
        UIEventListener.Get(blessingBtn).onClick = ClickBlessing;

        // Run once so counts and prices are correct on the first frame; the click handlers call it
        // again after each use.
        updateState();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // While the run is stopped, after the last life is lost or on the first play, shadows and
        // offers freeze rather than expire.
        if (!hInGameScriptCS.isGameRun() || hInGameScriptCS.isLifeZero())
        {
            return;
        }

        if(PlayerModule.Instance.IsFirstPlay)
        {
            return;
        }

        UpdateShadowCold();

        // The offers keep counting while either one is still pending, and only after the tutorial
        // is finished.
        if (!isActiveAerocraft || !isActiveBlessing)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                updatePassivity();
            }
        }
	}

    /// <summary>
    /// For each of the three bought items, shows either the owned count or the price. With at least
    /// one owned, the shadow is also switched on, which marks the slot busy. With none, it shows
    /// the price and leaves the shadow as it is.
    /// </summary>
    public void updateState()
    {
        if (ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet) > 0)
        {
            magnetUILabel.gameObject.SetActive(true);
            magnetShadow.SetActive(true);
            magnetTotalGold.SetActive(false);
        }
        else
        {
            magnetUILabel.gameObject.SetActive(false);
            magnetTotalGold.SetActive(true);
            magnetGoldNum.text = ActiveItemModule.Instance.GetActiveItem(ActiveItemType.Magnet).price.ToString();
        }

        if (ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Spinach) > 0)
        {
            invincibleUILabel.gameObject.SetActive(true);
            invincibleShadow.SetActive(true);
            invincibleTotalGold.SetActive(false);
        }
        else
        {
            invincibleUILabel.gameObject.SetActive(false);
            invincibleTotalGold.SetActive(true);
            invincibleGoldNum.text = ActiveItemModule.Instance.GetActiveItem(ActiveItemType.Spinach).price.ToString();
        }

        if (ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.ProtectiveCap) > 0)
        {
            helmetUILabel.gameObject.SetActive(true);
            helmetShadow.SetActive(true);
            helmetTotalGold.SetActive(false);
        }
        else
        {
            helmetUILabel.gameObject.SetActive(false);
            helmetTotalGold.SetActive(true);
            helmetGoldNum.text = ActiveItemModule.Instance.GetActiveItem(ActiveItemType.ProtectiveCap).price.ToString();
        }

        magnetUILabel.text = "x" + ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet).ToString();
        invincibleUILabel.text = "x" + ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Spinach).ToString();
        helmetUILabel.text = "x" + ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.ProtectiveCap).ToString();
    }

    /// <summary>
    /// Each visible shadow subtracts the frame time from its active time and uses active divided by
    /// total as its fill, hiding itself at zero. For example, a 10 second total after 2.5 seconds
    /// of frames gives a fill of 0.75. If the total is still zero, the first subtraction gives
    /// negative infinity and the shadow hides on that frame.
    /// </summary>
    private void UpdateShadowCold()
    {
        if (magnetShadow.activeSelf)
        {
            fPropsActiveTime[System.Convert.ToInt32(PowerUps.Magnetism)] -= Time.deltaTime;
            magnetShadowSprite.fillAmount = fPropsActiveTime[System.Convert.ToInt32(PowerUps.Magnetism)] / fPropsTotalTime[System.Convert.ToInt32(PowerUps.Magnetism)];
            if (magnetShadowSprite.fillAmount <= 0)
            {
                // The fill is reset to 1 before hiding, so the next use starts from a full shadow.
                magnetShadowSprite.fillAmount = 1;
                magnetShadow.SetActive(false);
            }
        }
        if (invincibleShadow.activeSelf)
        {
            fPropsActiveTime[System.Convert.ToInt32(PowerUps.Ghost)] -= Time.deltaTime;
            invincibleShadowSprite.fillAmount = fPropsActiveTime[System.Convert.ToInt32(PowerUps.Ghost)] / fPropsTotalTime[System.Convert.ToInt32(PowerUps.Ghost)];
            if (invincibleShadowSprite.fillAmount <= 0)
            {
                invincibleShadowSprite.fillAmount = 1;
                invincibleShadow.SetActive(false);
            }
        }
        if (helmetShadow.activeSelf)
        {
            fPropsActiveTime[System.Convert.ToInt32(PowerUps.ProtectiveCap)] -= Time.deltaTime;
            helmetShadowSprite.fillAmount = fPropsActiveTime[System.Convert.ToInt32(PowerUps.ProtectiveCap)] / fPropsTotalTime[System.Convert.ToInt32(PowerUps.ProtectiveCap)];
            // The helmet slot also clears as soon as the controller reports the cap inactive, even
            // with time left.
            if (helmetShadowSprite.fillAmount <= 0 || !hPowerupsMainControllerCS.isProtectiveCapActive())
            {
                helmetShadowSprite.fillAmount = 1;
                helmetShadow.SetActive(false);
            }
        }
        if(aerocraftShadow.activeSelf)
        {
            fPropsActiveTime[System.Convert.ToInt32(PowerUps.Aircraft)] -= Time.deltaTime;
            aerocraftSprite.fillAmount = fPropsActiveTime[System.Convert.ToInt32(PowerUps.Aircraft)] / fPropsTotalTime[System.Convert.ToInt32(PowerUps.Aircraft)];
            if (aerocraftSprite.fillAmount <= 0)
            {
                // When the aircraft expires, its whole panel is hidden, not only the shadow.
                aerocraft.SetActive(false);
                aerocraftShadow.SetActive(false);
            }
        }

        if(blessingShadow.activeSelf)
        {
            fPropsActiveTime[System.Convert.ToInt32(PowerUps.LuckyBlessing)] -= Time.deltaTime;
            blessingSprite.fillAmount = fPropsActiveTime[System.Convert.ToInt32(PowerUps.LuckyBlessing)] / fPropsTotalTime[System.Convert.ToInt32(PowerUps.LuckyBlessing)];
            if (blessingSprite.fillAmount <= 0)
            {
                // The expired blessing slot is replaced by the title, which the check below keeps
                // updating until its own timer runs out.
                blessingShadow.SetActive(false);
                luckBlessing.SetActive(false);
                blessingTitle.SetActive(true);
            }
        }
  
        if(blessingTitle.activeSelf)
        {
            BlessingTitleLabel();
        }

    }


    /// <summary>
    /// Runs only while no outside countdown is active. The aircraft offer appears if an aircraft
    /// item is owned, and the blessing offer if the VIP level is 2 or higher. Each offer counts its
    /// timer down, shows the whole seconds left and closes at 1.1. A missing item or too low a
    /// level just sets the flag, so that offer is skipped.
    /// </summary>
    private void updatePassivity()
    {
        if (m_nCountDown == 0)
        {
            if (ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Aircraft) > 0 && isActiveAerocraft == false)
        {
            aerocraft.SetActive(true);
            if(m_nPropsTime > 1.1f)
            {
                m_nPropsTime = m_nPropsTime - Time.deltaTime * 0.8f; 
            }
            else
            {
                aerocraft.SetActive(false);
                isActiveAerocraft = true;
            }
            // The cast truncates, so 3.99 shows as 3 and the last value shown is 1.
            aerocraftCount.text = ((int)m_nPropsTime).ToString();
        }
        else
        {
            isActiveAerocraft = true;
        }

        if (ShopModule.Instance.vipConfig.GetVipLevel() >= 2 && isActiveBlessing == false)
        {
            blessing.SetActive(true);
            if (m_nBlessingPropsTime > 1.1f)
            {
                m_nBlessingPropsTime = m_nBlessingPropsTime - Time.deltaTime * 0.8f; 
            }
            else
            {
                blessing.SetActive(false);
                 isActiveBlessing = true;
            }
            blessingCount.text = ((int)m_nBlessingPropsTime).ToString();
        }
        else
        {
            isActiveBlessing = true;
        }
        }

    }

    /// <summary>
    /// The three item buttons share these rules. A click is ignored while the run is stopped, lives
    /// are gone, a countdown runs or the slot's shadow is visible. With an item owned, the click
    /// spends one, starts the power-up and shows the shadow; with none, it opens the purchase
    /// dialog.
    /// </summary>
    public void ClickMagnet(GameObject go)
    {
        if (!hInGameScriptCS.isGameRun() || hInGameScriptCS.isLifeZero() || m_nCountDown != 0 || magnetShadow.activeSelf)
        {
            return;
        }

        if (ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet) > 0)
        {
            ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Magnet, -1);
            hPowerupsMainControllerCS.collectedPowerup((int)PowerUps.Magnetism, 0, true);
            // Turned on here because updateState leaves the shadow alone when this was the last
            // item.
            magnetShadow.SetActive(true);
            updateState();
        }
        else
        {
            UISystem.Instance.gameUIMgr.ClickBuyManget(null);
        }
    }

    public void ClickInvincible(GameObject go)
    {
        if (!hInGameScriptCS.isGameRun() || hInGameScriptCS.isLifeZero() || m_nCountDown != 0 || invincibleShadow.activeSelf)
        {
            return;
        }

        if (ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Spinach) > 0)
        {
            ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Spinach, -1);
            hPowerupsMainControllerCS.collectedPowerup((int)PowerUps.Ghost, 0, true);
            invincibleShadow.SetActive(true);
            updateState();
        }
        else
        {
            UISystem.Instance.gameUIMgr.ClickBuyInvincible(null);
        }
    }

    public void ClickHelmet(GameObject go)
    {
        // The helmet is also refused while the invincibility shadow is visible.
        if (!hInGameScriptCS.isGameRun() || hInGameScriptCS.isLifeZero() || m_nCountDown != 0 ||
            helmetShadow.activeSelf ||
            invincibleShadow.activeSelf)
        {
            return;
        }

        if(ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.ProtectiveCap) > 0)
        {
            ActiveItemModule.Instance.AddActiveItem(ActiveItemType.ProtectiveCap, -1);
            hPowerupsMainControllerCS.collectedPowerup((int)PowerUps.ProtectiveCap, 0, true);
            helmetShadow.SetActive(true);
            updateState();
        }
        else
        {
            UISystem.Instance.gameUIMgr.ClickBuyHelmet(null);
        }
    }

    /// <summary>
    /// The count is not read here; updatePassivity shows this button's offer only when at least one
    /// aircraft is owned. Setting isActiveAerocraft stops that offer's countdown, and the visible
    /// shadow blocks a second use.
    /// </summary>
    public void ClickAerocra(GameObject go)
    {
        if (!hInGameScriptCS.isGameRun() || hInGameScriptCS.isLifeZero() || m_nCountDown != 0)
        {
            return;
        }
        if(aerocraftShadow.activeSelf == false)
        {
            ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Aircraft, -1);
            hPowerupsMainControllerCS.collectedPowerup((int)PowerUps.Aircraft, 0, true);
            aerocraftShadow.SetActive(true);
            aerocraftCountdown.SetActive(false);
            isActiveAerocraft = true;


            ActiveItem item = ActiveItemModule.Instance.GetActiveItem(ActiveItemType.Aircraft);

            // A usage report carrying the item price is sent only when the aircraft's currency
            // type is Virtue.
            if(item.currencyType == ProductCurosity.Virtue)
            {
                DeviceManager.Instance.UMUseReport(UMEventName.Aircraft.ToString(),1,item.price);
            }
        }

    }

    /// <summary>
    /// No item is spent here; the blessing is started, and its offer countdown is hidden and
    /// stopped.
    /// </summary>
    public void ClickBlessing(GameObject go)
    {
        if (!hInGameScriptCS.isGameRun() || hInGameScriptCS.isLifeZero() || m_nCountDown != 0)
        {
            return;
        }
        if(blessingShadow.activeSelf == false)
        {
            hPowerupsMainControllerCS.collectedPowerup((int)PowerUps.LuckyBlessing, 0, true);
            blessingShadow.SetActive(true);
            blessingCountdown.SetActive(false);
            isActiveBlessing = true;
        }


    }

    /// <summary>
    /// index is a PowerUps value as int. Both times start equal, so the shadow begins full and
    /// empties over time seconds.
    /// </summary>
    public void SetTotalTime(float time, int index)
    {
        fPropsTotalTime[index] = time;
        fPropsActiveTime[index] = time;
        SetPropsShadow(index);
    }

    /// <summary>
    /// Any nonzero value blocks all clicks and the start-of-run offers; 0 lifts the block.
    /// </summary>
    public void SetCountdown(int countdown)
    {
        m_nCountDown = countdown;
    }

    /// <summary>
    /// An index that matches none of the five power-ups changes nothing.
    /// </summary>
    public void SetPropsShadow(int index)
    {
        if(index == System.Convert.ToInt32(PowerUps.Magnetism))
        {
            magnetShadow.SetActive(true);
        }
        else if (index == System.Convert.ToInt32(PowerUps.Ghost))
        {
            invincibleShadow.SetActive(true);
        }
        else if (index == System.Convert.ToInt32(PowerUps.ProtectiveCap))
        {
            helmetShadow.SetActive(true);
        }
        else if (index == System.Convert.ToInt32(PowerUps.Aircraft))
        {
            aerocraftShadow.SetActive(true);
            aerocraftCountdown.SetActive(false);
            isActiveAerocraft = true;
        }
        else if (index == System.Convert.ToInt32(PowerUps.LuckyBlessing))
        {
            blessingShadow.SetActive(true);
            blessingCountdown.SetActive(false);
            isActiveBlessing = true;
        }
    }


    /// <summary>
    /// Called every frame while the title is visible. The text is refreshed from the blessing
    /// description for the five language codes checked; any other code leaves it unchanged. When
    /// the timer runs out, the title and the whole blessing panel are hidden.
    /// </summary>
    public void BlessingTitleLabel()
    {
        m_nBlessingTitleTime -= Time.deltaTime;
        if(LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
        {
            blessingTitleLabel.text = LuckyBlessingModule.GetInstance().GetBlessDescription(LanguageManager.LanguageType.CHIJ);
        }
        if(LanguageManager.Instance.GetLanguage().Equals("CHIF"))
        {
            blessingTitleLabel.text = LuckyBlessingModule.GetInstance().GetBlessDescription(LanguageManager.LanguageType.CHIF);
        }
        if(LanguageManager.Instance.GetLanguage().Equals("ENG"))
        {
            blessingTitleLabel.text = LuckyBlessingModule.GetInstance().GetBlessDescription(LanguageManager.LanguageType.ENG);
        }
        if(LanguageManager.Instance.GetLanguage().Equals("JAP"))
        {
            blessingTitleLabel.text = LuckyBlessingModule.GetInstance().GetBlessDescription(LanguageManager.LanguageType.JAP);
        }
        if(LanguageManager.Instance.GetLanguage().Equals("KOR"))
        {
            blessingTitleLabel.text = LuckyBlessingModule.GetInstance().GetBlessDescription(LanguageManager.LanguageType.KOR);
    
        }
        if (m_nBlessingTitleTime <= 0)
        {
            blessingTitle.SetActive(false);
            blessing.SetActive(false);
            m_nBlessingTitleTime = 1.0f;
        }
    }




	#region Private Function

    /// <summary>
    /// Opens the props shop only while the run is going and lives remain.
    /// </summary>
    private void ClickBuyProps(GameObject go)
    {
        if (!hInGameScriptCS.isGameRun() || hInGameScriptCS.isLifeZero())
        {
            return;
        }
        UISystem.Instance.gameUIMgr.EnterBuyProps();
    }
	#endregion


}
