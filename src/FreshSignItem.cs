/*
 * Fills one day slot of a daily sign-in panel from the sign config for signDay and lets the player
 * claim or re-claim its reward. Start hides the slot when the config has no item for that day.
 * Otherwise it sets the icon and text and shows either a received mask or, for an unclaimed day
 * whose recorded date is earlier than today, a resign button. OnSign claims only on the recorded
 * date and only if the player has not signed today, while OnResign claims a missed day for 10
 * diamonds. Both paths end in SignSuccess, which grants the item, updates the sign record and
 * attendance time, and refreshes the currency displays.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class FreshSignItem : MonoBehaviour {

	public int signDay;
	
	private GameObject resignBtn;
	private GameObject recieveMask; 
	private GameObject signinBtn;
	
	private UILabel itemNum;
	private UILabel itemDesc;
	private UISprite itemIconBg;
	private UISprite itemIcon;
	
	private ReceiveRecord sr;
	private SignInItem item;
	
	
	// Use this for initialization
	void Start () {
		SignInItem tempItem = UISystem.Instance.freshAttanUIMgr.freshSignConfig.GetSignItem(signDay);
		if(tempItem == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
			
		item = tempItem;	
		resignBtn = transform.Find("Resign").gameObject;
		recieveMask = transform.Find("Received").gameObject;
		signinBtn = transform.Find("AttendanceDay").gameObject;
		itemNum = transform.Find("Num").GetComponent<UILabel>();
		itemDesc = transform.Find("Description").GetComponent<UILabel>();
		itemIconBg = transform.Find("Quality").GetComponent<UISprite>();
		itemIcon = transform.Find("Icon").GetComponent<UISprite>();
		
		itemIconBg.spriteName = gFunction.GetQualitySpriteName(tempItem.item.id.ToString());
		itemIcon.spriteName = gFunction.GetIconSpriteName(tempItem.item.id.ToString());
		
		itemNum.text = "x" + tempItem.item.num;
		itemDesc.text = ItemModule.Instance.GetItemName(tempItem.item) + "x" + tempItem.item.num;
		
		UIEventListener.Get(resignBtn).onClick = OnResign;
		UIEventListener.Get(signinBtn).onClick = OnSign;
		
		ReceiveRecord tempSr = UISystem.Instance.freshAttanUIMgr.freshSignConfig.GetSignRecord(signDay);
		if(tempSr != null)
		{
			sr = tempSr;
			if(tempSr.isReceived == true)
			{
				recieveMask.SetActive(true);
			}
			else
			{
				// Compares today's date at midnight with the parsed updateTime; a positive result
				// means the record's date has passed, so the day counts as missed.
				if(DateTime.Compare(DateTime.Now.Date, DateTime.Parse(tempSr.updateTime)) > 0)
				{
					resignBtn.SetActive(true);
				}
			}
		}
	}
	
	private void OnResign(GameObject go)
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		
		if(PlayerModule.Instance.GetDiamond() >= 10)
		{
			PlayerModule.Instance.HandleDiamond(-10, false);
			
			resignBtn.SetActive(false);
			SignSuccess();
		}
		else
		{
			RechargeData diamongLack = ShopModule.Instance.diamondConfig.GetRechargeData(CurrencyType.Diamond, 10);
			gFunction.CurrencyShortageTips(diamongLack);
		}
	}
	
	private void OnSign(GameObject go)
	{
		if(PlayerModule.Instance.GetAttendanceToday() == true)
		{
			return;
		}

		if(sr != null && sr.isReceived == false)
		{
			// Equality holds only when updateTime parses to exactly today at midnight; a stamp
			// carrying a time of day never matches.
			if(DateTime.Compare(DateTime.Now.Date, DateTime.Parse(sr.updateTime)) == 0)
			{
				SignSuccess();
			}
		}
	}
	
	private void SignSuccess()
	{
		GameItem signStroe = item.item;
		ItemModule.Instance.AddItem(signStroe);
						
		UISystem.Instance.freshAttanUIMgr.freshSignConfig.HandleSign(signDay);
		
		PlayerModule.Instance.SetAttendanceTime(DateTime.Now);
		
		UISystem.Instance.freshAttanUIMgr.ShowSuccessPanel(signDay, item);
		
		DeviceManager.Instance.GeneralEventReport("GenlClick_SignDay" + signDay);
		SDKManager.Instance.UMActivityBonus(signStroe);
		// Reads the record after HandleSign, so the mask appears only if that call marked the day
		// as received.
		if(sr.isReceived == true)
		{
			recieveMask.SetActive(true);
		}
		
		UISystem.Instance.topStatusUIMgr.UpdateCurrency();
		UISystem.Instance.menuUIMgr.UpdateCurrency();
	}
}
