/*
 * Runs a serial-code redemption panel. SerialCodeUI looks up and holds the widgets under the scene
 * root found by UIName, and SerialCodeUIMgr gives them behaviour. Init builds the view, loads the
 * reward prefab and binds the buttons. Open clears the input and, after a short delay, tweens the
 * input box in; clicks are ignored until that tween reports completion through m_bAnimFinish.
 * Confirm posts the code to the server: a success reply grants the listed items and lays out up to
 * six reward icons on the success panel, while a failure hides the input box behind a localized
 * message box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds widget references only. Every lookup happens once in the constructor, so the scene root
/// must already exist when it runs.
/// </summary>
public class SerialCodeUI
{
    #region UI Member

    public UnityEngine.GameObject obj_Main;
    public UnityEngine.GameObject obj_InputBox;
    public UnityEngine.GameObject obj_Success;

    public UnityEngine.GameObject obj_InputAnim;
    public UnityEngine.GameObject bt_InputClose;
    public UnityEngine.GameObject bt_InputConfirm;
    public UnityEngine.GameObject bt_SucClose;

    public UnityEngine.Transform tf_SucRewardParent;
    public UILabel lb_InputTitle;
    public UILabel lb_InputConfirm;
    public UILabel lb_SucTitle;
    public UILabel lb_SucConfirm;
    public UIInput input;
    #endregion

    //UI脚本的命名空间相对路径名
    public static string UIName { get { return typeof(SerialCodeUI).Name; } }

    /// <summary>
    /// FindChild returns null for a path that is absent from the hierarchy, and the chained
    /// .gameObject or GetComponent then throws, so each path here must match the prefab exactly.
    /// </summary>
    public SerialCodeUI()
    {
        Transform tf = UISystem.Instance.FindSceneRoot(UIName);

        // Reward icons are parented here, and every child is destroyed again on each success, so
        // this node should hold nothing but those icons.
        tf_SucRewardParent = tf.FindChild("Success/Reward");

        //主界面
        obj_Main = tf.gameObject;
        obj_Success = tf.FindChild("Success").gameObject;
        obj_InputBox = tf.FindChild("InputBox").gameObject;
        // This is the child that is tweened, while InputBox itself is the node that is switched on
        // and off.
        obj_InputAnim = tf.FindChild("InputBox/Animation").gameObject;

        //Button
        bt_SucClose = tf.FindChild("Success/ConfirmBtn").gameObject;
        bt_InputClose = tf.FindChild("InputBox/Animation/CloseBtn").gameObject;
        bt_InputConfirm = tf.FindChild("InputBox/Animation/ConfirmBtn").gameObject;

        lb_InputTitle = tf.FindChild("InputBox/Animation/Title").GetComponent<UILabel>();
        lb_SucTitle = tf.FindChild("Success/Title/Label").GetComponent<UILabel>();
        lb_SucConfirm = tf.FindChild("Success/ConfirmBtn/Label").GetComponent<UILabel>();
        lb_InputConfirm = tf.FindChild("InputBox/Animation/ConfirmBtn/Label").GetComponent<UILabel>();
        input = tf.FindChild("InputBox/Animation/Input").GetComponent<UIInput>();
    }
} 

/// <summary>
/// Registers itself when constructed; the view is built in Init, so serialCodeUI stays null until
/// Init has run.
/// </summary>
public class SerialCodeUIMgr : BaseUIMgr
{
    public SerialCodeUI serialCodeUI;

    private UnityEngine.GameObject lotteryPrizeItemPreb;

    /// <summary>
    /// Set only by the tween-finished callback and reset by Open. The close and confirm handlers
    /// return early while it is false, which also mutes the Android back key during the entrance.
    /// </summary>
    private bool m_bAnimFinish = false;

    /// <summary>
    /// Icon layouts indexed by reward count minus one. Row 0 is one centred icon, row 2 places
    /// three at x = -150, 0 and 150, and rows 3 to 5 add a lower row at y = -100; counts above six
    /// reuse the six-slot row.
    /// </summary>
    private readonly Vector3[][] RewardPos = new Vector3[][] 
    {
        new Vector3[] { Vector3.zero },
        new Vector3[] { new Vector3(-80, 0, 0), new Vector3(80, 0, 0) },
        new Vector3[] { new Vector3(-150, 0, 0), Vector3.zero, new Vector3(150, 0, 0) },
        new Vector3[] { new Vector3(-150, 50, 0), new Vector3( 0, 50, 0), new Vector3( 150, 50, 0), new Vector3(-150, -100, 0) },
        new Vector3[] { new Vector3( -80, 50, 0), new Vector3(  80, 50, 0), new Vector3(-150,-100, 0), new Vector3( 0, -100, 0), new Vector3( 150, -100, 0) },
        new Vector3[] { new Vector3(-150, 50, 0), new Vector3( 0, 50, 0), new Vector3( 150, 50, 0), new Vector3( -150, -100, 0), new Vector3( 0, -100, 0), new Vector3( 150, -100, 0) }
    };

    public SerialCodeUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(SerialCodeUI.UIName, this);
    }

    public override void Init()
    {
        serialCodeUI = new SerialCodeUI();
        // Loaded once per Init and instantiated for each reward shown.
        lotteryPrizeItemPreb = Resources.Load("UI/Item/LotteryPrizeItem") as GameObject;

        UIEventListener.Get(serialCodeUI.bt_SucClose).onClick = CloseSerialCodeUI;
        UIEventListener.Get(serialCodeUI.bt_InputClose).onClick = CloseSerialCodeUI;
        UIEventListener.Get(serialCodeUI.bt_InputConfirm).onClick = CheckSerialCode;

        ConstTextSetting();
    }

    public override void Open()
    {
        m_bAnimFinish   = false;

        #region 输入框
        serialCodeUI.input.value = string.Empty;
        #endregion

        // Sends the Android back key through the same gated close as the buttons.
        DeviceManager.Instance.AndroidBackEvent = CloseSerialCodeUI;

        // Runs on Boot's host object; after a 0.1 s wait it reveals the input box and starts the
        // tween.
        Boot.Instance.StartCoroutine(PlayEnterWait());
    }

    IEnumerator PlayEnterWait()
    {
        yield return new WaitForSeconds(0.1f);

        StartAnimation();
    }

    void StartAnimation()
    {
        serialCodeUI.obj_InputBox.SetActive(true);

        // Slides the animated child from x = -600 to its local origin over 0.4 s; AnimationFinish
        // fires at the end and unlocks input.
        CommonFuns.PlayTweenBounceInAnim(serialCodeUI.obj_InputAnim, 0.4f, new Vector3(-600f, 0f), Vector3.zero, AnimationFinish);
    }

    void AnimationFinish()
    {
        m_bAnimFinish = true;
        Boot.Instance.StopCoroutine("PlayEnterWait");
    }

    public override void Close()
    {

    }

    public override void Destroy()
    {
        
    }

    #region Local Function

    void ConstTextSetting()
    {
        LanguageManager lm = LanguageManager.Instance;
        serialCodeUI.lb_SucTitle.text = LanguageManager.Instance.XMLGetText("Success_Title");
        serialCodeUI.lb_InputTitle.text = LanguageManager.Instance.XMLGetText("duihuan001");
        serialCodeUI.lb_SucConfirm.text = LanguageManager.Instance.XMLGetText("Item_Confirm");
        serialCodeUI.lb_InputConfirm.text = LanguageManager.Instance.XMLGetText("Item_Confirm");
    }

    /// <summary>
    /// Parameterless overload that matches the AndroidBackEvent delegate; it forwards to the button
    /// handler.
    /// </summary>
    void CloseSerialCodeUI()
    {
        CloseSerialCodeUI(null);
    }

    /// <summary>
    /// Shared by both close buttons and the back key; nothing happens until the entrance tween has
    /// finished.
    /// </summary>
    void CloseSerialCodeUI(GameObject go)
    {
        if (!m_bAnimFinish)
            return;

        // 音效
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        UISystem.Instance.DelUI(SerialCodeUI.UIName);
    }

    /// <summary>
    /// Sends Uid, Code, Platform and Version to the reward endpoint, with the code exactly as
    /// typed. The callback receives the reply as a JSONObject and branches on arg.Result.
    /// </summary>
    void CheckSerialCode(GameObject go)
    {
        if (!m_bAnimFinish)
            return;
        
        DeviceManager.Instance.GeneralEventReport("GenlClick_CodeConfirm");

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
       
        Dictionary<string, string> paramater = new Dictionary<string, string>();
        paramater.Add("Uid", PlayerModule.Instance.sUserID);
        paramater.Add("Code", serialCodeUI.input.value);
        paramater.Add("Platform", SDKManager.Instance.sdkPlatform.ToString());
        paramater.Add("Version", PlayerModule.Instance.sVersion);

        NetworkUtil.Instance.WebConnect("/logic/getCodeReward", paramater, (PelroLix.ResultEventArgs arg, object obj) =>
        {
            JSONObject jobj = obj as JSONObject;
            if (arg.Result)
                SuccessParse(jobj);
            else
                FailureMessage(jobj);
        }, true);
    }

    /// <summary>
    /// Starts from the generic failure text and switches to a connection message when there is no
    /// reply body. Otherwise it maps the server's ErrorCode to a specific text: an unlisted code
    /// keeps the generic text, and a missing ErrorCode is read with "code_error" passed as the
    /// fallback.
    /// </summary>
    void FailureMessage(JSONObject obj)
    {
        LanguageManager lManager = LanguageManager.Instance;

        string sText = lManager.XMLGetText("Exchange_Code_Fail");

        if (obj == null)
            sText = lManager.XMLGetText("Connect_Server_Fail");
        else {
            string sCode = CommonFuns.GetValue<string>(obj, "ErrorCode", "code_error");

            switch (sCode)
            {
                case "code_error":
                    sText = lManager.XMLGetText("Exchange_Code_Error");
                    break;
                case "code_used":
                    sText = lManager.XMLGetText("Exchange_Code_Used");
                    break;
                case "code_outdate":
                    sText = lManager.XMLGetText("Exchange_Code_OutDate");
                    break;
                case "code_received":
                    sText = lManager.XMLGetText("Exchange_Code_Received");
                    break;
                case "version_error":
                    sText = lManager.XMLGetText("Exchange_Version_Error");
                        break;
            }
        }
        // The input box is hidden while the message box is up, and shown again from its callback
        // whatever bool the box passes back.
        serialCodeUI.obj_InputBox.SetActive(false);

        UISystem.Instance.ShowMsgBox(sText, (bool b) =>
        {
            serialCodeUI.obj_InputBox.SetActive(true);
        });
    }

    /// <summary>
    /// Builds a GameItem from each entry's Type, Id and Num, with 1 passed as the fallback for
    /// each, and grants it before the layout step. With no ExchangeItems field it returns at once:
    /// nothing is granted and the input box stays open.
    /// </summary>
    void SuccessParse(JSONObject json)
    {
        List<GameItem> rewardList = new List<GameItem>();
        JSONObject rewardsField = json.GetField("ExchangeItems");
        if (rewardsField == null)
            return;

        for (int i = 0; i < rewardsField.list.Count; i++)
        {
            JSONObject objField = rewardsField.list[i]; 
            GameItem itemObj = new GameItem(CommonFuns.GetValue<int>(objField, "Type", 1),
                CommonFuns.GetValue<int>(objField, "Id", 1), CommonFuns.GetValue<int>(objField, "Num", 1));

            rewardList.Add(itemObj);
            // Every entry is granted here, including any beyond the six icon slots that
            // SortExchangeReward can show.
            ItemModule.Instance.AddItem(itemObj);
        }

        SortExchangeReward(rewardList);
    }

    void SortExchangeReward(List<GameItem> rewardList)
    {
        // Destroy Prize Item Obj
        for (int i = serialCodeUI.tf_SucRewardParent.childCount; i > 0; i--)
        {
            // Children are walked from the last index down because DestroyImmediate detaches each
            // one at once; counting up would skip children as the indices shift.
            GameObject.DestroyImmediate(serialCodeUI.tf_SucRewardParent.GetChild(i - 1).gameObject);
        }

        int posIndex = 0;
        Vector3[] temp = null;

        // Picks a layout row by count. Four rewards use RewardPos[3]; eight rewards exceed the six
        // rows and use RewardPos[5], so the loop below stops after six icons.
        if (rewardList.Count <= RewardPos.Length)
            temp = RewardPos[rewardList.Count - 1];
        else
            temp = RewardPos[RewardPos.Length - 1];

        // Add Root Item
        foreach (GameItem obj in rewardList)
        {
            if (posIndex >= temp.Length)
                break;

            GameObject item = CommonFuns.InstantiateObject(lotteryPrizeItemPreb, serialCodeUI.tf_SucRewardParent);
            item.transform.localPosition = temp[posIndex];
            // Where the instance name carries the "(Clone)" suffix, it is replaced by the 1-based
            // slot in two digits, so the third icon's name ends in "03".
            item.name = item.name.Replace("(Clone)", (posIndex + 1).ToString("D2"));
            LotteryPrizeItem lp = item.GetComponent<LotteryPrizeItem>();

            lp.SetIcon(obj.id.ToString());
            lp.SetNum(obj.num);
            ++posIndex;
        }

        // Clears the input and swaps the input box for the success panel, whose button closes the
        // whole UI.
        serialCodeUI.input.value = string.Empty;
        serialCodeUI.obj_InputBox.SetActive(false);
        serialCodeUI.obj_Success.SetActive(true);
    }

    #endregion
}
