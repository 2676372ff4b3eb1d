/*
 * Drives the in-run HUD and its overlay panels: distance, score, currency, lives, the start
 * countdown, pause, revive, the mid-run prop shop, tutorial swipe guides, gift box popups and
 * character offers. The constructor registers the manager with UISystem. Init must run before any
 * other method, because it creates gameUI, finds the scripts on the "Player" object, loads the
 * popup prefabs and wires every button. Gameplay code pushes values in through the setters, and
 * the button handlers pause or resume the run through InGameScriptCS and freeze the character
 * Animator. Purchases and revives read and change shared state in PlayerModule and
 * ActiveItemModule.
 */
using UnityEngine;
using System.Collections;

public class GameUIMgr : BaseUIMgr
{
	/// <summary>
	/// Diamonds charged for a revive once no free revives remain; ClickConfirmBtn both checks the
	/// balance against it and deducts it, and the first-play guide also passes it as the fragment
	/// count.
	/// </summary>
	const int REVIVE_COST = 20;

	/// <summary>
	/// Holds every widget reference; it is created only in Init, so calling any setter before Init
	/// throws a NullReferenceException.
	/// </summary>
	public GameUI gameUI;
    /// <summary>
    /// Both Player components are looked up in Init and used to pause, resume, revive and grant
    /// powerups.
    /// </summary>
    private InGameScriptCS inGameScripts;
	private PowerupsMainControllerCS hPowerupsMainControllerCS;


	private GameObject NpcScorePreb;
	private GameObject PetSkillPreb;
	private GameObject reveSupermanPreb;
	private GameObject reveMonthcardPreb;
	private GameObject reveLuckyPreb;
	private GameObject SignPreb;
	/// <summary>
	/// The most recent combo score popup; CreateNpcScore instantiates a new one only on a non-combo
	/// hit and otherwise updates this one.
	/// </summary>
	private GameObject ComboObj;
	private GameObject GiftBoxMoneyPreb;

	/// <summary>
	/// bEnterBuyProps is set when a prop purchase fails for lack of currency and cleared by
	/// ClickBuyContinueBtn; bEnterRevive is set when a revive cannot be paid, and this class never
	/// clears it.
	/// </summary>
	public bool bEnterBuyProps;
	public bool bEnterRevive;


	/// <summary>
	/// One-shot flags so the countdown sound plays once per number, even when SetCountdown is
	/// called every frame with the same value; all three reset when the countdown reaches 0.
	/// </summary>
	bool bCountdown_01;
	bool bCountdown_02;
	bool bCountdown_03;

	/// <summary>
	/// tempBestDistance is taken in Open, so the revive panel shows the record as it stood when the
	/// run began; tempDistance keeps the last value passed to SetDistance.
	/// </summary>
	public int tempBestDistance;
	public int tempDistance;

	/// <summary>
	/// Character ids that ChoosePlayer may offer; IdList is rebuilt on each roll from the ids that
	/// exist in config and are not yet owned.
	/// </summary>
	int[] id = new int[2]{ 10003, 10005 };
	System.Collections.Generic.List<int> IdList = new System.Collections.Generic.List<int>();

	int random;
	/// <summary>
	/// Registration happens at construction, under GameUI.UIName, before Init runs.
	/// </summary>
	public GameUIMgr() {
		UISystem.Instance.RegisterUIMgr (GameUI.UIName, this);
	}

    /// <summary>
    /// Static two-step toggle for the first-play guide: false means the next guide tap opens the
    /// prop shop, and true means it closes the guide and uses the magnet.
    /// </summary>
    public static bool bIsUse = false;

	public override void Init ()
	{
		gameUI = new GameUI ();

        // Find returns null if no object is named "Player", and the following GetComponent call
        // would then throw.
        inGameScripts = (InGameScriptCS)GameObject.Find("Player").GetComponent(typeof(InGameScriptCS));
		hPowerupsMainControllerCS = GameObject.Find("Player").GetComponent<PowerupsMainControllerCS>();

		// Resources.Load returns null for a missing path; of the Create methods, only
		// CreatePetSkill checks its prefab for null.
		NpcScorePreb = Resources.Load ("UI/Item/ComboScore") as GameObject;
		PetSkillPreb = Resources.Load ("UI/Item/PetSkill") as GameObject;
		SignPreb = Resources.Load ("UI/Item/Sign") as GameObject;

		reveSupermanPreb = Resources.Load ("UI/Item/Reve_superman") as GameObject;
		reveMonthcardPreb = Resources.Load ("UI/Item/Reve_monthcard") as GameObject;
		reveLuckyPreb = Resources.Load ("UI/Item/Reve_lucky") as GameObject;

        GiftBoxMoneyPreb = Resources.Load("UI/Item/RewardValue") as GameObject;

		// Assigning onClick replaces any earlier delegate rather than adding to it, so each button
		// has exactly one handler from this class.
		UIEventListener.Get(gameUI.pauseBtn).onClick = new UIEventListener.VoidDelegate(ClickPauseBtn);
		UIEventListener.Get(gameUI.continueBtn).onClick = new UIEventListener.VoidDelegate(ClickContinueBtn);
		UIEventListener.Get(gameUI.backBtn).onClick = new UIEventListener.VoidDelegate(ClickBackBtn);
		UIEventListener.Get(gameUI.confirmBtn).onClick = new UIEventListener.VoidDelegate(ClickConfirmBtn);
		UIEventListener.Get(gameUI.cancelBtn).onClick = new UIEventListener.VoidDelegate(ClickCancelBtn);

		UIEventListener.Get(gameUI.twoConfirmSureBtn).onClick = new UIEventListener.VoidDelegate(ClickTwoConfirmSureBtn);
		UIEventListener.Get(gameUI.twoConfirmCancelBtn).onClick = new UIEventListener.VoidDelegate(ClickTwoConfirmCancelBtn);

		UIEventListener.Get(gameUI.buyMangetBtn).onClick = new UIEventListener.VoidDelegate(ClickBuyManget);
		UIEventListener.Get(gameUI.buyInvincibleBtn).onClick = new UIEventListener.VoidDelegate(ClickBuyInvincible);
		UIEventListener.Get(gameUI.buyHelmetBtn).onClick = new UIEventListener.VoidDelegate(ClickBuyHelmet);
		UIEventListener.Get(gameUI.buyPropsContinueBtn).onClick = new UIEventListener.VoidDelegate(ClickBuyContinueBtn);

		UIEventListener.Get(gameUI.playerguideTwoBg).onClick = ClickPlayerGuideTwo;
		UIEventListener.Get(gameUI.playerguideOneBg).onClick = ClickPlayerGuideOne;

		UISystem.Instance.ResetUITween(gameUI.confirmXin_01);
		UISystem.Instance.ResetUITween(gameUI.confirmXin_02);

		// Fills every gold-name label with the localized text once, at Init.
		SetConstText ();
	}

