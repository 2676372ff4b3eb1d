/*
 * Routes in-app purchases, platform SDK calls and analytics reports between game modules and
 * DeviceManager. Init takes the pay platform from the device carrier and the SDK platform from the
 * device (or Test in the editor or debug mode), then loads the cash product table from an XML
 * resource. PurchaseItem turns an IAPItem into that platform's pay code from the table and hands
 * it to the device on Android. OnPurchaseSuccess, given the product ID back, grants the item
 * through modules and UI, often using the pending item held in PurchaseHelper, then logs the price
 * as a recharge record. The UM methods map game events to report calls, and umEventType, set by
 * UMClickGoodGiftEvent, picks the category for gift and character reports.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Values are cash product IDs: they are cast to int and used as keys into cashProductList and as
/// the item ID sent to the device, so each must match an sCashID row in the XML.
/// </summary>
public enum IAPItem 
{
	None = -1,
	BuyFragmentUpgrade = 1001,//碎片升级
	BuyCharUpgradeMax = 1002,//购买满级角色
	BuyCowboy = 2002,//购买牛仔
	BuyAmerican=2010,//购买美国
	BuyPiCheng=2005,//购买匹诚
	BuySuperman=2006,
	BuyCharGift= 3010,//购买角色礼包
	BuyMiFengMJeep = 3012,//购买蜜蜂m吉普
	BuyMiFengWJeep = 3013,//购买蜜蜂W吉普
	BuyQianShuiJeep = 3014,//购买潜水吉普
	BuyMonthCard = 4001,//购买月卡
	BuyTenAdventure = 4002,
	Buy70Diamond = 5001,
	Buy140Diamond = 5002,
	Buy500Diamond = 5005,
	Buy10000Gold = 5007,
	Buy50000Gold = 5008,
	Buy1000Diamond = 5011,
	BuyLuckyHamburger = 6001,
	BuySpinachGold = 6004,
	BuyPetGift = 7001,//购买宠物礼包
	BuyFullGradeGift = 8001,//满级大礼包
	BuyTeHuiGift = 8002,//金块特惠礼包
	BuyJiSuGift = 8003,//金币极速礼包
}
public class SDKManager
{
	private static SDKManager _instance;

	public SDKPlatform sdkPlatform;
	public PayPlatform payPlatform;
	/// <summary>
	/// Category used by several branches of UMPurchaseEvent; it keeps whatever UMClickGoodGiftEvent
	/// last set, or the enum default before that.
	/// </summary>
	public UMEventType umEventType;

	/// <summary>
	/// Keyed by sCashID and filled by ParseCashProduct during Init, so price and pay-code lookups
	/// give 0 or null before Init has run.
	/// </summary>
	public Dictionary<int, CashProductInfo> cashProductList = new Dictionary<int, CashProductInfo>();

    public SDKManager()
	{

	}

	public static SDKManager Instance
	{
		get
		{
			// Lazily creates the shared instance on first access.
			if (_instance == null)
			{
				_instance = new SDKManager();
			}
			
			return _instance;
		}
	}

	public void Init()
	{
		#region SDK和支付平台

		int carrier = DeviceManager.Instance.GetCarrierOperator();
		// The carrier value is cast straight to PayPlatform, so the device's numbering must match
		// the enum's.
		payPlatform = (PayPlatform)carrier;
		// Editor and debug builds use the Test SDK platform without asking the device.
		if (Application.isEditor || GameDataManager.DEBUG_MODE)
		{
			sdkPlatform = SDKPlatform.Test;
		}
		else
		{
			int sdkPlatformValue = DeviceManager.Instance.GetSdkPlatform();
			// Values outside 0..1000 are ignored, leaving sdkPlatform at its previous value, the
			// enum default on the first Init.
			if (sdkPlatformValue >= 0 && sdkPlatformValue < 1001)
			{
				sdkPlatform = (SDKPlatform)sdkPlatformValue;
			}
		}

		#endregion
		ParseCashProduct();
	}
	
	// 解析礼包的充值配置
	void ParseCashProduct()
	{
		// Clearing first makes a repeated Init rebuild the table instead of keeping old rows.
		cashProductList.Clear();
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset cashProduct =  null;
		cashProduct = Resources.Load("Xml/CashProduct") as TextAsset;
		xmlDoc.LoadXml(cashProduct.text);
		// Each child of the root Data element is one product row; its child elements are matched
		// by name and unknown names are skipped.
		XmlNodeList nodeList = xmlDoc.SelectSingleNode("Data").ChildNodes;
		foreach (XmlElement nde in nodeList)
		{
			CashProductInfo node = new CashProductInfo();
			
			foreach (XmlElement el in nde)
			{
				if (el.Name == "sCashID")
				{
					// Parsed with int.Parse, so the text must be a plain integer such as 5001.
					node.iCashID = int.Parse(el.InnerText);
				}
				else if (el.Name == "iCashPrice")
				{
					ParseCashPrice(node, el.InnerText);
				}
				else if (el.Name == "sInAppID_ChinaMobile")
				{
					node.sInAppID_MM= el.InnerText;
				}
				else if (el.Name == "sInAppID_ChinaUnicom")
				{
					node.sInAppID_Unicom = el.InnerText;
				}
				else if (el.Name == "sInAppID_ChinaTelecom")
				{
					node.sInAppID_Telecom = el.InnerText;
				}
				else if (el.Name == "sInAppID_MM")
				{
					node.sInAppID_CM = el.InnerText;
				}
			}
			// Duplicate IDs keep the first row; later rows with the same sCashID are dropped.
			if (!cashProductList.ContainsKey(node.iCashID))
				cashProductList.Add(node.iCashID, node);
		}
	}
	/// <summary>
	/// Only the text before the first semicolon becomes the price: "600;3" gives 600, and text with
	/// no semicolon is parsed whole.
	/// </summary>
	void ParseCashPrice(CashProductInfo product, string text)
	{
		string[] texts = text.Split(new string[]{";"}, StringSplitOptions.None);
		product.iCashPrice = int.Parse(texts[0]);
	}

	/// <summary>
	/// An unknown ID gives 0, the same result as a product whose price parsed to 0.
	/// </summary>
	public int GetCashPrice(int cashID)
	{
		if (cashProductList.ContainsKey(cashID))
			return cashProductList[cashID].iCashPrice;

		return 0;
	}
	//寻找支付点
	string FindPayCode(int cashProductID)
	{
		if(cashProductList.ContainsKey(cashProductID))
		{
			// Each pay platform reads its own pay-code field of the row; a platform with no case,
			// like an unknown ID, gives null.
			switch(payPlatform)
			{
				case PayPlatform.Android_EGame:
				{
					return cashProductList[cashProductID].sInAppID_Telecom;
				}
				case PayPlatform.Android_MM:
				{
					return cashProductList[cashProductID].sInAppID_MM;
				}
				case PayPlatform.Android_WoStore:
				{
					return cashProductList[cashProductID].sInAppID_Unicom;
				}
				case PayPlatform.Android_CM:
				{
					return cashProductList[cashProductID].sInAppID_CM;
				}
				case PayPlatform.IOS:
				{
					return cashProductList[cashProductID].sInAppID_IOS;
				}
			}
		}
		return null;
	}

	// 购买道具
	public void PurchaseItem(IAPItem iapItem)
	{
		// The enum value doubles as the table key and, as a string, as the item ID sent to the
		// device.
		int item = (int)iapItem;
		// On any other platform nothing is sent, so no purchase starts from here.
		if (Application.platform == RuntimePlatform.Android)
		{
			// payCode is null when the ID is missing from the table or the platform has no case;
			// it is passed on as is.
			String payCode = FindPayCode(item);
			DeviceManager.Instance.PurchaseItem(item.ToString(), payCode);
		}
	}

	/// <summary>
	/// Several branches read PurchaseHelper.Instance for the item being bought, so that state must
	/// still describe this purchase when the call arrives; the payPlatform parameter shadows the
	/// field and only goes to the recharge record.
	/// </summary>
	public void OnPurchaseSuccess(int cashProductID, int payPlatform)
	{
		// Set only by the currency branch and run last, after the recharge record is updated.
		Action updateShopCallback = null;

		IAPItem itemID = (IAPItem)cashProductID;
		// One item covers four flows picked from PurchaseHelper: player intensify, props
		// intensify, a character when ItemId is 10001 or more, otherwise an active item whose type
		// is ItemId.
		if (itemID == IAPItem.BuyFragmentUpgrade)
		{
			if (PurchaseHelper.Instance.ItemType == PurchaseHelper.CallType.IntensifyPlayer)
			{
				CharacterModule.Instance.CharacterUpgrade(PurchaseHelper.Instance.ItemId);
				UISystem.Instance.characterUpgradeUIMgr.AddAchievementCount(PurchaseHelper.Instance.ItemId);
				UISystem.Instance.characterUpgradeUIMgr.UpdateGiftOne(PurchaseHelper.Instance.ItemId, PurchaseHelper.Instance.ItemLevel);
				UISystem.Instance.intensifyUIMgr.SetActivePropsItem();
			}
			else if (PurchaseHelper.Instance.ItemType == PurchaseHelper.CallType.IntensifyProps)
			{
				UISystem.Instance.intensifyUIMgr.UpdateProps();
				UISystem.Instance.intensifyUIMgr.SetActivePropsItem();
			}
			else if (PurchaseHelper.Instance.ItemId >= 10001)
			{
				CharacterModule.Instance.CharacterUpgrade(PurchaseHelper.Instance.ItemId);
				UISystem.Instance.characterUpgradeUIMgr.UpgradeSuccessTheChar();
			}
			else
			{
				ActiveItemModule.Instance.UpgradeActiveItem((ActiveItemType)PurchaseHelper.Instance.ItemId);
				UISystem.Instance.propUpgradeUIMgr.UpgradeSuccess();
			}
		}
		else if (itemID == IAPItem.BuyCharUpgradeMax)
		{
			UISystem.Instance.characterUpgradeUIMgr.BuyCharToMaxLevelSuccess();
		}
		else if (itemID == IAPItem.BuyCowboy || itemID == IAPItem.BuyAmerican || itemID == IAPItem.BuyPiCheng || itemID == IAPItem.BuySuperman)
		{
			// All four character items add the character held in PurchaseHelper.ItemId with a
			// count of 1.
			CharacterModule.Instance.AddItem(PurchaseHelper.Instance.ItemId, false, 1);
			UISystem.Instance.characterSelectUIMgr.BuySuccessTheChar(PurchaseHelper.Instance.ItemId);
		}
		else if (itemID == IAPItem.BuyCharGift)
		{
			UISystem.Instance.charGiftUIMgr.BuyCharGiftSuccess();
		}
		else if (itemID == IAPItem.BuyMiFengMJeep)
		{
			// Each jeep item grants a fixed pet ID (20004, 20005 or 20006) instead of reading
			// PurchaseHelper.
			UISystem.Instance.petUIMgr.BuyOnePetSuccess(20004);
			UISystem.Instance.petUIMgr.OnClickCallButton(null);
			PetModule.Instance.CheckedBuyPet(20004);
		}
		else if (itemID == IAPItem.BuyMiFengWJeep)
		{
			UISystem.Instance.petUIMgr.BuyOnePetSuccess(20005);
			UISystem.Instance.petUIMgr.OnClickCallButton(null);
			PetModule.Instance.CheckedBuyPet(20005);
		}
		else if (itemID == IAPItem.BuyQianShuiJeep)
		{
			UISystem.Instance.petUIMgr.BuyOnePetSuccess(20006);
			UISystem.Instance.petUIMgr.OnClickCallButton(null);
			PetModule.Instance.CheckedBuyPet(20006);
		}
		else if (itemID == IAPItem.BuyMonthCard)
		{
			UISystem.Instance.menuUIMgr.BuyMonthCardSuccess();
		}
		else if (itemID == IAPItem.BuyTenAdventure)
		{
			UISystem.Instance.lotteryUIMgr.Success();
		}
		else if (itemID == IAPItem.Buy70Diamond || itemID == IAPItem.Buy140Diamond || itemID == IAPItem.Buy500Diamond || 
			itemID == IAPItem.Buy10000Gold || itemID == IAPItem.Buy50000Gold || itemID == IAPItem.Buy1000Diamond)
		{
			// All diamond and gold packs share one grant call, which is not told which pack was
			// bought.
			gFunction.RechargeCurrencySuccess();
			updateShopCallback = () =>
			{
				// Re-sorts the recharge shop only if it is open when the callback runs.
				if(UISystem.Instance.IsOpening(RechargeShopUI.UIName))
				{
					UISystem.Instance.rechargeShopUIMgr.SortItems();
				}
			};
		}
		else if (itemID == IAPItem.BuyLuckyHamburger)
		{
			// This branch and the next are identical: the passive item type comes from
			// PurchaseHelper.ItemId, not from the IAPItem.
			PassiveItemType itemType = (PassiveItemType)PurchaseHelper.Instance.ItemId;
			PassiveItemModule.GetInstance().BuyPassiveItem(itemType);
			UISystem.Instance.propShopUIMgr.BuyPassiveItemSuccess();
			UISystem.Instance.topStatusUIMgr.UpdateCurrency();
		}
		else if (itemID == IAPItem.BuySpinachGold)
		{
			PassiveItemType itemType = (PassiveItemType)PurchaseHelper.Instance.ItemId;
			PassiveItemModule.GetInstance().BuyPassiveItem(itemType);
			UISystem.Instance.propShopUIMgr.BuyPassiveItemSuccess();
			UISystem.Instance.topStatusUIMgr.UpdateCurrency();
		}
		else if (itemID == IAPItem.BuyPetGift)
		{
			UISystem.Instance.petGiftUIMgr.BuyPetGiftSuccess();
		}
		else if (itemID == IAPItem.BuyFullGradeGift)
		{
			// Each of the three gift items goes to the gift center's matching button handler when
			// that UI is opened with its close button active, and otherwise to its own gift UI.
			if (UISystem.Instance.IsOpened(GiftCenterUI.UIName) && UISystem.Instance.giftCenterUIMgr.giftCenterUI.closeBtn.activeSelf)
			{
				UISystem.Instance.giftCenterUIMgr.BuySuccessBtn3();
			}
			else
			{
				UISystem.Instance.goodGiftOneUIMgr.BuySuccess();
			}
		}
		else if (itemID == IAPItem.BuyTeHuiGift)
		{
			if (UISystem.Instance.IsOpened(GiftCenterUI.UIName) && UISystem.Instance.giftCenterUIMgr.giftCenterUI.closeBtn.activeSelf)
			{
				UISystem.Instance.giftCenterUIMgr.BuySuccessBtn2();
			}
			else
			{
				UISystem.Instance.goodGiftTwoUIMgr.BuySuccess();
			}
		}
		else if (itemID == IAPItem.BuyJiSuGift)
		{
			if (UISystem.Instance.IsOpened(GiftCenterUI.UIName) && UISystem.Instance.giftCenterUIMgr.giftCenterUI.closeBtn.activeSelf)
			{
				UISystem.Instance.giftCenterUIMgr.BuySuccessBtn1();
			}
			else
			{
				UISystem.Instance.goodGiftThreeUIMgr.BuySuccess();
			}
		}

		// Runs for every ID, including ones no branch matched, and indexes the table directly, so
		// cashProductID must be a key of cashProductList.
		float yuan = CommonFuns.ToYuanFloat(cashProductList[cashProductID].iCashPrice);
		ShopModule.Instance.UpdateRechargeRecord(cashProductID, yuan, payPlatform);
		itemID = IAPItem.None;

		if (updateShopCallback != null)
		{
			updateShopCallback();
		}
	}

	// 分享
	public void Share()
	{
		DeviceManager.Instance.Share();
	}
	// 登录
	public void Login()
	{
		// Only three listed SDK platforms get a device login; on all others, Test included, this
		// does nothing.
		if(sdkPlatform == SDKPlatform.Qihoo360 ||
		   sdkPlatform == SDKPlatform.XiaoMi ||
		   sdkPlatform == SDKPlatform.XYPaPa)
		{
			DeviceManager.Instance.Login();
		}
	}
	// 游戏推荐(更多游戏)
	public void MoreGame()
	{
		DeviceManager.Instance.MoreGame();
	}
	// 退出游戏
	public bool ExitGame(bool quit = true)
	{
		// Listed SDK platforms hand exit to the device and return true; otherwise the app quits
		// only when quit is true, and false is returned either way.
		if(sdkPlatform == SDKPlatform.Migu ||
		   sdkPlatform == SDKPlatform.AiYouXi ||
		   sdkPlatform == SDKPlatform.Qihoo360 ||
		   sdkPlatform == SDKPlatform.Oppo || //OPPO可以退出游戏
			sdkPlatform == SDKPlatform.KuGou ||
			sdkPlatform == SDKPlatform.BaiDu ||
		   sdkPlatform == SDKPlatform.UC ||
		   sdkPlatform == SDKPlatform.XYPaPa)
		{
			DeviceManager.Instance.ExitGame();
			return true;
		}
		if (quit) //兼容之前代码
		{
			Application.Quit();
		}
		return false;
	}
	// 暂停游戏
	public void PauseGame()
	{
		// Only one SDK platform forwards pause to the device; elsewhere this does nothing.
		if(sdkPlatform == SDKPlatform.BaiDu)
		{
			DeviceManager.Instance.PauseGame();
		}
	}

	//---友盟统计--------------
	public void UMPurchaseEvent(IAPItem itemType, bool isClick)
	{
		// Upgrades, currency packs and passive items report under a fixed category, while
		// characters, pets, gifts, month card and lottery use umEventType; isClick passes through
		// unchanged.
		if (itemType == IAPItem.BuyFragmentUpgrade)
		{
			// Only player intensify reports under Pop; every other fragment-upgrade flow reports
			// as a general upgrade.
			if (PurchaseHelper.Instance.ItemType == PurchaseHelper.CallType.IntensifyPlayer)
			{
				DeviceManager.Instance.GeneralEventReport(UMEventType.Pop, UMEventName.IntsfUpgrade, isClick);
			}
			else
			{
				DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.Upgrade, isClick);
			}
		}
		else if (itemType == IAPItem.BuyCharUpgradeMax)
		{
			DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.UpgradeMax, isClick);
		}
		else if (itemType == IAPItem.BuyCowboy)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.Cowboy, isClick);
		}
		else if (itemType == IAPItem.BuyPiCheng)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.PiCheng, isClick);
		}
		else if (itemType == IAPItem.BuyCharGift)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.GiftChar, isClick);
		}
		else if (itemType == IAPItem.BuyMiFengMJeep)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.StayBee, isClick);
		}
		else if (itemType == IAPItem.BuyMiFengWJeep)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.LovelyBee, isClick);
		}
		else if (itemType == IAPItem.BuyQianShuiJeep)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.DivingJeep, isClick);
		}
		else if (itemType == IAPItem.BuyMonthCard)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.MonthCard, isClick);
		}
		else if (itemType == IAPItem.BuyTenAdventure)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.TenLottery, isClick);
		}
		else if (itemType == IAPItem.Buy70Diamond)
		{
			DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.Diamond70, isClick);
		}
		else if (itemType == IAPItem.Buy140Diamond)
		{
			DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.Diamond140, isClick);
		}
		else if (itemType == IAPItem.Buy500Diamond)
		{
			DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.Diamond500, isClick);
		}
		else if (itemType == IAPItem.Buy10000Gold)
		{
			DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.Gold10000, isClick);
		}
		else if (itemType == IAPItem.Buy50000Gold)
		{
			DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.Gold50000, isClick);
		}
		else if (itemType == IAPItem.BuyLuckyHamburger)
		{
			DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.Hamburger, isClick);
		}
		else if (itemType == IAPItem.BuySpinachGold)
		{
			DeviceManager.Instance.GeneralEventReport(UMEventType.Genl, UMEventName.SpinachGold, isClick);
		}
		else if (itemType == IAPItem.BuyPetGift)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.GiftPet, isClick);
		}
		else if (itemType == IAPItem.BuyFullGradeGift)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.GiftFull, isClick);
		}
		else if (itemType == IAPItem.BuyTeHuiGift)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.GiftWithYou, isClick);
		}
		else if (itemType == IAPItem.BuyJiSuGift)
		{
			DeviceManager.Instance.GeneralEventReport(umEventType, UMEventName.GiftInv, isClick);
		}
	}
	/// <summary>
	/// Each of the four cases sends a currency purchase report, plus a UMVtBuyReport with count 1
	/// and the item's price when it is priced in gold; other types send nothing.
	/// </summary>
	public void UMActiveItemBuyEvent(ActiveItemType itemType)
	{
		ActiveItem activeItem = ActiveItemModule.Instance.GetActiveItem(itemType);
		switch (itemType)
		{
			case ActiveItemType.Magnet://磁铁
			{
				if (activeItem.currencyType == CurrencyType.Gold)
				{
					DeviceManager.Instance.UMVtBuyReport(UMEventName.Magnet.ToString(), 1, activeItem.price);
				}
				DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.Magnet);
			}
			break;
			case ActiveItemType.Spinach://菠菜
			{
				if (activeItem.currencyType == CurrencyType.Gold)
				{
					DeviceManager.Instance.UMVtBuyReport(UMEventName.Spinach.ToString(), 1, activeItem.price);
				}
				DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.Spinach);
			}
			break;
			case ActiveItemType.Aircraft://直升机
			{
				if (activeItem.currencyType == CurrencyType.Gold)
				{
					DeviceManager.Instance.UMVtBuyReport(UMEventName.Aircraft.ToString(), 1, activeItem.price);
				}
				DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.Aircraft);
			}
			break;
			case ActiveItemType.ProtectiveCap://护盾
			{
				if (activeItem.currencyType == CurrencyType.Gold)
				{
					// ProtectiveCap reports under the Shield event name.
					DeviceManager.Instance.UMVtBuyReport(UMEventName.Shield.ToString(), 1, activeItem.price);
				}
				DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.Shield);
			}
			break;
		}
	}
	//记录礼包弹出来源（有些特殊礼包是单独点击按钮买，其他的都一起弹出来统计一个事件）
	public void UMClickGoodGiftEvent(IAPItem itemType)
	{
		// Username and SelectLevel entries set the category to Pop, Menu sets it to Genl, and any
		// other entry keeps the previous category before the click is reported.
		if (ShopModule.Instance.goodGiftConfig.EnterGoodGiftType == EnterGoodGift.Username ||
		    ShopModule.Instance.goodGiftConfig.EnterGoodGiftType == EnterGoodGift.SelectLevel)
		{
			umEventType = UMEventType.Pop;
		}
		else if (ShopModule.Instance.goodGiftConfig.EnterGoodGiftType == EnterGoodGift.Menu)
		{
			umEventType = UMEventType.Genl;
		}
		UMPurchaseEvent(itemType, true);
	}
	//抽卡奖励
	public void UMLotteryBonus(List<RewardInfo> prizeDic)
	{
		// Sums num over every Gold reward, so gold rewards of 100 and 50 report 150; draws with no
		// gold send nothing.
		int bonusNum = 0;
		for (int i = 0; i < prizeDic.Count; i++)
		{
			if (prizeDic[i].type == CurrencyType.Gold.ToString())
			{
				bonusNum += prizeDic[i].num;
			}
		}
		if (bonusNum != 0)
		{
			DeviceManager.Instance.UMBonusReport("Lottery", 1, bonusNum, 2);
		}
	}
	//活动奖励
	public void UMActivityBonus(GameItem item)
	{
		if (item == null) return;
		// Only type 1 items with a non-zero count are reported.
		if (item.type == 1 && item.num != 0)
		{
			DeviceManager.Instance.UMBonusReport("Activity", 1, item.num, 3);
		}
	}
	public void UMActivityBonus(List<GameItem> items)
	{
		if (items == null || items.Count < 1) return;
		// Only the first type 1 item is reported; Find gives null when there is none, which the
		// single-item overload ignores.
		GameItem item = items.Find((o)=> { return o.type == 1; });
		UMActivityBonus(item);
	}
	//星级奖励
	public void UMStarBonus(Dictionary<string, RewardInfo> rewardDic)
	{
		// Only the key equal to the Gold currency name counts, and a dictionary holds it once, so
		// at most one report is sent.
		foreach (var reward in rewardDic.Keys)
		{
			if (reward == CurrencyType.Gold.ToString() && rewardDic[reward].num != 0)
			{
				DeviceManager.Instance.UMBonusReport("StarReward", 1, rewardDic[reward].num, 4);
			}
		}
	}
	
	//宠物购买
	public void UMPetCurrencyBuyEvent(int id, int num)
	{
		// Only pet IDs 20001 and 20002 are reported; num goes to UMVtBuyReport with count 1.
		if (id == 20001)
		{
			DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.OriginalJeep);
			DeviceManager.Instance.UMVtBuyReport(UMEventName.OriginalJeep.ToString(), 1, num);
		}
		else if (id == 20002)
		{
			DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.FireJeep);
			DeviceManager.Instance.UMVtBuyReport(UMEventName.FireJeep.ToString(), 1, num);
		}
	}
	
	//合成自定义购买
	public void UMPetUpgradeEvent(CurrencyType type, int num)
	{
		// Gold sends both reports, diamond sends only the currency event, and other currencies
		// send nothing.
		if (type == CurrencyType.Gold)
		{
			DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.PetUpGold);
			DeviceManager.Instance.UMVtBuyReport(UMEventName.PetUpGold.ToString(), 1, num);
		}
		else if (type == CurrencyType.Diamond)
		{
			DeviceManager.Instance.CurrencyBuyEventReport(UMEventName.PetUpDiamond);
		}
	}
}
