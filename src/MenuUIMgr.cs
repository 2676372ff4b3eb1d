/*
 * Runs the game's main menu. It registers itself with UISystem when constructed, binds each menu
 * button to a handler in Init, and on each Open refreshes records, currency, badges and the lobby
 * scene before playing a bounce-in animation. Most handlers do nothing until that animation's
 * finish callback sets bAnimationFinish, and the same callback picks between notices, attendance,
 * tutorials and a random gift offer. Side panels are rebuilt from prefabs on demand and closed by
 * their own buttons or by the Android back handler. The month card flow shares monthCardConfig and
 * monthCardList across building the reward grid, claiming the daily reward and handling a
 * purchase.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Open and Close are the BaseUIMgr lifecycle hooks. Open subscribes two static MecanimControl
/// events and Close removes them, so every Open needs a matching Close or the handlers run once for
/// each extra subscription.
/// </summary>
public class MenuUIMgr : BaseUIMgr
{
    /// <summary>
    /// Records which screen opened the month card panel. BuyMonthCardSuccess reads it to refresh
    /// this panel (Menu) or to let the tip screen continue (MonthCardTip), and does nothing for
    /// MonthCardItem or None.
    /// </summary>
    public enum EMonthCardFrom
    {
        Menu,
        MonthCardTip,
        MonthCardItem,
        None
    }

    public MenuUI menuUI;

    /// <summary>
    /// Starts as None and is set to Menu only by OnClickPlayerInfo within this class; being public,
    /// it can also be assigned from outside before a purchase completes.
    /// </summary>
    public EMonthCardFrom eMonthCardFrom = EMonthCardFrom.None;

    /// <summary>
    /// Intro props cloned under startSceneObj by EnterEndlessWithAnim just before the switch to the
    /// game state.
    /// </summary>
    private GameObject boss_bruto;
    private GameObject boss_oliver;

    /// <summary>
    /// 启动场景
    /// </summary>
    private GameObject startSceneObj;

    /// <summary>
    /// 排行榜预设
    /// </summary>
    private GameObject rankItemPreb;

    /// <summary>
    /// 成就布告栏预设
    /// </summary>
    private GameObject achievementItemPreb;

    /// <summary>
    /// Prefab for one reward icon in the achievement success panel, loaded in Init and cloned by
    /// AchievementReward.
    /// </summary>
    private GameObject achievementRewardItemPreb;

    /// <summary>
    /// Prefab for one cell of the month card reward grid, cloned by CreatMonthCardReward.
    /// </summary>
    private GameObject monthCardPreb;

    /// <summary>
    /// 月卡
    /// </summary>
    private MonthCardConfig monthCardConfig;

    /// <summary>
    /// True while the settings strip (help, music, effects and exchange buttons) is pulled out.
    /// PullDownSetting flips it, OpenAnimMain resets it to false, and Close pulls the strip back
    /// when it is still true.
    /// </summary>
    private bool isSetting;
    private string selectActivityName = string.Empty;

    /// <summary>
    /// 动画是否播放完毕
    /// </summary>
    private bool bAnimationFinish;

    /// <summary>
    /// 成就存放
    /// </summary>
    public List<Achievement> achievementList_AccessButNoGet = new List<Achievement>();
    public Dictionary<AchievementType, Dictionary<int, Achievement>> achievementDict_NoAccess = new Dictionary<AchievementType, Dictionary<int, Achievement>>();
    public List<Achievement> achievementList_Get = new List<Achievement>();
    /// <summary>
    /// Achievement rows for the panel, replaced by the module's list each time SortAchievement
    /// rebuilds the panel.
    /// </summary>
    private List<Achievement> userList = new List<Achievement>();
    /// <summary>
    /// Month card reward entries. CreatMonthCardReward refills this from the config and
    /// initMonthCard reads it to flag rewards the player already owns, so CreatMonthCardReward has
    /// to run first.
    /// </summary>
    private List<MonthCardIdAndCount> monthCardList = new List<MonthCardIdAndCount>();

    private bool isShowAd;

    /// <summary>
    /// 是否显示优化后的ENDLESS
    /// </summary>
    public bool DirectEnterEndless
    {
        // When set, EndlessEnterGame skips the intro animation, switches state at once and clears
        // the flag, so it applies to a single entry only.
        get;
        set;
    }

    /// <summary>
    /// Registration happens at construction, before Init, so UISystem can find this manager by
    /// MenuUI.UIName from the moment it exists.
    /// </summary>
    public MenuUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(MenuUI.UIName, this);

    }

    #region BaseUIMgr implementation
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // menuUI is created here, so every other member that touches menuUI requires Init to have
        // run first.
        menuUI = new MenuUI();
        // Each prefab is loaded from a Resources path; the as-cast leaves the field null if the
        // asset is missing or is not a GameObject.
        rankItemPreb = Resources.Load("UI/Item/PartnerRankItem") as GameObject;
        achievementItemPreb = Resources.Load("UI/Item/AchievementItem") as GameObject;
        achievementRewardItemPreb = Resources.Load("UI/Item/ACHVRewardItem") as GameObject;
        monthCardPreb = Resources.Load("UI/Item/MonthCardReward") as GameObject;
        // Cached once here; the month card handlers below read and change the days and
        // FirstLanding values on this object.
        monthCardConfig = ShopModule.Instance.monthCardConfig;

        // Handlers are assigned with = rather than +=, so running Init again rebinds each button
        // instead of stacking duplicate handlers.
        UIEventListener.Get(menuUI.playerInfoBtn).onClick = OnClickPlayerInfo;
        UIEventListener.Get(menuUI.broadcastBtn).onClick = OnClickBroadcast;
        UIEventListener.Get(menuUI.achvBtn).onClick = OnClickAchievement;
        UIEventListener.Get(menuUI.vipBtn).onClick = OnClickVipInfo;
        UIEventListener.Get(menuUI.exchangeBtn).onClick = OnClickExchangeGift;
        UIEventListener.Get(menuUI.exchangeGiftBtn).onClick = OnClickGiftCenterBtn;
        UIEventListener.Get(menuUI.lotteryBtn).onClick = OnClickLottery;
        UIEventListener.Get(menuUI.moreGameBtn).onClick = OnClickMoreGameBtn;
        UIEventListener.Get(menuUI.everyDaySignBtn).onClick = OnClickEveryBtn;
        UIEventListener.Get(menuUI.activityBtn).onClick = OnClickActivity;
        UIEventListener.Get(menuUI.rankingBtn).onClick = OnClickRanking;
        UIEventListener.Get(menuUI.endlessEnterGameBtn).onClick = OnClickEndlessEnterGame;
        // The unlocked and the locked endless buttons share one handler, which rechecks the unlock
        // condition itself.
        UIEventListener.Get(menuUI.endlessNoEnterBtn).onClick = OnClickEndlessEnterGame;
        UIEventListener.Get(menuUI.missionEnterGameBtn).onClick = OnClickMissionEnterGame;
        UIEventListener.Get(menuUI.rankCloseBtn).onClick = OnClickCloseRank;
        UIEventListener.Get(menuUI.achievementCloseBtn).onClick = OnClickCloseAchievement;
        UIEventListener.Get(menuUI.achievementSuccessBtn).onClick = OnClickAchievementSuccess;
        UIEventListener.Get(menuUI.stackOnButton).onClick = OnClickStackOnButton;
        UIEventListener.Get(menuUI.musicOffButton).onClick = OnClickMusicOffButton;
        UIEventListener.Get(menuUI.efxButton).onClick = OnClickEfxButton;
        UIEventListener.Get(menuUI.helpButton).onClick = OnClickHelpButton;
        UIEventListener.Get(menuUI.aboutButton).onClick = OnClickAboutButton;
        // The chained assignment gives the diamond and gold add buttons the same handler.
        UIEventListener.Get(menuUI.bt_adddiamond).onClick = UIEventListener.Get(menuUI.bt_addgold).onClick = OnClickAddCurrency;

        //月卡
        UIEventListener.Get(menuUI.monthCardCloseButton).onClick = OnClickMonthCardClose;
        UIEventListener.Get(menuUI.monthCardGetButton).onClick = OnClickMonthCardGet;
        UIEventListener.Get(menuUI.getSuccessConfirmButton).onClick = OnClickGetSuccessConfirm;

        //角色、宠物和道具按钮
        UIEventListener.Get(menuUI.characterBtn).onClick = OnClickCharacter;
        UIEventListener.Get(menuUI.petBtn).onClick = OnClickPet;
        UIEventListener.Get(menuUI.propBtn).onClick = OnClickProp;

        //关闭按钮
        UIEventListener.Get(menuUI.helpCloseBtn).onClick = OnClickCloseHelp;
        UIEventListener.Get(menuUI.aboutCloseBtn).onClick = OnClickCloseAbout;

        //退出
        UIEventListener.Get(menuUI.exitGameSureButton).onClick = OnClickExitGameSureBtn;
        UIEventListener.Get(menuUI.exitGameCancelButton).onClick = OnClickExitGameCancelBtn;
        UIEventListener.Get(menuUI.objMonthCardShadow).onClick = OnClickMonthCardBg;

        //重置动画组件
        UISystem.Instance.ResetUITween(menuUI.missionEnterGameXin_01);
        UISystem.Instance.ResetUITween(menuUI.missionEnterGameXin_02);

        // Labels are filled only here, so they use the language active at Init time.
        ConstSetting();
    }

    /// <summary>
    /// 充值事件;该UR加入原的topstatus类
    /// </summary>
    /// <param name="go"></param>
    private void OnClickAddCurrency(GameObject go)
    {
        // The menu closes before the recharge shop opens. The callback handed to the top status
        // manager deletes both the top status and recharge UIs and reopens the menu, which runs
        // Open again with its full refresh and intro animation.
        UISystem.Instance.CloseUI(MenuUI.UIName);
        UISystem.Instance.ShowUI(RechargeShopUI.UIName);
        UISystem.Instance.topStatusUIMgr.SetBackRechargeEvent(() =>
        {
            UISystem.Instance.DelUI(TopStatusUI.UIName);
            UISystem.Instance.DelUI(RechargeShopUI.UIName);
            UISystem.Instance.ShowUI(MenuUI.UIName);
        }, null);
    }


    private void OnAnimationEnd(AnimationData animData)
    {
        // The static end event fires for every MecanimControl clip, so only the end of IdleDown is
        // acted on; it returns the character to Idle_3.
        if (animData.clipName.Equals("IdleDown"))
        {
            MecanimControl mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
            mecanimControl.Play("Idle_3");

        }
    }

    private void OnAnimationBegin(AnimationData animData)
    {
    }

    private void RefreshGameRecord()
    {
        int endlessRecord = PlayerModule.Instance.GetBestDistanceRecord();
        menuUI.endlessRecordLabel.text = string.Format("最佳成绩：{0}米", endlessRecord);

        // Missing RCID or RMID keys default to 1, so a player with neither saved sees 1-1.
        menuUI.missionRecordLabel.text = string.Format("关卡进度：{0}-{1}",
            PlayerPrefs.GetInt("RCID", 1),
            PlayerPrefs.GetInt("RMID", 1));
    }

    public override void Open()
    {
        // startSceneObj is cached from the lobby on the first Open only; EnterEndlessWithAnim
        // parents its props under it, so that coroutine depends on an earlier Open.
        if (startSceneObj == null)
        {
            startSceneObj = GameDataManager.Instance.mainLobby;
        }
        // MenuSetting zeroes the bottom-bar alpha values that OpenAnimMain later fades back in.
        MenuSetting();
        SetAndroidBack();

        GameDataManager.Instance.mainLobby.SetActive(true);
        // Clearing the flag blocks most button handlers until the intro animation's finish
        // callback sets it again.
        bAnimationFinish = false;
        RefreshGameRecord();
        // MainAnim is started through Boot's coroutine runner and positions the buttons before
        // their bounce-in tweens start.
        Boot.Instance.StartCoroutine(MainAnim());

        // Static events: Close removes these, and without that pairing a second Open would add the
        // same handlers again.
        MecanimControl.OnAnimationEnd += OnAnimationEnd;
        MecanimControl.OnAnimationBegin += OnAnimationBegin;

        //更多游戏按钮的控制
        if (SDKManager.Instance.sdkPlatform == SDKPlatform.AiYouXi || SDKManager.Instance.sdkPlatform == SDKPlatform.Migu)
        {
            menuUI.moreGameBtn.SetActive(true);
        }
        else
        {
            menuUI.moreGameBtn.SetActive(false);
        }

        // The pet is shown only when it is owned and PlayerModule.EquipPet accepts its id; in both
        // cases its animator pet_state is set to 2.
        if (TeamManager.Instance.Pet != null)
        {
            if (PetModule.Instance.HasPet(TeamManager.Instance.Pet.id) && PlayerModule.Instance.EquipPet(TeamManager.Instance.Pet.id))
            {
                TeamManager.Instance.Pet.character.gameObject.SetActive(true);
            }
            else
            {
                TeamManager.Instance.Pet.character.gameObject.SetActive(false);
            }

            TeamManager.Instance.Pet.character.GetComponent<Animator>().SetInteger("pet_state", 2);
        }


        // Whatever pose was last played, such as IdleUp from OnClickPet, is replaced by Idle_3,
        // and oliver is moved back to z 4.5 from the 8.5 used by OnClickPet.
        MecanimControl mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
        mecanimControl.Play("Idle_3");
        iTween.MoveTo(GameDataManager.Instance.oliver, new Vector3(20f, 7f, 4.5f), 0.1f);
        SetMsgTip();
        SetVipTips();
        UpdateCurrency();

        // With endless mode not globally enabled, the endless entry unlocks only once mission
        // preview (1, 3) has at least one star; otherwise the locked button takes its place. When
        // ENABLE_ENDLESS is true both buttons keep their current active state.
        if (!GameDataManager.ENABLE_ENDLESS)
        {
            if (MissionModule.GetInstance().GetMissionPreview(1, 3).currentStar > 0)
            {
                menuUI.endlessEnterGameBtn.SetActive(true);
                menuUI.endlessNoEnterBtn.SetActive(false);
            }
            else
            {
                menuUI.endlessEnterGameBtn.SetActive(false);
                menuUI.endlessNoEnterBtn.SetActive(true);
            }
        }

        menuUI.menuPanel.SetActive(true);
    }

    public override void Close()
    {
        // Unhooks the static animation events added in Open and, if the settings strip is still
        // out, slides it back in.
        base.Close();
        MecanimControl.OnAnimationEnd -= OnAnimationEnd;
        MecanimControl.OnAnimationBegin -= OnAnimationBegin;

        if (isSetting)
        {
            PullDownSetting();
        }
    }
    #endregion

    #region ButtonEvent
    /// <summary>
    /// Unlike most handlers here, this one does not wait for bAnimationFinish before leaving the
    /// menu.
    /// </summary>
    private void OnClickCharacter(GameObject go)
    {
        UISystem.Instance.CloseUI(MenuUI.UIName);
        UISystem.Instance.ShowUI(CharacterSelectUI.UIName);

        GameDataManager.Instance.ChangePlayerReadyCameraView();
    }

    private void OnClickPet(GameObject go)
    {
        if (!bAnimationFinish)
            return;

        DeviceManager.Instance.GeneralEventReport("GenlClick_Pet");

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        UISystem.Instance.ShowUI(PetUI.UIName);
        UISystem.Instance.CloseUI(MenuUI.UIName);
        // The character plays IdleUp while the camera moves and rotates to the option view over 2
        // seconds, the TV fades out and oliver is pushed to z 8.5; the next Open restores both
        // pose and position.
        MecanimControl mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
        mecanimControl.Play("IdleUp");
        iTween.MoveTo(GameDataManager.Instance.camera, GameDataManager.Instance.CameraOptionPos, 2);
        iTween.RotateTo(GameDataManager.Instance.camera, GameDataManager.Instance.CameraOptionRot, 2);
        iTween.FadeTo(GameDataManager.Instance.tv, 0, 0.2f);
        GameDataManager.Instance.tvShine.SetActive(false);
        iTween.MoveTo(GameDataManager.Instance.oliver, new Vector3(20f, 7f, 8.5f), 0.1f);
    }

    private void OnClickProp(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }
        
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        UISystem.Instance.CloseUI(MenuUI.UIName);
        UISystem.Instance.ShowUI(PropShopUI.UIName);
    }

    /// <summary>
    /// Despite its name, this handler opens the month card panel. The reward grid is rebuilt before
    /// initMonthCard because initMonthCard reads monthCardList, and eMonthCardFrom is set to Menu
    /// so a purchase finished from here refreshes this panel.
    /// </summary>
    private void OnClickPlayerInfo(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        if (menuUI.monthCardPanel.activeSelf == false)
        {
            DeviceManager.Instance.GeneralEventReport("GenlClick_MenuMonthCard");
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            CreatMonthCardReward();
            initMonthCard();
            eMonthCardFrom = EMonthCardFrom.Menu;
            menuUI.monthCardPanel.SetActive(true);
            CommonFuns.PlayTweenBounceInAnim(menuUI.monthCardAnim.gameObject, 0.4f, new Vector3(-400f, 0f, 0f), Vector3.zero, null);
        }
    }

    private void OnClickBroadcast(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }

        DeviceManager.Instance.GeneralEventReport("GenlClick_Message");
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        // The message module is re-initialised right before the message UI is shown by its string
        // name.
        MessageModule.GetInstance().Init();
        UISystem.Instance.ShowUI("MessageUI");
    }

    /// <summary>
    /// Public so other code can open the panel; the list is rebuilt on every opening and the scroll
    /// view is reset before the bounce-in.
    /// </summary>
    public void OnClickAchievement(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }

        if (menuUI.achievementPanel.activeSelf == false)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            SortAchievement();
            menuUI.achievementPanel.SetActive(true);
            menuUI.sv_Achievement.ResetPosition();
            CommonFuns.PlayTweenBounceInAnim(menuUI.achievementAnim, 0.5f, new Vector3(-500f, 0f, 0f), Vector3.zero);
        }
    }

	/// <summary>
	/// 点击VIP功能响应函数
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickVipInfo(GameObject go)
	{
		if (!bAnimationFinish)
		{
			return;
		}
        DeviceManager.Instance.GeneralEventReport("GenlClick_VIP");
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        // The VIP manager's entry type is set before ShowUI so it knows the menu opened it.
        UISystem.Instance.vipUIMgr.EnterVipType=EnterVip.Menu;
		UISystem.Instance.ShowUI (VipUI.UIName);
	}

    private void OnClickExchangeGift(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }
        DeviceManager.Instance.GeneralEventReport("GenlClick_Code");
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        UISystem.Instance.ShowUI(SerialCodeUI.UIName);
    }

	/// <summary>
	/// 点击更多游戏功能响应函数
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickMoreGameBtn(GameObject go)
	{
        // Not gated by bAnimationFinish; the action is handed entirely to the SDK.
        SDKManager.Instance.MoreGame();
	}

    private void OnClickEveryBtn(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }
        DeviceManager.Instance.GeneralEventReport("GenlClick_Sign");
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        // When PlayerModule.FreshSign is false the fresh attendance UI opens, otherwise the
        // regular attendance UI.
        if (!PlayerModule.Instance.FreshSign)
        {
            UISystem.Instance.ShowUI(FreshAttendanceUI.UIName);
        }
        else
        {
            UISystem.Instance.ShowUI(AttendanceUI.UIName);
        }
    }

	/// <summary>
	///点击幸运大转盘响应函数
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickLottery(GameObject go)
	{
		if (!bAnimationFinish) {
			return;
		}

        DeviceManager.Instance.GeneralEventReport("GenlClick_Challenge");
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button, false, 0);

        // The lottery manager's entry type is set before ShowUI so it knows the menu opened it.
        UISystem.Instance.lotteryUIMgr.EnterLotteryType = EnterLottery.Menu;
		UISystem.Instance.ShowUI (LotteryUI.UIName);
	}

    /// <summary>
    /// 点击帮助按钮响应函数
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickHelpButton(GameObject go)
    {

        // No bAnimationFinish gate here; the panel bounces in from 400 units left only when it is
        // not already shown.
        if (menuUI.helpPanel.activeSelf == false)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            menuUI.helpPanel.SetActive(true);
            CommonFuns.PlayTweenBounceInAnim(menuUI.helpAnim, 0.4f, new Vector3(-400f, 0f, 0f), Vector3.zero);
        }
    }

    private void OnClickGiftCenterBtn(GameObject go)
    {
        if (!bAnimationFinish)
            return;

        DeviceManager.Instance.GeneralEventReport("GenlClick_GiftCenter");
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        UISystem.Instance.ShowUI(GiftCenterUI.UIName);
    }

    /// <summary>
    /// 点击关于按钮响应函数
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickAboutButton(GameObject go)
    {

        if (menuUI.aboutPanel.activeSelf == false)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            menuUI.aboutPanel.SetActive(true);
            CommonFuns.PlayTweenBounceInAnim(menuUI.aboutAnim, 0.4f, new Vector3(-400f, 0f, 0f), Vector3.zero);
        }
    }

    private void OnClickAchievementGift(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
    }

    private void OnClickRanking(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }
        // SortRank rebuilds all rows on every opening, so the list reflects RankListManager at
        // that moment.
        if (menuUI.rankPanel.activeSelf == false)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            SortRank();
            menuUI.rankPanel.SetActive(true);
            CommonFuns.PlayTweenBounceInAnim(menuUI.rankAnim, 0.4f, new Vector3(-400f, 0f, 0f), Vector3.zero);
        }


    }

    private void OnClickActivity(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }
        // Opens only while the ranking panel is closed and an activity is open; otherwise the
        // click is ignored without a sound.
        if (!menuUI.rankPanel.activeSelf && ActivityModule.Instance.IsActivityOpen())
        {
            DeviceManager.Instance.GeneralEventReport("GenlClick_Activity");
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            UISystem.Instance.ShowUI(ActivityUI.UIName);
        }
    }

    public void OnClickEndlessEnterGame(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }

        // Same unlock test as in Open, ORed with ENABLE_ENDLESS. On success the camera moves to
        // the ready view and the endless start UI plus the top status bar replace the menu.
        if (MissionModule.GetInstance().GetMissionPreview(1, 3).currentStar > 0 || GameDataManager.ENABLE_ENDLESS)
        {
            GameDataManager.Instance.ChangePlayerReadyCameraView();
            UISystem.Instance.CloseUI(MenuUI.UIName);
            UISystem.Instance.ShowUI(StartEndlessUI.UIName);
            UISystem.Instance.ShowUI(TopStatusUI.UIName);
        }
        else
        {
            UISystem.Instance.ShowMsgBox("需要完成关卡模式前三关才能进入");
        }
    }

	/// <summary>
	/// 进入游戏前播放的动画
	/// </summary>
	public void EndlessEnterGame()
	{
        // Reports the entry, then either switches to GameState at once (the one-shot
        // DirectEnterEndless path, which also deletes the character select UI and the main_help
        // effect) or runs EnterEndlessWithAnim, which does the same after about 4.2 seconds.
        DeviceManager.Instance.GeneralEventReport(UMEventName.EnterEndlessTimes);
		if (DirectEnterEndless)
		{
			UISystem.Instance.DelUI(CharacterSelectUI.UIName);
			Boot.Instance.stateMachine.ChangeState(GameState.StateName);
			UnityEngine.Object.DestroyObject(GameObject.Find("main_help"));
			DirectEnterEndless = false;
		}
		else
		{
			Boot.Instance.StartCoroutine(EnterEndlessWithAnim());
		}
	}
	/// <summary>
	/// 进入游戏动画
	/// </summary>
	/// <returns>The endless with anim.</returns>
	IEnumerator EnterEndlessWithAnim()
	{
		// Top status buttons stay disabled for the whole intro and are re-enabled just before the
		// state change.
		UISystem.Instance.topStatusUIMgr.SetClickButton (false);
		MecanimControl mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
		UISystem.Instance.DelUI(TopStatusUI.UIName);
		UISystem.Instance.CloseUI(CharacterSelectUI.UIName);

		// The Bruto and Oliver props are cloned under startSceneObj, so Open must have cached it;
		// their positions and -90 degree yaw are local to that object.
		boss_bruto = CommonFuns.InstantiateObject(Resources.Load("Other/Bruto") as GameObject, startSceneObj.transform);
		boss_bruto.transform.localPosition = new Vector3(26f, 7f, 3.8f);
        boss_bruto.transform.localEulerAngles = new Vector3(0f, -90f, 0f);

		boss_oliver = CommonFuns.InstantiateObject(Resources.Load("Other/Oliver") as GameObject, startSceneObj.transform);
		boss_oliver.transform.localPosition = new Vector3(20f, 5.5f, 0f);
        boss_oliver.transform.localEulerAngles = new Vector3(0f, -90f, 0f);

		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_bopai, false, 0);
		// The main_help effect created here is removed at the end through a GameObject.Find lookup
		// by that name.
		CommonFuns.CreateObject("EffectObjects/main_help", startSceneObj.transform, new Vector3(0f, 0f, 2f));
		mecanimControl.Play ("RunOut");

        // Pet animator state 3 is set only when PetModule reports a current pet.
        if (PetModule.Instance.GetCurrentPet() != null)
        {
            TeamManager.Instance.Pet.character.GetComponent<Animator>().SetInteger("pet_state", 3);
        }

		// Timeline: 2 s after the run-out starts the second sound plays, and 2.2 s later (4.2 s in
		// total) swiping is allowed and the game state changes.
		yield return new WaitForSeconds(2f);
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_start_saveoliver, false, 0);
		yield return new WaitForSeconds(2.2f);
		UISystem.Instance.topStatusUIMgr.SetClickButton (true);
		BackgroundChar.bCanSwiep = true;
		UISystem.Instance.DelUI(CharacterSelectUI.UIName);
		Boot.Instance.stateMachine.ChangeState(GameState.StateName);
		UnityEngine.Object.DestroyObject(GameObject.Find("main_help"));
	}

	/// <summary>
	/// 点击关卡模式入口
	/// </summary>
	/// <param name="go">Go.</param>
	public void OnClickMissionEnterGame(GameObject go)
	{
		if (!bAnimationFinish) { 
			return; 
		}
        DeviceManager.Instance.GeneralEventReport("GenlClick_Mission");
        DeviceManager.Instance.GeneralEventReport("GenlClick_MStartGame");
		// The mode is set before SelectLevelUI opens, so the level screen opens in mission mode.
		ModeSelector.GetInstance().Mode = ParkourMode.Mission;
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_start_game, false, 0);
		UISystem.Instance.CloseUI(MenuUI.UIName);
		UISystem.Instance.DelUI(TopStatusUI.UIName);
		UISystem.Instance.ShowUI(SelectLevelUI.UIName);

        // The pet is hidden and handed to the character select manager through petObj.
        if (PetModule.Instance.GetCurrentPet() != null)
        {
            GameObject Pet = TeamManager.Instance.Pet.character;
            Pet.SetActive(false);
            UISystem.Instance.characterSelectUIMgr.petObj = Pet;
        }
	}

	public void OnClickStackOnButton(GameObject go)
	{
		if (!bAnimationFinish)
		{
			return;
		}
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button, false, 0);
		// The music and effect icons are synced from PlayerPrefs before the strip moves, so they
		// show the saved settings when revealed.
		InitMusicSet();
		InitEfxSet();
		PullDownSetting ();
	}

    private void PullDownSetting()
    {
        // Each target is computed from the button's current local position (help 70, music 140,
        // effects 210, exchange 280 units in x, out or back), so starting again mid-tween would
        // drift; EnableStackOnCoilder blocks the toggle for the 0.4 s tween. When isSetting is
        // false the buttons slide out and their alpha tweens play in reverse, otherwise they slide
        // back and play forward.
        if (!isSetting)
        {
            iTween.MoveTo(menuUI.helpButton, iTween.Hash("time", 0.4, "position", new Vector3(menuUI.helpButton.transform.localPosition.x + 70f, menuUI.helpButton.transform.localPosition.y, menuUI.helpButton.transform.localPosition.z), "islocal", true));
            iTween.MoveTo(menuUI.musicOffButtonTween.gameObject, iTween.Hash("time", 0.4, "position", new Vector3(menuUI.musicOffButton.transform.localPosition.x + 140f, menuUI.musicOffButton.transform.localPosition.y, menuUI.musicOffButton.transform.localPosition.z), "islocal", true));
            iTween.MoveTo(menuUI.efxButtonTween.gameObject, iTween.Hash("time", 0.4, "position", new Vector3(menuUI.efxButton.transform.localPosition.x + 210f, menuUI.efxButton.transform.localPosition.y, menuUI.efxButton.transform.localPosition.z), "islocal", true));
            iTween.MoveTo(menuUI.exchangeBtn.gameObject, iTween.Hash("time", 0.4, "position", new Vector3(menuUI.exchangeBtn.transform.localPosition.x + 280f, menuUI.exchangeBtn.transform.localPosition.y, menuUI.exchangeBtn.transform.localPosition.z), "islocal", true));
                

            menuUI.helpButton.gameObject.GetComponent<TweenAlpha>().duration = 0.4f;
            menuUI.musicOffButtonTween.gameObject.GetComponent<TweenAlpha>().duration = 0.4f;
            menuUI.efxButtonTween.gameObject.GetComponent<TweenAlpha>().duration = 0.4f;
            menuUI.helpButton.gameObject.GetComponent<TweenAlpha>().PlayReverse();
            menuUI.musicOffButtonTween.gameObject.GetComponent<TweenAlpha>().PlayReverse();
            menuUI.efxButtonTween.gameObject.GetComponent<TweenAlpha>().PlayReverse();

            menuUI.exchangeBtn.gameObject.GetComponent<TweenAlpha>().duration = 0.4f;
            menuUI.exchangeBtn.gameObject.GetComponent<TweenAlpha>().PlayReverse();

            // isSetting is changed after the coroutine starts, and the coroutine reads it only
            // after its wait, so it sees the new value.
            Boot.Instance.StartCoroutine(EnableStackOnCoilder());
            isSetting = true;
        }
        else
        {
            iTween.MoveTo(menuUI.helpButton.gameObject, iTween.Hash("time", 0.4, "position", new Vector3(menuUI.helpButton.transform.localPosition.x - 70f, menuUI.helpButton.transform.localPosition.y, menuUI.helpButton.transform.localPosition.z), "islocal", true));
            iTween.MoveTo(menuUI.musicOffButtonTween.gameObject, iTween.Hash("time", 0.4, "position", new Vector3(menuUI.musicOffButton.transform.localPosition.x - 140f, menuUI.musicOffButton.transform.localPosition.y, menuUI.musicOffButton.transform.localPosition.z), "islocal", true));
            iTween.MoveTo(menuUI.efxButtonTween.gameObject, iTween.Hash("time", 0.4, "position", new Vector3(menuUI.efxButton.transform.localPosition.x - 210f, menuUI.efxButton.transform.localPosition.y, menuUI.efxButton.transform.localPosition.z), "islocal", true));
            iTween.MoveTo(menuUI.exchangeBtn.gameObject, iTween.Hash("time", 0.4, "position", new Vector3(menuUI.exchangeBtn.transform.localPosition.x - 280f, menuUI.exchangeBtn.transform.localPosition.y, menuUI.exchangeBtn.transform.localPosition.z), "islocal", true));

            menuUI.helpButton.gameObject.GetComponent<TweenAlpha>().duration = 0.4f;
            menuUI.musicOffButtonTween.gameObject.GetComponent<TweenAlpha>().duration = 0.4f;
            menuUI.efxButtonTween.gameObject.GetComponent<TweenAlpha>().duration = 0.4f;
            menuUI.helpButton.gameObject.GetComponent<TweenAlpha>().PlayForward();
            menuUI.musicOffButtonTween.gameObject.GetComponent<TweenAlpha>().PlayForward();
            menuUI.efxButtonTween.gameObject.GetComponent<TweenAlpha>().PlayForward();

            menuUI.exchangeBtn.gameObject.GetComponent<TweenAlpha>().duration = 0.4f;
            menuUI.exchangeBtn.gameObject.GetComponent<TweenAlpha>().PlayForward();
            Boot.Instance.StartCoroutine(EnableStackOnCoilder());
            isSetting = false;
        }
    }

    /// <summary>
    /// All five colliders go off at once. After the 0.4 s tween time plus one frame end the toggle
    /// button always comes back, while the four strip buttons return only when isSetting is true,
    /// so a retracted strip stays unclickable.
    /// </summary>
    IEnumerator EnableStackOnCoilder()
    {
        menuUI.stackOnButton.collider.enabled = false;
        menuUI.helpButton.collider.enabled = false;
        menuUI.musicOffButtonTween.collider.enabled = false;
        menuUI.efxButtonTween.collider.enabled = false;
        menuUI.exchangeBtn.collider.enabled = false;
        yield return new WaitForSeconds(0.4f);
        yield return new WaitForEndOfFrame();
        menuUI.stackOnButton.collider.enabled = true;
        if (isSetting)
        {
            menuUI.helpButton.collider.enabled = true;
            menuUI.musicOffButtonTween.collider.enabled = true;
            menuUI.efxButtonTween.collider.enabled = true;
            menuUI.exchangeBtn.collider.enabled = true;
        }
    }

	public void OnClickMusicOffButton(GameObject go)
	{
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button, false, 0);
		// One toggle controls both music and sound. Turning off shows the icon, stops music and
		// stores 0 under both Music and Audio; turning on stores 1 under both and restarts the
		// login BGM. The icon's visibility is the state being toggled.
		if (!menuUI.musicOffIcon.activeSelf)
		{
			menuUI.musicOffIcon.SetActive(true);
			AudioManager.Instance.SetCloseMusic(true);
			AudioManager.Instance.StopMusic();
			PlayerPrefs.SetInt("Music", 0);
			AudioManager.Instance.SetCloseAudio(true);
			PlayerPrefs.SetInt("Audio", 0);
		}
		else
		{
			menuUI.musicOffIcon.SetActive(false);
			AudioManager.Instance.SetCloseMusic(false);
			PlayerPrefs.SetInt("Music", 1);
			AudioManager.Instance.SetCloseAudio(false);
			PlayerPrefs.SetInt("Audio", 1);
			AudioManager.Instance.PlayLoginBGM();
		}
	}

	public void OnClickEfxButton(GameObject go)
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
		// The effects state is kept in the Efx pref (0 off, 1 on) and applied through
		// Shader.globalMaximumLOD, with the lower cap 201 when off and 211 when on.
		if (!menuUI.efxOffIcon.activeSelf)
		{
			PlayerPrefs.SetInt("Efx", 0);
			Shader.globalMaximumLOD = 201;
			menuUI.efxOffIcon.SetActive(true);
		}
		else
		{
			PlayerPrefs.SetInt("Efx", 1);
			Shader.globalMaximumLOD = 211;
			menuUI.efxOffIcon.SetActive(false);
		}
	}

	private void InitMusicSet()
	{
		// Acts only when at least one key exists; the icon is hidden if either stored value is 1.
		// With neither key saved the icon keeps its current state.
		if(PlayerPrefs.HasKey("Music") || PlayerPrefs.HasKey("Audio"))
		{
			if (PlayerPrefs.GetInt("Music")==1 || PlayerPrefs.GetInt("Audio")==1) {
				menuUI.musicOffIcon.SetActive (false);
			} else {
				menuUI.musicOffIcon.SetActive (true);
			}
		}
	}

	private void InitEfxSet()
	{
		// A missing Efx key reads as 0, so effects count as off and the off icon shows until the
		// player turns them on.
		if(PlayerPrefs.GetInt("Efx",0) == 0) {
			menuUI.efxOffIcon.SetActive (true);
		} else {
			menuUI.efxOffIcon.SetActive (false);
		}
	}

    /// <summary>
    /// Reached from the Android back handler when no panel is open. The exit panel gets its pop-in
    /// scale first, then SDKManager.ExitGame(false) is asked, and only when it returns false is the
    /// game's own exit panel shown.
    /// </summary>
    private void OnClickCloseBtn(GameObject go)
    {
        if (!bAnimationFinish)
        {
            return;
        }
        if (menuUI.exitPanel.activeSelf == false)
        {
            PanelScale(menuUI.exitPanel.gameObject);
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            bool bExit = SDKManager.Instance.ExitGame(false);
            if (!bExit)
            {
                menuUI.exitPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    /// <param name="go"></param>
    private void OnClickExitGameSureBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        Application.Quit();
    }
    /// <summary>
    /// 取消退出
    /// </summary>
    /// <param name="go"></param>
    private void OnClickExitGameCancelBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        menuUI.exitPanel.SetActive(false);
    }

    /// <summary>
    /// 初始化（排行榜信息）
    /// </summary>
    private void SortRank()
    {
        // Children are destroyed from the last index down with DestroyImmediate, so each removal
        // takes effect at once and the lower indices stay valid while the loop runs.
        int childCount = menuUI.allRankParent.childCount;
        for (int i = childCount; i > 0; i--)
        {
            GameObject.DestroyImmediate((menuUI.allRankParent.GetChild(i - 1)).gameObject);
        }

        childCount = 0;
        List<RankInfo> rankInfos = RankListManager.GetInstance().GetRankList();

        // Rows read rankInfos[1] to rankInfos[9], so the list must hold at least ten entries. Rows
        // for n = 0..6 sit at y = 160 - 120 * n (160 down to -560); the last two skip a slot (n =
        // 7 gives 160 - 120 * 8 = -800, then -920), leaving y -680 free for the player's row.
        for (int i = 1; i < 10; i++)
        {
            GameObject rankObj = CommonFuns.InstantiateObject(rankItemPreb, menuUI.allRankParent);
            if (i < 8)
            {
                rankObj.transform.localPosition = new Vector3(0f, 160 - 120 * childCount, 0f);
            }
            else
            {
                rankObj.transform.localPosition = new Vector3(0f, 160 - 120 * (childCount + 1), 0f);
            }

            // A clone name ending in (Clone) gets that text replaced by a two-digit index, 01 for
            // the first row up to 09.
            rankObj.name = rankObj.name.Replace("(Clone)", (childCount+1).ToString("D2"));
            PartnerRankItem partnerItem = rankObj.GetComponent<PartnerRankItem>();
            partnerItem.SetIsSelf(false);
            partnerItem.SetName(rankInfos[i].sName);
            partnerItem.SetRank(rankInfos[i].iRank);
            partnerItem.SetScore(rankInfos[i].iScore);
            partnerItem.SetDistance(rankInfos[i].iDistance);
            childCount++;
        }

        //创建玩家自己的名次
        RankInfo selfRank = RankListManager.GetInstance().GetPlayerInfo();
        GameObject playerObj = CommonFuns.InstantiateObject(rankItemPreb, menuUI.allRankParent);
        // -680 is the slot left free between the seventh and eighth rows.
        playerObj.transform.localPosition = new Vector3(0f, -680f, 0f);
        PartnerRankItem playerItem = playerObj.GetComponent<PartnerRankItem>();
        playerItem.SetIsSelf(true);
        playerItem.SetSelfName();
        playerItem.SetSelfLabelColor();
        playerItem.SetRank(selfRank.iRank);
        playerItem.SetScore(selfRank.iScore);
        playerItem.SetDistance(selfRank.iDistance);
        playerItem.SetIcon();

        //滚动条初始化定位
        menuUI.allRankParent.localPosition = new Vector3(0f, 435, 0f);
    }

    private void OnClickCloseRank(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        if (menuUI.rankPanel.activeSelf)
        {
            menuUI.rankPanel.SetActive(false);
        }
        // The scroll view position is reset even when the panel was already hidden.
        menuUI.scrollView.ResetPosition();
    }

    /// <summary>
    /// 初始化（成就信息）
    /// </summary>
    public void SortAchievement()
    {
        userList.Clear();
        int childCount = menuUI.allAchievementParent.childCount;
        for (int i = childCount; i > 0; i--)
        {
            GameObject.DestroyImmediate((menuUI.allAchievementParent.GetChild(i - 1)).gameObject);
        }

        childCount = 0;
        int successCount = 0;
        userList = AchievementModlue.GetInstance().GetAchievementForUI();
        for (int i = 0; i < userList.Count; i++)
        {
            GameObject itemObj = CommonFuns.InstantiateObject(achievementItemPreb, menuUI.allAchievementParent);
            // Rows step down 170 units from y 190: 190, 20, -150 and so on.
            itemObj.transform.localPosition = new Vector3(0f, 190f - 170 * childCount, 0f);
            AchievementData achievementData = AchievementModlue.GetInstance().GetAchievementDataById(userList[i].id);
            AchievementItem achievement = itemObj.GetComponent<AchievementItem>();
            // Progress is capped at the target, so a count of 12 against a descCount of 10 shows
            // 10 of 10.
            if (userList[i].count <= achievementData.descCount)
                achievement.SetCurrentProgress(userList[i].count, achievementData.descCount);
            else
                achievement.SetCurrentProgress(achievementData.descCount, achievementData.descCount);
            // Texts come from the data fields for the current language code; for any other code no
            // name, content or reward is set on the row.
            if (LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
            {
                achievement.SetName(achievementData.name_chij);
                achievement.SetContent(achievementData.desc_chij);
                achievement.SetReward(achievementData, LanguageManager.LanguageType.CHIJ);
            }
            else if (LanguageManager.Instance.GetLanguage().Equals("CHIF"))
            {
                achievement.SetName(achievementData.name_chif);
                achievement.SetContent(achievementData.desc_chif);
                achievement.SetReward(achievementData, LanguageManager.LanguageType.CHIF);
            }
            else if (LanguageManager.Instance.GetLanguage().Equals("ENG"))
            {
                achievement.SetName(achievementData.name_eng);
                achievement.SetContent(achievementData.desc_eng);
                achievement.SetReward(achievementData, LanguageManager.LanguageType.ENG);
            }
            else if (LanguageManager.Instance.GetLanguage().Equals("JAP"))
            {
                achievement.SetName(achievementData.name_jap);
                achievement.SetContent(achievementData.desc_jap);
                achievement.SetReward(achievementData, LanguageManager.LanguageType.JAP);
            }
            else if (LanguageManager.Instance.GetLanguage().Equals("KOR"))
            {
                achievement.SetName(achievementData.name_kor);
                achievement.SetContent(achievementData.desc_kor);
                achievement.SetReward(achievementData, LanguageManager.LanguageType.KOR);
            }

            achievement.SetAchievementId(userList[i].id);

            achievement.SetCommonSignFg(achievementData);

            // Claimable (AccessButNoGet) and claimed (Get) achievements both add to successCount;
            // only the claimable state gets SetGetBtn(true, true).
            if (userList[i].state == AchievementState.AccessButNoGet)
            {
                Color canGetColor = CommonFuns.RGBToColor(50f, 242f, 1f, 255f); 
                Color canGetOutlineColor = CommonFuns.RGBToColor(9f, 91f, 6f, 255f);
                achievement.SetGetBtnValue(LanguageManager.Instance.XMLGetText("chengjiu002"), canGetColor, canGetOutlineColor, 26, 6);
                achievement.SetGetBtn(true, true);

                successCount++;
            }
            else if (userList[i].state == AchievementState.NoAccess)
            {
                Color canGetColor = Color.white;
                Color canGetOutlineColor = CommonFuns.RGBToColor(106f, 255f);
                achievement.SetGetBtnValue(LanguageManager.Instance.XMLGetText("chengjiu002"), canGetColor, canGetOutlineColor, 26, 6);
                achievement.SetGetBtn(false, true);
            }
            else if (userList[i].state == AchievementState.Get)
            {
                Color canGetColor = CommonFuns.RGBToColor(31f, 93f, 0f, 255f);
                Color outlineColor = CommonFuns.RGBToColor(119f, 247f, 0f, 255f);
                Color effectColor = CommonFuns.RGBToColor(25f, 189f, 139f, 255f);
                achievement.SetFinishBtnValue(LanguageManager.Instance.XMLGetText("chengjiu003"), canGetColor, outlineColor, effectColor);
                achievement.SetGetBtn(false, false);
                successCount++;
            }
            childCount++;
            // The schedule label is rewritten each iteration, so the final text is the count after
            // the last row over the total from GetAchievementDataCount; an empty list leaves the
            // label unchanged.
            SetSchedule(successCount, AchievementModlue.GetInstance().GetAchievementDataCount());
        }
    }

    public void SetSchedule(int current, int total)
    {
        // Produces the localized prefix, a space, then current / total, for example 3 / 20.
        menuUI.scheduleLabel.text = LanguageManager.Instance.XMLGetText("guanka011") + " " + current.ToString() + " / " +total.ToString();
    }

    public void AchievementReward(int id)
    {
        int childCount = menuUI.allACHVSuccessParent.childCount;
        for (int i = childCount; i > 0; i--)
        {
            GameObject.DestroyImmediate((menuUI.allACHVSuccessParent.GetChild(i - 1)).gameObject);
        }

        AchievementData achievementData = AchievementModlue.GetInstance().GetAchievementDataById(id);
        int iRewardCount = 0;
        foreach (int iRewardType in achievementData.itemDic.Keys)
        {
            GameObject achievementObj = CommonFuns.InstantiateObject(achievementRewardItemPreb, menuUI.allACHVSuccessParent);
            // Icons are placed 120 units apart and the parent is moved left 60 units per extra
            // icon to centre the row: with three rewards the icons sit at x 0, 120 and 240 and the
            // parent ends at x -120, putting the middle icon at 0.
            achievementObj.transform.localPosition = new Vector3(120 * iRewardCount, 30f, 0f);

            menuUI.allACHVSuccessParent.localPosition = new Vector3(-60 * iRewardCount, 0f, 0f);

            AchievementSuccessItem achievementReward = achievementObj.GetComponent<AchievementSuccessItem>();
            achievementReward.SetRewardIcon(achievementData.itemDic[iRewardType]);
            iRewardCount++;
        }

    }

    /// <summary>
    /// 成就达成回调
    /// </summary>
    public void AchievementSuccess()
    {
        // Shows the success panel with the PanelScale pop-in; the reward icons inside come from
        // AchievementReward, which is a separate public call.
        menuUI.achievementSuccessPanel.SetActive(true);
        PanelScale(menuUI.achievementSuccessPanel.gameObject);
    }

    private void OnClickAchievementSuccess(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        menuUI.achievementSuccessPanel.SetActive(false);
    }

    private void OnClickCloseAchievement(GameObject go)
    {
        if (menuUI.achievementPanel.activeSelf)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            // Before hiding, messages are re-initialised and the message badge refreshed through
            // UISystem's menuUIMgr, then the scroll view is reset for the next opening.
            MessageModule.GetInstance().Init();
            UISystem.Instance.menuUIMgr.SetMsgTip();
            menuUI.achievementPanel.SetActive(false);
            menuUI.sv_Achievement.ResetPosition();
        }
    }

    /// <summary>
    /// 初始化月卡预览界面
    /// </summary>
    void initMonthCard()
    {
        // With days remaining the panel shows the remaining-days label and a claim button;
        // FirstLanding 1 means today's reward is taken, so the button is disabled, its scale tween
        // stopped and its sprite set to btn_gray. With no days it shows the Buy_Declare text with
        // @@ replaced by 15, the fixed labels and the top sign.
        if (monthCardConfig.MonthCardDays > 0)
        {
            menuUI.topSignValue.SetActive(false);
            menuUI.monthCardDay.SetActive(true);
            menuUI.monthCardGetButtonValue.text = LanguageManager.Instance.XMLGetText("getprize");
            menuUI.monthCardDayLabel.text = LanguageManager.Instance.XMLGetText("remaindays") + ":" + monthCardConfig.MonthCardDays.ToString();
            menuUI.monthCardDayValue.SetActive(false);
            if (monthCardConfig.FirstLanding == 1)
            {
                menuUI.monthCardGetUIButton.isEnabled = false;
                menuUI.monthCardGetButton.GetComponent<TweenScale>().enabled = false;
                menuUI.monthCardGetButtonValue.color = CommonFuns.RGBToColor(106f, 255f);
                menuUI.monthCardGetButtonValue.effectColor = Color.white;
                menuUI.monthCardGetButton.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "btn_gray";


            }
        }
        else
        {
            menuUI.monthCardDayValue.SetActive(true);
            menuUI.monthCardGetButtonValue.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", "15");
            menuUI.monthCardDayLabel.text = "限时购买";
            menuUI.monthCardDayValueLabel.text = "月卡";
            menuUI.topSignValue.SetActive(true);
        }

        // Shows rewardPetHave when any reward id in monthCardList is a character the player
        // already owns.
        for (int i = 0; i < monthCardList.Count; i++)
        {
            if (CharacterModule.Instance.FindCharacter(monthCardList[i].monthCardRewardId))
            {
                menuUI.rewardPetHave.SetActive(true);
            }
        }
        // When the player owns character 10002, buyGetCapSprite is hidden and havaGetCapSprite
        // shown.
        if (CharacterModule.Instance.FindCharacter(10002))
        {
            menuUI.buyGetCapSprite.gameObject.SetActive(false);
            menuUI.havaGetCapSprite.gameObject.SetActive(true);
        }

    }

    private void CreatMonthCardReward()
    {
        int childCount = menuUI.allMonthCardReward.childCount;
        for (int i = childCount; i > 0; i--)
        {
            GameObject.DestroyImmediate((menuUI.allMonthCardReward.GetChild(i - 1)).gameObject);
        }
        childCount = 0;

        monthCardList = monthCardConfig.GetRewardIdAndCountList;

        // Cells are made for every entry except the last. The first three form a column at x -10
        // (y -70, -170, -270); later ones go to x 100 with y cycling through the same values via
        // childCount % 3, so the sixth cell sits at x 100, y -270.
        for (int i = 0; i < monthCardList.Count - 1; i++)
        {
            GameObject rewardObj = CommonFuns.InstantiateObject(monthCardPreb, menuUI.allMonthCardReward);
            if (childCount < 3)
            {
                rewardObj.transform.localPosition = new Vector3(-10, -70 - (childCount % 3) * 100, 0f);
            }
            else
            {
                rewardObj.transform.localPosition = new Vector3(100f, -70 - (childCount % 3) * 100, 0f);
            }

            
            MonthCardReward monthReward = rewardObj.GetComponent<MonthCardReward>();
            monthReward.SetMonthCard(monthCardList[i].monthCardRewardId);
            monthReward.SetMonthCardNum(monthCardList[i].monthCardRewardCount);
            childCount++;
        }
        // Unlike the grid loop above, this owned-character check covers every entry including the
        // last.
        for (int i = 0; i < monthCardList.Count; i++)
        {
            if (CharacterModule.Instance.FindCharacter(monthCardList[i].monthCardRewardId))
            {
                menuUI.rewardPetHave.SetActive(true);
            }
        }
    }


    /// <summary>
    /// 月卡界面关闭按钮
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickMonthCardClose(GameObject go)
    {
        if (menuUI.monthCardPanel.activeSelf)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            menuUI.monthCardPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 月卡界面领取按钮
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickMonthCardGet(GameObject go)
    {
        // Three cases: days left with FirstLanding 0 claims today's reward; days left with
        // FirstLanding 1 does nothing; no days starts a purchase. A claim made with 30 days leaves
        // 29 and sets FirstLanding to 1.
        if (monthCardConfig.MonthCardDays > 0)
        {
            if (monthCardConfig.FirstLanding == 0)
            {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
                monthCardConfig.MonthCardDays--;
                monthCardConfig.FirstLanding = 1;
                menuUI.monthCardDayLabel.text = LanguageManager.Instance.XMLGetText("remaindays") + ":" + monthCardConfig.MonthCardDays.ToString();
                // LastLandingTime is stored as today at 23:59:59 through DateTime.ToString, whose
                // text format follows the current culture.
                DateTime curren = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
               DateTime.Now.Day, 23, 59, 59);
                monthCardConfig.LastLandingTime = curren.ToString();
                Dictionary<int, MonthCardData> monthCard = monthCardConfig.GetMonthCardDataDic;
                // Every MonthCardData in the config is granted and then described. Each
                // GetSuccessRewardTips call replaces the label text, so with several entries the
                // label ends up showing the last one's text; with an unlisted language nothing is
                // described.
                foreach (int picodeid in monthCard.Keys)
                {
                    MonthCardReward(monthCard[picodeid]);
                    if (LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
                    {
                        GetSuccessRewardTips(monthCard[picodeid], LanguageManager.LanguageType.CHIJ);
                    }
                    else if (LanguageManager.Instance.GetLanguage().Equals("CHIF"))
                    {
                        GetSuccessRewardTips(monthCard[picodeid], LanguageManager.LanguageType.CHIF);
                    }
                    else if (LanguageManager.Instance.GetLanguage().Equals("ENG"))
                    {
                        GetSuccessRewardTips(monthCard[picodeid], LanguageManager.LanguageType.ENG);
                    }
                    else if (LanguageManager.Instance.GetLanguage().Equals("JAP"))
                    {
                        GetSuccessRewardTips(monthCard[picodeid], LanguageManager.LanguageType.JAP);
                    }
                    else if (LanguageManager.Instance.GetLanguage().Equals("KOR"))
                    {
                        GetSuccessRewardTips(monthCard[picodeid], LanguageManager.LanguageType.KOR);
                    }
                }
                // monthCardChar_002 is hidden while the success panel is up and shown again by
                // OnClickGetSuccessConfirm.
                menuUI.getSuccess.SetActive(true);
                menuUI.monthCardChar_002.SetActive(false);
                PanelScale(menuUI.getSuccess.gameObject);
             

               
            }
        }
        else
        {
            SDKManager.Instance.umEventType = UMEventType.Genl;
            BuyMonthChard();
        }

    }
    /// <summary>
    /// 购买月卡
    /// </summary>
    public void BuyMonthChard()
    {
        if (Application.isEditor)
        {
            Debug.Log("购买月卡！！！");
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        LanguageManager lm = LanguageManager.Instance;
        // The price comes from SDK cash price index 8 in fen. The tip text has XX replaced by the
        // month card item name and @@ by the price passed through FenToYuan, and BuyItem receives
        // the yuan amount from ToYuan.
        int price = SDKManager.Instance.GetCashPrice(8);
        string des = lm.XMLGetText("Recharge_Buy_Tip").Replace("XX", lm.XMLGetText("Item_Month_Card"));
        des = des.Replace("@@", CommonFuns.FenToYuan(price));
        gFunction.BuyItem(des, PurchaseHelper.CallType.BuyMonthCard, 15, CommonFuns.ToYuan(price));
        SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyMonthCard, true);
    }
    /// <summary>
    /// 月卡购买成功
    /// </summary>
    public void BuyMonthCardSuccess()
    {
        // A purchase sets 30 days and FirstLanding 0, so the claim becomes available. The
        // follow-up depends on eMonthCardFrom; MonthCardItem and None get no refresh here.
        monthCardConfig.MonthCardDays = 30;
        monthCardConfig.FirstLanding = 0;
        if (eMonthCardFrom == EMonthCardFrom.Menu)
        {
            initMonthCard();
        }
        else if (eMonthCardFrom == EMonthCardFrom.MonthCardTip)
        {
            UISystem.Instance.monthCardTipUIMgr.EnterGame();
        }
    }

    /// <summary>
    /// 月卡奖励成功界面领取按钮
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickGetSuccessConfirm(GameObject go)
    {
        if (menuUI.getSuccess.activeSelf)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            // initMonthCard runs before the success panel hides, so the panel underneath already
            // shows the decremented days and the greyed claim button.
            initMonthCard();
            menuUI.getSuccess.SetActive(false);
            menuUI.monthCardChar_002.SetActive(true);

        }
    }

    public void MonthCardReward(MonthCardData data)
    {
        // Each reward id is tested against active items, passive items, fragments, gold (id 0),
        // diamonds (id 1) and characters independently, so an id matching several tests is granted
        // once per match.
        foreach (int childId in data.monthCardDic.Keys)
        {
            if (ActiveItemModule.Instance.IsActiveItem((ActiveItemType)data.monthCardDic[childId].monthCardRewardId))
            {
                ActiveItemModule.Instance.AddActiveItem((ActiveItemType)data.monthCardDic[childId].monthCardRewardId, data.monthCardDic[childId].monthCardRewardCount);
            }

            if (PassiveItemModule.GetInstance().IsPassiveItem((PassiveItemType)data.monthCardDic[childId].monthCardRewardId))
            {
                PassiveItemModule.GetInstance().AddPassiveItem((PassiveItemType)data.monthCardDic[childId].monthCardRewardId, data.monthCardDic[childId].monthCardRewardCount);
            }

            if (FragmentModule.GetInstance().IsFragment(data.monthCardDic[childId].monthCardRewardId))
            {
                FragmentModule.GetInstance().AddFragment(data.monthCardDic[childId].monthCardRewardId, data.monthCardDic[childId].monthCardRewardCount);
            }

            if (data.monthCardDic[childId].monthCardRewardId == 0)
            {
                // Gold grants are also reported through UMBonusReport before being added.
                DeviceManager.Instance.UMBonusReport("MonthCard", 1, data.monthCardDic[childId].monthCardRewardCount, 6);
                PlayerModule.Instance.HandleGold(data.monthCardDic[childId].monthCardRewardCount, true);

            }
            if (data.monthCardDic[childId].monthCardRewardId == 1)
            {
                PlayerModule.Instance.HandleDiamond(data.monthCardDic[childId].monthCardRewardCount, true);
            }

            // A character is added only if it exists in config and is not owned yet; that also
            // increments the player_captain and player_characters achievements and calls
            // GetCharGiftSuccess when HaveAllChar reports true.
            if (CharacterModule.Instance.FindCharacterFromConfig(data.monthCardDic[childId].monthCardRewardId) && !CharacterModule.Instance.FindCharacter(data.monthCardDic[childId].monthCardRewardId))
            {
                CharacterModule.Instance.AddItem(data.monthCardDic[childId].monthCardRewardId, false, 1);
                if (UISystem.Instance.characterSelectUIMgr.HaveAllChar())
                {
                    UISystem.Instance.characterSelectUIMgr.GetCharGiftSuccess();
                }

                AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_captain, 1);
                AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_characters, 1);
            }
        }
    }

    public void GetSuccessRewardTips(MonthCardData data, LanguageManager.LanguageType type)
    {
        // Builds one string of name x count entries, each followed by two spaces; a gold reward of
        // 500 becomes the youxizhong004 text, then x500 and two spaces. Item, passive item and
        // fragment names and the gold text follow the type argument, diamonds use one fixed string
        // for every language, and character names follow the current LanguageManager language
        // instead.
        string s = string.Empty;
        foreach (int childId in data.monthCardDic.Keys)
        {
          
            if (ActiveItemModule.Instance.IsActiveItem((ActiveItemType)data.monthCardDic[childId].monthCardRewardId))
            {
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    s = s + ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[childId].monthCardRewardId).name_chij + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    s = s + ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[childId].monthCardRewardId).name_chif + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    s = s + ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[childId].monthCardRewardId).name_eng + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    s = s + ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[childId].monthCardRewardId).name_jap + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    s = s + ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[childId].monthCardRewardId).name_kor + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
            }

            if (PassiveItemModule.GetInstance().IsPassiveItem((PassiveItemType)data.monthCardDic[childId].monthCardRewardId))
            {
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    s = s + PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[childId].monthCardRewardId).name_chij + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    s = s + PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[childId].monthCardRewardId).name_chif + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    s = s + PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[childId].monthCardRewardId).name_eng + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    s = s + PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[childId].monthCardRewardId).name_jap + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    s = s + PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[childId].monthCardRewardId).name_kor + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
            }
            if (FragmentModule.GetInstance().IsFragment(data.monthCardDic[childId].monthCardRewardId))
            {
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    s = s + FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[childId].monthCardRewardId).fragment.name_chij + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    s = s + FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[childId].monthCardRewardId).fragment.name_chif + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    s = s +FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[childId].monthCardRewardId).fragment.name_eng + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    s = s + FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[childId].monthCardRewardId).fragment.name_jap + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    s = s + FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[childId].monthCardRewardId).fragment.name_kor + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
            }

            if (data.monthCardDic[childId].monthCardRewardId == 0)
            {
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    s = s + LanguageManager.Instance.XMLGetText("youxizhong004", LanguageManager.LanguageType.CHIJ) + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    s = s + LanguageManager.Instance.XMLGetText("youxizhong004", LanguageManager.LanguageType.CHIF) + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    s = s + LanguageManager.Instance.XMLGetText("youxizhong004", LanguageManager.LanguageType.ENG) + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    s = s + LanguageManager.Instance.XMLGetText("youxizhong004", LanguageManager.LanguageType.JAP) + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    s = s + LanguageManager.Instance.XMLGetText("youxizhong004", LanguageManager.LanguageType.KOR) + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                
            }
            if (data.monthCardDic[childId].monthCardRewardId == 1)
            {
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    s = s + "钻石" + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    s = s + "钻石" + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    s = s + "钻石" + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    s = s + "钻石" + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    s = s + "钻石" + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }

            }
            if (CharacterModule.Instance.FindCharacterFromConfig(data.monthCardDic[childId].monthCardRewardId) && !CharacterModule.Instance.FindCharacter(data.monthCardDic[childId].monthCardRewardId))
            {
                if (LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
                {
                    s = s + CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[childId].monthCardRewardId, 1).physicalName_chij + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (LanguageManager.Instance.GetLanguage().Equals("CHIF"))
                {
                    s = s + CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[childId].monthCardRewardId, 1).physicalName_chif + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (LanguageManager.Instance.GetLanguage().Equals("ENG"))
                {
                    s = s + CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[childId].monthCardRewardId, 1).physicalName_eng + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (LanguageManager.Instance.GetLanguage().Equals("JAP"))
                {
                    s = s + CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[childId].monthCardRewardId, 1).physicalName_jap + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
                else if (LanguageManager.Instance.GetLanguage().Equals("KOR"))
                {
                    s = s + CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[childId].monthCardRewardId, 1).physicalName_kor + "x" + data.monthCardDic[childId].monthCardRewardCount.ToString() + "  ";
                }
            }
        }

        menuUI.getSuccessReward.text = s;
    }



    public void OnClickMonthCardBg(GameObject go)
    {
        // A tap on the shadow behind the month card panel forwards to OnClickMonthCardGet only
        // when LmPayment is on, FirstLanding is 0 and ShopModule reports no month card days; that
        // handler takes its purchase branch if the config's own day count is also zero or less.
        if (GameDataManager.LmPayment == true && monthCardConfig.FirstLanding == 0 && ShopModule.Instance.GetMonthCardDays() <= 0)
        {
            Debug.Log("Get MonthCard!!!");
            OnClickMonthCardGet(menuUI.monthCardGetButton);
        }
    }
    /// <summary>
    /// 关闭帮助
    /// </summary>
    /// <param name="go"></param>
    private void OnClickCloseHelp(GameObject go)
    {
        if (menuUI.helpPanel.activeSelf)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            menuUI.helpPanel.SetActive(false);
        }
    }
    /// <summary>
    ///关于关闭按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickCloseAbout(GameObject go)
    {
        if (menuUI.aboutPanel.activeSelf)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
            menuUI.aboutPanel.SetActive(false);
        }
    }

    public void SetMsgTip() 
    {
        // Public so other screens can refresh the badge; it shows whenever the message box list is
        // non-empty.
        if (MessageModule.GetInstance().GetMessageBoxList().Count != 0)
        {
            menuUI.messageTip.SetActive(true);
        }
        else
        {
            menuUI.messageTip.SetActive(false);
        }
    }

    public void SetVipTips()
    {
        // The VIP badge shows when the VIP level exceeds iVipReceiveTimes; a null vipIcon is
        // simply skipped.
        if (ShopModule.Instance.vipConfig.GetVipLevel() > PlayerModule.Instance.iVipReceiveTimes)
        {
            if (menuUI.vipIcon != null)
            {
                menuUI.vipIcon.SetActive(true);
            }
        }
        else
        {
                if (menuUI.vipIcon != null)
                {
                    menuUI.vipIcon.SetActive(false);
                }
        }
    }


    #endregion

    #region 显示View

    /// <summary>
    /// 检查是否要提示公告
    /// </summary>
    private void CheckNotice()
    {
        //当进入大厅后时才设置已经进过游戏，用于防止重玩游戏优化后播连续公告提示和签到提示
        PlayerModule.Instance.isEnterGame = true;
        // Pending notices take priority; without them the fresh or the regular attendance UI
        // opens, chosen by FreshSign, and only if today's attendance is not yet recorded.
        if (GameDataManager.Instance.noticeList.Count > 0)
        {
            UISystem.Instance.ShowUI(NoticeUI.UIName);
        }
        else
        {
            if (PlayerModule.Instance.FreshSign == false)
            {
                if (PlayerModule.Instance.GetAttendanceToday() == false)
                {
                    UISystem.Instance.ShowUI(FreshAttendanceUI.UIName);
                }
            }
            else
            {
                if (PlayerModule.Instance.GetAttendanceToday() == false)
                {
                    UISystem.Instance.ShowUI(AttendanceUI.UIName);
                }
            }
        }
        
    }

    public void UpdateCurrency()
    {
        long Gold = PlayerModule.Instance.GetGold();
        long Diamond = PlayerModule.Instance.GetDiamond();

        // Both values are clamped to 0..9,999,999 for display only, so 12,345,678 gold shows as
        // 9999999 while the stored amounts are untouched.
        if (Gold < 0)
        {
            Gold = 0;
        }
        else if (Gold > 9999999)
        {
            Gold = 9999999;
        }

        if (Diamond < 0)
        {
            Diamond = 0;
        }
        else if (Diamond > 9999999)
        {
            Diamond = 9999999;
        }
        menuUI.lb_Gold.text = Gold.ToString();
        menuUI.lb_diamond.text= Diamond.ToString();
    }
    #endregion

    #region 动画
    private void OnClickAndroidBackButton()
    {
        // Ignored during a tutorial. Otherwise it closes the first open panel in the order
        // ranking, achievement, month card, help, about, exit; with none open it goes to
        // OnClickCloseBtn, which offers to exit.
        if (TutorialManager.Instance.CurrentTutorialState)
        {
            return;
        }
        if (menuUI.rankPanel.activeSelf)
        {
            OnClickCloseRank(menuUI.rankCloseBtn);
        }
        else if (menuUI.achievementPanel.activeSelf)
        {
            OnClickCloseAchievement(menuUI.achievementCloseBtn);
        }
        else if (menuUI.monthCardPanel.activeSelf)
        {
            OnClickMonthCardClose(menuUI.monthCardCloseButton);
        }
        else if (menuUI.helpPanel.activeSelf)
        {
            OnClickCloseHelp(menuUI.helpCloseBtn);
        }
        else if (menuUI.aboutPanel.activeSelf)
        {
            OnClickCloseAbout(menuUI.aboutCloseBtn);
        }
        else if (menuUI.exitPanel.activeSelf)
        {
            OnClickExitGameCancelBtn(null);
        }
        else
        {
            OnClickCloseBtn(null);
        }
    }

    IEnumerator MainAnim()
    {
        // Waits one frame end before placing buttons at their start positions and another before
        // starting the tweens, so the reset positions are in place when the bounce-in begins.
        yield return new WaitForEndOfFrame();
        ResetSpritesPos();
        yield return new WaitForEndOfFrame();
        OpenAnimMain(0.6f);
    }

    /// <summary>
    /// 先初始化按钮位置
    /// </summary>
    private void ResetSpritesPos()
    {
        // Left-column buttons start at x -400 and right-column ones at x 400, and OpenAnimMain
        // bounces each to its target, e.g. broadcastBtn from (-400, 145) to (-240, 145). The play
        // buttons start at y -160 and rise to -31.
        menuUI.broadcastBtn.transform.localPosition = new Vector3(-400f, 145f, 0f);
        menuUI.vipBtn.transform.localPosition = new Vector3(-400f, 0f, 0f);
        menuUI.playerInfoBtn.transform.localPosition = new Vector3(-400f, -140f, 0f);
        menuUI.exchangeGiftBtn.transform.localPosition = new Vector3(-400f, -280f, 0f);

        menuUI.lotteryBtn.transform.localPosition = new Vector3(400f, 0f, 0f);
        menuUI.achvBtn.transform.localPosition = new Vector3(400f, -140f, 0f);
        menuUI.activityBtn.transform.localPosition = new Vector3(400f, -280f, 0f);
        menuUI.everyDaySignBtn.transform.localPosition = new Vector3(400f, 145f, 0f);

        menuUI.endlessEnterGameBtn.transform.localPosition = new Vector3(-140f, -160f, 0f);
        menuUI.endlessNoEnterBtn.transform.localPosition = new Vector3(-140f, -160f, 0f);
        menuUI.missionEnterGameBtn.transform.localPosition = new Vector3(140f, -160f, 0f);
    }

	private void OpenAnimMain(float time)
	{
        // isSetting is cleared so the strip counts as retracted after the intro; every tween below
        // shares the time argument, 0.6 s when called from MainAnim.
        isSetting = false;
        //bottombar 
        menuUI.helpButton.gameObject.GetComponent<TweenAlpha>().duration = time;
        menuUI.musicOffButtonTween.gameObject.GetComponent<TweenAlpha>().duration = time;
        menuUI.efxButtonTween.gameObject.GetComponent<TweenAlpha>().duration = time;
        menuUI.helpButton.gameObject.GetComponent<TweenAlpha>().PlayForward();
        menuUI.musicOffButtonTween.gameObject.GetComponent<TweenAlpha>().PlayForward();
        menuUI.efxButtonTween.gameObject.GetComponent<TweenAlpha>().PlayForward();

        menuUI.exchangeButtonTween.gameObject.GetComponent<TweenAlpha>().duration = time;
        menuUI.exchangeButtonTween.gameObject.GetComponent<TweenAlpha>().PlayForward();

        CommonFuns.PlayTweenBounceInAnim(menuUI.efxButton, time, new Vector3(-270f, 90f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.helpButton, time, new Vector3(-270f, 90f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.aboutButton, time, new Vector3(275f, 90f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.rankingBtn, time, new Vector3(190f, 95f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.exchangeBtn, time, new Vector3(-270f, 90f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.stackOnButton, time, new Vector3(-270f, 90f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.musicOffButton, time, new Vector3(-270f, 90f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.moreGameBtn, time, new Vector3(100f, 95f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.vipBtn, time, new Vector3(-240f, 25f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.achvBtn, time, new Vector3(240f, -95f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.lotteryBtn, time, new Vector3(240f, 25f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.activityBtn, time, new Vector3(240f, -210f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.broadcastBtn, time, new Vector3(-240f, 145f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.playerInfoBtn, time, new Vector3(-240f, -95f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.everyDaySignBtn, time, new Vector3(240f, 145f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.exchangeGiftBtn, time, new Vector3(-240f, -210f, 0f));

        CommonFuns.PlayTweenBounceInAnim(menuUI.endlessNoEnterBtn, time, new Vector3(-140f, -31f, 0f));
        CommonFuns.PlayTweenBounceInAnim(menuUI.endlessEnterGameBtn, time, new Vector3(-140f, -31f, 0f));
        // Only the mission button tween carries the completion callback, and its onFinished list
        // is cleared first so callbacks from earlier opens do not pile up.
        TweenPosition tp = CommonFuns.PlayTweenBounceInAnim(menuUI.missionEnterGameBtn, time, new Vector3(140f, -31f, 0f));
        tp.onFinished.Clear();
        tp.SetOnFinished(new EventDelegate(() =>
        {
            // While isEnterGame is false and the tutorial is finished, CheckNotice runs and sets
            // isEnterGame. Otherwise tutorial 17 opens if 15 was the last one, or the menu
            // tutorial runs when attendance is closed and no tutorial is active, then
            // RandomShowUI. In every case the buttons unlock at the end.
            if (PlayerModule.Instance.isEnterGame == false && TutorialManager.Instance.CheckTutorialFinish == true)
            {
                CheckNotice();
            }
            else
            {
                if (TutorialManager.Instance.CheckLastTutorial(15) == true)
                {
                    TutorialManager.Instance.OpenTutorialMore(17);
                }
                else if (!UISystem.Instance.IsOpening(AttendanceUI.UIName) && !TutorialManager.Instance.CurrentTutorialState)
                {
                    TutorialManager.Instance.MenuTutorial();
                }
                RandomShowUI();
            }
            bAnimationFinish = true;
        }));
	}

    /// <summary>
    /// 随机展示某些界面
    /// </summary>
    private void RandomShowUI()
    {
        // The gift offer is considered only after the tutorial, with the attendance, VIP, lottery
        // and notice screens all closed and LmPayment on; ShowGoodGiftRandom then decides whether
        // it appears.
        if (TutorialManager.Instance.CheckTutorialFinish && !UISystem.Instance.IsOpening(AttendanceUI.UIName) && !UISystem.Instance.IsOpening(VipUI.UIName) && !UISystem.Instance.IsOpening(LotteryUI.UIName) && !UISystem.Instance.IsOpening(NoticeUI.UIName) && GameDataManager.LmPayment)
        {
            //极限大礼包随机
            ShopModule.Instance.goodGiftConfig.ShowGoodGiftRandom();
        }
    }

    private void PanelScale(GameObject go)
    {
        // Starts at 0.1 scale and grows to full size in 0.2 s with easeOutBack, which overshoots
        // slightly before settling.
        go.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        iTween.ScaleTo(go, iTween.Hash(
                 "easeType", iTween.EaseType.easeOutBack,
                 "time", 0.2f,
                 "scale", new Vector3(1f, 1f, 1f), "islocal", true));
    }
    #endregion

    /// <summary>
    /// 初始化安卓返回键
    /// </summary>
    public void SetAndroidBack()
    {
        // Replaces DeviceManager's back callback rather than adding to it; Open calls this every
        // time, so the menu takes the back key back after other screens.
        DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;
    }

    /// <summary>
    /// 设置常量数据
    /// </summary>
    private void ConstSetting()
    {
        menuUI.lb_AboutTitle.text = LanguageManager.Instance.XMLGetText("complain");
        menuUI.achvTitleLabel.text = LanguageManager.Instance.XMLGetText("chengjiu001");
        menuUI.achvSuccessPanelTitleLabel.text = LanguageManager.Instance.XMLGetText("chengjiu004");
        menuUI.achvSuccessPanelConfirmBtnLabel.text = LanguageManager.Instance.XMLGetText("chengjiu005");

        menuUI.helpPanelTitleLabel.text = LanguageManager.Instance.XMLGetText("help");
        // The help text joins four localized entries with a blank line between each pair.
        menuUI.helpPanelDescLabel.text = LanguageManager.Instance.XMLGetText("help_1") + '\n' + '\n' + LanguageManager.Instance.XMLGetText("help_2") + '\n' + '\n' + LanguageManager.Instance.XMLGetText("help_3") + '\n' + '\n' + LanguageManager.Instance.XMLGetText("help_4");
        
        // When no activity is open the activity button is passed to SetButtonState(true, false);
        // OnClickActivity also rechecks the activity on each click.
        if (ActivityModule.Instance.IsActivityOpen() == false)
        {
            CommonFuns.SetButtonState(menuUI.activityBtn, true, false);
        }
        // On one SDK platform the about button uses icon_about as both its normal sprite and its
        // image, and the about title switches to Title_About.
        if (SDKManager.Instance.sdkPlatform == SDKPlatform.AiYouXi)
        {
            UIButton uiButton = menuUI.aboutButton.GetComponent<UIButton>();
            UISprite uiSprite = menuUI.aboutButton.transform.Find("Sprite").GetComponent<UISprite>();
            uiButton.normalSprite = uiSprite.spriteName = "icon_about";
            menuUI.lb_AboutTitle.text = LanguageManager.Instance.XMLGetText("Title_About");
        }
    }

	private void MenuSetting()
    {
        // About-button visibility and text follow GameDataManager's service settings on each Open,
        // and the three bottom-bar alpha values are zeroed so OpenAnimMain's forward play starts
        // from transparent.
        if (GameDataManager.Instance.serviceOpen)
        {
            menuUI.aboutButton.SetActive(true);
            menuUI.lb_AboutInfo.text = GameDataManager.Instance.serviceContent;
        }
        else
        {
            menuUI.aboutButton.SetActive(false);
        }
        //bottombar
        menuUI.helpButton.gameObject.GetComponent<TweenAlpha>().value = 0;
        menuUI.musicOffButtonTween.gameObject.GetComponent<TweenAlpha>().value = 0;
        menuUI.efxButtonTween.gameObject.GetComponent<TweenAlpha>().value = 0;
        IOSSetting();
    }

	private void IOSSetting()
	{
	}

    /// <summary>
    /// 获取闯关模式入口物体
    /// </summary>
    /// <returns></returns>
    public GameObject GetMissionBtnObj()
    {
        return menuUI.missionEnterGameBtn;
    }

    public void SetMissionBtnTween(bool state)
    {
        TweenScale tween = menuUI.missionEnterGameBtn.GetComponent<TweenScale>();
        // Turning the scale tween off also resets the scale to one, so the button is not left
        // mid-pulse.
        tween.enabled = state;
        if (state == false)
        {
            menuUI.missionEnterGameBtn.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 获取无尽模式入口物体
    /// </summary>
    /// <returns></returns>
    public GameObject GetEndLessBtnObj()
    {
        return menuUI.endlessEnterGameBtn;
    }
}
