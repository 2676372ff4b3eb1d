/*
 * Drives one row in the message list, showing a message text, a reward text and an icon; its get
 * button acts by message type. Achievement messages close the message UI and open the achievement
 * panel. Other messages add count to the player's free revive count, mark and drop the message box
 * with this id, refresh the broadcast list and show a notice. The click handler reads the id,
 * count and type stored by SetID, SetCount and SetMessageLabel, so these must run before the
 * button is used.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MessageItem : MonoBehaviour
{
    UILabel messageLabel;
    UILabel rewardLabel;

    UISprite icon;
    GameObject getbutton;
    UILabel getBtnLabel;
    MenuUI menuUI;

    int count;
    int id;
	MessageBoxType type;
    /// <summary>
    /// The click binding is made here, so a click before any setter runs acts on the default id,
    /// count and type.
    /// </summary>
    void Awake()
    {
        menuUI = new MenuUI();
        if (getbutton == null)
        {
            getbutton = transform.FindChild("GetBtn").gameObject;
            getBtnLabel = getbutton.transform.Find("Label").GetComponent<UILabel>();
            getBtnLabel.text = LanguageManager.Instance.XMLGetText("shibai016");
        }
        UIEventListener.Get(getbutton).onClick = OnClickGetButton;
    }

    void OnClickGetButton(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0f);
		if(type == MessageBoxType.Achievement) {
			UISystem.Instance.CloseUI("MessageUI");
			// Opens the achievement panel only when it is not already showing.
			if(!menuUI.achievementPanel.activeSelf) {
				UISystem.Instance.menuUIMgr.OnClickAchievement(null);
			}
		}
		else {
			int tempCount = PlayerModule.Instance.GetFreeReveiveCount();
			// Adds this message's count to the stored total, e.g. 2 free revives plus a count of 3
			// stores 5.
			tempCount += count;

			PlayerModule.Instance.SetFreeReveiveCount(tempCount);
			List<MessageBox> tempList = MessageModule.GetInstance().GetMessageBoxList();
			// Marks the first message box with a matching id as collected and saves it through the
			// module before it is removed below.
			foreach (MessageBox m in MessageModule.GetInstance().GetMessageBoxList())
			{
				if (m.id == id)
				{
					m.isGet = true;
					MessageModule.GetInstance().UpdateMessageBox(m);
					break;
				}
			}
			// Removes entries with a matching id from the list GetMessageBoxList returns, so the
			// refreshed broadcast list no longer shows this message.
			for (int i = 0; i < tempList.Count; i++)
			{
				if (tempList[i].id == id)
				{
					MessageModule.GetInstance().GetMessageBoxList().RemoveAt(i);
				}
			}
			UISystem.Instance.messageUIMgr.UpdateBroadcastList();
			
			
			// Every language branch shows the same notice text; a language matching none of the
			// five types shows no notice.
			if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.CHIJ.ToString()))
			{
				UISystem.Instance.ShowMsgBox("获得" + count + "次免费复活");
			}
			else if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.CHIF.ToString()))
			{
				UISystem.Instance.ShowMsgBox("获得" + count + "次免费复活");
			}
			else if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.ENG.ToString()))
			{
				UISystem.Instance.ShowMsgBox("获得" + count + "次免费复活");
			}
			else if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.JAP.ToString()))
			{
				UISystem.Instance.ShowMsgBox("获得" + count + "次免费复活");
			}
			else if (LanguageManager.Instance.GetLanguage().Equals(LanguageManager.LanguageType.KOR.ToString()))
			{
				UISystem.Instance.ShowMsgBox("获得" + count + "次免费复活");
			}
			
		}
      
    }
    public void SetID(int id)
    {
        this.id = id;
    }
    public void SetCount(int count)
    {
        this.count = count;
    }
    public void SetIcon(int id)
    {
        if (icon == null)
        {
            icon = transform.Find("Icon_Bg/Icon").GetComponent<UISprite>();
        }
        AchievementData data = AchievementModlue.GetInstance().GetAchievementDataById(id);

        // Each key overwrites the sprite name, so the icon shows the reward item of the last key
        // enumerated; an empty itemDic leaves the sprite unchanged.
        foreach (int i in data.itemDic.Keys)
        {
            
            string name = "ach_reward_" + data.itemDic[i].rewardItemId;
            icon.spriteName = name;
        }
    }
    public void SetIcon(UIAtlas iconAtlas, string iconName)
    {
        if (icon == null)
        {
            icon = transform.Find("Icon_Bg/Icon").GetComponent<UISprite>();
        }
        icon.atlas = iconAtlas;
        icon.spriteName = iconName;
    }
    /// <summary>
    /// 设置消息内容
    /// </summary>
    /// <param name="Message">消息内容</param>
	public void SetMessageLabel(string Message, MessageBoxType type)
    {
		this.type = type;
        if (messageLabel == null)
        {
            messageLabel = transform.FindChild("MessageLabel").GetComponent<UILabel>();
        }
		// Achievement text gets a localized prefix and a full-width colon; Activities text is
		// shown as is; any other type leaves the label unchanged, though the type is still stored.
		if(type == MessageBoxType.Achievement) {
			messageLabel.text = LanguageManager.Instance.XMLGetText("xiaoxi006") + "：" + Message;
		}
		else if(MessageBoxType.Activities == type) {
			messageLabel.text = Message;
		}
        
    }
    /// <summary>
    /// 设置奖励
    /// </summary>
    /// <param name="Reward">奖励内容</param>
    public void SetRewardLabel(string Reward)
    {
        if (rewardLabel == null)
        {
            rewardLabel = transform.FindChild("RewardLabel").GetComponent<UILabel>();
        }
        rewardLabel.text = Reward;
    }
}
