/// <summary>
/// 道具商店UI控制器
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PropShopUIMgr : BaseUIMgr
{
    /// <summary>
    /// Fixed number written into both iOS buy buttons in Init; the plain buy buttons show a
    /// localized text instead.
    /// </summary>
    private const int PASSIVE_ITEM_PRICE = 140;
    private PropShopUI propShopUI;
    /// <summary>
    /// Row prefab loaded once in Init and cloned for each active item every time the active panel
    /// is rebuilt.
    /// </summary>
    private GameObject m_PrebItem;
    private PropShopType m_PropType;
    /// <summary>
    /// Rows of the active panel keyed by the integer value of their ActiveItemType, the same
    /// integer handed to the row's click callbacks, so BuyActiveItem can update the row the click
    /// came from.
    /// </summary>
    private Dictionary<int, ShopItem> m_ItemsList = new Dictionary<int, ShopItem>();
    /// <summary>
    /// False from Open until the slide-in tween reports completion; while false, the passive tab,
    /// both passive purchases, active purchases, the upgrade shortcut and the close button ignore
    /// input.
    /// </summary>
    private bool m_bAnimFinish;

    public PropShopUIMgr()
    {
        // Registers under the same key that PropShopUI uses to find its scene root.
        UISystem.Instance.RegisterUIMgr(PropShopUI.UIName, this);
    }

    public override void Init()
    {
        // Builds the widget table, which needs the scene already loaded; Open and every handler
        // use propShopUI, so Init must run before them.
        propShopUI = new PropShopUI();
        m_PrebItem = Resources.Load("UI/Item/" + ShopItem.Name) as GameObject;

        LanguageManager lang = LanguageManager.Instance;
        propShopUI.lb_Title.text = lang.XMLGetText("Prop_Shop_Title");
        propShopUI.lb_TopActive.text = lang.XMLGetText("Prop_Type_Active");
        propShopUI.lb_TopPassive.text = lang.XMLGetText("Prop_Type_Passive");
        propShopUI.lb_PassiveItemFirstMax.text = lang.XMLGetText("Item_Purchased");
        propShopUI.lb_PassiveItemSecondMax.text = lang.XMLGetText("Item_Purchased");
        propShopUI.lb_PassiveItemFirstIos.text = PASSIVE_ITEM_PRICE.ToString();
        propShopUI.lb_PassiveItemSecondIos.text = PASSIVE_ITEM_PRICE.ToString();
        // The localized buy text carries an "@@" placeholder, filled here with the fixed value
        // "10".
        propShopUI.lb_PassiveItemFirst.text = lang.XMLGetText("Buy_Declare").Replace("@@", "10");
        propShopUI.lb_PassiveItemSecond.text = lang.XMLGetText("Buy_Declare").Replace("@@", "10");
        propShopUI.lb_PassiveItemFirst.spacingX = 0;
        propShopUI.lb_PassiveItemSecond.spacingX = 0;

        UIEventListener.Get(propShopUI.bt_TopActive).onClick = ActivePanelClicked;
        UIEventListener.Get(propShopUI.bt_TopPassive).onClick = PassivePanelClicked;
        UIEventListener.Get(propShopUI.bt_PassiveItemFirst).onClick = PassiveItemFirstClicked;
        UIEventListener.Get(propShopUI.bt_PassiveItemSecond).onClick = PassiveItemSecondClicked;
        // The iOS buttons share the handlers of the plain buttons, so both layouts buy the same
        // two items.
        UIEventListener.Get(propShopUI.bt_PassiveItemFirstIos).onClick = PassiveItemFirstClicked;
        UIEventListener.Get(propShopUI.bt_PassiveItemSecondIos).onClick = PassiveItemSecondClicked;
    }

    public override void Open()
    {
        if (m_ItemsList.Count != 0)
        {
            m_ItemsList.Clear();
        }
        gFunction.ShowTopStatusUI(propShopUI.obj_Main, EnterRechargeShop.PropShop, ClosePropShopUI, ToRechargeShopEvent);
        // Selects the non-iOS button layout and hides both purchased markers;
        // RefreshPassiveItemsState only turns markers on, so this reset is what lets them match
        // the current state on each opening.
        ButtonPartformSetting(true);
        m_bAnimFinish = false;
        // The content stays hidden until the delayed StartAnimation shows it, and m_bAnimFinish
        // stays false until that tween ends.
        propShopUI.obj_Animation.SetActive(false);
        RefreshPassiveWarn();
        // Passing null skips the click sound while still rebuilding the active list and selecting
        // the active tab.
        ActivePanelClicked(null);
        // After a 0.1 second wait, run as a coroutine hosted by Boot.Instance, StartAnimation
        // shows and slides in the content.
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

    // 界面播放滑入的动画
    private void StartAnimation()
    {
        propShopUI.obj_Animation.SetActive(true);
        // Slides the content from 400 units left of its rest position back to its rest position
        // over 0.4 seconds, with AnimationFinish as the completion callback.
        CommonFuns.PlayTweenBounceInAnim(propShopUI.obj_Animation, 0.4f,
            new Vector3(-400.0f, 0.0f, 0.0f), Vector3.zero, AnimationFinish);
    }

    private void AnimationFinish()
    {
        // Unlocks every input handler gated on this flag.
        m_bAnimFinish = true;
        Boot.Instance.StopCoroutine("PlayEnterWait");
    }

    public void ActivePanelClicked(GameObject btn)
    {
        // Only a real click plays the sound, since Open calls this with null. It is not gated on
        // the animation, so this tab responds even during the slide-in.
        if (btn != null)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        }
        m_PropType = PropShopType.Active;
        SortActiveItem();
        ExchangePropPanel(true);
    }

    /// <summary>
    /// 给主界面点击使用的被动道具展示UI
    /// </summary>
    public void ShowPassivePanel()
    {
        // Public and not gated on m_bAnimFinish, so callers outside this screen can switch to this
        // tab at any time; owned slots are re-marked before the panel is shown.
        m_PropType = PropShopType.Passive;
        RefreshPassiveItemsState();
        ExchangePropPanel(false);
    }

    private void PassivePanelClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        if (btn != null)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        }
        ShowPassivePanel();
    }

    private void PassiveItemFirstClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        // The SDK price goes to BuyPassiveItemEvent converted by CommonFuns.ToYuan as the payment
        // amount, and unconverted as the second argument.
        int cashRmbPrice = SDKManager.Instance.GetCashPrice((int)IAPItem.BuyLuckyHamburger);//从SDK取得商店价格
        BuyPassiveItemEvent(CommonFuns.ToYuan(cashRmbPrice), cashRmbPrice, true);

        // Reports the purchase attempt to analytics right after starting the payment, whatever its
        // outcome.
        SDKManager.Instance.umEventType = UMEventType.Genl;
        SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyLuckyHamburger, true);
    }

    private void PassiveItemSecondClicked(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);

        int cashRmbPrice = SDKManager.Instance.GetCashPrice((int)IAPItem.BuySpinachGold);//从SDK取得商店价格
        BuyPassiveItemEvent(CommonFuns.ToYuan(cashRmbPrice), cashRmbPrice, false);

        SDKManager.Instance.umEventType = UMEventType.Genl;
        SDKManager.Instance.UMPurchaseEvent(IAPItem.BuySpinachGold, true);
    }

    /// <summary>
    /// Called once a passive purchase completes: the warn badge and both slots are recomputed from
    /// PassiveItemModule, then achievements are updated.
    /// </summary>
    public void BuyPassiveItemSuccess()
    {
        RefreshPassiveWarn();
        RefreshPassiveItemsState();

        //被动道具购买成功之后，刷新成就状态
        AchievementModlue.GetInstance().UpdatePassivePropAchievement();
    }

    /// <summary>
    /// 关于被动道具的支付
    /// </summary>
    private void BuyPassiveItemEvent(int rmbPirce, int diamondNum, bool isFirst)
    {
        // The description here always uses the cash ("Prop_Passive_Rmb") template, with the
        // converted price as its number.
        string desc = GetPassiveClickedDesc(rmbPirce, isFirst, true);
        // Both branches start the same purchase and differ only in the sixth argument; when
        // LmPayment is set, the purchase is then confirmed at once with no further input.
        if (!GameDataManager.LmPayment)
        {
            PurchaseHelper.Instance.Purchase(GetPassiveItemCallType(isFirst), (int)GetPassiveItemType(isFirst), rmbPirce, 0, desc, true, 0);
        }
        else
        {
            //直接购买成功
            PurchaseHelper.Instance.Purchase(GetPassiveItemCallType(isFirst), (int)GetPassiveItemType(isFirst), rmbPirce, 0, desc, false, 0);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }

    /// <summary>
    /// isFirst selects the first slot, the LuckyHamburger item, and is mapped here to the call type
    /// PurchaseHelper receives.
    /// </summary>
    private PurchaseHelper.CallType GetPassiveItemCallType(bool isFirst)
    {
        if (isFirst)
        {
            return PurchaseHelper.CallType.BuyStarAura;
        }
        return PurchaseHelper.CallType.BuyGoldSpinach;
    }

    private PassiveItemType GetPassiveItemType(bool isFirst)
    {
        if (isFirst)
        {
            return PassiveItemType.LuckyHamburger;
        }
        return PassiveItemType.SpinachGold;
    }

    /// <summary>
    /// Fills a localized template: "@@" becomes num, "XX" the item's display name and "OO" the
    /// currency word, so with num 6 every "@@" reads "6". The first slot pairs with
    /// "Prop_Fragment", the second with "Currency_Gold".
    /// </summary>
    private string GetPassiveClickedDesc(int num, bool isFirst, bool isRmb)
    {
        string name, currency;
        if (isFirst)
        {
            name = PassiveItemModule.GetInstance().GetPassiveItem(PassiveItemType.LuckyHamburger).name_chij;
            currency = LanguageManager.Instance.XMLGetText("Prop_Fragment");
        }
        else
        {
            name = PassiveItemModule.GetInstance().GetPassiveItem(PassiveItemType.SpinachGold).name_chij;
            currency = LanguageManager.Instance.XMLGetText("Currency_Gold");
        }
        string desc;
        if (isRmb)
        {
            desc = LanguageManager.Instance.XMLGetText("Prop_Passive_Rmb");
        }
        else
        {
            desc = LanguageManager.Instance.XMLGetText("Prop_Passive_Diamond");
        }
        desc = desc.Replace("@@", num.ToString()).Replace("XX", name).Replace("OO", currency);
        return desc;
    }

    /// <summary>
    /// Only switches owned slots to their purchased marker and never restores a buy button; that
    /// relies on ButtonPartformSetting having reset both slots in Open.
    /// </summary>
    private void RefreshPassiveItemsState()
    {
        if (PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.LuckyHamburger))
        {
            SetButtonPurchased(true);
        }
        if (PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.SpinachGold))
        {
            SetButtonPurchased(false);
        }
    }

    private void SetButtonPurchased(bool isFirst)
    {
        if (isFirst)
        {
            propShopUI.bt_PassiveItemFirst.SetActive(false);
            propShopUI.obj_PassiveItemFirstMax.SetActive(true);
        }
        else
        {
            propShopUI.bt_PassiveItemSecond.SetActive(false);
            propShopUI.obj_PassiveItemSecondMax.SetActive(true);
        }
    }

    private void RefreshPassiveWarn()
    {
        // The warn badge on the passive tab stays visible while at least one of the two passive
        // items is not yet owned.
        if (PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.LuckyHamburger)
            && PassiveItemModule.GetInstance().IsPurchased(PassiveItemType.SpinachGold))
        {
            propShopUI.obj_PassiveWarn.SetActive(false);
        }
        else
        {
            propShopUI.obj_PassiveWarn.SetActive(true);
        }
    }

    /// <summary>
    /// 主动、被动道具界面切换
    /// </summary>
    /// <param name="isActivePanel">是否为主动道具界面</param>
    private void ExchangePropPanel(bool isActivePanel = true)
    {
        propShopUI.obj_ActivePanel.SetActive(isActivePanel);
        propShopUI.obj_PassivePanel.SetActive(!isActivePanel);
        ExchangeTopButtonState(propShopUI.bt_TopActive, isActivePanel);
        ExchangeTopButtonState(propShopUI.bt_TopPassive, !isActivePanel);
    }

    private void ExchangeTopButtonState(GameObject btn, bool isBtnClicked)
    {
        // Index 0 is the selected look and 1 the unselected one; every array below is read with
        // this index, so their entries must stay paired.
        int index = isBtnClicked ? 0 : 1;   //用来区分是否为点击状态，相关按钮属性判断都要依靠此索引
        int[] height = { 56, 46 };
        int[] y = { 4, 0 };
        int[] titleY = { 2, -1 };
        string[] sprName = { "btn_11", "btn_10" };
        Color[] titleColor = { new Color(140.0f / 255.0f, 78.0f / 255.0f, 36.0f / 255.0f),
                               new Color(243.0f / 255.0f, 216.0f / 255.0f, 155.0f / 255.0f)};

        BoxCollider col = btn.GetComponent<BoxCollider>();
        UIButton uiBtn = btn.GetComponent<UIButton>();
        UISprite back = btn.transform.FindChild("Background").GetComponent<UISprite>();
        UILabel title = btn.transform.FindChild("Label").GetComponent<UILabel>();
        // A selected tab has its collider and UIButton disabled so it cannot be clicked again,
        // while the other tab is re-enabled.
        if (col != null)
        {
            col.enabled = !isBtnClicked;
        }
        if (uiBtn != null)
        {
            uiBtn.enabled = !isBtnClicked;
            uiBtn.normalSprite = sprName[index];
        }
        if (back != null)
        {
            // Selected: background raised to y 4 with height 56 and sprite "btn_11", label at y 2
            // in dark brown; unselected: y 0, height 46, "btn_10", label at y -1 in a light tan.
            back.transform.localPosition = new Vector3(0.0f, y[index], 0.0f);
            back.spriteName = sprName[index];
            back.height = height[index];
        }
        if (title != null)
        {
            title.transform.localPosition = new Vector3(0.0f, titleY[index], 0.0f);
            title.color = titleColor[index];
        }
    }

    private void SortActiveItem()
    {
        if (m_ItemsList.Count != 0)
        {
            m_ItemsList.Clear();
        }
        int childNum = propShopUI.tf_ActiveParent.childCount;
        // Destroys children from last to first; DestroyImmediate removes each at once, so counting
        // down keeps GetChild(i - 1) on a child that still exists, and old rows are gone before
        // new ones are added.
        for (int i = childNum; i > 0; i--)
        {
            Object.DestroyImmediate(propShopUI.tf_ActiveParent.GetChild(i - 1).gameObject);
        }

        childNum = 0;
        Dictionary<ActiveItemType, ActiveItemData>.KeyCollection keys = ActiveItemModule.Instance.ItemDataDic.Keys;
        foreach (ActiveItemType type in keys)
        {
            GameObject item = CommonFuns.InstantiateObject(m_PrebItem, propShopUI.tf_ActiveParent);
            // Rows stack downward 165 units apart from y 145: the first at 145, the second at -20,
            // the third at -185.
            item.transform.localPosition = new Vector3(0.0f, 145.0f - 165.0f * childNum, 0.0f);
            // Replaces Unity's "(Clone)" suffix with a two-digit position, so the second row's
            // name ends in "02".
            item.name = item.name.Replace("(Clone)", (childNum + 1).ToString("D2"));

            ActiveItem activeItem = ActiveItemModule.Instance.GetActiveItem(type);
            int currNum = ActiveItemModule.Instance.GetCurrentNum(type);
            int maxLevel = ActiveItemModule.Instance.GetMaxLevel(type);
            int currLevel = ActiveItemModule.Instance.GetCurrentLevel(type);
            // "xx" in the description template is replaced by the item's parameter value.
            string desc = activeItem.description_chij.Replace("xx", activeItem.parameter.ToString());

            ShopItem shopItem = item.GetComponent<ShopItem>();
            shopItem.SetNum(currNum);
            shopItem.SetDesc(desc);
            shopItem.SetIcon(activeItem.iconName);
            shopItem.SetName(activeItem.name_chij);
            shopItem.SetLevel(currLevel, maxLevel);
            shopItem.SetPrice(activeItem.price, activeItem.currencyType);
            // The row reports the item's integer type back to both callbacks, matching its key in
            // m_ItemsList.
            shopItem.SetClickEvent((int)type, BuyActiveItem, ToUpgradePanel);

            childNum++;
            // Keys come from a dictionary's key set and the list was cleared above, so Add never
            // meets a duplicate within one rebuild.
            m_ItemsList.Add((int)type, shopItem);
        }
    }

    private void BuyActiveItem(int index)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        ActiveItemType type = (ActiveItemType)index;
        ActiveItem activeItem = ActiveItemModule.Instance.GetActiveItem(type);
        // Checks run in order: enough currency first, which shows a shortage tip, then the
        // ownership cap, which only logs; neither changes state when it fails.
        if (!PlayerModule.Instance.IsCurrencyEnough(activeItem.currencyType, activeItem.price))
        {
            gFunction.CurrencyMinShortageTips(activeItem.currencyType);
            return;
        }
        int currNum = ActiveItemModule.Instance.GetCurrentNum(type);
        int maxNum = activeItem.maxNum;
        if (currNum >= maxNum)
        {
            Debug.Log("已达购买上限~！");
            return;
        }

        // The item is added before currency is deducted, and the row then shows the count re-read
        // from the module rather than a local increment.
        ActiveItemModule.Instance.AddActiveItem(type, 1);
        PlayerModule.Instance.ReduceCurrency(activeItem.currencyType, activeItem.price);
        currNum = ActiveItemModule.Instance.GetCurrentNum(type);
        m_ItemsList[index].SetNum(currNum);
        UISystem.Instance.topStatusUIMgr.UpdateCurrency();
        SDKManager.Instance.UMActiveItemBuyEvent(type);
    }

    // 前往升级界面
    private void ToUpgradePanel(int index)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        ActiveItemType type = (ActiveItemType)index;
        ActiveItem activeItem = ActiveItemModule.Instance.GetActiveItem(type);
        // Items already at their maximum level do not open the upgrade screen; the level is read
        // from the item data.
        if (activeItem.level >= ActiveItemModule.Instance.GetMaxLevel(type))
        {
            return;
        }
        UISystem.Instance.ShowUI(PropUpgradeUI.UIName);
        UISystem.Instance.propUpgradeUIMgr.SetItemType(type);
    }

    /// <summary>
    /// true shows the plain buy buttons and hides the iOS ones, false the reverse; both purchased
    /// markers are hidden either way.
    /// </summary>
    private void ButtonPartformSetting(bool isAndroid)
    {
        propShopUI.bt_PassiveItemFirst.SetActive(isAndroid);
        propShopUI.bt_PassiveItemSecond.SetActive(isAndroid);
        propShopUI.bt_PassiveItemFirstIos.SetActive(!isAndroid);
        propShopUI.bt_PassiveItemSecondIos.SetActive(!isAndroid);
        propShopUI.obj_PassiveItemFirstMax.SetActive(false);
        propShopUI.obj_PassiveItemSecondMax.SetActive(false);
    }

    private void ToRechargeShopEvent()
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        UISystem.Instance.CloseUI(PropShopUI.UIName);
        UISystem.Instance.ShowUI(RechargeShopUI.UIName);
    }

    /// <summary>
    /// Removes both the top status bar and this screen, then shows the menu; clicks are ignored
    /// until the entry animation has finished.
    /// </summary>
    private void ClosePropShopUI()
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        UISystem.Instance.DelUI(TopStatusUI.UIName);
        UISystem.Instance.DelUI(PropShopUI.UIName);
        UISystem.Instance.ShowUI(MenuUI.UIName);
    }
}
