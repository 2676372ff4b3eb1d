/*
 * Renders one reward tier for an activity. Init picks the background, overlays and button for the
 * tier's state and lays out one item icon per reward. For an unfinished tier it fills the tip
 * labels under a child named after the activity type. For a claimable tier the button calls the
 * caller's callback with the tier's grade and then switches the row to its completed look. Recieve
 * applies that same completed look from outside, and SetTextStyle restyles the two tip labels.
 */
using UnityEngine;

public class GameRewardItem : MonoBehaviour {
	
	public void Init(RewardItems rts, System.Action<int> RecieveReward = null, string upTips = null, string downTips = null, ActivityType type = default(ActivityType))
	{
		switch(rts.state)
		{
		case RewardState.NoComplete:
			transform.Find("Background").GetComponent<UISprite>().spriteName = "bg_reward_3";
			transform.Find("NoComplete").gameObject.SetActive(true);
			
			// Only activity types with a matching child under NoComplete get tips; for others the
			// lookup returns null and no tips are shown.
			Transform tipsLable = transform.Find("NoComplete/" + type.ToString());
			if(tipsLable)
			{
				tipsLable.gameObject.SetActive(true);
				tipsLable.Find("LabelUp").GetComponent<UILabel>().text = upTips;
				tipsLable.Find("LabelDown").GetComponent<UILabel>().text = downTips;
				
				if(type == ActivityType.TotalConsumeReward)
				{
					Vector3 v = tipsLable.Find("Diamond").localPosition;
					// Shifts the diamond icon left by 8 units per extra character of downTips, so
					// "500" moves it 16 units and a single character leaves it in place.
					v.x -= 8 * (downTips.Length - 1);
					tipsLable.Find("Diamond").localPosition = v;
				}
			}
			
			break;
		case RewardState.Receive:
			transform.Find("Background").GetComponent<UISprite>().spriteName = "bg_reward_1";
			transform.Find("NoComplete").gameObject.SetActive(false);
			
			GameObject recieveBtn = transform.Find("Receive").gameObject;
			recieveBtn.SetActive(true);
			// The lambda captures rts and the button, so the grade passed is the one from this
			// Init call.
			UIEventListener.Get(recieveBtn).onClick = (go) => 
			{
				if(RecieveReward != null)
					RecieveReward(rts.grade);
				
				recieveBtn.SetActive(false);
				transform.Find("Completed").gameObject.SetActive(true);
				transform.Find("Background").GetComponent<UISprite>().spriteName = "bg_reward_2";
				
				UISystem.Instance.ShowMsgBox(LanguageManager.Instance.XMLGetText("chengjiu004"));
			};
			break;
		case RewardState.Completed:
			transform.Find("Background").GetComponent<UISprite>().spriteName = "bg_reward_2";
			transform.Find("Completed").gameObject.SetActive(true);
			transform.Find("NoComplete").gameObject.SetActive(false);
			break;
		}
		
		Transform itemsTransform = transform.Find("Items");
		if(rts.items != null && rts.items.Count > 0)
		{
			for(int i = 0; i < rts.items.Count; i++)
			{
				GameObject obj = Instantiate(Resources.Load("UI/Item/GameItem")) as GameObject;
				SingleItem item = obj.GetComponent<SingleItem>();
				item.Init(rts.items[i]);
				obj.transform.parent = itemsTransform;
				obj.transform.localScale = Vector3.one;
				// Items sit 113 units apart starting at -156: indices 0, 1 and 2 land at -156, -43
				// and 70.
				obj.transform.localPosition = new Vector3(-156 + 113 * i, 0, 0);
			}
		}
	}
	
	public void Recieve()
	{
		transform.Find("Background").GetComponent<UISprite>().spriteName = "bg_reward_2";
		
		GameObject recieveBtn = transform.Find("Receive").gameObject;
		recieveBtn.SetActive(false);
		transform.Find("Completed").gameObject.SetActive(true);
			
		UISystem.Instance.ShowMsgBox(LanguageManager.Instance.XMLGetText("chengjiu004"));
	}
	
	public void SetTextStyle(TextStyle style1, TextStyle style2)
	{
		UILabel label1 = transform.Find("NoComplete/LabelUp").GetComponent<UILabel>();
		UILabel label2 = transform.Find("NoComplete/LabelDown").GetComponent<UILabel>();
		
		SetLabelStype(label1, style1);
		SetLabelStype(label2, style2);
	}
	
	private void SetLabelStype(UILabel label, TextStyle style)
	{
		// If either argument is null, the label is left unchanged.
		if(label == null || style == null)
		{
			return;
		}
		
		label.fontSize = style.fontSize;
		label.color = style.color;
		label.effectStyle = style.effectStyle;
		label.effectColor = style.effectColor;
	}
}
