/*
 * The game's bridge to the phone. It hands sign-in, billing, analytics, share, more-games, exit and
 * device information to the channel SDK (ChannelSdk) and brings the SDK's answers back to the game
 * on the main thread. It lives on its own GameObject named "DeviceManager", kept across scene loads,
 * whose Update runs AndroidBackEvent when the back key (Escape) goes down and delivers purchase
 * results: a paid one through SDKManager.OnPurchaseSuccess, an unpaid one through OnPurchaseFail,
 * which grants nothing. The carrier is never reported as PayPlatform.PP.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ChannelSdk;

// 渠道SDK（数值与原生端约定）
public enum SDKPlatform
{
	Migu = 1,
	AiYouXi = 2,
	Qihoo360 = 3,
	XiaoMi = 4,
	Oppo = 5,
	KuGou = 6,
	BaiDu = 7,
	UC = 8,
	XYPaPa = 9,
	Test = 1000,
}

// 支付平台（数值与原生端约定）
public enum PayPlatform
{
	Android_MM = 1,
	Android_WoStore = 2,
	Android_EGame = 3,
	Android_CM = 4,
	IOS = 5,
	PP = 6,
}

// 友盟事件分类
public enum UMEventType
{
	Genl,	//常规
	Pop,	//弹出
}

// 友盟事件名（ToString()即事件ID）
public enum UMEventName
{
	PlayerGold,
	PlayerDiamond,
	EnterEndlessTimes,
	ReviveCount,
	Magnet,
	Spinach,
	Aircraft,
	Shield,
	OriginalJeep,
	FireJeep,
	StayBee,
	LovelyBee,
	DivingJeep,
	Cowboy,
	PiCheng,
	PetUpGold,
	PetUpDiamond,
	Upgrade,
	UpgradeMax,
	IntsfUpgrade,
	SingleLottery,
	TenLottery,
	MonthCard,
	GiftChar,
	GiftPet,
	GiftFull,
	GiftWithYou,
	GiftInv,
	Diamond70,
	Diamond140,
	Diamond500,
	Gold10000,
	Gold50000,
	Hamburger,
	SpinachGold,
}

/// <summary>
/// Only one instance is meant to be in use: Instance finds or creates it, and Update delivers
/// queued SDK purchase results on the main thread.
/// </summary>
public class DeviceManager : MonoBehaviour
{
	private static DeviceManager _instance = null;

	// 安卓返回键回调
	public Action AndroidBackEvent;

	// 渠道登录结果
	public bool GetLoginResult = false;

	// 下载或打开应用的结果 1:成功
	private int downloadOpenState = 0;

	// 支付结果（SDK回调后在主线程处理）
	private class PurchaseResult
	{
		public string item;
		public bool paid;
		public string message;
	}
	/// <summary>
	/// Shared by the SDK's payment callback and Update, so every access locks on the queue itself.
	/// </summary>
	private Queue<PurchaseResult> purchaseResults = new Queue<PurchaseResult>();

	public static DeviceManager Instance
	{
		get
		{
			// Lazy lookup. An instance already in the scene is reused as it is. Only one created
			// here gets its own GameObject and is kept across scene loads.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(DeviceManager)) as DeviceManager;

				if (_instance == null)
				{
					GameObject go = new GameObject("DeviceManager");
					_instance = go.AddComponent<DeviceManager>();
					DontDestroyOnLoad(go);
				}
			}

			return _instance;
		}
	}

	void Update()
	{
		// 返回键
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The delegate is copied first, so a handler removed between the null check and the
			// call cannot make the call fail.
			Action backEvent = AndroidBackEvent;
			if (backEvent != null)
			{
				backEvent();
			}
		}

		// 支付结果
		while (true)
		{
			PurchaseResult result = null;
			lock (purchaseResults)
			{
				if (purchaseResults.Count > 0)
				{
					result = purchaseResults.Dequeue();
				}
			}
			if (result == null)
			{
				break;
			}
			OnPurchaseResult(result);
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	#region 支付
	// 购买道具 item:IAPItem的数值 payCode:运营商支付点
	public void PurchaseItem(string item, string payCode)
	{
		// The callback only records the result. Granting happens later in Update, on the main
		// thread.
		Billing.Pay(item, payCode, delegate(bool paid, string message)
		{
			PurchaseResult result = new PurchaseResult();
			result.item = item;
			result.paid = paid;
			result.message = message;
			lock (purchaseResults)
			{
				purchaseResults.Enqueue(result);
			}
		});
	}

	void OnPurchaseResult(PurchaseResult result)
	{
		if (!result.paid)
		{
			OnPurchaseFail(result.item, result.message);
			return;
		}

		int cashProductID;
		// A paid result is granted only if its item parses as an int and is a key of
		// cashProductList. For example, "abc", or "12" when 12 is not in the list, ends in
		// OnPurchaseFail and nothing is granted.
		if (int.TryParse(result.item, out cashProductID) && SDKManager.Instance.cashProductList.ContainsKey(cashProductID))
		{
			SDKManager.Instance.OnPurchaseSuccess(cashProductID, (int)SDKManager.Instance.payPlatform);
		}
		else
		{
			OnPurchaseFail(result.item, "未知商品");
		}
	}

	// 支付失败：不发放任何物品
	void OnPurchaseFail(string item, string message)
	{
		Debug.LogWarning(string.Format("支付失败: [{0}] {1}", item, message));
	}
	#endregion

	#region 登录
	public void Login()
	{
		// Reset first, so anyone polling GetLoginResult sees false until the callback arrives. A
		// failed login leaves it false.
		GetLoginResult = false;
		Account.Login(delegate(bool success)
		{
			if (!success)
			{
				Debug.LogWarning("渠道登录失败");
			}
			GetLoginResult = success;
		});
	}
	#endregion

	#region 设备信息
	public string GetDeviceID()
	{
		return Device.Id;
	}

	public string GetVersion()
	{
		return Device.Version;
	}

	// 运营商对应的支付平台（不会是PP）
	public int GetCarrierOperator()
	{
		// iOS is checked before the carrier string. On other platforms, a carrier outside the
		// three listed names gives -1.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return (int)PayPlatform.IOS;
		}

		switch (Device.Carrier)
		{
			case "ChinaMobile":
				return (int)PayPlatform.Android_MM;
			case "ChinaUnicom":
				return (int)PayPlatform.Android_WoStore;
			case "ChinaTelecom":
				return (int)PayPlatform.Android_EGame;
		}
		// 无卡或未知运营商：没有支付点
		return -1;
	}

	public int GetSdkPlatform()
	{
		SDKPlatform platform;
		// Enum.TryParse also accepts numeric text, so "42" would parse. IsDefined rejects it, and
		// the method returns -1. Names must match the enum's case, e.g. "XiaoMi".
		if (Enum.TryParse<SDKPlatform>(Device.Channel, out platform) && Enum.IsDefined(typeof(SDKPlatform), platform))
		{
			return (int)platform;
		}
		return -1;
	}

	public static string GetOSType()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "IOS";
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			return "Android";
		}
		// Any other platform reports its RuntimePlatform name, e.g. "WindowsEditor".
		return Application.platform.ToString();
	}
	#endregion

	#region 渠道功能
	public void ExitGame()
	{
		// 渠道退出框确认后退出
		if (Shell.Exit())
		{
			Application.Quit();
		}
	}

	public void PauseGame()
	{
		Shell.Pause();
	}

	public void MoreGame()
	{
		Shell.MoreGames();
	}

	public void Share()
	{
		Shell.Share();
	}

	// 网络是否可用 1:可用 0:不可用
	public int CheckNetworkDownload()
	{
		// Any reachability other than NotReachable counts as available, carrier data included.
		return Application.internetReachability == NetworkReachability.NotReachable ? 0 : 1;
	}

	public void DownloadFileOrOpenUrl(string url)
	{
		// Overwritten on every call, so GetDownloadOpenState reports only the latest attempt. It
		// reads 0 before any call.
		downloadOpenState = Shell.DownloadOrOpen(url) ? 1 : 0;
	}

	public int GetDownloadOpenState()
	{
		return downloadOpenState;
	}
	#endregion

	#region 友盟统计
	public void GeneralEventReport(string eventId)
	{
		Analytics.Event(eventId);
	}

	// 例：GenlClick_Cowboy（点击） GenlSuccess_Cowboy（购买成功）
	public void GeneralEventReport(UMEventType eventType, UMEventName eventName, bool isClick)
	{
		// For example, (Pop, MonthCard, false) sends "PopSuccess_MonthCard".
		Analytics.Event(eventType.ToString() + (isClick ? "Click_" : "Success_") + eventName.ToString());
	}

	public void GeneralEventReport(UMEventName eventName)
	{
		Analytics.Event(eventName.ToString());
	}

	// 玩家持有的货币数量
	public void CurrencyEventReport(UMEventName eventName, int num)
	{
		Analytics.Event(eventName.ToString(), num.ToString());
	}

	// 用货币购买道具
	public void CurrencyBuyEventReport(UMEventName eventName)
	{
		// For example, Magnet sends "Buy_Magnet".
		Analytics.Event("Buy_" + eventName.ToString());
	}

	// 充值
	public void PurchaseEventReport(IAPItem item, float price, int goldNum, int payPlatform)
	{
		Analytics.Pay(price, payPlatform, item.ToString(), goldNum);
	}

	// 赠送货币 source:来源
	public void UMBonusReport(string item, int num, int price, int source)
	{
		Analytics.Bonus(item, num, price, source);
	}

	// 使用道具
	public void UMUseReport(string item, int num, int price)
	{
		Analytics.Use(item, num, price);
	}

	// 购买虚拟物品
	public void UMVtBuyReport(string item, int num, int price)
	{
		Analytics.Buy(item, num, price);
	}

	public void UMStartLevel(int scene, int level)
	{
		Analytics.StartLevel(LevelName(scene, level));
	}

	public void UMFinishLevel(int scene, int level)
	{
		Analytics.FinishLevel(LevelName(scene, level));
	}

	public void UMFailLevel(int scene, int level)
	{
		Analytics.FailLevel(LevelName(scene, level));
	}

	// 玩家等级：已到达的关卡（每章10关）
	public void UMPlayerLevelReport()
	{
		// Both values default to 1 when unset, so a fresh player reports level 1. Chapter 3,
		// mission 4 gives (3 - 1) * 10 + 4 = 24.
		int chapter = PlayerPrefs.GetInt("Chapter", 1);
		int mission = PlayerPrefs.GetInt("Mission", 1);
		Analytics.SetUserLevel((chapter - 1) * 10 + mission);
	}

	string LevelName(int scene, int level)
	{
		// For example, scene 2, level 5 becomes "2-5". The start, finish and fail reports all use
		// this name, so the same pair always matches.
		return scene + "-" + level;
	}
	#endregion
}
