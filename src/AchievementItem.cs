/*
 * Drives one row of the achievement list: outside code fills it through the Set methods, and a
 * click on its GetBtn child claims the reward. Each UI reference is looked up by child path on
 * first use and then cached, so the setters work whether they run before or after Start. SetReward
 * stores the AchievementData that AddReward later credits, so it must run before the button can be
 * clicked. A claim plays a sound, shows the success and reward popups for RewardId, marks it
 * collected in AchievementModlue, credits every reward item, and then asks the menu to re-sort the
 * list.
 */
using System;
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
    /// <summary>
    /// Identifies the achievement being claimed. It is set through SetAchievementId and passed to
    /// the reward popup and to AchievementModlue on click.
    /// </summary>
    public int RewardId;
    private UISprite commonSignFgSprite;
    private UISprite commonSignBgSprite;
	private GameObject commonSignFgIcon;

    /// <summary>
    /// Set by SetReward and read by AddReward through its itemDic, so it stays null until SetReward
    /// has run.
    /// </summary>
    public AchievementData ACHVData;


    private UISprite GetBtnSprite;
    private UIButton GetBtn;

    private UILabel nameLabel;
    private UILabel contentLabel;
    private UILabel RewardLabel;

    private UILabel RewardCoinLabel;

    private UILabel GetBtnValueLabel;
    private UISprite progressSprite;
    private UILabel CurrentProgressLabel;

    public GameObject achievementGetBtn;

    void Start()
    {
        achievementGetBtn = transform.Find("GetBtn").gameObject;
        UIEventListener.Get(achievementGetBtn).onClick = OnClickGetAchievement;
    }

    /// <summary>
    /// The achievement is marked collected in AchievementModlue before AddReward credits the items.
    /// Sorting runs last, after both the module and the player's items have been updated.
    /// </summary>
    void OnClickGetAchievement(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);

        UISystem.Instance.menuUIMgr.AchievementSuccess();
        UISystem.Instance.menuUIMgr.AchievementReward(RewardId);

        AchievementModlue.GetInstance().AchievementGet(RewardId);
        AddReward();
        UISystem.Instance.menuUIMgr.SortAchievement();
    }

    public void SetAchievementId(int id)
    {
        RewardId = id;
    }

    /// <summary>
    /// Fills the reward badge from the achievement's reward items. Each entry overwrites the
    /// quality background and the icon, so with several entries the badge shows the last one
    /// enumerated. The Icon child is switched on for fragment ids that are not character fragments.
    /// </summary>
    public void SetCommonSignFg(AchievementData data)
    {
        if (commonSignFgSprite == null)
        {
            commonSignFgSprite = transform.Find("CommonSignFg").GetComponent<UISprite>();
        }
		if (commonSignFgIcon == null) {
			commonSignFgIcon = transform.Find("CommonSignFg/Icon").gameObject;
		}
        if (commonSignBgSprite == null)
        {
            commonSignBgSprite = transform.Find("CommonSignBg").GetComponent<UISprite>();
        }

        foreach (int key in data.itemDic.Keys)
        {
            if (gFunction.IsFragmentIdName(data.itemDic[key].rewardItemId.ToString()) &&
                !gFunction.IsCharFragmentIdName(data.itemDic[key].rewardItemId.ToString()))
            {
				commonSignFgIcon.SetActive(true);
			}
            commonSignBgSprite.spriteName = gFunction.GetQualitySpriteName(data.itemDic[key].rewardItemId.ToString());
            commonSignFgSprite.spriteName = gFunction.GetIconSpriteName(data.itemDic[key].rewardItemId.ToString());
        }
        
		commonSignBgSprite.MakePixelPerfect();
        commonSignFgSprite.MakePixelPerfect();
		// The 0.9 scale is applied after MakePixelPerfect so that call does not reset it.
		commonSignFgSprite.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
    }

    /// <summary>
    /// This overload swaps the atlas and sprite directly and does not touch the background or the
    /// Icon child.
    /// </summary>
    public void SetCommonSignFg(UIAtlas commonSignFgAtlas, string commonSignFgName)
    {
        if (commonSignFgSprite == null)
        {
            commonSignFgSprite = transform.Find("CommonSignFg").GetComponent<UISprite>();
        }
        commonSignFgSprite.atlas = commonSignFgAtlas;
        commonSignFgSprite.spriteName = commonSignFgName;
    }

    public void SetGetBtn(string getBtnName)
    { 
        if (GetBtnSprite == null)
        {
            GetBtnSprite = transform.Find("GetBtn").GetComponent<UISprite>();
        }
        GetBtnSprite.spriteName = getBtnName;
    }

	/// <summary>
	/// There are three states. If able is true, the button is enabled. Otherwise, if hasBtn is
	/// true, the button stays visible but is disabled and given the btn_gray sprite. With neither
	/// flag set, the whole GetBtn object is hidden.
	/// </summary>
	public void SetGetBtn( bool able, bool hasBtn ){
        if (GetBtn == null)
        {
            GetBtn = transform.Find("GetBtn").GetComponent<UIButton>();
        }

		if (able) {
			GetBtn.isEnabled = true;
		} else if (hasBtn) {
			GetBtn.isEnabled = false;
			GetBtn.GetComponent<UISprite>().spriteName = "btn_gray";
		} else {
			GetBtn.gameObject.SetActive(false);
		}
	}

    public void SetName(string name)
    {
        if (nameLabel == null)
        {
            nameLabel = transform.Find("Name").GetComponent<UILabel>();
        }
        nameLabel.text = name;
    }

    public void SetContent(string content)
    {
        if (contentLabel == null)
        {
            contentLabel = transform.Find("Content").GetComponent<UILabel>();
        }
        contentLabel.text = content;
    }

    /// <summary>
    /// Builds the reward text by appending "x" and the count for every item, so counts 5 and 20
    /// give "x5x20". An empty itemDic leaves the label empty.
    /// </summary>
    public void SetReward(AchievementData data, LanguageManager.LanguageType type)
    {
        if (RewardLabel == null)
        {
            RewardLabel = transform.Find("Reward").GetComponent<UILabel>();
        }

        ACHVData = data;

        string rewardName = string.Empty;

        foreach(int key in data.itemDic.Keys)
        {
            rewardName = rewardName + "x" + data.itemDic[key].rewardItemCount.ToString();
        }
        
        RewardLabel.text = rewardName;
    }

    /// <summary>
    /// Credits each reward item to each store that recognises its id. Active items, passive items
    /// and fragments are checked through their modules. Id 1 is added through HandleGold after a
    /// bonus report, and id 2 through HandleDiamond.
    /// </summary>
    private void AddReward()
    {
        foreach(int key in ACHVData.itemDic.Keys)
        {
            if (ActiveItemModule.Instance.IsActiveItem((ActiveItemType)ACHVData.itemDic[key].rewardItemId))
            {
                ActiveItemModule.Instance.AddActiveItem((ActiveItemType)ACHVData.itemDic[key].rewardItemId, ACHVData.itemDic[key].rewardItemCount);
            }
            if (PassiveItemModule.GetInstance().IsPassiveItem((PassiveItemType)ACHVData.itemDic[key].rewardItemId))
            {
                PassiveItemModule.GetInstance().AddPassiveItem((PassiveItemType)ACHVData.itemDic[key].rewardItemId, ACHVData.itemDic[key].rewardItemCount);
            }
            if ( FragmentModule.GetInstance().IsFragment(ACHVData.itemDic[key].rewardItemId) ){
                FragmentModule.GetInstance().AddFragment(ACHVData.itemDic[key].rewardItemId, ACHVData.itemDic[key].rewardItemCount);
            }
            if (ACHVData.itemDic[key].rewardItemId == 1)
            {
                DeviceManager.Instance.UMBonusReport("Achievement", 1, ACHVData.itemDic[key].rewardItemCount, 7);
                PlayerModule.Instance.HandleGold(ACHVData.itemDic[key].rewardItemCount, true);
            }
            if( ACHVData.itemDic[key].rewardItemId == 2 )
            {
				PlayerModule.Instance.HandleDiamond( ACHVData.itemDic[key].rewardItemCount, true );
            }
        }
    }

    public void SetRewardCoin(string rewardCoin)
    {
        if (RewardCoinLabel == null)
        {
            RewardCoinLabel = transform.Find("Reward/Coin").GetComponent<UILabel>();
        }
        RewardCoinLabel.text = rewardCoin;
    }

	/// <summary>
	/// Styles the Reward/Value label with a fixed size of 32, a white base colour, a top-to-bottom
	/// gradient from the given colours and no letter spacing.
	/// </summary>
	public void SetFinishBtnValue( string getBtnValue, Color effectColor, Color colorTop, Color colorBottom ){
        if (GetBtnValueLabel == null)
        {
            GetBtnValueLabel = transform.Find("Reward/Value").GetComponent<UILabel>();
        }
        GetBtnValueLabel.text = getBtnValue;
        GetBtnValueLabel.fontSize = 32;
        GetBtnValueLabel.color = Color.white;
        GetBtnValueLabel.effectColor = effectColor;
        GetBtnValueLabel.applyGradient = true;
        GetBtnValueLabel.gradientTop = colorTop;
        GetBtnValueLabel.gradientBottom = colorBottom;
		GetBtnValueLabel.spacingX = 0;
    }

	/// <summary>
	/// Sets the same Reward/Value label with an outline colour, text colour and size chosen by the
	/// caller. Letter spacing defaults to 6.
	/// </summary>
	public void SetGetBtnValue(string getBtnValue, Color color1, Color color2, int fontSize, int spacingX = 6)
    {
        if (GetBtnValueLabel == null)
        {
            GetBtnValueLabel = transform.Find("Reward/Value").GetComponent<UILabel>();
        }
        GetBtnValueLabel.text = getBtnValue;
        GetBtnValueLabel.fontSize = fontSize;
        GetBtnValueLabel.effectColor = color1;
        GetBtnValueLabel.color = color2;
		GetBtnValueLabel.spacingX = spacingX;
    }

    /// <summary>
    /// Shows progress as a bar fill and a "current/total" label. For 3 of 10, fillAmount is 0.3 and
    /// the text is "3/10". The float casts stop the division from truncating to 0.
    /// </summary>
    public void SetCurrentProgress(int currentProgressNum, int totalProgressNum)
    {
        if (progressSprite == null)
        {
            progressSprite = transform.Find("Progress Bar/Foreground").GetComponent<UISprite>();
        }
        progressSprite.fillAmount = (float)currentProgressNum / (float)totalProgressNum;

        if (CurrentProgressLabel == null)
        {
            CurrentProgressLabel = transform.Find("Progress Bar/CurrentProgress").GetComponent<UILabel>();
        }
        string s = "{0}/{1}";
        CurrentProgressLabel.text = string.Format(s, currentProgressNum, totalProgressNum);
    }

}
