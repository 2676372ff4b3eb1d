/*
 * Finds the gift center's scene root and caches the NGUI objects its manager drives: three
 * purchase buttons with their price labels and gift-name labels, a close button, and a success
 * panel with three reward slots. All lookups run once, in the constructor, by fixed child paths.
 * The prefab hierarchy must keep those names, or construction fails with a null reference. Each
 * list is filled in slot order, so the same index in different lists refers to the same reward
 * slot or gift.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class GiftCenterUI
{
    /// <summary>
    /// Resolves to the declaring type's name, GiftCenterUI. The UI system uses that name as the key
    /// to find the scene root, and the manager registers under the same key.
    /// </summary>
    public static string UIName
    {
        get
        {
            return MethodBase.GetCurrentMethod().DeclaringType.Name;
        }

    }

    /// <summary>
    /// 礼包中心动画
    /// </summary>
    public GameObject giftCenterAnim;
    /// <summary>
    /// 无敌福利按钮
    /// </summary>
    public GameObject btn1;
    /// <summary>
    /// 你好，宝贝按钮
    /// </summary>
    public GameObject btn2;
    /// <summary>
    /// 全系超值按钮
    /// </summary>
    public GameObject btn3;
    /// <summary>
    /// 关闭礼包中心按钮
    /// </summary>
    public GameObject closeBtn;
    /// <summary>
    /// 无敌福利文本
    /// </summary>
    public UILabel la1;
    /// <summary>
    /// 你好，宝贝文本
    /// </summary>
    public UILabel la2;
    /// <summary>
    /// 全系超值文本
    /// </summary>
    public UILabel la3;
    /// <summary>
    /// Scene root of the whole UI; every other field is found beneath it.
    /// </summary>
    public Transform uiMain;

    /*恭喜获得面板*/
    /// <summary>
    /// 恭喜获得面板
    /// </summary>
    public GameObject giftCenterSuccessPanel;
    /// <summary>
    /// 奖励图标列表
    /// </summary>
     public List<UISprite> sp_RewardIconList = new List<UISprite>();
    /// <summary>
    /// 奖励背景列表
    /// </summary>
     public List<UISprite> sp_RewardBgList = new List<UISprite>();
    /// <summary>
    /// 奖励名字列表
    /// </summary>
     public List<UILabel> lb_RewardNameList = new List<UILabel>();
    /// <summary>
    /// 奖励数量列表
    /// </summary>
     public List<UILabel> lb_RewardNumList = new List<UILabel>();
    /// <summary>
    /// 礼包名字列表
    /// </summary>
     public List<UILabel> lb_GiftNameList = new List<UILabel>();
    /// <summary>
    /// 动画名
    /// </summary>
     public GameObject successAnim;
    /// <summary>
    /// 确定按钮
    /// </summary>
     public GameObject confirmBtn;

   

     public GiftCenterUI()
    {
        uiMain = UISystem.Instance.FindSceneRoot(UIName);
        giftCenterAnim = uiMain.FindChild("Anim").gameObject;
        btn1 = giftCenterAnim.transform.Find("TopBg/btn_one").gameObject;
        btn2 = giftCenterAnim.transform.Find("MiddleBg/btn_two").gameObject;
        btn3 = giftCenterAnim.transform.Find("BottomBg/btn_three").gameObject;
        closeBtn = giftCenterAnim.transform.Find("close_btn").gameObject;
        la1 = giftCenterAnim.transform.Find("TopBg/btn_one/la").GetComponent<UILabel>();
        la2 = giftCenterAnim.transform.Find("MiddleBg/btn_two/la").GetComponent<UILabel>();
        la3 = giftCenterAnim.transform.Find("BottomBg/btn_three/la").GetComponent<UILabel>();

        giftCenterSuccessPanel = uiMain.FindChild("SuccessPanel").gameObject;
        successAnim = giftCenterSuccessPanel.transform.FindChild("Anim").gameObject;
        confirmBtn = successAnim.transform.FindChild("ConfirmBtn").gameObject;

        // Builds the slot paths Reward01 to Reward03: for i = 0, (i + 1).ToString("D2") gives
        // "01", so the first lookup is "Reward01/Bg". Exactly three slots exist, which caps how
        // many rewards the success panel can show.
        for (int i = 0; i < 3; i++)
        {
            sp_RewardBgList.Add(successAnim.transform.FindChild("Reward" + (i + 1).ToString("D2") + "/Bg").GetComponent<UISprite>());
            sp_RewardIconList.Add(successAnim.transform.FindChild("Reward" + (i + 1).ToString("D2") + "/Icon").GetComponent<UISprite>());
            lb_RewardNameList.Add(successAnim.transform.FindChild("Reward" + (i + 1).ToString("D2") + "/Name").GetComponent<UILabel>());
            lb_RewardNumList.Add(successAnim.transform.FindChild("Reward" + (i + 1).ToString("D2") + "/Num").GetComponent<UILabel>());
        }
        // Order is top, middle, bottom, matching btn1, btn2 and btn3; the manager relies on this
        // when it fills these labels by index.
        lb_GiftNameList.Add(giftCenterAnim.transform.Find("TopBg/Label").GetComponent<UILabel>());
        lb_GiftNameList.Add(giftCenterAnim.transform.Find("MiddleBg/Label").GetComponent<UILabel>());
        lb_GiftNameList.Add(giftCenterAnim.transform.Find("BottomBg/Label").GetComponent<UILabel>());
    }
}
