/*
 * Builds and fills a panel that lists message boxes in the current language. MessageUI looks up
 * its scene nodes once, starting from the root registered under its type name. MessageUIMgr
 * registers itself under that same name when constructed. Init creates the MessageUI, loads the
 * item prefab and wires the close button and Android back key, so it must run before Open. Open
 * sets the fixed texts, rebuilds the list from MessageModule and plays a slide-in. Closing removes
 * the UI and refreshes the menu's message tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 消息ui
/// </summary>
public class MessageUI
{
    public Transform uiRoot;
    public GameObject mesgAnim;//动画的根节点
    public UISprite msgShadow;//背景图
    public GameObject broadcastCloseBtn;//关闭按钮
    public UILabel titleLabel;//标题文本
    public Transform broadcastItemParent;//列表的父节点
    public UIScrollView broadcastScrollView;//滑动列表
    public GameObject emptyLabel;//空提示
    public GameObject nullMsgObj;//空信息提示
    public Transform SuccessPanel;

    public MessageUI()
    {
        // Every lookup below assumes its child path exists, because calling gameObject or
        // GetComponent on a null Transform throws.
        uiRoot = UISystem.Instance.FindSceneRoot(UIName);
        mesgAnim = uiRoot.transform.Find("Anim").gameObject;
        msgShadow = uiRoot.FindChild("Shadow").GetComponent<UISprite>();
        broadcastCloseBtn = mesgAnim.transform.FindChild("CloseButton").gameObject;
        broadcastItemParent = mesgAnim.transform.FindChild("Scroll View/UIGrid");
        emptyLabel = mesgAnim.transform.Find("Background/Label").gameObject;
        broadcastScrollView = mesgAnim.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        SuccessPanel = mesgAnim.transform.FindChild("SuccessPanel");
        titleLabel = mesgAnim.transform.Find("Title/Value").GetComponent<UILabel>();
        nullMsgObj = mesgAnim.transform.Find("NullMsgSprite").gameObject;
    }

    /// <summary>
    /// The type name "MessageUI" keys both the scene root lookup and the manager registration, and
    /// the close handler passes the same string as a literal.
    /// </summary>
    public static string UIName
    {
        get
        {
            return typeof(MessageUI).Name;
        }
    }
}

///<summary>
/// 消息管理
///</summary>
public class MessageUIMgr : BaseUIMgr
{
    public MessageUI messageUI;
    private GameObject broadcastItemPreb;

    public MessageUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(MessageUI.UIName, this);
    }

    public override void Init()
    {
        // This assignment replaces any earlier back handler, so whichever Init ran last owns the
        // Android back key.
        DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;
        messageUI = new MessageUI();

        broadcastItemPreb = Resources.Load("UI/Item/MessageItem") as GameObject;

        UIEventListener.Get(messageUI.broadcastCloseBtn).onClick = OnClickCloseBroadcast;
    }

    /// <summary>
    /// 通知打开消息界面
    /// </summary>
    public override void Open()
    {
        SetConstLabelText();
        UpdateBroadcastList();

        //播放消息界面出来动画
        CommonFuns.PlayTweenBounceInAnim(
            messageUI.mesgAnim, 0.4f, new Vector3(-400f, 0, 0), Vector3.zero, null);
    }

    /// <summary>
    /// 更新列表
    /// </summary>
    public void UpdateBroadcastList()
    {
        //清空原有
        int childNum = messageUI.broadcastItemParent.childCount;
        // Counting down from childCount removes children from the end, so the remaining indices
        // stay valid. DestroyImmediate detaches them at once, so old items never sit beside the
        // new ones.
        for (int i = childNum; i > 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(messageUI.broadcastItemParent.GetChild(i - 1).gameObject);
        }

        int itemCount = 0;
        List<MessageBox> boxList = MessageModule.GetInstance().GetMessageBoxList();
        int boxCount = boxList.Count;

        //设置提示
        messageUI.nullMsgObj.SetActive(boxCount == 0);

        for (int index = 0; index < boxCount; index++)
        {
            MessageBox box = boxList[index];
            GameObject itemObj = CommonFuns.InstantiateObject(broadcastItemPreb, messageUI.broadcastItemParent);
            // Items stack downward 140 units apart, starting at y=210. For example, the third item
            // sits at 210-140*2 = -70. itemCount always equals index because it increments once
            // per pass.
            itemObj.transform.localPosition = new Vector3(3f, 210 - 140 * itemCount, 0f);
            MessageItem item = itemObj.GetComponent<MessageItem>();

            string content;
            // For an unknown language code the message label keeps whatever the prefab set.
            if (TrySelectByLanguage(box.content_chij, box.content_chif, box.content_eng, box.content_jap, box.content_kor, out content))
            {
                item.SetMessageLabel(content, box.type);
            }

            string reward;
            // hasReward is false only for an unknown language. Reward boxes get a "获得：" prefix,
            // and Activities boxes also get a suffix, a count and an id.
            bool hasReward = TrySelectByLanguage(box.reward_chij, box.reward_chif, box.reward_eng, box.reward_jap, box.reward_kor, out reward);

            if (box.type == MessageBoxType.Reward)
            {
                if (hasReward)
                    item.SetRewardLabel("获得：" + reward);
            }
            else if (box.type == MessageBoxType.Activities)
            {
                if (hasReward)
                    item.SetRewardLabel("获得：" + reward + "次免费复活次数");
            }

            if (box.type == MessageBoxType.Activities)
            {
                if (hasReward)
                    item.SetCount(Convert.ToInt32(reward));
                item.SetID(box.id);
            }

            itemCount++;
        }
    }

    /// <summary>
    /// 按当前语言选取文本, 未知语言时返回false
    /// </summary>
    private bool TrySelectByLanguage(string chij, string chif, string eng, string jap, string kor, out string text)
    {
        // The match is exact and case-sensitive, and the five codes map to the five arguments in
        // order.
        string language = LanguageManager.Instance.GetLanguage();
        text = null;
        if (language.Equals("CHIJ"))
            text = chij;
        else if (language.Equals("CHIF"))
            text = chif;
        else if (language.Equals("ENG"))
            text = eng;
        else if (language.Equals("JAP"))
            text = jap;
        else if (language.Equals("KOR"))
            text = kor;
        else
            return false;
        return true;
    }

    /// <summary>
    /// 关闭消息界面
    /// </summary>
    private void OnClickCloseBroadcast(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        UISystem.Instance.DelUI("MessageUI");
        UISystem.Instance.menuUIMgr.SetMsgTip();
    }

    private void OnClickAndroidBackButton()
    {
        // The back key reuses the full close path first, then notifies the menu manager.
        OnClickCloseBroadcast(messageUI.broadcastCloseBtn);
        UISystem.Instance.menuUIMgr.SetAndroidBack();
    }

    /// <summary>
    /// 设置固定文本
    /// </summary>
    private void SetConstLabelText()
    {
        messageUI.titleLabel.text = LanguageManager.Instance.XMLGetText("xiaoxi001");
        // The text is looked up by key and gets "~" appended.
        messageUI.emptyLabel.GetComponent<UILabel>().text = LanguageManager.Instance.XMLGetText("xiaoxi005") + "~";
    }
}
