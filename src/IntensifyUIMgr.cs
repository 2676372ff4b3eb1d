/*
 * Runs the strengthen screen, which lists the player character, the team pet when it is owned, and
 * one row per active item type, each with an icon, a localized name, a level and an upgrade
 * button. The constructor registers the manager with UISystem. Init must run before Open, because
 * Init builds the IntensifyUI view and loads the row prefab. Open rebuilds every row each time.
 * Row buttons lead to UpPlay, UpPet or UpProps, which spend owned fragments or currency, start a
 * cash purchase through PurchaseHelper, or show a shortage tip. CloseIntensifyUI reads enterState
 * to choose the screen to return to, then resets it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 强化界面管理器
/// </summary>
public class IntensifyUIMgr : BaseUIMgr
{
	// 进入强化界面的状态分类：正常进入;关卡条件界面进入;关卡胜利界面进入;关卡失败界面进入
	public enum EnterState
	{
		eNormal,// 正常进入强化，点击显示强化
		LevelCondition,// 由关卡条件界面开启强化，点击显示强条件
		GameLevelSuccess,// 由关卡胜利界面开启强化
		GameLevelFail,// 由关卡失败界面开启强化
	}
	public IntensifyUI intensifyUI;
	private GameObject intensifyItemPreb;				// 强化item
	/// <summary>
	/// These four fields are set by UpProps and read later by UpdateProps. UpdateProps therefore
	/// depends on an earlier UpProps call for the same item.
	/// </summary>
	private int currentPropsFragment;
	private int needPropsFragment;
	/// <summary>
	/// SetActivePropsItem declares a local GameObject with the same name, which hides this field
	/// inside that method.
	/// </summary>
	private ActiveItem item;
	private ActiveItemType currentActiveType;
	/// <summary>
	/// CloseIntensifyUI reads this to pick the screen to return to, then sets it back to eNormal.
	/// </summary>
	public EnterState enterState = EnterState.eNormal;
	public IntensifyUIMgr () : base()
	{
		UISystem.Instance.RegisterUIMgr(IntensifyUI.UIName, this);
	}
	
	public override void Init ()
	{
		intensifyUI = new IntensifyUI();
		// GetTutorialUpBtnObj reuses this prefab's name to find the first row.
		intensifyItemPreb = Resources.Load("UI/Item/IntensifyItem") as GameObject;
		UIEventListener.Get(intensifyUI.closeBtn).onClick = go => CloseIntensifyUI();
	}
	
	public override void Open ()
	{
		// Shows the shared top status bar over this screen. Its close action goes to
		// CloseIntensifyUI and its shop entry goes to ToRechargeShopEvent. The list is then
		// rebuilt.
		gFunction.ShowTopStatusUI(intensifyUI.mainRoot, EnterRechargeShop.Intensify, CloseIntensifyUI, ToRechargeShopEvent);
		SetActivePropsItem();
	}
	
	public void SetActivePropsItem()
	{
		// DestroyImmediate removes each child at once, so childCount shrinks during the loop.
		// Walking down from the last index keeps GetChild(i - 1) valid; with 3 rows it destroys
		// children 2, 1, then 0.
		int num = intensifyUI.propsParent.childCount;
		for (int i = num; i > 0; i--) {
			UnityEngine.Object.DestroyImmediate(intensifyUI.propsParent.GetChild(i - 1).gameObject);
		}
		// index is the row position and sets y = 140 - 170 * index, so rows sit at 140, -30, -200
		// and so on. It also replaces "(Clone)" in the row name with a two-digit suffix, e.g.
		// index 0 gives 01.
		int index = 0;

		/// 自己
		GameObject item = CommonFuns.InstantiateObject(intensifyItemPreb, intensifyUI.propsParent);
		item.transform.localPosition = new Vector3(0, 140 - 170 * index, 0);
		item.transform.localScale = Vector3.one;
		item.name = item.name.Replace("(Clone)", (index + 1).ToString("D2"));
		IntensifyItem intensifyItem = item.GetComponent<IntensifyItem>();
		intensifyItem.SetIcon(TeamManager.Instance.Character.id);
		// The name follows the current language code. For any code other than these five, SetName
		// is not called and the row keeps the prefab's label text.
		if(LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
		{
			intensifyItem.SetName(TeamManager.Instance.Character.physicalName_chij);
		}else if(LanguageManager.Instance.GetLanguage().Equals("CHIF"))
		{
			intensifyItem.SetName(TeamManager.Instance.Character.physicalName_chif);
		}else if(LanguageManager.Instance.GetLanguage().Equals("ENG"))
		{
			intensifyItem.SetName(TeamManager.Instance.Character.physicalName_eng);
		}else if(LanguageManager.Instance.GetLanguage().Equals("JAP"))
		{
			intensifyItem.SetName(TeamManager.Instance.Character.physicalName_jap);
		}else if(LanguageManager.Instance.GetLanguage().Equals("KOR"))
		{
			intensifyItem.SetName(TeamManager.Instance.Character.physicalName_kor);
		}
		// The level comes from CharacterModule's current character, and the cap from the character
		// that PlayerModule reports.
		intensifyItem.SetLevel(CharacterModule.Instance.GetCurrentCharacter().level, CharacterModule.Instance.FindCharacterMaxLevel(PlayerModule.Instance.GetCharacter()));
		intensifyItem.SetUpgradeListener(UpPlay);
		intensifyItem.id = TeamManager.Instance.Character.id;
		index ++;
		/// 宠物
		if(PetModule.Instance.HasPet(TeamManager.Instance.Pet.id))
		{
			item = CommonFuns.InstantiateObject(intensifyItemPreb, intensifyUI.propsParent);
			item.transform.localPosition = new Vector3(0, 140 - 170 * index, 0);
			item.transform.localScale = Vector3.one;
			item.name = item.name.Replace("(Clone)", (index + 1).ToString("D2"));
			intensifyItem = item.GetComponent<IntensifyItem>();
			intensifyItem.SetIcon(TeamManager.Instance.Pet.id);
			intensifyItem.SetName(TeamManager.Instance.Pet.physicalName);
			intensifyItem.SetLevel(PetModule.Instance.GetPetById(TeamManager.Instance.Pet.id).level, PetModule.Instance.petConfig.FindPetMaxLevel(TeamManager.Instance.Pet.id));
			intensifyItem.SetUpgradeListener(UpPet);
			intensifyItem.id = TeamManager.Instance.Pet.id;
			index ++;
		}
		/// 道具
		Dictionary<ActiveItemType, ActiveItemData> ds = ActiveItemModule.Instance.ItemDataDic;
		// Each ActiveItemType key gets one row, in the dictionary's enumeration order.
		foreach (ActiveItemType type in ds.Keys)
		{
			item = CommonFuns.InstantiateObject(intensifyItemPreb, intensifyUI.propsParent);
			item.transform.localPosition = new Vector3(0, 140 - 170 * index, 0);
			item.transform.localScale = Vector3.one;
			item.name = item.name.Replace("(Clone)", (index + 1).ToString("D2"));
			ActiveItem activeItem = ActiveItemModule.Instance.GetActiveItem(type);
			int cLevel = ActiveItemModule.Instance.GetCurrentLevel(type);
			int mLevel = ActiveItemModule.Instance.GetMaxLevel(type);
			
			intensifyItem = item.GetComponent<IntensifyItem>();
			// The enum value serves as both the icon key and the row id.
			intensifyItem.SetIcon((int)type);
			if(LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
			{
				intensifyItem.SetName(activeItem.name_chij);
			}else if(LanguageManager.Instance.GetLanguage().Equals("CHIF"))
			{
				intensifyItem.SetName(activeItem.name_chif);
			}else if(LanguageManager.Instance.GetLanguage().Equals("ENG"))
			{
				intensifyItem.SetName(activeItem.name_eng);
			}else if(LanguageManager.Instance.GetLanguage().Equals("JAP"))
			{
				intensifyItem.SetName(activeItem.name_jap);
			}else if(LanguageManager.Instance.GetLanguage().Equals("KOR"))
			{
				intensifyItem.SetName(activeItem.name_kor);
			}
			intensifyItem.SetLevel(cLevel, mLevel);
			intensifyItem.SetUpgradeListener(UpProps);
			intensifyItem.id = (int)type;
			index ++;
		}
		// 重置scrollView
		intensifyUI.scrollView.ResetPosition();
	}
	
	/// <summary>
	/// UPs the play.
	/// </summary>
	public void UpPlay(int index)
	{
		Character character = CharacterModule.Instance.GetCurrentCharacter();
        // Nothing happens at max level; the difference stays positive only while a level remains.
        if (CharacterModule.Instance.FindCharacterMaxLevel(character.id) - character.level > 0)
        {
			// The cost is the fragment amount in the next level's data. The fragment kind comes
			// from the level 1 data's currency field, converted to an int fragment id.
			int needNum = CharacterModule.Instance.GetCharacterDataByLevel(character.id, character.level + 1).upgradeExpense.amount;
			int currentNum = FragmentModule.GetInstance().GetFragmentData(Convert.ToInt32(CharacterModule.Instance.GetCharacterDataByLevel(character.id, 1).upgradeExpense.currency)).currentNum;
			// With too few fragments, a cash purchase is offered for the next level. It is priced
			// from GetCashPrice(1), and the tip shows that price converted from fen to yuan.
			if(currentNum < needNum)
			{
				int price = SDKManager.Instance.GetCashPrice(1);
				string tips = string.Format("是否花费¥{0}进行此次升级？", CommonFuns.FenToYuan(price));
				// Without LmPayment, the purchase starts with the flag true and analytics events
				// are sent. With it, the flag is false and OnConfirmPurchase is called at once.
				if(!GameDataManager.LmPayment)
				{
					PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.IntensifyPlayer, character.id, CommonFuns.ToYuan(price), character.level + 1, tips, true, 0);
					SDKManager.Instance.umEventType = UMEventType.Pop;
					SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyFragmentUpgrade, true);
				}else
				{
					PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.IntensifyPlayer, character.id, CommonFuns.ToYuan(price), character.level + 1, tips, false, 0);
					PurchaseHelper.Instance.OnConfirmPurchase();
				}
			}else
			{
	            // With enough fragments, the upgrade runs directly with the owned and needed
	            // counts. The achievement count and the gift for level + 1 are then updated.
	            CharacterModule.Instance.CharacterUpgrade(character.id, false, currentNum, needNum);
	            UISystem.Instance.characterUpgradeUIMgr.AddAchievementCount(character.id);
	            UISystem.Instance.characterUpgradeUIMgr.UpdateGiftOne(character.id, character.level + 1);
			}
        }
	}
	
	private void UpPet(int index)
	{
		PetData pet = TeamManager.Instance.Pet;
		if (UISystem.Instance.petUIMgr.FindCharacterMaxLevel(pet.id) - PetModule.Instance.GetPetById(TeamManager.Instance.Pet.id).level > 0)
		{
			// The next level's cost type and amount are looked up from the pet's current level +
			// 1, before UpgradePetById runs.
			if(UISystem.Instance.petUIMgr.IsCurrencyEnough(PetModule.Instance.petConfig.GetPetDataByLevel(pet.id, PetModule.Instance.GetPetById(TeamManager.Instance.Pet.id).level + 1).upgradeCostType, 
				PetModule.Instance.petConfig.GetPetDataByLevel(pet.id, PetModule.Instance.GetPetById(TeamManager.Instance.Pet.id).level + 1).upgradeCost))
			{
	            ReduceCurrency(PetModule.Instance.petConfig.GetPetDataByLevel(pet.id, PetModule.Instance.GetPetById(TeamManager.Instance.Pet.id).level + 1).upgradeCostType, 
					PetModule.Instance.petConfig.GetPetDataByLevel(pet.id, PetModule.Instance.GetPetById(TeamManager.Instance.Pet.id).level + 1).upgradeCost);
				PetModule.Instance.UpgradePetById(pet.id);
				// Each of these pet ids adds one to its own achievement counter; any other id adds
				// nothing.
				if(pet.id == 20001)
				{
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_jeep, 1);
				}
				if(pet.id == 20002)
				{
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_fire, 1);
				}
				if(pet.id == 20003)
				{
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_ice, 1);
				}
				if(pet.id == 20004)
				{
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengm, 1);
				}
				if(pet.id == 20005)
				{
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengw, 1);
				}
				if(pet.id == 20006)
				{
					AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_qinshui, 1);
				}
			}else
			{
				// When currency is short, the shortage tip shows the next level's cost and nothing
				// is spent.
				PetData petData = PetModule.Instance.petConfig.GetPetDataByLevel(pet.id, PetModule.Instance.GetPetById(TeamManager.Instance.Pet.id).level + 1);
				gFunction.CurrencyShortageTips(petData.upgradeCostType, petData.upgradeCost);
			}
		}
	}
	
	private void UpProps(int index)
	{
		// The argument is the row id, which is the ActiveItemType stored as an int in
		// SetActivePropsItem.
		currentActiveType = (ActiveItemType)index;
		item = ActiveItemModule.Instance.GetActiveItem(currentActiveType);
		currentPropsFragment = ActiveItemModule.Instance.GetCurrentFragment(currentActiveType);
		needPropsFragment = ActiveItemModule.Instance.GetMaxFragment(currentActiveType);
		// Owning fewer fragments than needed leads to a cash purchase; otherwise UpdateProps
		// upgrades right away.
		if (currentPropsFragment < needPropsFragment || currentPropsFragment < needPropsFragment)
		{
			int price = SDKManager.Instance.GetCashPrice(1);
			string tips = string.Format("是否花费¥{0}进行此次升级？", CommonFuns.FenToYuan(price));
			if(!GameDataManager.LmPayment)
			{
				// The level argument is 0 here, while the player path passes the next level.
				PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.IntensifyProps, (int)item.itemType, CommonFuns.ToYuan(price), 0, tips, true, 0);
			}else
			{
				PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.IntensifyProps, (int)item.itemType, CommonFuns.ToYuan(price), 0, tips, false, 0);
				PurchaseHelper.Instance.OnConfirmPurchase();
			}
		} else {
			UpdateProps();
		}
	}
	
	public void UpdateProps()
	{
		// Using the values cached by UpProps, this passes false to UpgradeActiveItem when
		// fragments cover the need, and true otherwise.
		if (currentPropsFragment >= needPropsFragment)
		{
			ActiveItemModule.Instance.UpgradeActiveItem(currentActiveType, false);
		} else {
			ActiveItemModule.Instance.UpgradeActiveItem(currentActiveType, true);
		}
		AchievementModlue.GetInstance().UpdatePropAchievement(item.itemType);
		// After the upgrade, the item's price is deducted in its own currency type.
		ReduceCurrency(item.currencyType, item.price);
	}
	
	public void ReduceCurrency(CurrencyType type, int num)
	{
		// Deducts only when the balance covers num. Otherwise, and for any type other than Gold or
		// Diamond, nothing changes and no error is raised; e.g. 80 gold with num 100 leaves gold
		// at 80.
		switch (type)
		{
		case CurrencyType.Gold:
			if (PlayerModule.Instance.GetGold() >= num) {
				PlayerModule.Instance.HandleGold(-num, true);
			}
			break;
		case CurrencyType.Diamond:
			if (PlayerModule.Instance.GetDiamond() >= num) {
				PlayerModule.Instance.HandleDiamond(-num, true);
			}
			break;
		}
	}	
	
	public void ResetScrollView()
	{
		intensifyUI.scrollView.ResetPosition();
	}
	public void GuideUpdatePlayer()
	{
		// Tutorial path: the upgrade runs with the flag true and zero counts, bypassing UpPlay's
		// fragment check. The rows are then rebuilt so the new level shows.
		CharacterModule.Instance.CharacterUpgrade(TeamManager.Instance.Character.id, true, 0, 0);
		UISystem.Instance.characterUpgradeUIMgr.AddAchievementCount(TeamManager.Instance.Character.id);
		SetActivePropsItem();
	}
	
	public GameObject GetTutorialUpBtnObj()
	{
		// NewGuide
		return intensifyUI.propsParent.FindChild(intensifyItemPreb.name + "01").FindChild("UpBtn").gameObject;
	}
	
	private void ToRechargeShopEvent ()
	{
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button,false,0.0f);
		// This screen is closed before the recharge shop is shown.
		UISystem.Instance.CloseUI(IntensifyUI.UIName);
		UISystem.Instance.ShowUI(RechargeShopUI.UIName);
	}
	
	public void CloseIntensifyUI ()
	{
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button,false,0.0f);
		// Returning to a level condition panel reopens level select and that panel. The success
		// and fail states add nothing here.
		if (enterState == EnterState.LevelCondition) {
			UISystem.Instance.ShowUI(SelectLevelUI.UIName);
			UISystem.Instance.levelConditionUIMgr.GetLevelCondition().SetActive(true);
			UISystem.Instance.levelConditionUIMgr.SetAndroidBack();
		}
		if (enterState == EnterState.GameLevelSuccess) {
		}
		if (enterState == EnterState.GameLevelFail) {
		}
		// Removes the top status bar and this screen; "IntensifyUI" equals IntensifyUI.UIName.
		UISystem.Instance.DelUI(TopStatusUI.UIName);
		UISystem.Instance.DelUI("IntensifyUI");
		// The next opening starts from eNormal unless enterState is set again.
		enterState = EnterState.eNormal;
	}
}
