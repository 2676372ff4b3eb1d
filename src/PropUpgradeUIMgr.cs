/*
 * Drives the item-upgrade panel. The constructor registers this manager with UISystem, and Init
 * builds the view and binds the close and upgrade buttons. SetItemType must run before the panel
 * is useful, because it loads the item, its max level and its fragment counts, then fills the
 * labels. Open hides the animated root, waits 0.1 seconds in a coroutine and slides it in, and
 * both buttons ignore clicks until that slide-in's callback sets m_bAnimFinish. An upgrade with
 * enough fragments goes through ActiveItemModule, then reloads state and plays an effect; with too
 * few fragments it hands off to PurchaseHelper instead.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 道具升级UI管理器
/// </summary>
public class PropUpgradeUIMgr : BaseUIMgr
{
	#region 字段
	/// <summary>
	/// Created in Init; every other method dereferences it, so Init must run before Open,
	/// SetItemType or any click.
	/// </summary>
	private PropUpgradeUI propUpgradeUI;
	private ActiveItemType m_ActiveItemType;
	private ActiveItem m_ActiveItem;
	/// <summary>
	/// Set in SetItemType and compared against the item's level in RefreshItemInfo to pick the
	/// max-level or the normal layout.
	/// </summary>
	private int m_MaxLevel = 0;
	/// <summary>
	/// Both counts are reloaded by UpdateItemFragment; UpgradeButtonClicked compares them to choose
	/// between upgrading and buying.
	/// </summary>
	private int m_NeedFragment = 0;		//升级道具所需要的碎片
	private int m_CurrentFragment = 0;	//当前拥有的道具碎片;
	/// <summary>
	/// Reset to false in Open and set to true by AnimationFinish; both button handlers return early
	/// while it is false, so clicks during the slide-in are dropped.
	/// </summary>
	private bool m_bAnimFinish = false;	//动画播放结束标志
	#endregion

	#region 构造函数
	public PropUpgradeUIMgr()
	{
		// Registers under PropUpgradeUI.UIName so UISystem can look this manager up by that name.
		UISystem.Instance.RegisterUIMgr (PropUpgradeUI.UIName, this);
	}
	#endregion

	#region Override Method
	/// <summary>
	/// 初始化UI
	/// </summary>
	public override void Init()
	{
		propUpgradeUI = new PropUpgradeUI ();

		//Title
		LanguageManager languageManager = LanguageManager.Instance;
		propUpgradeUI.lb_Title.text = languageManager.XMLGetText ("Prop_Upgrade_Tile");
		propUpgradeUI.lb_Upgrade.text = languageManager.XMLGetText ("Item_Level_Up");
		propUpgradeUI.lb_NextEffectTitle.text = languageManager.XMLGetText ("Prop_Upgrade_Next");
		propUpgradeUI.lb_MaxLevel.text = languageManager.XMLGetText ("Item_Max_Level");

		//按钮
		UIEventListener.Get (propUpgradeUI.bt_Close).onClick = ClosePropUpgradeUI;
		// onClick is assigned rather than added to, so binding again replaces these handlers
		// instead of stacking them.
		UIEventListener.Get (propUpgradeUI.bt_Upgrade).onClick = UpgradeButtonClicked;
	}

	/// <summary>
	/// UI打开
	/// </summary>
	public override void Open()
	{
		// Reset on every open so the buttons stay inert until this opening's animation has
		// finished.
		m_bAnimFinish = false;
		// Hidden before the delay so the panel does not show at its final spot before sliding in.
		propUpgradeUI.obj_Animation.SetActive (false);
		Boot.Instance.StartCoroutine (PlayEnterWait ());
	}

	/// <summary>
	/// UI关闭
	/// </summary>
	public override void Close()
	{
        
	}

	/// <summary>
	/// 彻底销毁UI
	/// </summary>
	public override void Destroy()
	{
        
	}
	#endregion

	#region 动画相关
	/// <summary>
	/// 播放进入动画前等待0.1的时间
	/// </summary>
	/// <returns>The enter wait.</returns>
	private IEnumerator PlayEnterWait()
	{
		yield return new WaitForSeconds (0.1f);
		StartAnimation ();
	}

	/// <summary>
	/// 启动界面打开动画
	/// </summary>
	private void StartAnimation()
	{
		propUpgradeUI.obj_Animation.SetActive (true);
		// Slides from x = -400 to x = 0 at a fixed y of -120 over 0.4 seconds; AnimationFinish
		// runs on completion and unlocks the buttons.
		CommonFuns.PlayTweenBounceInAnim (propUpgradeUI.obj_Animation, 0.4f, new Vector3 (-400f, -120, 0), new Vector3 (0, -120, 0), AnimationFinish);
	}

	/// <summary>
	/// 打开动画播放完成的回调
	/// </summary>
	private void AnimationFinish()
	{
		m_bAnimFinish = true;
		Boot.Instance.StopCoroutine ("PlayEnterWait");
	}
	#endregion

	#region UI按钮处理
	/// <summary>
	/// 关闭界面UI
	/// </summary>
	/// <param name="btn">Button.</param>
	private void ClosePropUpgradeUI(GameObject btn)
	{
		if (!m_bAnimFinish)
			return;
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button);
		UISystem.Instance.DelUI (PropUpgradeUI.UIName);
		// After removing this panel, hands back to propShopUIMgr through ActivePanelClicked,
		// passing null as the button.
		UISystem.Instance.propShopUIMgr.ActivePanelClicked (null);
	}

	/// <summary>
	/// 道具升级按钮处理
	/// </summary>
	/// <param name="btn">Button.</param>
	private void UpgradeButtonClicked(GameObject btn)
	{
		if (!m_bAnimFinish)
			return;
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button);
		// Shortage path: for example 3 owned of 10 needed opens a purchase, and no upgrade happens
		// here.
		if(m_CurrentFragment < m_NeedFragment)
		{
			// Price for cash id 1 from the SDK; ToYuan converts it before it reaches the
			// confirmation text and the purchase call.
			int needDiamond = SDKManager.Instance.GetCashPrice (1);
			FragmentShortageEvent (CommonFuns.ToYuan (needDiamond), needDiamond);
            // The event type is set to Genl before the BuyFragmentUpgrade purchase event is
            // reported.
            SDKManager.Instance.umEventType = UMEventType.Genl;
            SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyFragmentUpgrade, true);
		}else
		{
			// The upgrade is applied in the module first, so that UpgradeSuccess reloads the new
			// level and fragment counts.
			ActiveItemModule.Instance.UpgradeActiveItem (m_ActiveItem.itemType, false);
			UpgradeSuccess ();
		}
	}
	#endregion

	#region 道具升级
	/// <summary>
	/// 设置需要升级的道具类型
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetItemType(ActiveItemType type)
	{
		m_ActiveItemType = type;
		// Loaded before RefreshItemInfo runs, because that method compares the item's level
		// against it.
		m_MaxLevel = ActiveItemModule.Instance.GetMaxLevel (type);
		UpdateItemFragment ();
		RefreshItemInfo ();
	}

	/// <summary>
	/// 获取道具当前碎片数量和升级所需碎片
	/// </summary>
	private void UpdateItemFragment()
	{
		// Fetched again from the module on every call rather than cached, which is how
		// UpgradeSuccess sees the post-upgrade item.
		m_ActiveItem = ActiveItemModule.Instance.GetActiveItem (m_ActiveItemType);
		m_NeedFragment = ActiveItemModule.Instance.GetMaxFragment (m_ActiveItemType);
		m_CurrentFragment = ActiveItemModule.Instance.GetCurrentFragment(m_ActiveItemType);
	}

	/// <summary>
	/// 刷新道具信息
	/// </summary>
	private void RefreshItemInfo()
	{
		// The "xx" placeholder in the description is replaced by the item's parameter; with a
		// parameter of 5, "xx" becomes "5".
		string effectDesc = m_ActiveItem.description_chij.Replace ("xx", m_ActiveItem.parameter.ToString ()); 
		string nextEffectDesc = string.Empty;
		// At or above max level, the next-effect label repeats the current effect, the fragment
		// and remaining-level displays are hidden, and the upgrade button is swapped for the
		// max-level marker.
		if (m_ActiveItem.level >= m_MaxLevel) 
		{
			//满级
			nextEffectDesc = effectDesc;
			propUpgradeUI.lb_Fragment.gameObject.SetActive (false);
			propUpgradeUI.obj_RemainLevel.SetActive (false);
			SetButtonMaxLevel ();
		} else 
		{
			//非满级
			ActiveItem nextActiveItem = ActiveItemModule.Instance.GetNextLevelActiveItem(m_ActiveItem.itemType);
			nextEffectDesc = nextActiveItem.description_chij.Replace ("xx", nextActiveItem.parameter.ToString ());
			// The language-table format string receives the current and needed counts as format
			// arguments 0 and 1.
			propUpgradeUI.lb_Fragment.text = string.Format(LanguageManager.Instance.XMLGetText ("Item_Progress_Desc"), m_CurrentFragment, m_NeedFragment);
			propUpgradeUI.obj_RemainLevel.SetActive (true);
			// Levels left; for example a max of 10 at level 7 shows "3".
			propUpgradeUI.lb_RemainLevel.text = (m_MaxLevel - m_ActiveItem.level).ToString ();
		}

		propUpgradeUI.lb_CurrentDesc.text = effectDesc;
		propUpgradeUI.lb_NextEffectDesc.text = nextEffectDesc;
		propUpgradeUI.lb_Name.text = m_ActiveItem.name_chij;
		// "@@" in the localized level text is replaced by the level number.
		propUpgradeUI.lb_Level.text = LanguageManager.Instance.XMLGetText ("Prop_Upgrade_Level").Replace ("@@", m_ActiveItem.level.ToString ());
		// Both sprite names are looked up from the lowercased enum name of the item type.
		propUpgradeUI.sp_Quality.spriteName = gFunction.GetQualitySpriteName (m_ActiveItem.itemType.ToString ().ToLower ());
		propUpgradeUI.sp_Quality.MakePixelPerfect ();
		propUpgradeUI.sp_Icon.spriteName = gFunction.GetIconSpriteName (m_ActiveItem.itemType.ToString ().ToLower ());
		propUpgradeUI.sp_Icon.MakePixelPerfect ();
		// Set after MakePixelPerfect so the 0.9 scale applies on top of the sprite's native size.
		propUpgradeUI.sp_Icon.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
		// Convert.ToSingle forces float division; 3 of 10 gives 0.3 instead of the integer result
		// 0.
		propUpgradeUI.sd_ProgressBar.value = Convert.ToSingle(m_CurrentFragment) / m_NeedFragment;
	}

	/// <summary>
	/// 升级成功
	/// </summary>
	public void UpgradeSuccess()
	{
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_props_upgrade);
		UISystem.Instance.topStatusUIMgr.UpdateCurrency ();
		AchievementModlue.GetInstance ().UpdatePropAchievement (m_ActiveItemType);
		// The reload must come before the refresh so the labels show the upgraded item.
		UpdateItemFragment ();
		RefreshItemInfo ();
		PlayUpgradeAnim ();
    }

	/// <summary>
	/// 播放升级特效动画
	/// </summary>
	private void PlayUpgradeAnim()
	{
		// Locks the upgrade button and shows the effect object until tp_LevelUp finishes.
		UpgradeAnimSetting (true);
		// Rewound first so that repeated upgrades replay the effect from the start.
		propUpgradeUI.sa_UpgradeAnim.ResetToBeginning ();
		propUpgradeUI.ta_LevelUp.ResetToBeginning ();
		propUpgradeUI.tp_LevelUp.ResetToBeginning ();

		propUpgradeUI.sa_UpgradeAnim.Play ();
		propUpgradeUI.ta_LevelUp.PlayForward ();
		propUpgradeUI.tp_LevelUp.PlayForward ();

		// Only the end of tp_LevelUp restores the button; the other two animations do not affect
		// the lock.
		propUpgradeUI.tp_LevelUp.SetOnFinished (new EventDelegate (() => 
		{
			UpgradeAnimSetting(false);
		}));
	}

	/// <summary>
	/// 播放升级特效动画时进行相应的设置
	/// </summary>
	/// <param name="isPlaying">If set to <c>true</c> is playing.</param>
	private void UpgradeAnimSetting(bool isPlaying)
	{
		// Both components on the upgrade button are switched together, so the button is inert
		// while the effect plays.
		propUpgradeUI.bc_Upgrade.enabled = !isPlaying;
		propUpgradeUI.ub_Upgrade.enabled = !isPlaying;
		propUpgradeUI.obj_UpgradeAnim.SetActive (isPlaying);
	}

	/// <summary>
	/// 道具满级，按钮以及相应的文字显示设置
	/// </summary>
	private void SetButtonMaxLevel()
	{
		// Hides the upgrade button and shows the max-level marker in its place.
		propUpgradeUI.bt_Upgrade.SetActive (false);
		propUpgradeUI.obj_MaxLevel.SetActive (true);
	}

	/// <summary>
	/// 碎片数量不足购买事件
	/// </summary>
	/// <param name="rmbPirce">Rmb pirce.</param>
	/// <param name="diamondNum">Diamond number.</param>
	private void FragmentShortageEvent(int rmbPirce, int diamondNum)
	{
		// The text is always built with isRmb set to true, so the Rmb_Buy_Upgrade text is used
		// with the price in place of "@@".
		string confirmDesc = GetFragmentShortageDesc (rmbPirce, true);
		// The two branches differ only in the sixth Purchase argument and in the immediate
		// OnConfirmPurchase call; the item type is passed as its int value.
		if (!GameDataManager.LmPayment) 
		{
			PurchaseHelper.Instance.Purchase (PurchaseHelper.CallType.BuyAllPowerFulFragmentToItemUpgrade, (int)m_ActiveItem.itemType, rmbPirce, 0, confirmDesc, true, 0);
		} else 
		{
			PurchaseHelper.Instance.Purchase (PurchaseHelper.CallType.BuyAllPowerFulFragmentToItemUpgrade, (int)m_ActiveItem.itemType, rmbPirce, 0, confirmDesc, false, 0);
			PurchaseHelper.Instance.OnConfirmPurchase ();
		}
	}

	/// <summary>
	/// 道具碎片不足提示
	/// </summary>
	/// <param name="num">Number.</param>
	/// <param name="isRmb">If set to <c>true</c> is rmb.</param>
	private string GetFragmentShortageDesc(int num, bool isRmb)
	{
		string desc = string.Empty;
		if(isRmb)
		{
			desc = LanguageManager.Instance.XMLGetText ("Rmb_Buy_Upgrade");
		}else
		{
			desc = LanguageManager.Instance.XMLGetText ("Diamond_Buy_Upgrade");
		}
		// For example, a num of 6 puts "6" where "@@" stood.
		desc = desc.Replace ("@@", num.ToString ());
		return desc;
	}
	#endregion
}
