/*
 * Builds and drives a VIP status panel. VipUI looks up the panel's widgets once, by fixed child
 * paths under the scene root. VipUIMgr fills those widgets with localized text, wires the buttons
 * and runs the entry animation. Opening refreshes the level and progress, hides the animated root,
 * waits 0.1 s and then slides it in. When that slide finishes, m_bAnimFinish unlocks every button
 * handler and the level-reward sequence starts. That sequence runs only while the current level is
 * above PlayerModule's receive count. EnterVipType selects which earlier screen closing or buying
 * restores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the widget references for the VIP panel, filled in its constructor from the root found
/// under UIName.
/// </summary>
public class VipUI
{
    public GameObject obj_Animation;
    public GameObject obj_SuccessPanel;
    public GameObject obj_Max;

    public GameObject bt_Close;
    public GameObject bt_BuyVip;
    public GameObject bt_Left;
    public GameObject bt_Right;
    public GameObject bt_SuccessConfirm;

    public UISprite sp_Shadow;
    public UISprite sp_SuccessShadow;

    //common
    public UILabel lb_Title;

    public UILabel lb_CurrentTitle;
    public UILabel lb_CurrentLevel;
    public UILabel lb_CurrentProgress;
    public UILabel lb_CurrentDesc;

    public UILabel lb_SuccessTitle;
    public UILabel lb_SuccessLevelTitle;
    public UILabel lb_SuccessEffectTitle;

    public UILabel lb_BuyVip;
    public UILabel lb_SuccessConfirm;

    public UISlider sd_CurrentProgress;

    public UISprite tex_SuccessLevel;
    public UISprite tex_LevelIcon;

    public List<GameObject> obj_InfoList = new List<GameObject>();
    public List<GameObject> obj_SuccessRewardList = new List<GameObject>();
    public List<UILabel> lb_SuccessRewardList = new List<UILabel>();
    public List<TweenPosition> tp_SuccessRewardList = new List<TweenPosition>();

    /// <summary>
    /// The panel's scene root must already exist when this runs, because every lookup starts from
    /// the transform returned for UIName.
    /// </summary>
    public VipUI()
    {
        Transform t = UISystem.Instance.FindSceneRoot(UIName);
        obj_Animation = t.FindChild("Animation").gameObject;
        obj_SuccessPanel = t.FindChild("Animation/SuccessPanel").gameObject;
        obj_Max = t.FindChild("Animation/CurrentInfo/Level/Max").gameObject;
        // D2 formatting builds two-digit names, so i = 0 gives "Vip01", and the three info pages
        // become Vip01 to Vip03.
        for (int i = 0; i < 3; i++)
        {
            obj_InfoList.Add(t.FindChild("Animation/AllInfo/Vip" + (i + 1).ToString("D2")).gameObject);
        }
        // Each of the five reward items is added to both lists, so the same index in
        // obj_SuccessRewardList and tp_SuccessRewardList refers to the same item.
        for (int i = 0; i < 5; i++)
        {
            obj_SuccessRewardList.Add(t.FindChild("Animation/SuccessPanel/Effect/VipRewardItem" + (i + 1).ToString("D2")).gameObject);
            tp_SuccessRewardList.Add(t.FindChild("Animation/SuccessPanel/Effect/VipRewardItem" + (i + 1).ToString("D2")).GetComponent<TweenPosition>());
        }
        bt_Close = t.FindChild("Animation/CloseButton").gameObject;
        bt_BuyVip = t.FindChild("Animation/BuyVipButton").gameObject;
        bt_Left = t.FindChild("Animation/AllInfo/LeftButton").gameObject;
        bt_Right = t.FindChild("Animation/AllInfo/RightButton").gameObject;
        bt_SuccessConfirm = t.FindChild("Animation/SuccessPanel/ConfirmButton").gameObject;
        sp_Shadow = t.FindChild("Shadow").GetComponent<UISprite>();
        sp_SuccessShadow = t.FindChild("Animation/SuccessPanel/Shadow").GetComponent<UISprite>();
        lb_Title = t.FindChild("Animation/Title").GetComponent<UILabel>();
        lb_BuyVip = t.FindChild("Animation/BuyVipButton/Label").GetComponent<UILabel>();
        lb_CurrentDesc = t.FindChild("Animation/CurrentInfo/Description").GetComponent<UILabel>();
        lb_CurrentTitle = t.FindChild("Animation/CurrentInfo/Level/Title").GetComponent<UILabel>();
        lb_CurrentLevel = t.FindChild("Animation/CurrentInfo/Level/Label").GetComponent<UILabel>();
        lb_CurrentProgress = t.FindChild("Animation/CurrentInfo/ProgressBar/Label").GetComponent<UILabel>();
        lb_SuccessTitle = t.FindChild("Animation/SuccessPanel/Title/Label").GetComponent<UILabel>();
        lb_SuccessLevelTitle = t.FindChild("Animation/SuccessPanel/Level/Title").GetComponent<UILabel>();
        lb_SuccessEffectTitle = t.FindChild("Animation/SuccessPanel/Effect/Title").GetComponent<UILabel>();
        lb_SuccessConfirm = t.FindChild("Animation/SuccessPanel/ConfirmButton/Label").GetComponent<UILabel>();
        // Only the first three reward items get a Num label, so lb_SuccessRewardList has three
        // entries; UpdateSuccessInfo writes labels only for i < 3.
        for (int i = 0; i < 3; i++)
        {
            lb_SuccessRewardList.Add(obj_SuccessRewardList[i].transform.FindChild("Num").GetComponent<UILabel>());
        }
        sd_CurrentProgress = t.FindChild("Animation/CurrentInfo/ProgressBar").GetComponent<UISlider>();
        tex_SuccessLevel = t.FindChild("Animation/SuccessPanel/Level/Sprite").GetComponent<UISprite>();
        tex_LevelIcon = t.FindChild("Animation/CurrentInfo/Level/Icon").GetComponent<UISprite>();
    }

    /// <summary>
    /// Evaluates to "VipUI", the key used both for the scene-root lookup and for registering the
    /// manager.
    /// </summary>
    public static string UIName
    {
        get
        {
            return typeof(VipUI).Name;
        }
    }
}

public class VipUIMgr : BaseUIMgr
{
    private VipUI vipUI;
    private VipConfig vipConfig;
    /// <summary>
    /// Cached by UpdateCurrentInfo and read later by the reward sequence and the level reward.
    /// </summary>
    private int m_iCurrentLevel;
    /// <summary>
    /// Index of the info page on display, kept in the range 0 to 2 by ExchangeLevelInfo.
    /// </summary>
    private int m_iShowInfoIndex;
    /// <summary>
    /// Gate checked by every click handler, so input is ignored until the entry animation
    /// completes.
    /// </summary>
    private bool m_bAnimFinish;
    /// <summary>
    /// Set from outside through EnterVipType and read when leaving the panel.
    /// </summary>
    private EnterVip m_EnterVip;

    public VipUIMgr()
        : base()
    {
        // Registration happens at construction under the same name that VipUI uses for its root.
        UISystem.Instance.RegisterUIMgr(VipUI.UIName, this);
    }

    public override void Init()
    {
        // Creating VipUI here means Init can only run once the panel's scene objects are present.
        vipUI = new VipUI();
        vipConfig = ShopModule.Instance.vipConfig;

        LanguageManager lm = LanguageManager.Instance;
        // UpdateCurrentInfo overwrites this button text on every open, according to the current
        // level.
        vipUI.lb_BuyVip.text = lm.XMLGetText("Vip_Buy");
        vipUI.lb_Title.text = lm.XMLGetText("Vip_Title");
        vipUI.lb_SuccessConfirm.text = lm.XMLGetText("Item_Confirm");
        vipUI.lb_CurrentTitle.text = lm.XMLGetText("Vip_Level_Title");
        vipUI.lb_SuccessTitle.text = lm.XMLGetText("Vip_Success_Title");
        vipUI.lb_SuccessLevelTitle.text = lm.XMLGetText("Vip_Success_Level_Title");
        vipUI.lb_SuccessEffectTitle.text = lm.XMLGetText("Vip_Success_Effect_Title");

        UIEventListener.Get(vipUI.bt_Close).onClick = CloseVipUI;
        UIEventListener.Get(vipUI.bt_Left).onClick = LeftButtonClicked;
        UIEventListener.Get(vipUI.bt_Right).onClick = RightButtonClicked;
        UIEventListener.Get(vipUI.bt_BuyVip).onClick = BuyVipButtonClicked;
        UIEventListener.Get(vipUI.bt_SuccessConfirm).onClick = CloseSuccessPanel;

        UISystem.Instance.SetSpriteFullScreen(vipUI.sp_Shadow);
        UISystem.Instance.SetSpriteFullScreen(vipUI.sp_SuccessShadow);
    }

    public override void Open()
    {
        // The Android back key goes through the same gated close path as the close button.
        DeviceManager.Instance.AndroidBackEvent = CloseVipUI;
        UpdateCurrentInfo();
        // The gate is cleared and the root hidden before the delayed start, so no click is handled
        // while the panel enters.
        m_bAnimFinish = false;
        vipUI.obj_Animation.SetActive(false);
        Boot.Instance.StartCoroutine(PlayEnterWait());
    }

    public override void Close()
    {

    }

    public override void Destroy()
    {

    }

    private IEnumerator PlayEnterWait()
    {
        yield return new WaitForSeconds(0.1f);
        StartAnimation();
    }

    private void StartAnimation()
    {
        vipUI.obj_Animation.SetActive(true);
        // Slides the root from x = -400 to x = 0 at a fixed y of -30 over 0.4 s, then calls
        // AnimationFinish.
        CommonFuns.PlayTweenBounceInAnim(vipUI.obj_Animation, 0.4f, new Vector3(-400f, -30f, 0f), new Vector3(0f, -30f, 0f), AnimationFinish);
    }

    private void AnimationFinish()
    {
        m_bAnimFinish = true;
        Boot.Instance.StopCoroutine("PlayEnterWait");
        // The reward sequence starts only after the entry slide has finished.
        Boot.Instance.StartCoroutine(UpdateSuccessInfo());
    }

    /// <summary>
    /// This parameterless overload fits the AndroidBackEvent delegate and forwards to the button
    /// handler with no button.
    /// </summary>
    private void CloseVipUI()
    {
        CloseVipUI(null);
    }

    private void CloseVipUI(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        // The panel is deleted first, then the screen it was entered from is restored and the
        // menu's VIP tips are refreshed.
        UISystem.Instance.DelUI(VipUI.UIName);
        HandleEnterUI(true);
        UISystem.Instance.menuUIMgr.SetVipTips();
        if (m_EnterVip == EnterVip.Menu)
        {
            // Back-key handling returns to the menu only when the panel was opened from the menu.
            UISystem.Instance.menuUIMgr.SetAndroidBack();
        }
    }

    private void BuyVipButtonClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        // The entry screen is hidden and this panel closed before the recharge shop is told its
        // entry type and shown.
        HandleEnterUI(false);
        UISystem.Instance.CloseUI(VipUI.UIName);
        UISystem.Instance.rechargeShopUIMgr.EnterRechargeShopType = EnterRechargeShop.Vip;
        UISystem.Instance.ShowUI(RechargeShopUI.UIName);
    }

    private void LeftButtonClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        // Left steps the info page back and right steps it forward; both wrap within
        // ExchangeLevelInfo.
        ExchangeLevelInfo(false);
    }

    private void RightButtonClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        ExchangeLevelInfo(true);
    }

    private void CloseSuccessPanel(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        // Hides the panel and restarts the sequence, which shows the next level's rewards if more
        // remain unclaimed.
        vipUI.obj_SuccessPanel.SetActive(false);
        Boot.Instance.StopCoroutine("UpdateSuccessInfo");
        Boot.Instance.StartCoroutine(UpdateSuccessInfo());
    }

    /// <summary>
    /// Reads the VIP level and the recharge total, then fills the description, progress bar, level
    /// label, icon and buy-button text. The data of the current level gives the recharge target.
    /// For example, at level 1 with 30 recharged and a target of 100, remain is 70 and the bar is
    /// at 0.3.
    /// </summary>
    public void UpdateCurrentInfo()
    {
        m_iCurrentLevel = vipConfig.GetVipLevel();
        LanguageManager lm = LanguageManager.Instance;
        int rechargeCount = (int)vipConfig.GetRechargeRecord.count;
        string desc;
        string levelText = lm.XMLGetText("Vip_Current_Level");

        // At or above the top level the bar is shown full, the progress and level labels are
        // hidden and the Max mark appears.
        if (m_iCurrentLevel >= vipConfig.GetMaxLevel)
        {
            desc = lm.XMLGetText("Vip_Max_Level").Replace("@@", levelText.Replace("@@", m_iCurrentLevel.ToString()));
            vipUI.sd_CurrentProgress.value = 1f;
            vipUI.lb_CurrentProgress.gameObject.SetActive(false);
            vipUI.lb_CurrentLevel.gameObject.SetActive(false);
            vipUI.obj_Max.SetActive(true);
        }
        else
        {
            VipData vipData = vipConfig.GetVipDataById(m_iCurrentLevel);
            int remain = vipData.count - rechargeCount;
            // Level 0 uses the "VIP" text with only the remaining amount. Higher levels replace @@
            // with the current level text, XX with the remainder and OO with the next level's
            // text.
            if (m_iCurrentLevel < 1)
            {
                desc = lm.XMLGetText("VIP");
                desc = desc.Replace("XX", remain.ToString());
            }
            else
            {
                desc = lm.XMLGetText("Vip_Level_Desc");
                desc = desc.Replace("@@", levelText.Replace("@@", m_iCurrentLevel.ToString()));
                desc = desc.Replace("XX", remain.ToString());
                desc = desc.Replace("OO", levelText.Replace("@@", (m_iCurrentLevel + 1).ToString()));
            }
            // Converting to float first avoids integer division, so 30 / 100 gives 0.3 rather than
            // 0.
            vipUI.sd_CurrentProgress.value = System.Convert.ToSingle(rechargeCount) / vipData.count;
            vipUI.lb_CurrentProgress.text = string.Format(lm.XMLGetText("Item_Progress_Desc"), rechargeCount, vipData.count);
        }

        vipUI.lb_CurrentDesc.text = desc;
        vipUI.lb_CurrentLevel.text = lm.XMLGetText("Vip_Current_Level").Replace("@@", m_iCurrentLevel.ToString());
        vipUI.tex_LevelIcon.spriteName = GetLevelSpriteName(m_iCurrentLevel);
        // The icon is hidden at level 0, because GetLevelSpriteName has no level-0 sprite of its
        // own.
        vipUI.tex_LevelIcon.gameObject.SetActive(m_iCurrentLevel > 0);

        if (m_iCurrentLevel <= 0)
        {
            vipUI.lb_BuyVip.text = lm.XMLGetText("Vip_Buy");
        }
        else
        {
            vipUI.lb_BuyVip.text = lm.XMLGetText("Item_Recharge_Now");
        }

        // The info page starts at the current level and is clamped by SetVipRewardPicture. Level 3
        // maps to page 2 and level 0 to page 0.
        m_iShowInfoIndex = m_iCurrentLevel;
        SetVipRewardPicture(m_iShowInfoIndex);
    }

    /// <summary>
    /// Level 1 maps to the "one" sprite and level 2 to "two"; every other level, including 0 and
    /// anything above 3, gets the "three" sprite.
    /// </summary>
    private string GetLevelSpriteName(int level)
    {
        string spriteName = null;
        if (level == 1)
        {
            spriteName = "icon_vip_one";
        }
        else if (level == 2)
        {
            spriteName = "icon_vip_two";
        }
        else if (level == 3)
        {
            spriteName = "icon_vip_three";
        }
        else
        {
            spriteName = "icon_vip_three";
        }
        return spriteName;
    }

    /// <summary>
    /// With r as the receive count, this shows the rewards of level r + 1 only while the current
    /// level is above r. It reveals one item every 0.5 s and then shows the confirm button. Finally
    /// it reports one receipt to PlayerModule and checks the level reward.
    /// </summary>
    private IEnumerator UpdateSuccessInfo()
    {
        if (m_iCurrentLevel > PlayerModule.Instance.iVipReceiveTimes)
        {
            // Confirm stays hidden until every item has been revealed, so the sequence cannot be
            // dismissed partway through.
            vipUI.bt_SuccessConfirm.SetActive(false);
            vipUI.obj_SuccessPanel.SetActive(true);
            // All five items are hidden first, so items left over from an earlier level do not
            // stay visible.
            for (int i = 0; i < vipUI.obj_SuccessRewardList.Count; i++)
            {
                vipUI.obj_SuccessRewardList[i].SetActive(false);
            }

            LanguageManager language = LanguageManager.Instance;
            vipUI.tex_SuccessLevel.spriteName = "icon_vip" + (PlayerModule.Instance.iVipReceiveTimes + 1);
            // Both tables are indexed by r. For r = 0, three items appear with 5, 4 and 4 in their
            // labels; for r = 1 or 2, four items appear.
            int[] vipRewardArray = new int[] { 3, 4, 4 };
            int[][] addPrecentArray = new int[][] { new int[] { 5, 4, 4 }, new int[] { 10, 8, 8 }, new int[] { 15, 15, 12 } };
            Vector3[] posArray = GetRewardsPos(PlayerModule.Instance.iVipReceiveTimes + 1);

            // The first three items get a percentage label. When r = 1 the fourth item shown is
            // item index 3; when r = 2 it is item index 4. Both use posArray[3] as the end point.
            for (int i = 0; i < vipRewardArray[PlayerModule.Instance.iVipReceiveTimes]; i++)
            {
                if (i < 3)
                {
                    vipUI.tp_SuccessRewardList[i].to = Vector3.zero;
                    // The tween's end point is the item's slot for this level. For example, at
                    // level 1 item 0 ends at x = -140 and item 2 ends at x = 140.
                    vipUI.tp_SuccessRewardList[i].to = posArray[i];
                    vipUI.obj_SuccessRewardList[i].SetActive(true);
                    vipUI.lb_SuccessRewardList[i].text = language.XMLGetText("Item_Add_Precent").Replace("@@", addPrecentArray[PlayerModule.Instance.iVipReceiveTimes][i].ToString());
                    PlayItemTweenAnim(vipUI.obj_SuccessRewardList[i]);
                }
                else if (PlayerModule.Instance.iVipReceiveTimes == 1)
                {
                    vipUI.tp_SuccessRewardList[i].to = Vector3.zero;
                    vipUI.tp_SuccessRewardList[i].to = posArray[i];
                    vipUI.obj_SuccessRewardList[i].SetActive(true);
                    PlayItemTweenAnim(vipUI.obj_SuccessRewardList[i]);
                }
                else if (PlayerModule.Instance.iVipReceiveTimes == 2)
                {
                    vipUI.tp_SuccessRewardList[4].to = Vector3.zero;
                    vipUI.tp_SuccessRewardList[4].to = posArray[i];
                    vipUI.obj_SuccessRewardList[4].SetActive(true);
                    PlayItemTweenAnim(vipUI.obj_SuccessRewardList[4]);
                }
                yield return new WaitForSeconds(0.5f);
            }

            vipUI.bt_SuccessConfirm.SetActive(true);
            PlayerModule.Instance.SetVipRecevieTimes(1);
            AddLevelReward(m_iCurrentLevel);
        }
    }

    /// <summary>
    /// At level 3 the pet with id 20003 is granted only if it is not already owned. The pet screen
    /// is notified only when the panel was opened from it.
    /// </summary>
    private void AddLevelReward(int currentLevel)
    {
        if (currentLevel == 3 && !PetModule.Instance.HasPet(20003))
        {
            PetModule.Instance.AddItem(20003, 1);
            if (m_EnterVip == EnterVip.Pet)
            {
                UISystem.Instance.petUIMgr.GetPetGiftSuccess();
            }
        }
    }

    /// <summary>
    /// Write-only setter; the value is read by HandleEnterUI and CloseVipUI.
    /// </summary>
    public EnterVip EnterVipType
    {
        set
        {
            m_EnterVip = value;
        }
    }

    /// <summary>
    /// For Menu, showing removes TopStatusUI if it is open and then shows MenuUI, while hiding
    /// closes MenuUI. For Pet, it shows or closes PetUI. Any other entry type does nothing.
    /// </summary>
    public void HandleEnterUI(bool bShow = true)
    {
        switch (m_EnterVip)
        {
            case EnterVip.Menu:
                if (bShow)
                {
                    if (UISystem.Instance.IsOpening(TopStatusUI.UIName))
                    {
                        UISystem.Instance.DelUI(TopStatusUI.UIName);
                    }
                    UISystem.Instance.ShowUI(MenuUI.UIName);
                }
                else
                {
                    UISystem.Instance.CloseUI(MenuUI.UIName);
                }
                break;
            case EnterVip.Pet:
                if (bShow)
                {
                    UISystem.Instance.ShowUI(PetUI.UIName);
                }
                else
                {
                    UISystem.Instance.CloseUI(PetUI.UIName);
                }
                break;
        }
    }

    private void ExchangeLevelInfo(bool bRight)
    {
        if (bRight)
        {
            m_iShowInfoIndex++;
        }
        else
        {
            m_iShowInfoIndex--;
        }

        // The index wraps around. Right from page 2 gives 3 and then 0; left from page 0 gives -1
        // and then 2.
        if (m_iShowInfoIndex > 2)
        {
            m_iShowInfoIndex = 0;
        }
        else if (m_iShowInfoIndex < 0)
        {
            m_iShowInfoIndex = 2;
        }
        SetVipRewardPicture(m_iShowInfoIndex);
    }

    private void SetVipRewardPicture(int showIndex)
    {
        // The index is clamped to the page list, and then only that page is activated while the
        // others are deactivated.
        if (showIndex >= vipUI.obj_InfoList.Count)
        {
            showIndex = vipUI.obj_InfoList.Count - 1;
        }
        else if (showIndex < 0)
        {
            showIndex = 0;
        }

        for (int i = 0; i < vipUI.obj_InfoList.Count; i++)
        {
            if (i == showIndex)
            {
                vipUI.obj_InfoList[showIndex].SetActive(true);
            }
            else
            {
                vipUI.obj_InfoList[i].SetActive(false);
            }
        }
    }

    private void PlayItemTweenAnim(GameObject rewardItem)
    {
        TweenPosition tp = rewardItem.GetComponent<TweenPosition>();
        TweenRotation tr = rewardItem.GetComponent<TweenRotation>();
        TweenAlpha ta = rewardItem.transform.FindChild("light").GetComponent<TweenAlpha>();
        // All three tweens are reset to their start before playing, so an item that is shown again
        // animates from the beginning.
        tp.ResetToBeginning();
        tr.ResetToBeginning();
        ta.ResetToBeginning();
        tp.PlayForward();
        tr.PlayForward();
        ta.PlayForward();
        // When the light child's fade finishes, the light object is deactivated.
        ta.SetOnFinished(new EventDelegate(() =>
        {
            ta.gameObject.SetActive(false);
        }));
    }

    /// <summary>
    /// Level 1 places three slots 140 apart, and levels 2 and 3 place four slots. Any other level
    /// returns null.
    /// </summary>
    private Vector3[] GetRewardsPos(int level)
    {
        switch (level)
        {
            case 1:
                return new Vector3[] { new Vector3(-140f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(140f, 0f, 0f) };
            case 2:
            case 3:
                return new Vector3[] { new Vector3(-200f, 0f, 0f), new Vector3(-65f, 0f, 0f), new Vector3(65f, 0f, 0f), new Vector3(200f, 0f, 0f) };
            default:
                return null;
        }
    }
}
