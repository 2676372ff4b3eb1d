/*
 * Runs the recharge shop screen. The constructor registers with UISystem, and Init builds the
 * view, reads the diamond config and loads the item card prefab. EnterRechargeShopType should be
 * set before opening, because Open passes it to the top status bar and the close handler uses it
 * to choose which screen to show again. Open resets the animation gate, then a coroutine rebuilds
 * the item cards, waits 0.1 seconds and slides the panel in; close clicks are ignored until the
 * slide-in completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.LogicMecro;

public class RechargeShopUIMgr : BaseUIMgr 
{
	#region 界面UI变量
	RechargeShopUI rechargeUI;
	private DiamondConfig			diamondConfig;
	/// <summary>
	/// Prefab loaded from Resources at "UI/Item/" plus AtdShopItem.Name and cloned once per
	/// recharge entry.
	/// </summary>
	private  GameObject m_PrebItem;
	/// <summary>
	/// Only writable through EnterRechargeShopType, so it keeps its value across opens until set
	/// again.
	/// </summary>
	EnterRechargeShop m_EnterType;//进入类型

	bool m_bAnimFinish = false;	//动画播放结束标志
	#endregion

	#region 构造函数
	public RechargeShopUIMgr()
	{
		UISystem.Instance.RegisterUIMgr(RechargeShopUI.UIName, this);
	}
	#endregion

	#region Override Method
	/// <summary>
	/// 初始化UI
	/// </summary>
	public override void Init()
	{
		rechargeUI = new RechargeShopUI ();
		diamondConfig = ShopModule.Instance.diamondConfig;
		m_PrebItem  = Resources.Load("UI/Item/" + AtdShopItem.Name)  as GameObject;

		rechargeUI.lb_Title.text = LanguageManager.Instance.XMLGetText ("Recharge_Title");
		rechargeUI.lb_Tip.text = LanguageManager.Instance.XMLGetText ("Recharge_Talk");
	}

    /// <summary>
    /// UI打开
    /// </summary>
    public override void Open()
    {
        DeviceManager.Instance.GeneralEventReport("GenlClick_Shop");
        // CloseRechargeShopUI is handed to the top bar as its close callback.
        gFunction.ShowTopStatusUI(rechargeUI.obj_Main, m_EnterType, CloseRechargeShopUI, null);

        m_bAnimFinish = false;
		rechargeUI.obj_Animation.SetActive (false);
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
	/// 播放进入动画前等待的时间
	/// </summary>
	/// <returns>The enter wait.</returns>
	private IEnumerator PlayEnterWait()
	{
		// Cards are rebuilt before the wait, so they are in place while the panel is still hidden.
		SortItems();

		yield return new WaitForSeconds (0.1f);
		StartAnimation ();
	}

	/// <summary>
	/// 启动界面打开动画
	/// </summary>
	private void StartAnimation()
	{
		rechargeUI.obj_Animation.SetActive (true);
		CommonFuns.PlayTweenBounceInAnim (rechargeUI.obj_Animation, 0.4f, new Vector3 (-400f, -100, 0), new Vector3 (0, -100, 0), AnimationFinish);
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

	#region UI数据逻辑
	/// <summary>
	/// 排序所有的Icon
	/// </summary>
	public void SortItems()
	{
		GameObject imgAndLabel ; 
		// Children are destroyed from the last index down so the remaining indices stay valid;
		// DestroyImmediate removes them before the new cards are added.
		for(int i = rechargeUI.tf_RewardParent.childCount; i > 0; i--)
		{
			GameObject.DestroyImmediate (rechargeUI.tf_RewardParent.GetChild (i - 1).gameObject);
		}
		List<RechargeData> _dataList = diamondConfig.GetRechargeDataList();
		for (int i = 0 ; i < _dataList.Count; i ++)
		{
			int OffsetValue = 0; 
            {
                // Three cards per row: j is the column (-1, 0 or 1) and k is the row. For i = 4, j
                // = 0 and k = 1, giving the position (93, -35); each lower row shifts 93 to the
                // right and 265 down.
                int j = i %3 - 1;
				int k = i / 3;
                OffsetValue = 93;
                imgAndLabel = CommonFuns.InstantiateObject(m_PrebItem, rechargeUI.tf_RewardParent);
                imgAndLabel.transform.localPosition = new Vector3(185 * j + OffsetValue * k, 230 - 265 * k, 0f);
			}

			RechargeData _data = _dataList[i];
			AtdShopItem _item = imgAndLabel.GetComponent<AtdShopItem>();
            // Price for the entry's cashID, converted by ToYuan before it reaches the card;
            // gFunction.CurrencyShortageTips is passed along to the card.
            int cashId = SDKManager.Instance.GetCashPrice(_data.cashID);
            _item.RechargeInit(_data, CommonFuns.ToYuan(cashId), gFunction.CurrencyShortageTips);
            //商店折扣活动
            if (ActivityModule.Instance.IsActivityOpen(App.LogicMecro.ActivityType.ShopDiscount))
            {
                ShopDiscountActivity _activity = ActivityModule.Instance.GetActivity(App.LogicMecro.ActivityType.ShopDiscount) as ShopDiscountActivity;
                // The discount is set only while the activity is open and the index is above 0;
                // otherwise the card is left as RechargeInit set it.
                int _discountIndex = _activity.GetDiscountState(_data.cashID);
                if (_discountIndex > 0)
                {
                    _item.SetRechargeDiscount(_discountIndex);
                }
            }
        }		
	}

    /// <summary>
    /// 进入充值界面类型
    /// </summary>
    public EnterRechargeShop EnterRechargeShopType
	{
		set
		{
			m_EnterType = value;
		}
	}
	#endregion

	#region UI按钮处理
	/// <summary>
	/// 关闭充值界面
	/// </summary>
	private void CloseRechargeShopUI()
	{
		if (!m_bAnimFinish)
			return;
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button);
		UISystem.Instance.DelUI (RechargeShopUI.UIName);
		// Having removed itself, the shop reopens the screen that launched it; Vip also calls
		// HandleEnterUI(true) first, while TotalReward, ShopDiscountActivity and any unlisted type
		// also remove the top status bar.
		switch (m_EnterType) 
		{
		case EnterRechargeShop.Vip:
			UISystem.Instance.vipUIMgr.HandleEnterUI (true);
			UISystem.Instance.ShowUI (VipUI.UIName);
			break;
		case EnterRechargeShop.Pet:
			UISystem.Instance.ShowUI (PetUI.UIName);
			break;
		case EnterRechargeShop.PropShop:
			UISystem.Instance.ShowUI (PropShopUI.UIName);
			break;
		case EnterRechargeShop.Intensify:
			UISystem.Instance.ShowUI (IntensifyUI.UIName);
			break;
		case EnterRechargeShop.CharaterSelect:
			UISystem.Instance.ShowUI (CharacterSelectUI.UIName);
			break;
		case EnterRechargeShop.CharaterUpgrade:
			UISystem.Instance.ShowUI (CharacterUpgradeUI.UIName);
			break;
		case EnterRechargeShop.StartEndlessPrepare:
			UISystem.Instance.ShowUI (StartEndlessUI.UIName);
			break;
		case EnterRechargeShop.TotalReward:
			UISystem.Instance.DelUI (TopStatusUI.UIName);
			UISystem.Instance.ShowUI (TotalRewardUI.UIName);
			break;
        case EnterRechargeShop.ShopDiscountActivity:
            UISystem.Instance.DelUI(TopStatusUI.UIName);
            UISystem.Instance.ShowUI(ActivityUI.UIName);
            break;
		default :
			UISystem.Instance.DelUI (TopStatusUI.UIName);
			break;
		}
	}
	#endregion
}