	public override void Open ()
	{
		// Clears the Android back handler while the HUD is showing.
		SetAndroidBack ();

		tempBestDistance = PlayerModule.Instance.GetBestDistanceRecord ();

        gameUI.fpsObj.SetActive(false);

        gameUI.timeObj.SetActive(false);
		
		// Picks the gift icon by mode; any other mode keeps the sprite already set.
		// MakePixelPerfect then resizes the widget to the chosen sprite's native size.
		if (ModeSelector.GetInstance().Mode == ParkourMode.Mission) 
		{
			gameUI.giftBoxSprite.spriteName = "icon_gift";	
		}
		else if (ModeSelector.GetInstance().Mode == ParkourMode.Endless) 
		{
			gameUI.giftBoxSprite.spriteName = "icon_gift_02";	
		}
		
		gameUI.giftBoxSprite.MakePixelPerfect ();
	}
	
	public override void Close ()
	{
		DeviceManager.Instance.AndroidBackEvent = null;
	}

	public override void Destroy ()
	{
		
	}

	/// <summary>
	/// The default of true enables the pause button; the method returns silently if the button
	/// reference is missing.
	/// </summary>
	public void SetPauseState(bool isClicked = true)
	{
		if (gameUI.ub_PauseBtn == null) 
		{
			return;
		}

		gameUI.ub_PauseBtn.isEnabled = isClicked;
	} 

	public void SetDistance (int distance)
	{
		tempDistance = distance;
		if (gameUI.distanceLabel != null) {
			// Appends the meter unit, so 120 shows as "120米".
			gameUI.distanceLabel.text = distance.ToString () + "米"; 
		}
	}

	public void SetCurrency (int currency)
	{
		if (gameUI.currrencyLabel != null) {
			gameUI.currrencyLabel.text = currency.ToString (); 
		}
	}

	/// <summary>
	/// Expects the values 3, 2, 1 and then 0 or less; values above 3 change nothing. At 3 it shows
	/// the panel and disables pause. At 0 or below it hides everything, resets the sound flags and
	/// re-enables pause unless the check for tutorial 18 returns true. Example: the calls 3, 3, 2,
	/// 1, 0 play the sound three times. The number objects run opposite to the value: 3 shows
	/// countdownNum_03 and 1 shows countdownNum_01.
	/// </summary>
	public void SetCountdown (int countdown)
	{
		if (countdown <= 0) 
		{
			gameUI.countdownObj.SetActive (false);

			bool b = TutorialManager.Instance.CheckLastTutorial (18);
			SetPauseState (!b);

			gameUI.countdownNum_01.SetActive (false);
			gameUI.countdownNum_02.SetActive (false);
			gameUI.countdownNum_03.SetActive (false);

			bCountdown_01 = false;
			bCountdown_02 = false;
			bCountdown_03 = false;
		}
		else if (countdown == 3) 
		{
			if(bCountdown_01 == false)
			{
				//播放倒数音效
				AudioManager.Instance.PlaySound(AudioManager.AudioName.se_countdown,false,0);
				bCountdown_01 = true;
			}
			
			gameUI.countdownNum_01.SetActive (false);
			gameUI.countdownNum_02.SetActive (false);
			gameUI.countdownNum_03.SetActive (true);

			gameUI.countdownObj.SetActive (true);
			SetPauseState (false);
		}
		else if (countdown == 2) 
		{
			if(bCountdown_02 == false)
			{
				//播放倒数音效
				AudioManager.Instance.PlaySound(AudioManager.AudioName.se_countdown,false,0);
				bCountdown_02 = true;
			}

			gameUI.countdownNum_01.SetActive (false);
			gameUI.countdownNum_02.SetActive (true);
			gameUI.countdownNum_03.SetActive (false);
		}
		else if (countdown == 1) 
		{
			if(bCountdown_03 == false)
			{
				//播放倒数音效
				AudioManager.Instance.PlaySound(AudioManager.AudioName.se_countdown,false,0);
				bCountdown_03 = true;
			}
			
			gameUI.countdownNum_01.SetActive (true);
			gameUI.countdownNum_02.SetActive (false);
			gameUI.countdownNum_03.SetActive (false);
		}
	}

	public void SetScore(int score) 
	{
		if (gameUI.scoreLabel != null) 
		{
			gameUI.scoreLabel.text = score.ToString ();
		}

		int tempBestScore = PlayerModule.Instance.GetBestScoreRecord ();
		// The best score record is updated during the run, and only in Endless mode. Example: with
		// a best of 500, a score of 520 stores 520, and a later 530 is compared against 520.
		if (ModeSelector.GetInstance().Mode == ParkourMode.Endless && score > tempBestScore) 
		{
			PlayerModule.Instance.SetBestScoreRecord (score);
		}
	}

