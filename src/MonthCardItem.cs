/*
 * Runs the month-card panel's daily claim button. Start reads the shared month-card config from
 * ShopModule, loads the reward popup prefab, finds the button parts, binds the click and styles
 * the button. A click records the source on menuUIMgr. ClickMonthCard then either spends one
 * remaining card day to grant every configured reward or, with no days left, opens the purchase
 * flow, and initMonthCard restyles the button from the updated FirstLanding flag. Granted rewards
 * are gathered into a comma-separated text that the Reward coroutine shows as short-lived popups,
 * one every 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MonthCardItem : MonoBehaviour 
{
	public static string UIName { get { return typeof(MonthCardItem).Name; } }
	GameObject monthCardBtn;
	UIButton monthCardGetButton;
	UILabel monthCardGetLabel;
	TweenScale monthCardGetScale;
	/// <summary>
	/// Shared config from ShopModule; FirstLanding, MonthCardDays and LastLandingTime are changed
	/// on it directly.
	/// </summary>
	MonthCardConfig monthCardConfig;
	
	/// <summary>
	/// Popup prefab loaded in Start; each reward line is instantiated from it under rewardParent.
	/// </summary>
	GameObject monthcardValue;
	Transform rewardParent;
    // Use this for initialization
    void Start () 
	{
		monthCardConfig = ShopModule.Instance.monthCardConfig;

    	// Resources.Load returns null when no asset exists at this path.
    	monthcardValue = Resources.Load("UI/Item/MonthCardValue") as GameObject;
    	if (rewardParent == null)
    	{
    		rewardParent = this.transform.FindChild("Reward");
    	}
		
		if (monthCardBtn == null)
		{
			monthCardBtn = transform.FindChild("GetBtn").gameObject;
		}
		if (monthCardGetButton == null)
		{
			monthCardGetButton = monthCardBtn.transform.GetComponent<UIButton>();
		}	
		if (monthCardGetScale == null)
		{
			monthCardGetScale = monthCardBtn.transform.GetComponent<TweenScale>();
		}
		if (monthCardGetLabel == null)
		{
			monthCardGetLabel = monthCardBtn.transform.FindChild("Value").GetComponent<UILabel>();
		}

        // Bound before initMonthCard styles the button, so the handler is in place whatever state
        // the button ends up in.
        UIEventListener.Get(this.monthCardBtn).onClick = this.OnClickGetMonthCard;
		
        this.initMonthCard();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnClickGetMonthCard(GameObject go)
	{
		// Set before ClickMonthCard so the source is already recorded on menuUIMgr if the purchase
		// flow opens.
		UISystem.Instance.menuUIMgr.eMonthCardFrom = MenuUIMgr.EMonthCardFrom.MonthCardItem;
        ClickMonthCard();
        // Restyles the button after the claim, turning it gray once FirstLanding has become 1.
        this.initMonthCard();
	}
	
    public void ClickMonthCard()
    {
        // Acts only while the reward is unclaimed (FirstLanding 0); with any other value the click
        // changes nothing here.
        if (monthCardConfig.FirstLanding == 0)
        {
            if (monthCardConfig.MonthCardDays > 0)//获得领取月卡奖励的次数
            {
				Debug.Log("领取月卡成功！！！");
                // Each claim spends one day, e.g. 30 remaining days become 29, and FirstLanding 1
                // blocks another claim until it is set back to 0.
                monthCardConfig.MonthCardDays--;
                monthCardConfig.FirstLanding = 1;
                // Stores the end of the current local day, 23:59:59, as text in the current
                // culture's format, which a parse under another culture may not read back.
                DateTime nowTime = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,23,59,59);
                monthCardConfig.LastLandingTime = nowTime.ToString();
                
                Dictionary<int, MonthCardData> dic = monthCardConfig.GetMonthCardDataDic;
                // Each MonthCardData in the config is granted, and the language check picks which
                // name field the reward text uses. A language matching none of the five types
                // grants nothing for that entry, though the day was already spent above.
                foreach (int id in dic.Keys)
                {
                    if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.CHIJ.ToString()))
                    {
                        MonthCardReward(dic[id], LanguageManager.LanguageType.CHIJ);
                    }
                    else if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.CHIF.ToString()))
                    {
                        MonthCardReward(dic[id], LanguageManager.LanguageType.CHIF);
                    }
                    else if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.ENG.ToString()))
                    {
                        MonthCardReward(dic[id], LanguageManager.LanguageType.ENG);
                    }
                    else if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.JAP.ToString()))
                    {
                        MonthCardReward(dic[id], LanguageManager.LanguageType.JAP);
                    }
                    
                    else if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.KOR.ToString()))
                    {
                        MonthCardReward(dic[id], LanguageManager.LanguageType.KOR);
                    }
                  
                }
            }
            else //月卡过期
            {
			
                // With no days left the click opens the buy flow instead, setting the SDK event
                // type first.
                SDKManager.Instance.umEventType = UMEventType.Genl;
                //购买
                UISystem.Instance.menuUIMgr.BuyMonthChard();
            }
        }
    }
    public void initMonthCard()
    {
        // Claimed state: the button is disabled and its scale tween stopped. Both the current
        // sprite and the button's normal sprite are set, so NGUI's state swaps keep the gray look.
        if (monthCardConfig.FirstLanding == 1) //领取完初始化
        {
            monthCardGetButton.isEnabled = false;
            monthCardGetScale.enabled = false;
            monthCardGetButton.gameObject.GetComponent<UISprite>().spriteName = "btn_gray";
            monthCardGetButton.gameObject.GetComponent<UIButton>().normalSprite = "btn_gray";
            monthCardGetLabel.color = CommonFuns.RGBToColor(86,255f);
            monthCardGetLabel.effectColor = Color.white;
        }
        else
        {
            // Unclaimed state changes only sprites and colors; isEnabled and the scale tween are
            // not set back here.
            monthCardGetButton.gameObject.GetComponent<UISprite>().spriteName = "btn_yellow_small";
            monthCardGetButton.gameObject.GetComponent<UIButton>().normalSprite = "btn_yellow_small";
            monthCardGetLabel.color = CommonFuns.RGBToColor(157,59,0,255f);
            monthCardGetLabel.effectColor = CommonFuns.RGBToColor(252,239,10,255f);
        }
    }
    public void MonthCardReward(MonthCardData data, LanguageManager.LanguageType type)
    {

        string rewardString = string.Empty;
        // Each reward id is tested against every category separately, with no else, so an id that
        // matches more than one category is granted and listed once per match.
        foreach (int id in data.monthCardDic.Keys)
        {
            // The int id is cast to the item enum before the lookup.
            if (ActiveItemModule.Instance.IsActiveItem((ActiveItemType)data.monthCardDic[id].monthCardRewardId))
            {
                ActiveItemModule.Instance.AddActiveItem((ActiveItemType)data.monthCardDic[id].monthCardRewardId, data.monthCardDic[id].monthCardRewardCount);
                
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    // Each granted reward appends name + "x" + count + ",", e.g. a name Shield
                    // with count 3 adds "Shieldx3,".
                    rewardString += ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[id].monthCardRewardId).name_chij + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    rewardString += ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[id].monthCardRewardId).name_chif + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    rewardString += ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[id].monthCardRewardId).name_eng + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    rewardString += ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[id].monthCardRewardId).name_jap + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    rewardString += ActiveItemModule.Instance.GetActiveItem((ActiveItemType)data.monthCardDic[id].monthCardRewardId).name_kor + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
               
            }
            if (PassiveItemModule.GetInstance().IsPassiveItem((PassiveItemType)data.monthCardDic[id].monthCardRewardId))
            {
                PassiveItemModule.GetInstance().AddPassiveItem((PassiveItemType)data.monthCardDic[id].monthCardRewardId, data.monthCardDic[id].monthCardRewardCount);
            
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    rewardString += PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[id].monthCardRewardId).name_chij + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    rewardString += PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[id].monthCardRewardId).name_chif + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    rewardString += PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[id].monthCardRewardId).name_eng + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    rewardString += PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[id].monthCardRewardId).name_jap + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    rewardString += PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)data.monthCardDic[id].monthCardRewardId).name_kor + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
               
            }
            if (FragmentModule.GetInstance().IsFragment(data.monthCardDic[id].monthCardRewardId))
            {
                FragmentModule.GetInstance().AddFragment(data.monthCardDic[id].monthCardRewardId, data.monthCardDic[id].monthCardRewardCount);
                
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    rewardString += FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[id].monthCardRewardId).fragment.name_chij + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    rewardString += FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[id].monthCardRewardId).fragment.name_chif + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    rewardString += FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[id].monthCardRewardId).fragment.name_eng + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    rewardString += FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[id].monthCardRewardId).fragment.name_jap + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    rewardString += FragmentModule.GetInstance().GetFragmentData(data.monthCardDic[id].monthCardRewardId).fragment.name_kor + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
               
            }
            // Id 0 is gold, added through HandleGold; its name comes from the localized text key
            // for the chosen language.
            if (data.monthCardDic[id].monthCardRewardId == 0)
            {
                PlayerModule.Instance.HandleGold(data.monthCardDic[id].monthCardRewardCount, true);
                
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    rewardString += LanguageManager.Instance.XMLGetText("youxizhong004",LanguageManager.LanguageType.CHIJ) + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    rewardString += LanguageManager.Instance.XMLGetText("youxizhong004",LanguageManager.LanguageType.CHIF)+ "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    rewardString += LanguageManager.Instance.XMLGetText("youxizhong004",LanguageManager.LanguageType.ENG) + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    rewardString += LanguageManager.Instance.XMLGetText("youxizhong004",LanguageManager.LanguageType.JAP) + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    rewardString += LanguageManager.Instance.XMLGetText("youxizhong004",LanguageManager.LanguageType.KOR) + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                
                
            }
            // Id 1 is diamonds; every language branch appends the same literal name.
            if (data.monthCardDic[id].monthCardRewardId == 1)
            {
                PlayerModule.Instance.HandleDiamond(data.monthCardDic[id].monthCardRewardCount, true);
                if (type == LanguageManager.LanguageType.CHIJ)
                {
                    rewardString += "钻石" + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.CHIF)
                {
                    rewardString += "钻石" + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.ENG)
                {
                    rewardString += "钻石" + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.JAP)
                {
                    rewardString += "钻石" + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                else if (type == LanguageManager.LanguageType.KOR)
                {
                    rewardString += "钻石" + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                }
                
                
            }
            // A character is granted only when its id is in the character config and the player
            // does not own it yet. Exactly one is added, while the text still shows the configured
            // count.
            if (CharacterModule.Instance.FindCharacterFromConfig(data.monthCardDic[id].monthCardRewardId))//判断英雄Id是否存在英雄配置表里
            {
                if (!CharacterModule.Instance.FindCharacter(data.monthCardDic[id].monthCardRewardId))//存在 && 玩家背包尚未拥有该英雄
                {
                    CharacterModule.Instance.AddItem(data.monthCardDic[id].monthCardRewardId, false, 1);
                    
                    if (type == LanguageManager.LanguageType.CHIJ)
                    {
                        rewardString += CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[id].monthCardRewardId, 1).physicalName_chij + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                    }
                    else if (type == LanguageManager.LanguageType.CHIF)
                    {
                        rewardString += CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[id].monthCardRewardId, 1).physicalName_chif + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                    }
                    else if (type == LanguageManager.LanguageType.ENG)
                    {
                        rewardString += CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[id].monthCardRewardId, 1).physicalName_eng + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                    }
                    else if (type == LanguageManager.LanguageType.JAP)
                    {
                        rewardString += CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[id].monthCardRewardId, 1).physicalName_jap + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                    }
                    else if (type == LanguageManager.LanguageType.KOR)
                    {
                        rewardString += CharacterModule.Instance.GetCharacterDataByLevel(data.monthCardDic[id].monthCardRewardId, 1).physicalName_kor + "x" + data.monthCardDic[id].monthCardRewardCount.ToString() + ",";
                    }
                    
                }

            }
        }

        // The popups run as a coroutine on this component, so disabling or destroying it stops the
        // remaining popups and their pending destroys.
        StartCoroutine(Reward(rewardString));
    }

    IEnumerator Reward(string reward)
    {
        // Splits on commas and drops empty pieces, which removes the empty entry after the
        // trailing comma: "Ax3,Bx1," gives two popups, and an empty string gives none.
        string[] rewardArray = reward.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0; i < rewardArray.Length; i++)
        {
            // The wait comes before each popup, so the first shows after 0.2 s and the nth after
            // 0.2·n s.
            yield return new WaitForSeconds(0.2f);
			GameObject obj = CommonFuns.InstantiateObject (monthcardValue, rewardParent);

			UILabel la = obj.GetComponent<UILabel>();
			la.text = rewardArray[i];
            // Each popup gets its own coroutine, so several can be on screen at once, each removed
            // 1 second after it appeared.
            StartCoroutine(destory(obj));
        }
    }


    IEnumerator destory(GameObject obj)
    {
        yield return new WaitForSeconds(1f);
        GameObject.Destroy(obj);
    }

}
