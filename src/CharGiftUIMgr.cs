/*
 * Controls the character gift purchase pop-up, which can be opened from several screens. Callers
 * set enterType so that closing or buying returns control to the right screen. Init builds the
 * view, wires the close, buy and shadow taps, and shows a price text when a cash price exists.
 * Open bounces the panel in and starts a countdown from the "CharGift" schedule.
 * BuyCharGiftSuccess handles a completed purchase: it grants the gift's characters, removes the
 * pop-up and restores the calling screen.
 */
using UnityEngine;

public class CharGiftUIMgr:BaseUIMgr
{
	public enum EnterCharGiftType
	{
		Normal,
        SelectLevel,
		InGame,
		CharacterSelect,
	}

	/// <summary>
	/// Set by the caller before opening. It is reset to Normal after closes from SelectLevel or
	/// CharacterSelect and after purchases from anywhere except InGame. InGame is never reset here.
	/// </summary>
	public EnterCharGiftType enterType;
	public CharGiftUI charGiftUI;
    /// <summary>
    /// Cleared on every close, and on every purchase except those made from InGame.
    /// </summary>
    public bool isFirstLanding = true;

    public CharGiftUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(CharGiftUI.UIName, this);
    }

    public override void Init ()
    {
        // The back handler is set in Init rather than Open. Close hands the back key to the menu.
        DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;
        charGiftUI = new CharGiftUI ();
        UIEventListener.Get(charGiftUI.closeBtn).onClick = OnClickCloseBtn;
        UIEventListener.Get(charGiftUI.buyBtn).onClick = OnClickBuyBtn;
        UIEventListener.Get(charGiftUI.shadow).onClick = OnClickShadow;

        int charGiftCash = SDKManager.Instance.GetCashPrice(7);
        // A zero price leaves the default label and the tips visible. Otherwise "@@" in the
        // template becomes the price converted by FenToYuan, and the tips are hidden.
        if (charGiftCash != 0)
        {
            charGiftUI.buyBtnLabel.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", CommonFuns.FenToYuan(charGiftCash));
            charGiftUI.tipsObj.SetActive(false);
        }
    }

    public override void Open ()
    {
		CommonFuns.PlayTweenBounceInAnim (charGiftUI.giftAnim, 0.4f, new Vector3 (-400f, -25f, 0f), new Vector3 (0, -25f, 0f), null);
		// When LmPayment is set, the "BuyBtn/Label" child is hidden. The same flag enables buying
		// by tapping the shadow.
		if (GameDataManager.LmPayment) {
			charGiftUI.label.SetActive (false);
		} else {
			charGiftUI.label.SetActive (true);
		}
        int charGiftCash = SDKManager.Instance.GetCashPrice(7);
        UpdateTimeInfo();
    }

    public override void Close ()
    {
        UISystem.Instance.menuUIMgr.SetAndroidBack();
    }

    private void UpdateTimeInfo()
    {
        UITimeLabel tl=charGiftUI.uiRoot.Find("Anim/BuyBtn/LabelTime").GetComponent<UITimeLabel>();
		// Starts the countdown from the remaining time of the "CharGift" schedule, cast to long.
		tl.Value = (long)Schedule<string>.GetRemainTime("CharGift");
		tl.Run = true;
    }

    //重新计时
    public void RestartTimeInfo()
    {
        UITimeLabel tl = charGiftUI.uiRoot.Find("Anim/BuyBtn/LabelTime").GetComponent<UITimeLabel>();
        tl.Value = (long)Schedule<string>.GetRemainTime("CharGift");
        tl.Run = true;
    }


    //事件处理
    private void OnClickCloseBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound ( AudioManager.AudioName.se_button, false, 0 );
        isFirstLanding = false;
        // Restores the calling screen according to enterType. SelectLevel gets back its back key
        // and touch input, InGame resumes the paused game, and CharacterSelect gets its close
        // handler back on the back key. Normal only deletes the UI.
        UISystem.Instance.DelUI("CharGiftUI");
        if ( enterType == EnterCharGiftType.SelectLevel)
        {
            UISystem.Instance.selectLevelUIMgr.SetAndroidBack();
            UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
            enterType = EnterCharGiftType.Normal;
        }
        else if ( enterType == EnterCharGiftType.InGame)
        {
            UISystem.Instance.gameUIMgr.StartFromPauseGame();
        }
        else if ( enterType == EnterCharGiftType.CharacterSelect)
        {
            DeviceManager.Instance.AndroidBackEvent = UISystem.Instance.characterSelectUIMgr.CloseCharacterSelectUI;
            enterType = EnterCharGiftType.Normal;
        }
    }

    private void OnClickBuyBtn(GameObject go)
	{
        AudioManager.Instance.PlaySound ( AudioManager.AudioName.se_button, false, 0 );
        int charGiftCash = SDKManager.Instance.GetCashPrice(7);
        string description = LanguageManager.Instance.XMLGetText("Rmb_Char_Gift");
        description = description.Replace("@@", CommonFuns.FenToYuan(charGiftCash));
        // The price is put into the description in place of "@@". The purchase itself continues in
        // gFunction.BuyItem under CallType.BuyCharGift.
        gFunction.BuyItem(description, PurchaseHelper.CallType.BuyCharGift, 20, charGiftCash);

        // SelectLevel and InGame report as Pop and CharacterSelect as Genl. Normal leaves
        // umEventType unchanged.
        if (enterType == EnterCharGiftType.SelectLevel || enterType == EnterCharGiftType.InGame)
        {
            SDKManager.Instance.umEventType = UMEventType.Pop;
        }
        else if (enterType == EnterCharGiftType.CharacterSelect)
        {
            SDKManager.Instance.umEventType = UMEventType.Genl;
        }

        SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyCharGift, true);
	}

    private void OnClickShadow(GameObject go)
    {
		// The shadow acts as a buy button only when LmPayment is true.
		if ( GameDataManager.LmPayment)
		{
            AudioManager.Instance.PlaySound ( AudioManager.AudioName.se_button, false, 0 );
            OnClickBuyBtn(charGiftUI.buyBtn);
		}
    }

    public void BuyCharGiftSuccess()
	{
		Debug.Log ("buy chargift!");

        BuySuccess();
        UISystem.Instance.DelUI("CharGiftUI");
        // SelectLevel reopens touch input. InGame resumes the game and returns early, skipping
        // both resets below. Other entry types refresh character select only if this is not the
        // first landing or the top bar's back button is available.
        if (enterType == EnterCharGiftType.SelectLevel)
        {
            UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
        }
        else if (enterType == EnterCharGiftType.InGame)
        {
            UISystem.Instance.gameUIMgr.StartFromPauseGame();
            return;
        }
        else
        {
            if (!isFirstLanding || UISystem.Instance.topStatusUIMgr.IsBackButtonAvailabel())
            {
                UISystem.Instance.characterSelectUIMgr.GetCharGiftSuccess();
                UISystem.Instance.characterSelectUIMgr.characterSelcetUI.fragmentLabel.gameObject.SetActive(false);
            }
        }
        enterType = EnterCharGiftType.Normal;
        isFirstLanding = false;
	}

    private void BuySuccess()
    {
        // Only ids that exist in the config and are not yet owned are added, so a repeat purchase
        // adds nothing. Each added character raises the character-count achievement and the
        // achievement tied to its id.
        int[] idCharactInGift = new int[5] { 10002, 10003, 10004, 10005, 10006 };
        foreach(int id in idCharactInGift)
        {
            if ( CharacterModule.Instance.FindCharacterFromConfig(id) && !CharacterModule.Instance.FindCharacter(id))
            {
                CharacterModule.Instance.AddItem(id);
                AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_characters, 1);
                switch ( id)
                {
                    case 10002:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_captain, 1);
                        break;
                    case 10003:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_cowboy, 1);
                        break;
                    case 10004:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_american, 1);
                        break;
                    case 10005:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_picheng, 1);
                        break;
                    case 10006:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_superman, 1);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The back key behaves exactly like the close button.
    /// </summary>
    private void OnClickAndroidBackButton()
    {
        OnClickCloseBtn(charGiftUI.closeBtn);
    }

    private void SetConstLabelText()
	{
		charGiftUI.titleLabel.text = string.Empty;
		charGiftUI.buyBtnLabel.text = string.Empty;
	}

    private void OnCoolDownFinish(int time)
    {
    }
}