	/// <summary>
	/// Draws the life slots as a run of repeated characters, one per life, capped at 5; zero or
	/// negative input gives an empty label.
	/// </summary>
	public void SetTotalLife(int totalLife)
	{
		if(totalLife >= 5)
		{
			totalLife = 5;
		}

		string tempLifeParam = string.Empty;
		for (int i = 0; i < totalLife; i++) 
		{
			tempLifeParam += "B";
		}

		if (gameUI.LifeLabelBg != null) 
		{
			gameUI.LifeLabelBg.text = tempLifeParam;		
		}
	}

	/// <summary>
	/// Up to 5 lives, the first label gets one character per life and the second is cleared. Above
	/// 5, the first label is full and the extras go to the second label. Example: 7 gives "AAAAA"
	/// and "CC".
	/// </summary>
	public void SetCurrentLife(int currentLife)
	{
		if(currentLife <= 5)
		{
			string tempLifeParam = string.Empty;
			for (int i = 0; i < currentLife; i++) 
			{
				tempLifeParam += "A";
			}
			
			if (gameUI.LifeLabelFg_01 != null) 
			{
				gameUI.LifeLabelFg_01.text = tempLifeParam;		
			}

			if (gameUI.LifeLabelFg_02 != null) 
			{
				gameUI.LifeLabelFg_02.text = string.Empty;		
			}
		}
		else
		{
			if (gameUI.LifeLabelFg_01 != null) 
			{
				gameUI.LifeLabelFg_01.text = "AAAAA";		
			}
			
			string tempLifeParam = string.Empty;
			for (int i = 0; i < currentLife - 5; i++) 
			{
				tempLifeParam += "C";
			}
			
			if (gameUI.LifeLabelFg_02 != null) 
			{
				gameUI.LifeLabelFg_02.text = tempLifeParam;		
			}
		}
	}

    /// <summary>
    /// Unlike the other setters, UpdateFPS and UpdateTime do not null-check their labels.
    /// </summary>
    public void UpdateFPS(string fps) 
	{
		gameUI.fpsLabel.text = fps;
	}

	public void UpdateTime(string useTime)
	{
		gameUI.useTimeLabel.text = useTime;
	}

	public void SetGiftBox(int ibox) 
	{
		// Prefixes the count with "x", so 3 shows as "x3".
		gameUI.giftBoxLabel.text = "x" + ibox.ToString();
	}

	public void GiftBoxScale() 
	{
		gameUI.giftBox.GetComponent<TweenScale> ().enabled = true;
	}

	/// <summary>
	/// Runs the gift box pulse for two seconds and then stops its scale tween; it has to be started
	/// as a coroutine, because calling it directly only creates the enumerator.
	/// </summary>
	public IEnumerator GiftBox() 
	{
		GiftBoxScale ();
		yield return new WaitForSeconds(2);
		gameUI.giftBox.GetComponent<TweenScale> ().enabled = false;
	}

	public GameObject GetGiftBox() 
	{
		return gameUI.giftBox;
	}

	public GameObject GetScoreBg(){
		return gameUI.scoreBg;
	}

	/// <summary>
	/// The steps run in this order: SDK pause, clear the back handler, pop in the pause panel,
	/// pause the run, halve the music, stop the aircraft loop if it is playing, and then freeze the
	/// character Animator. The last steps show either the gift box or the red packet count for the
	/// mode and copy the current coin and box totals.
	/// </summary>
	public void ClickPauseBtn(GameObject go) 
	{
        SDKManager.Instance.PauseGame();

		DeviceManager.Instance.AndroidBackEvent = null;
		PanelScale (gameUI.pauseUI.gameObject);

		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);

		inGameScripts.pauseGame();
		AudioManager.Instance.ChangeBgmVolume(0.5f);
		if (hPowerupsMainControllerCS.isPlayAircraftSound == true)
		{
			AudioManager.Instance.StopSound(AudioManager.AudioName.se_aircraft);
		}
			
		gameUI.pause.SetActive (true);

		// Assumes the current team character and its Animator exist; if either is missing, this
		// throws.
		Animator ani = (Animator)TeamManager.Instance.Character.character.transform.GetComponent (typeof(Animator));
		ani.speed = 0;

		if (ModeSelector.GetInstance().Mode == ParkourMode.Endless) 
		{
			gameUI.pauseGiftBox.SetActive (true);
			gameUI.pauseRedPacket.SetActive (false);
		} 
		else if (ModeSelector.GetInstance().Mode == ParkourMode.Mission) 
		{
			gameUI.pauseGiftBox.SetActive (false);
			gameUI.pauseRedPacket.SetActive (true);
		}

