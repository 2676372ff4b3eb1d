/*
 * The player's message box: the messages not yet received, kept in MessageBox.xml under
 * Application.persistentDataPath through MessageConfig. Init (re)reads the file, so the list always
 * matches what was saved; AddAchievementToMessage adds a message for a completed achievement
 * (id = achievement id, text = its name in each language) and UpdateMessageBox saves a message's
 * received flag.
 */
using System.Collections.Generic;

public class MessageModule
{
    private static MessageModule instance = null;

    private MessageConfig messageConfig;

    /// <summary>
    /// 获得该单例对象
    /// </summary>
    public static MessageModule GetInstance()
    {
        if (instance == null)
        {
            instance = new MessageModule();
        }
        return instance;
    }

    /// <summary>
    /// 读取本地消息(文件不存在时创建)
    /// </summary>
    public void Init()
    {
        messageConfig = new MessageConfig();
    }

    /// <summary>
    /// 未领取的消息列表
    /// </summary>
    public List<MessageBox> GetMessageBoxList()
    {
        if (messageConfig == null) Init();
        return messageConfig.messageList;
    }

    /// <summary>
    /// 保存消息的领取状态
    /// </summary>
    public void UpdateMessageBox(MessageBox messageBox)
    {
        if (messageConfig == null) Init();
        messageConfig.UpdateData(messageBox);
    }

    /// <summary>
    /// 成就达成时添加一条消息
    /// </summary>
    public void AddAchievementToMessage(AchievementData data, MessageBoxType type)
    {
        if (messageConfig == null) Init();
        if (data == null) return;

        List<MessageBox> list = messageConfig.messageList;
        if (list.Find(o => o.id == data.id) != null) return;

        MessageBox messageBox = new MessageBox();
        messageBox.id = data.id;
        messageBox.isGet = false;
        messageBox.type = type;
        messageBox.content_chij = data.name_chij;
        messageBox.content_chif = data.name_chif;
        messageBox.content_eng = data.name_eng;
        messageBox.content_jap = data.name_jap;
        messageBox.content_kor = data.name_kor;
        messageBox.reward_chij = string.Empty;
        messageBox.reward_chif = string.Empty;
        messageBox.reward_eng = string.Empty;
        messageBox.reward_jap = string.Empty;
        messageBox.reward_kor = string.Empty;

        messageConfig.AddXmlData(messageBox);
        list.Add(messageBox);
    }
}