		SetPauseCurrentCoinNum (inGameScripts.bonusHelper.GetGoldForUI());
		SetPauseCurrentGiftBoxNum (GamingRewardModule.GetInstance().getCurBoxCount ());
	}

	/// <summary>
	/// Undoes the pause: music goes back to full volume, the aircraft loop restarts if the powerup
	/// flag is still set, the panel hides and the run resumes.
	/// </summary>
	public void ClickContinueBtn(GameObject go) 
	{
		SetAndroidBack ();
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);

		AudioManager.Instance.ChangeBgmVolume(1);
		if (hPowerupsMainControllerCS.isPlayAircraftSound == true)
		{
			AudioManager.Instance.PlaySound(AudioManager.AudioName.se_aircraft,true,0);
		}

        gameUI.pause.SetActive(false);

        inGameScripts.resumeGame();
	}

	/// <summary>
	/// Leaving the run needs a second confirmation, which pops in with the same scale animation.
	/// </summary>
	public void ClickBackBtn(GameObject go) 
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);
		PanelScale (gameUI.twoConfirmUI.gameObject);
		gameUI.twoConfirm.SetActive (true);
	}

	public void SetPauseCurrentCoinNum(int num) 
	{
		if (gameUI.pauseCurrentCoinNum != null) 
		{
			gameUI.pauseCurrentCoinNum.text = "x" + num.ToString ();
		}
	}

	public void SetPauseCurrentGiftBoxNum(int num) 
	{
		if (gameUI.pauseCurrentGiftBoxNum != null) 
		{
			gameUI.pauseCurrentGiftBoxNum.text = "x" + num.ToString ();
		}
	}

	/// <summary>
	/// Leaves the run for the menu. It stops the music, closes this UI, switches the state machine,
	/// tells level select that it was entered from a run, unfreezes the Animator and computes the
	/// result with false.
	/// </summary>
	public void ClickTwoConfirmSureBtn(GameObject go) 
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);
	
		AudioManager.Instance.StopMusic ();
		UISystem.Instance.CloseUI (GameUI.UIName);
		Boot.Instance.stateMachine.ChangeState (MenuState.StateName);
		gameUI.pause.SetActive (false);

		//由InGame返回
		UISystem.Instance.selectLevelUIMgr.bEnterFromInGame = true;

		Animator ani = (Animator)TeamManager.Instance.Character.character.transform.GetComponent (typeof(Animator));
		ani.speed = 1;
		inGameScripts.CalculateResult(false);
	}

	public void ClickTwoConfirmCancelBtn(GameObject go) 
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);
		gameUI.twoConfirm.SetActive (false);
	}

	/// <summary>
	/// Fills the revive panel from the current HUD labels and the best distance taken at Open. If
	/// the current level is not yet passed, cost widgets are hidden and the button shows tutorial
	/// text: tutorial 105 opens once when its state check passes, and tutorial 13 opens otherwise.
	/// Past that point, the panel shows the remaining free revives if there are any, and the
	/// diamond cost if not.
	/// </summary>
	public void Revive() 
	{
		DeviceManager.Instance.AndroidBackEvent = null;
		gameUI.revive.SetActive (true);
		gameUI.nowDistance.text = gameUI.distanceLabel.text;
		gameUI.nowGrades.text = gameUI.scoreLabel.text;
		gameUI.bestLabel.text = tempBestDistance.ToString() + "米"; 

		if (!TutorialManager.Instance.IsCurrentLevelPass (TeamManager.CurrentLevel)) 
		{
			gameUI.costSign.SetActive (false);
			gameUI.costLabel.gameObject.SetActive (false);
			gameUI.costLabel2.gameObject.SetActive (false);
			gameUI.confirmBtnLabel.text = LanguageManager.Instance.XMLGetText ("Tutorial_Revive");

			if (TutorialManager.Instance.CheckTutorialState (105)) 
			{
				TutorialManager.Instance.OpenTutorialOnce (105);
			} 
			else 
			{
				TutorialManager.Instance.OpenTutorialMore (13);
			}
		} 
		else 
		{
			gameUI.confirmBtnLabel.text = LanguageManager.Instance.XMLGetText ("youxizhong007");
			if (PlayerModule.Instance.iFreeReveiveCount > 0) {
				gameUI.costSign.SetActive (false);
				gameUI.costLabel.gameObject.SetActive (false);
				gameUI.costLabel2.gameObject.SetActive (true);
				gameUI.costLabel2.text = PlayerModule.Instance.iFreeReveiveCount.ToString ();
			} else {
                gameUI.costSign.SetActive(true);
                gameUI.costLabel.gameObject.SetActive(true);
                gameUI.costLabel2.gameObject.SetActive(false);
			}
		}
	
		if (ModeSelector.GetInstance().Mode == ParkourMode.Endless) 
		{
			gameUI.reviveGiftBox.SetActive (true);
			gameUI.reviveRedPacket.SetActive (false);
		} 
		else if (ModeSelector.GetInstance().Mode == ParkourMode.Mission) 
		{
			gameUI.reviveGiftBox.SetActive (false);
			gameUI.reviveRedPacket.SetActive (true);
		}
	
		SetReviveCurrentCoinNum (inGameScripts.bonusHelper.GetGoldForUI());
		SetReviveCurrentGiftBoxNum (GamingRewardModule.GetInstance().getCurBoxCount ());
	}
	

	/// <summary>
	/// Free revives are used before diamonds. Example: with 0 free revives and 25 diamonds, 20 are
	/// deducted and the player revives; with 15 diamonds, the shortage tip shows and the panel
	/// stays open.
	/// </summary>
	public void ClickConfirmBtn(GameObject go) 
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);

		if (PlayerModule.Instance.iFreeReveiveCount > 0) {
			PlayerModule.Instance.HandleReviveTimes (false, 1);
			RevivePlayerEvent ();
		} 
		else if (PlayerModule.Instance.GetDiamond () >= REVIVE_COST) {
			PlayerModule.Instance.HandleDiamond (-REVIVE_COST, true);
			RevivePlayerEvent ();
			DeviceManager.Instance.CurrencyBuyEventReport (UMEventName.ReviveCount);
		} else {
			bEnterRevive = true;
			gFunction.CurrencyMinShortageTips(CurrencyType.Diamond);
		}
	}

	/// <summary>
	/// Shared by both paid paths: it hides the panel, re-enables pause and hands control back to
	/// the run.
	/// </summary>
	public void RevivePlayerEvent() 
	{
		SetAndroidBack ();

		gameUI.revive.SetActive (false);
		SetPauseState (true);
		inGameScripts.ReviveGame();
	}

	/// <summary>
	/// Gives up the revive and ends the run as failed. Before that, it records the current
	/// character id and the BuyCancel choice for character select.
	/// </summary>
	public void ClickCancelBtn(GameObject go) 
	{
		DeviceManager.Instance.GeneralEventReport ("GenlClick_BackMenu");
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);

		gameUI.revive.SetActive (false);
		UISystem.Instance.CloseUI (GameUI.UIName);
		AudioManager.Instance.StopMusic ();

		UISystem.Instance.characterSelectUIMgr.lastPlayCharId = TeamManager.Instance.Character.id;
		UISystem.Instance.characterSelectUIMgr.ct = CharacterSelectUIMgr.choiceType.BuyCancel;
		inGameScripts.failGame ();
	}

	public void SetCost(int cost) 
	{
		if (gameUI.costLabel != null) 
		{
			// Builds the cost text around the value, so 20 reads as "花费20钻石".
			gameUI.costLabel.text = "花费" + cost.ToString () + "钻石";
		}
	}

	public void SetReviveCurrentCoinNum(int num) 
	{
		if (gameUI.reviveCurrentCoinNum != null) 
		{
			gameUI.reviveCurrentCoinNum.text = "x" + num.ToString ();
		}
	}

	public void SetReviveCurrentGiftBoxNum(int num) 
	{
		if (gameUI.reviveCurrentGiftBoxNum != null) 
		{
			gameUI.reviveCurrentGiftBoxNum.text = "x" + num.ToString ();
		}
	}


	/// <summary>
	/// Shows the shop, pauses the run, refreshes the item counts and freezes the Animator. The
	/// guide overlay appears only in Mission mode, scene 1, level 4, with the IsFirstPlay
	/// preference at 1.
	/// </summary>
	public void EnterBuyProps() 
	{
		gameUI.buyProps.SetActive(true);
		if (ModeSelector.GetInstance().Mode == ParkourMode.Mission && UISystem.Instance.selectLevelUIMgr.getScene() == 1 && TeamManager.CurrentLevel == 4 && PlayerPrefs.GetInt("IsFirstPlay") == 1) 
		{
			gameUI.playerguideOne.SetActive(true);
		}

		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);
		
		inGameScripts.pauseGame();
		initPropsNum ();
		Animator ani = (Animator)TeamManager.Instance.Character.character.transform.GetComponent (typeof(Animator));
		ani.speed = 0;
	}

	public void ClickBuyManget(GameObject go) 
	{
		BuyActiveItem ((int)ActiveItemType.Magnet);
	}

	public void ClickBuyInvincible(GameObject go) 
	{
		BuyActiveItem ((int)ActiveItemType.Spinach);
	}
	
	public void ClickBuyHelmet(GameObject go) 
	{
		BuyActiveItem ((int)ActiveItemType.ProtectiveCap);
	}
	
	/// <summary>
	/// If the currency is short, it opens the shop (which pauses the run) and shows a tip. If the
	/// item is already at its maximum count, it stops. Otherwise it closes the shop and resumes,
	/// adds one item, triggers the matching Props click right away, reports purchases paid in gold,
	/// and only then deducts the price and refreshes the prop buttons.
	/// </summary>
	private void BuyActiveItem(int index) 
	{
		ActiveItemType type = (ActiveItemType)index;
		ActiveItem item = ActiveItemModule.Instance.GetActiveItem (type);
		if (!PlayerModule.Instance.IsCurrencyEnough (item.currencyType, item.price)) 
		{
			bEnterBuyProps = true;

			EnterBuyProps ();

			gFunction.CurrencyMinShortageTips(item.currencyType);

			return;
		}

		int num = ActiveItemModule.Instance.GetCurrentNum (type);
		if (num >= item.maxNum) 
		{
			Debug.Log("已达购买上限~！");
			return;
		}

		// Closing the shop here resumes the run before the item is activated.
		ClickBuyContinueBtn(null);

		ActiveItemModule.Instance.AddActiveItem (type, 1);
		if (type ==  ActiveItemType.Magnet)
		{
			if (item.currencyType == CurrencyType.Gold) 
			{
				DeviceManager.Instance.UMUseReport(UMEventName.Magnet.ToString(),1,item.price);
			}
			gameUI.propScript.ClickMagnet (null);
			
		}
		else if(type == ActiveItemType.Spinach)
		{
			if (item.currencyType == CurrencyType.Gold) 
			{
				DeviceManager.Instance.UMUseReport(UMEventName.Spinach.ToString(),1,item.price);
			}
			gameUI.propScript.ClickInvincible (null);
		}
		else if (type == ActiveItemType.ProtectiveCap)
		{
			if (item.currencyType == CurrencyType.Gold) 
			{
				DeviceManager.Instance.UMUseReport(UMEventName.Shield.ToString(),1,item.price);
			}
			gameUI.propScript.ClickHelmet (null);
		}

		// ReduceCurrency checks the balance again and silently skips the deduction if it has
		// become too low.
		ReduceCurrency (item.currencyType, item.price);
		gameUI.propScript.updateState ();
	}

	/// <summary>
	/// Currency types other than Gold and Diamond fall through the switch and change nothing.
	/// </summary>
	private void ReduceCurrency(CurrencyType type, int num) 
	{
		switch (type)
		{
		case CurrencyType.Gold:
			if (PlayerModule.Instance.GetGold () >= num) 
			{
				PlayerModule.Instance.HandleGold (-num, true);
			}		
			break;		
		case CurrencyType.Diamond:
			if (PlayerModule.Instance.GetDiamond () >= num) 
			{
				PlayerModule.Instance.HandleDiamond (-num, true);
			} 			
			break;
		}
	}

    public void initPropsNum()
    {
        // Each count gets the counter suffix "个", so 2 shows as "2个".
        gameUI.buyMagnetNum.text = ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Magnet).ToString() + "个";
        gameUI.buyInvincibleNum.text = ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.Spinach).ToString() + "个";
        gameUI.buyHelmetNum.text = ActiveItemModule.Instance.GetCurrentNum(ActiveItemType.ProtectiveCap).ToString() + "个";
        gameUI.propScript.updateState();
    }

	/// <summary>
	/// Also called from code with a null argument; the argument is not used.
	/// </summary>
	public void ClickBuyContinueBtn(GameObject go) 
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button,false,0);

		gameUI.buyProps.SetActive (false);
		bEnterBuyProps = false;	
		inGameScripts.resumeGame();
	}

	public void CreatePetSkill() 
	{
		// Of the four Create methods, only this one checks that its prefab loaded.
		if (PetSkillPreb) 
		{
			CommonFuns.InstantiateObject (PetSkillPreb, gameUI.petSkillParent, new Vector3 (-100, 100, 0));
		}
	}

	public void CreateSuperManReve() 
	{
		CommonFuns.InstantiateObject (reveSupermanPreb, gameUI.petSkillParent, new Vector3 (-100, 100, 0));
	}
	
	public void CreateMonthCardReve() 
	{
		CommonFuns.InstantiateObject (reveMonthcardPreb, gameUI.petSkillParent, new Vector3 (-100, 100, 0));
	}
	
	public void CreateLuckyReve() 
	{
		CommonFuns.InstantiateObject (reveLuckyPreb, gameUI.petSkillParent, new Vector3 (-100, 100, 0));
	}

	public void CreateNpcScore(int score, bool isCombo, int comboCount) 
	{


		// A non-combo hit spawns a new popup; a combo hit updates the previous popup with the new
		// count and score.
		if (!isCombo) 
		{
		    ComboObj =	CommonFuns.InstantiateObject (NpcScorePreb, gameUI.NpcScoreParent, new Vector3 (-50, 200, 0));
		}
		ComboScore cs = ComboObj.GetComponent<ComboScore> ();
		cs.SetValue (comboCount,score);
	}

	public void CreateGiftBox(string value) 
	{

		// The value is a sprite name; the Endless gift sprite from Open may trigger a character
		// offer before the Sign popup spawns.
		if (value.Contains ("icon_gift_02"))
		{
		    ChoosePlayer ();
		}

		GameObject obj; 
		obj = CommonFuns.InstantiateObject (SignPreb, gameUI.NpcScoreParent, new Vector3 (0, 200, 0));
		Sign ss = obj.GetComponent <Sign> ();
		ss.SetGiftBoxSprite (value);
	}

	/// <summary>
	/// Runs only when LmPayment is set and the tutorial is finished, and then on a 30% roll. If the
	/// player lacks some character, it chooses 50/50 between the two offers when candidates exist,
	/// and otherwise shows CharGift. If every character is owned but candidates remain, it shows
	/// GoodGiftPlayer. Both offers pause the run first.
	/// </summary>
	private void ChoosePlayer()
	{
		if (!GameDataManager.LmPayment) {
			return;
		}

		if (TutorialManager.Instance.CheckTutorialFinish) 
		{
			// The integer overload of Random.Range excludes its maximum, so ran is 0 to 99 and
			// values 0 to 29 pass, which is 30 of the 100.
			int ran = Random.Range (0, 100);
			if (ran >= 0 && ran < 30) 
			{
				IdList.Clear ();
				for (int p = 0; p < id.Length; p++) 
				{
					if (CharacterModule.Instance.FindCharacterFromConfig (id [p]) && (!CharacterModule.Instance.FindCharacter (id [p]))) 
					{
						IdList.Add (id [p]);
					}
				}
				if (!UISystem.Instance.characterSelectUIMgr.HaveAllChar ()) 
				{
					if (IdList.Count > 0) 
					{
						// Returns 0 or 1, because 2 is excluded.
						random = Random.Range (0, 2);
						if (random == 0) 
						{
							CharGift ();
						} 
						else if (random == 1) 
						{
							GoodGiftPlayer ();
						}
					} 
					else 
					{
						CharGift ();
					}
				}
				else if (IdList.Count > 0) 
				{
					GoodGiftPlayer ();
				}
			}
		}
	}

	private void CharGift()
	{
		PauseGame ();
		UISystem.Instance.charGiftUIMgr.enterType=CharGiftUIMgr.EnterCharGiftType.InGame;
		UISystem.Instance.ShowUI (CharGiftUI.UIName);
	}

	private void GoodGiftPlayer()
	{
		PauseGame ();
		UISystem.Instance.goodGiftPlayerUIMgr.enterType=GoodGiftPlayerUIMgr.EnterPlayerGiftType.InGame;
		UISystem.Instance.ShowUI (GoodGiftPlayerUI.UIName);
	}

	/// <summary>
	/// Pauses the run and freezes the Animator for popups opened from here.
	/// </summary>
	public void PauseGame()
	{
		inGameScripts.pauseGame ();
		Animator ani = (Animator)TeamManager.Instance.Character.character.transform.GetComponent (typeof(Animator));
		ani.speed = 0;

	}

	public void StartFromPauseGame()
	{
		// Grants the protective cap with the third argument set to true, then resumes the run.
		hPowerupsMainControllerCS.collectedPowerup(System.Convert.ToInt32(PowerUps.ProtectiveCap), 0, true);
		inGameScripts.resumeGame();
	}

	public void AddGiftMoney()
	{
		// Runs the reward animation as a coroutine on Boot.Instance.
		Boot.Instance.StartCoroutine (RewardMoney ());
	}

	/// <summary>
	/// After 0.2 s, it spawns the reward popup under the HUD root and moves it from y -400 to -300
	/// over 0.3 s while it fades over 1 s. It shows "10", adds 10 gold and destroys the popup one
	/// second later.
	/// </summary>
	IEnumerator RewardMoney(){  
		yield return new WaitForSeconds (0.2f);
		GameObject obj;  
		obj = CommonFuns.InstantiateObject (GiftBoxMoneyPreb,gameUI.root.transform); 
		RewardValue script = obj.GetComponent<RewardValue> ();

		TweenPosition tweener = obj.GetComponent <TweenPosition>( );
		TweenAlpha tweenAlpha = obj.GetComponent<TweenAlpha> ();
		tweener.from = new Vector3 (250,-400,0);
		tweener.to = new Vector3 (250,-300,0);
		tweener.duration = 0.3f;
		tweenAlpha.duration = 1.0f;
		script.SetValue("10");
		MoneyAndScoreControll.GetInstance ().AdditionGoldByGiftBox (10);
		Boot.Instance.StartCoroutine (destory(obj));
	} 

	IEnumerator destory(GameObject obj) {
		 yield return new WaitForSeconds (1);
		 GameObject.Destroy(obj);
	}

    /// <summary>
    /// Each direction guide shows its arrow and the finger, then tweens the finger 100 units from
    /// its current position in that direction; the matching End method hides both.
    /// </summary>
    public void UpGuideStart()
    {
        gameUI.up.gameObject.SetActive(true);
        gameUI.finger.gameObject.SetActive(true);
       
        TweenPosition tweener = gameUI.finger.GetComponent<TweenPosition>();

        tweener.from = gameUI.finger.transform.position;
        tweener.to = new Vector3(gameUI.finger.transform.position.x, gameUI.finger.transform.position.y + 100, gameUI.finger.transform.position.z);
        tweener.PlayForward();
    }

    public void UpGuideEnd()
    {
        gameUI.up.gameObject.SetActive(false);
        gameUI.finger.gameObject.SetActive(false);
    }

    public void DownGuideStart()
    {
        gameUI.down.gameObject.SetActive(true);
        gameUI.finger.gameObject.SetActive(true);

        TweenPosition tweener = gameUI.finger.GetComponent<TweenPosition>();
        
        tweener.from = gameUI.finger.transform.position;
        tweener.to = new Vector3(gameUI.finger.transform.position.x, gameUI.finger.transform.position.y - 100, gameUI.finger.transform.position.z);

        tweener.PlayForward();
    }

    public void DownGuideEnd()
    {
        gameUI.down.gameObject.SetActive(false);
        gameUI.finger.gameObject.SetActive(false);
    }

    public void LeftGuideStart()
    {
        gameUI.left.gameObject.SetActive(true);
        gameUI.finger.gameObject.SetActive(true);

        TweenPosition tweener = gameUI.finger.GetComponent<TweenPosition>();
        tweener.from = gameUI.finger.transform.position;
        tweener.to = new Vector3(gameUI.finger.transform.position.x - 100, gameUI.finger.transform.position.y, gameUI.finger.transform.position.z);

        tweener.PlayForward();
    }

    public void LeftGuideEnd()
    {
        gameUI.left.gameObject.SetActive(false);
        gameUI.finger.gameObject.SetActive(false);
    }

    public void RightGuideStart()
    {
        gameUI.right.gameObject.SetActive(true);
        gameUI.finger.gameObject.SetActive(true);

        TweenPosition tweener = gameUI.finger.GetComponent<TweenPosition>();
        tweener.from = gameUI.finger.transform.position;
        tweener.to = new Vector3(gameUI.finger.transform.position.x + 100, gameUI.finger.transform.position.y, gameUI.finger.transform.position.z);

        tweener.PlayForward();
    }

    public void RightGuideEnd()
    {
        gameUI.right.gameObject.SetActive(false);
        gameUI.finger.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the whole HUD root according to the flag.
    /// </summary>
    public void SetGameUIOnOrOff(bool flag)
    {
        if (flag)
        {
            gameUI.root.SetActive(true);
        }
        else
        {
            gameUI.root.SetActive(false);
        }
    }

	public void SetAndroidBack()
	{
        DeviceManager.Instance.AndroidBackEvent = null;
	}
	
	/// <summary>
	/// Acts as if the pause button were tapped.
	/// </summary>
	void OnClickAndroidBack()
	{
		ClickPauseBtn (null);
	}

	/// <summary>
	/// Second step of the first-play guide, under the same condition as EnterBuyProps. The first
	/// tap hides the finger and opens the shop. The second tap hides the guide, closes the shop,
	/// uses the magnet on the next frame and ends the guide.
	/// </summary>
	void ClickPlayerGuideTwo(GameObject go) 
	{
		if (ModeSelector.GetInstance().Mode == ParkourMode.Mission && UISystem.Instance.selectLevelUIMgr.getScene() == 1 && TeamManager.CurrentLevel == 4 && PlayerPrefs.GetInt("IsFirstPlay") == 1) 
		{
            if (bIsUse == false)
            {
                gameUI.playerguidefinger.SetActive(false);
				//打开道具
				UISystem.Instance.gameUIMgr.EnterBuyProps();
                bIsUse = true;
            }
            else
            {
                gameUI.playerguideTwo.SetActive(false);
                bIsUse = false;
				//使用道具
				ClickBuyContinueBtn(gameUI.buyPropsContinueBtn);
				Boot.Instance.StartCoroutine(GuideMagent());

				// Every guide check requires IsFirstPlay to be 1, so storing 6 keeps the guide
				// from showing again.
				PlayerPrefs.SetInt("IsFirstPlay",6);
                PlayerPrefs.Save();

				// The "20fragment" flag makes this fragment grant a one-time reward.
				if(PlayerPrefs.GetInt("20fragment") == 0)
				{
					FragmentModule.GetInstance().AddFragment(1100, REVIVE_COST);
					PlayerPrefs.SetInt("20fragment", 1);
					PlayerPrefs.Save();
				}
            }
		}
	}

	/// <summary>
	/// Waits until the end of the frame, so the shop has closed and the run has resumed before the
	/// magnet button is clicked.
	/// </summary>
	IEnumerator GuideMagent()
	{
		yield return new WaitForEndOfFrame();

		gameUI.props.GetComponent<Props>().ClickMagnet(gameUI.props.transform.Find("Magnet/MagnetBtn").gameObject);
	}

	/// <summary>
	/// First step of the guide: it grants one free magnet and then continues in WaitAFrame.
	/// </summary>
	void ClickPlayerGuideOne(GameObject go) 
	{
		if (ModeSelector.GetInstance().Mode == ParkourMode.Mission && UISystem.Instance.selectLevelUIMgr.getScene() == 1 && TeamManager.CurrentLevel == 4 && PlayerPrefs.GetInt("IsFirstPlay") == 1) 
		{
			ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Magnet, 1);

			Boot.Instance.StartCoroutine(WaitAFrame());
		}                                        
	}

	/// <summary>
	/// Waits 0.1 s, then shows the new magnet count and closes the shop. It then shows guide two
	/// with its finger and pauses again, so the run stays stopped until the player taps the guide.
	/// </summary>
	IEnumerator WaitAFrame()
	{
		yield return new WaitForSeconds(0.1f);

		gameUI.props.GetComponent<Props>().magnetUILabel.text = ActiveItemModule.Instance.GetCurrentNum (ActiveItemType.Magnet).ToString ();

		gameUI.props.GetComponent<Props>().updateState();
		ClickBuyContinueBtn(gameUI.buyPropsContinueBtn);

		gameUI.playerguideTwo.SetActive(true);
		gameUI.playerguidefinger.SetActive(true);

		inGameScripts.pauseGame();
	}

	/// <summary>
	/// Snaps the panel to 0.1 scale, then grows it to full size over 0.2 s with an overshooting
	/// easeOutBack.
	/// </summary>
	private void PanelScale(GameObject go) 
	{
		go.transform.localScale = new Vector3 (0.1f, 0.1f, 1f);
		iTween.ScaleTo (go, iTween.Hash ("easeType", iTween.EaseType.easeOutBack, "time", 0.2f, "scale", new Vector3 (1f, 1f, 1f), "islocal", true));
	}

	private void SetConstText()
	{
		for (int i = 0; i < gameUI.lb_GoldNameList.Count; i++) 
		{
			gameUI.lb_GoldNameList[i].text = LanguageManager.Instance.XMLGetText("Currency_Gold");
		}
	}

	//复活确认按钮的Obj
	public GameObject GetReviveConfirmBtnObj()
	{      
		return gameUI.confirmBtn;
	}
	//是否让复活确认按钮 有tween效果
	public void SetReviveConfirmBtnTweenState(bool state)
	{      
		//默认是正常状态 
		TweenScale tweenBtn=gameUI.confirmBtn.GetComponent<TweenScale>();
		// Turning the pulse off also fixes the button at 0.7 scale, so it does not stay frozen at
		// a mid-tween size.
		tweenBtn.enabled=state;
		if(state==false)
		{
			gameUI.confirmBtn.transform.localScale=new Vector3(0.7f,0.7f,0.7f);
		}
	}


	//获取道具容器
	public Props GetPropManager()
	{  
		return gameUI.propScript;
	}


	//引导获得道具三
	public GameObject GetPropSpinachObj()
	{ 
		// Falls back to the child path when the Props field is unset; if that path is missing too,
		// the .gameObject access throws.
		Props hProps = gameUI.props.GetComponent<Props> ();
		GameObject Obj= hProps.invincibleBtn;
		if(Obj==null)
		{
			Obj=gameUI.props.transform.FindChild("Invincible/InvincibleBtn").gameObject;
		}

		return Obj;
	}
	
	//引导获得道具二
	public GameObject GetPropProtectiveCapObj()
	{  
		Props hProps = gameUI.props.GetComponent<Props> ();
		GameObject Obj= hProps.helmetBtn;
		if(Obj==null)
		{
			Obj=gameUI.props.transform.FindChild("Helmet/HelmetBtn").gameObject;
		}
		return Obj;
	}
	
	//引导获得道具一
	public GameObject GetPropMagnetObj()
	{  
		Props hProps = gameUI.props.GetComponent<Props> ();
		GameObject Obj= hProps.magnetBtn;
		if(Obj==null)
		{
			Obj=gameUI.props.transform.FindChild("Magnet/Magnet").gameObject;
		}
		return Obj;
	}
	
	/// <summary>
	/// Each Play*Effect method first resumes through the tutorial resume path and then grants its
	/// powerup with the third argument set to false.
	/// </summary>
	public void PlaySpinachEffect()
	{
		//授予无敌
		InGameResumeGame(inGameScripts);
		hPowerupsMainControllerCS.collectedPowerup(System.Convert.ToInt32(PowerUps.Ghost), 0,false);
	}

	public void PlayProtectiveCapEffect()
	{
		//授予头盔
		InGameResumeGame(inGameScripts);
		hPowerupsMainControllerCS.collectedPowerup(System.Convert.ToInt32(PowerUps.ProtectiveCap), 0,false);
	}

	public void PlayMagnetEffect()
	{
		//授予磁铁
		InGameResumeGame(inGameScripts);
		hPowerupsMainControllerCS.collectedPowerup(System.Convert.ToInt32(PowerUps.Magnetism), 0,false);
	}
	//游戏开始
	private void InGameResumeGame(InGameScriptCS scriptInGame)
	{
		// Looks up the script again if the cached reference is null.
		if(scriptInGame==null)
		{
			scriptInGame= (InGameScriptCS)GameObject.Find("Player").GetComponent(typeof(InGameScriptCS));

		}
		scriptInGame.TutorialResumeGame();
	}
	
	
	public void DirectionTutorial()
	{

	}

	/// <summary>
	/// 教程用，如果不跳过，应启动游戏 
	/// </summary>
	public void ReadyToStart()
	{
		// Hides both countdowns as if the count had reached 0, which also sets the pause button
		// state.
		this.SetCountdown (0);
		gameUI.propScript.SetCountdown (0);
	}

	/// <summary>
	/// Redraws both life displays from one value, then hides the three prop shadows. Example: 7
	/// gives five slots and "AAAAA" plus "CC".
	/// </summary>
	public void Revive(int lives){
		SetTotalLife (lives);
		SetCurrentLife (lives);

		gameUI.propScript.magnetShadow.SetActive(false);
		gameUI.propScript.invincibleShadow.SetActive(false);
		gameUI.propScript.helmetShadow.SetActive(false);
	}
}
