/*
 * Drives the character upgrade screen. It fills a CharacterUpgradeUI view with level, bonus, life
 * and fragment-cost data for the character supplied through SetCharacterData, and wires its
 * buttons to the upgrade, fragment-purchase and buy-to-max flows. UpdateCharacterInfo is the
 * central refresh, and it ends by calling OnClickAllPowerful, which re-reads the toggle and lets
 * UpdateFragementNum rewrite the cost label. A finished single upgrade or max purchase raises the
 * level in both characterData and the matching tempList entry, updates gift state and
 * achievements, and refreshes the view. While open, the manager listens to the static
 * MecanimControl loop event to alternate the character between two idle clips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// IsCurrencyEnough and ReduceCurrency act only on Gold and Diamond; Nope and Fragment fall through
/// to their default branches.
/// </summary>
public enum CurrencyType {
    Nope = -1,
    Gold = 0,
    Diamond = 1,
    Fragment = 2
}

/// <summary>
/// Init runs UpdateCharacterInfo, which dereferences characterData, so SetCharacterData has to be
/// called before Init and before each Open.
/// </summary>
public class CharacterUpgradeUIMgr : BaseUIMgr {
    /// <summary>
    /// Null until SetCharacterData is called; GetID falls back to 10001 while it is unset.
    /// </summary>
    private CharacterData characterData = null;

    private CharacterConfig cc;
    /// <summary>
    /// The upgrade handlers find the entry in this list with the current id and keep its level in
    /// step with characterData.
    /// </summary>
    private List<CharacterData> tempList;
    public CharacterUpgradeUI characterUpgradeUI;

    /// <summary>
    /// Cached value of the allPowerful toggle, refreshed by OnClickAllPowerful and
    /// OnClickUpgradeBtn; it picks which fragment count UpdateFragementNum shows.
    /// </summary>
    private bool isUseAllpowerful = false;
    /// <summary>
    /// Looked up again in Init, Open and every OnAnimationLoop call, so it follows whichever
    /// character TeamManager currently holds.
    /// </summary>
    private MecanimControl mecanimControl;
    #region 构造
    public CharacterUpgradeUIMgr() {
        // Registers under CharacterUpgradeUI.UIName, the key UISystem uses to reach this manager.
        UISystem.Instance.RegisterUIMgr(CharacterUpgradeUI.UIName, this);
    }
    #endregion

    public override void Init() {
        characterUpgradeUI = new CharacterUpgradeUI();
        cc = CharacterModule.Instance.GetCharacterConfig();
        tempList = new List<CharacterData>();

        // Plain assignment to onClick replaces any earlier handler on the same object, so running
        // Init again does not stack click handlers.
        UIEventListener.Get(characterUpgradeUI.upgradeBtn).onClick = OnClickUpgradeBtn;

        UIEventListener.Get(characterUpgradeUI.allPowerful).onClick = OnClickAllPowerful;

        UIEventListener.Get(characterUpgradeUI.upgradeToMaxBtn).onClick = OnClickUpgradeToMaxBtn;

        UIEventListener.Get(characterUpgradeUI.playerguideBg).onClick = OnClickPlayerGuideBg;

        UpdateCharacterInfo();

        mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
        
    }

    void OnClickPlayerGuideBg(GameObject go) {
        // Runs the same path as a normal upgrade-button press before the guide state is stored, so
        // the guided tap either upgrades or opens the fragment purchase.
        OnClickUpgradeBtn(characterUpgradeUI.upgradeBtn);

        // Stores 8 under "IsFirstPlay" and writes prefs at once with Save, then re-enables
        // background swiping and hides the guide overlay.
        PlayerPrefs.SetInt("IsFirstPlay", 8);
        PlayerPrefs.Save();
        BackgroundChar.bCanSwiep = true;
        characterUpgradeUI.playerguide.SetActive(false);
    }

    // 每次打开时调用
    public override void Open() {
        // Starts the entrance tween, then refreshes the labels for the current characterData.
        Boot.Instance.StartCoroutine(CharacterUpgradeAnim());
        UpdateCharacterInfo();
        // OnAnimationLoop is a static event, so this subscription must be undone in Close; each
        // Open without a matching Close would add another handler, and one loop would then start
        // the idle switch more than once.
        MecanimControl.OnAnimationLoop += OnAnimationLoop;

        mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
        
        // Passes CloseCharacterUpgradeUI and ToRechargeShopEvent to the top status bar as its
        // callbacks for leaving this screen and for opening the recharge shop.
        gFunction.ShowTopStatusUI(characterUpgradeUI.mainRoot, EnterRechargeShop.CharaterUpgrade, CloseCharacterUpgradeUI, ToRechargeShopEvent);
    }

    // 关闭Mgr逻辑处理
    public override void Close() {
        MecanimControl.OnAnimationLoop -= OnAnimationLoop;
    }

    /// <summary>
    /// Alternates the idle clips. When Idle_1 or Default reports timesPlayed 0 or 1, WaitTest
    /// cross-fades to Idle_2. When Idle_2 reports its first loop, Idle_1 is played directly. Later
    /// loop counts of either clip are ignored.
    /// </summary>
    void OnAnimationLoop(AnimationData animData) {
        mecanimControl = TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl)) as MecanimControl;
        if (animData.clipName.Equals("Idle_1") || animData.clipName.Equals("Default")) {
            if (animData.timesPlayed == 1 || animData.timesPlayed == 0) {
                Boot.Instance.StartCoroutine(WaitTest());
            }
        }else if(animData.clipName.Equals("Idle_2")){
                if (animData.timesPlayed == 1) {
                    mecanimControl.Play("Idle_1");
                }
        }
    }

    IEnumerator WaitTest() {
        // Defers the 0.3-second cross-fade to Idle_2 until the end of the current frame, outside
        // the loop callback.
        yield return new WaitForEndOfFrame();
            mecanimControl.CrossFade("Idle_2", 0.3f);
    }

    /// <summary>
    /// Rebuilds every label from config for characterData. Current bonuses come from
    /// GetCharacterDataByLevel at the current level. The max-level branch repeats them as the
    /// "next" values and greys the button, while the other branch reads the row for level + 1. It
    /// finishes with the life slots, the remaining levels and a call to OnClickAllPowerful, which
    /// rewrites costLabel afterwards.
    /// </summary>
    private void UpdateCharacterInfo() {
        characterUpgradeUI.curLevelLabel.text = "LV." + characterData.level;
        characterUpgradeUI.nextLevelLabel.text = "LV." + (characterData.level + 1);

        //面板上数字表示是当前人物等级道具加成
        characterUpgradeUI.curItemLabel.text = "+" + cc.GetCharacterDataByLevel(characterData.id, characterData.level).powerUpAddition + "%";
        characterUpgradeUI.curGoldLabel.text = "+" + cc.GetCharacterDataByLevel(characterData.id, characterData.level).goldAddition + "%";

        string countStr;
        // 达到最高级
        if (characterData.level == cc.FindCharacterMaxLevel(characterData.id)) {
            characterUpgradeUI.nextLevelLabel.text = "LV." + characterData.level;
            characterUpgradeUI.nextItemLabel.text = "+" + cc.GetCharacterDataByLevel(characterData.id, characterData.level).powerUpAddition + "%";
            characterUpgradeUI.nextGoldLabel.text = "+" + cc.GetCharacterDataByLevel(characterData.id, characterData.level).goldAddition + "%";

            characterUpgradeUI.charFragment.gameObject.SetActive(false);

            characterUpgradeUI.upgradeBtnLabel.gameObject.SetActive(false);
            characterUpgradeUI.maxlevelLabel.gameObject.SetActive(true);
            characterUpgradeUI.upgradeBtnLabel2.gameObject.SetActive(false);


            // Setting both the sprite and UIButton.normalSprite keeps the gray look when NGUI's
            // button restores its normal state after hover or press.
            characterUpgradeUI.upgradeBtn.GetComponent<UISprite>().spriteName = "btn_gray";
            characterUpgradeUI.upgradeBtn.GetComponent<UIButton>().normalSprite = "btn_gray";
            characterUpgradeUI.TipIcon.SetActive(false);
            characterUpgradeUI.greyBtn.SetActive(true);

            characterUpgradeUI.maxlevelLabel.color = new Color(106f / 255f, 106f / 255f, 106f / 255f);
            characterUpgradeUI.maxlevelLabel.effectColor = new Color(1, 1, 1);

            characterUpgradeUI.upgradeToMaxBtn.SetActive(false);

            // Maps character ids 10001–10006 to the fragment whose iconName is shown; any other id
            // keeps whatever sprite was set before.
            switch (characterData.id) {
                case 10001:
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1100).iconName;
                    break;
                case 10002:
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1101).iconName;
                    break;
                case 10003:
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1102).iconName;
                    break;
                case 10004:
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1103).iconName;
                    break;
                case 10005:
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1105).iconName;
                    break;
                case 10006:
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1106).iconName;
                    break;
                default:
                    break;
            }
            // MakePixelPerfect resets the sprite to its native size, so the 0.8 scale has to be
            // applied after it.
            characterUpgradeUI.charFragment.GetComponent<UISprite>().MakePixelPerfect();
            characterUpgradeUI.charFragment.transform.localScale = new Vector3(0.8f, 0.8f, 1);

        } else { //未达到最高级
            characterUpgradeUI.maxlevelLabel.gameObject.SetActive(false);
            characterUpgradeUI.charFragment.gameObject.SetActive(true);
            characterUpgradeUI.upgradeBtnLabel.gameObject.SetActive(true);

            characterUpgradeUI.upgradeBtn.GetComponent<UISprite>().spriteName = "btn_green";
            characterUpgradeUI.upgradeBtn.GetComponent<UIButton>().normalSprite = "btn_green";
            characterUpgradeUI.maxlevelLabel.color = new Color(118f / 255f, 238f / 255f, 91f / 255f);
            characterUpgradeUI.maxlevelLabel.effectColor = new Color(108f / 255f, 1f, 242f / 255f);
            characterUpgradeUI.greyBtn.SetActive(false);
            characterUpgradeUI.upgradeToMaxBtn.SetActive(true);

            characterUpgradeUI.upgradeBtnLabel.text = "升级";
            characterUpgradeUI.TipIcon.SetActive(true);

            characterUpgradeUI.nextLevelLabel.text = "LV." + (characterData.level + 1);
            //面板上数字表示是下一级人物道具加成
            characterUpgradeUI.nextItemLabel.text = "+" + cc.GetCharacterDataByLevel(characterData.id, characterData.level + 1).powerUpAddition + "%";
            characterUpgradeUI.nextGoldLabel.text = "+" + cc.GetCharacterDataByLevel(characterData.id, characterData.level + 1).goldAddition + "%";
            // The cost is read from the next level's row; for example, moving from level 3 to 4
            // reads upgradeExpense.amount from the level-4 entry.
            int needCount = cc.GetCharacterDataByLevel(characterData.id, characterData.level + 1).upgradeExpense.amount;

            // Stays -1 for an id outside the switch, which would then show as "-1/need".
            int currentFragment = -1;

            switch (characterData.id) {
                case 10001:
                    currentFragment = FragmentModule.GetInstance().GetFragmentData(1100).currentNum;
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1100).iconName;
                    break;
                case 10002:
                    currentFragment = FragmentModule.GetInstance().GetFragmentData(1101).currentNum;
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1101).iconName;
                    break;
                case 10003:
                    currentFragment = FragmentModule.GetInstance().GetFragmentData(1102).currentNum;
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1102).iconName;
                    break;
                case 10004:
                    currentFragment = FragmentModule.GetInstance().GetFragmentData(1103).currentNum;
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1103).iconName;
                    break;
                case 10005:
                    currentFragment = FragmentModule.GetInstance().GetFragmentData(1105).currentNum;
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1105).iconName;
                    break;
                case 10006:
                    currentFragment = FragmentModule.GetInstance().GetFragmentData(1106).currentNum;
                    characterUpgradeUI.charFragment.GetComponent<UISprite>().spriteName = FragmentModule.GetInstance().fragmentConfig.GetFragment(1106).iconName;
                    break;
                default:
                    break;
            }
            characterUpgradeUI.charFragment.GetComponent<UISprite>().MakePixelPerfect();
            characterUpgradeUI.charFragment.transform.localScale = new Vector3(0.8f, 0.8f, 1);

            // Caps the shown count at needCount: holding 3 of 10 gives "3/10", and holding 12
            // gives "10/10".
            if (currentFragment < needCount) {
                countStr = currentFragment + "/" + needCount;
            } else {
                countStr = needCount + "/" + needCount;
            }

            characterUpgradeUI.costLabel.text = countStr.ToString();
        }

        UpdateUpgradeLife();

        // Levels left to the cap; for example, max 10 at level 7 shows "3".
        characterUpgradeUI.leaveLevel.text = "" + (cc.FindCharacterMaxLevel(characterData.id) - characterData.level);
        // Re-reads the toggle and calls UpdateFragementNum, which overwrites the costLabel set
        // above. With the toggle off its text is uncapped, so holding 12 of 10 reads "12/10".
        OnClickAllPowerful(this.characterUpgradeUI.allPowerful.gameObject);
    }

    // 一键升级到Max
    private void OnClickUpgradeToMaxBtn(GameObject go) {
        // GetCashPrice(2) is the price in fen. FenToYuan turns it into the text that replaces "@@"
        // in the localized prompt before BuyItem shows it, and the purchase is also reported as an
        // analytics event.
        int cashprice = SDKManager.Instance.GetCashPrice(2);
        string str = LanguageManager.Instance.XMLGetText("Rmb_Char_Max").Replace("@@", CommonFuns.FenToYuan(cashprice));
        gFunction.BuyItem(str, PurchaseHelper.CallType.BuyCharToMaxLevel, 20, cashprice);
        SDKManager.Instance.umEventType = UMEventType.Genl;
        SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyCharUpgradeMax, true);
    }
    // 一键升级成功
    public void BuyCharToMaxLevelSuccess() {
        UISystem.Instance.topStatusUIMgr.UpdateCurrency();
        CharacterModule.Instance.CharacterUpgradeToMaxLevel(characterData.id);

        foreach (var item in tempList) {
            if (item.id == characterData.id) {
                item.level = cc.FindCharacterMaxLevel(item.id);
                break;
            }
        }
        //大礼包一
        if (characterData.id == 10001) {
            switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag) {
                case GoodGiftConfig.GoodGiftStat.None: {
                        ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo;
                        break;
                    }
                case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo: {
                        ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo;
                        break;
                    }
                case GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet: {
                        ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet;
                        break;
                    }
                case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet: {
                        ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet;
                        break;
                    }
                default:
                    break;
            }
        }

        // The achievement grows by the number of levels skipped, computed before
        // characterData.level is set to the max below. For example, level 4 with max 10 adds 6. If
        // that assignment ran first, the increment would be 0.
        if (characterData.id == 10001) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_seaman, cc.FindCharacterMaxLevel(characterData.id) - characterData.level);
        } else if (characterData.id == 10002) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_captain, cc.FindCharacterMaxLevel(characterData.id) - characterData.level);
        } else if (characterData.id == 10003) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_cowboy, cc.FindCharacterMaxLevel(characterData.id) - characterData.level);
        } else if (characterData.id == 10004) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_american, cc.FindCharacterMaxLevel(characterData.id) - characterData.level);
        } else if (characterData.id == 10005) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_picheng, cc.FindCharacterMaxLevel(characterData.id) - characterData.level);
        } else if (characterData.id == 10006) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_superman, cc.FindCharacterMaxLevel(characterData.id) - characterData.level);
        }

        characterData.level = cc.FindCharacterMaxLevel(characterData.id);
        UpdateCharacterInfo();
        CommonFuns.CreateObject("EffectObjects/Eff_levelup", GameObject.Find(TeamManager.Instance.Character.logicName).transform, Vector3.zero);
    }

    // 开启按钮状态
    public void OnClickAllPowerful(GameObject go) {
        isUseAllpowerful = characterUpgradeUI.allPowerful.GetComponent<UIToggle>().value;
        UpdateFragementNum();
    }

    // 更新碎片数量 
    public void UpdateFragementNum() {
        int needCount, currentFragment;
        if (characterData.level != cc.FindCharacterMaxLevel(characterData.id)) {
            needCount = cc.GetCharacterDataByLevel(characterData.id, characterData.level + 1).upgradeExpense.amount;
            if (!isUseAllpowerful) {
                currentFragment = -1;
                switch (characterData.id) {
                    case 10001:
                        currentFragment = FragmentModule.GetInstance().GetFragmentData(1100).currentNum;
                        break;
                    case 10002:
                        currentFragment = FragmentModule.GetInstance().GetFragmentData(1101).currentNum;
                        break;
                    case 10003:
                        currentFragment = FragmentModule.GetInstance().GetFragmentData(1102).currentNum;
                        break;
                    case 10004:
                        currentFragment = FragmentModule.GetInstance().GetFragmentData(1103).currentNum;
                        break;
                    case 10005:
                        currentFragment = FragmentModule.GetInstance().GetFragmentData(1105).currentNum;
                        break;
                    case 10006:
                        currentFragment = FragmentModule.GetInstance().GetFragmentData(1106).currentNum;
                        break;
                    default:
                        break;
                }
                characterUpgradeUI.costLabel.text = currentFragment + "/" + needCount;
                characterUpgradeUI.upgradeBtn.GetComponent<TweenRotation>().enabled = false;
                characterUpgradeUI.charFragment.gameObject.SetActive(true);
                characterUpgradeUI.upgradeBtnLabel.gameObject.SetActive(true);
                characterUpgradeUI.upgradeBtnLabel2.gameObject.SetActive(false);
            } else {
                string countStr = string.Empty;
                // The currency value is used as a fragment id here. The level-1 row is read at
                // every level, so the fragment kind is taken as fixed per character.
                currentFragment = FragmentModule.GetInstance().GetFragmentData(System.Convert.ToInt32(cc.GetCharacterDataByLevel(characterData.id, 1).upgradeExpense.currency)).currentNum;

                // With enough fragments, the upgrade button gets its rotation tween, the fragment
                // icon and main label are hidden, and the second label is shown.
                if (currentFragment >= needCount) {
                    countStr = currentFragment + "/" + needCount;
                    characterUpgradeUI.costLabel.text = countStr.ToString();
                    characterUpgradeUI.upgradeBtn.GetComponent<TweenRotation>().enabled = true;

                    characterUpgradeUI.charFragment.gameObject.SetActive(false);
                    characterUpgradeUI.upgradeBtnLabel.gameObject.SetActive(false);
                    characterUpgradeUI.upgradeBtnLabel2.gameObject.SetActive(true);

                } else {
                    if (currentFragment < needCount) {
                        countStr = currentFragment + "/" + needCount;
                        // allPowerfulLabel is set to "0" only on this shortfall path; nothing in
                        // this method sets it back.
                        characterUpgradeUI.allPowerfulLabel.text = "0";
                    } else {
                        countStr = needCount + "/" + needCount;
                    }
                    characterUpgradeUI.costLabel.text = countStr.ToString();
                    characterUpgradeUI.upgradeBtn.GetComponent<TweenRotation>().enabled = false;

                    characterUpgradeUI.charFragment.gameObject.SetActive(true);
                    characterUpgradeUI.upgradeBtnLabel.gameObject.SetActive(true);
                    characterUpgradeUI.upgradeBtnLabel2.gameObject.SetActive(false);
                }
            }
        }
    }

    // 点击升级按钮
    public void OnClickUpgradeBtn(GameObject go) {
        isUseAllpowerful = characterUpgradeUI.allPowerful.GetComponent<UIToggle>().value;
        if (cc.FindCharacterMaxLevel(characterData.id) - characterData.level > 0) {
            int currentFragmentLabel = 0;

            int needCount = cc.GetCharacterDataByLevel(characterData.id, characterData.level + 1).upgradeExpense.amount;

            currentFragmentLabel = FragmentModule.GetInstance().GetFragmentData((int)cc.GetCharacterDataByLevel(characterData.id, 1).upgradeExpense.currency).currentNum;

            if (currentFragmentLabel < needCount) {
                // Price index 1 in fen, shown in yuan in place of "@@" in the purchase prompt.
                int cashprice = SDKManager.Instance.GetCashPrice(1);
                string str = LanguageManager.Instance.XMLGetText("Rmb_Buy_Upgrade").Replace("@@", CommonFuns.FenToYuan(cashprice));
                gFunction.BuyItem(str, PurchaseHelper.CallType.BuyAllPowerFulFragmentToCharUpgrade, characterData.id, cashprice);
                SDKManager.Instance.umEventType = UMEventType.Genl;
                SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyFragmentUpgrade, true);// 购买升级所用碎片
                return;
            }
            else if (currentFragmentLabel >= needCount) {
               
                CharacterModule.Instance.CharacterUpgrade(characterData.id, false, currentFragmentLabel, needCount);
            }
            else {
                CharacterModule.Instance.CharacterUpgrade(characterData.id, true, currentFragmentLabel, needCount);
            }
            UpgradeSuccessTheChar();
        }
    }

    /// <summary>
    /// Local bookkeeping after an upgrade. It increments the matching tempList entry and
    /// characterData, checks the level-5 gift, adds one achievement point, refreshes labels and
    /// counts, then plays the effect and sound and updates the currency bar. It spends no fragments
    /// itself.
    /// </summary>
    public void UpgradeSuccessTheChar() {
        foreach (var item in tempList) {
            if (item.id == characterData.id) {
                item.level++;
                break;
            }
        }
        characterData.level++;
        UpdateGiftOne(characterData.id, characterData.level);
        AddAchievementCount(characterData.id);
        UpdateCharacterInfo();
        UpdateFragementNum();
        // GameObject.Find on the character's logicName has to find an object, or reading its
        // transform throws.
        CommonFuns.CreateObject("EffectObjects/Eff_levelup", GameObject.Find(TeamManager.Instance.Character.logicName).transform, Vector3.zero);
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_player_upgrade, false);
        UISystem.Instance.topStatusUIMgr.UpdateCurrency();
    }

    /// <summary>
    /// Shows the tip for half a second and then hides it; it only works when started as a
    /// coroutine.
    /// </summary>
    IEnumerator TipShow() {
        characterUpgradeUI.tip.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        characterUpgradeUI.tip.gameObject.SetActive(false);
    }

    #region 礼包一   解锁 和人物对应
    //  minSoldier5、statsman5、soldier5、scientist5、half5、metalman5
    public void UpdateGiftOne(int id, int level) {
        if (id == 10001 && level == 5) {
            switch (ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag) {
                case GoodGiftConfig.GoodGiftStat.None: {
                        ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo;
                        break;
                    }
                case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo: {
                        ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo;
                        break;
                    }
                case GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet: {
                        ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet;
                        break;
                    }
                case GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet: {
                        ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag = GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet;
                        break;
                    }
                default:
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Adds one point to the achievement tied to ids 10001–10006; any other id adds nothing.
    /// </summary>
    public void AddAchievementCount(int id) {
        if (id == 10001) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_seaman, 1);
        } else if (id == 10002) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_captain, 1);
        } else if (id == 10003) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_cowboy, 1);
        } else if (id == 10004) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_american, 1);
        } else if (id == 10005) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_picheng, 1);
        } else if (id == 10006) {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_superman, 1);
        }
    }

    /// <summary>
    /// The list is stored by reference, so level changes made by the upgrade handlers reach the
    /// caller's list.
    /// </summary>
    public void SetCharacterData(CharacterData characterData, List<CharacterData> tempList) {
        this.characterData = characterData;
        this.tempList = tempList;
    }

    public CharacterData GetCurCharacterData() {
        return this.characterData;
    }


    public List<CharacterData> GetCharacterDataList() {
        return tempList;
    }

    // 查询货币是否足够
    public bool IsCurrencyEnough(CurrencyType type, int num) {
        bool isEnough = false;
        switch (type) {
            case CurrencyType.Gold:
                if (PlayerModule.Instance.GetGold() >= num) {
                    isEnough = true;
                }
                break;
            case CurrencyType.Diamond:
                if (PlayerModule.Instance.GetDiamond() >= num) {
                    isEnough = true;
                }
                break;
            default:
                break;
        }
        return isEnough;
    }

    // 减少货币
    private void ReduceCurrency(CurrencyType type, int num) {
        switch (type) {
            case CurrencyType.Gold:
                if (PlayerModule.Instance.GetGold() >= num) {
                    PlayerModule.Instance.HandleGold(-num, false);
                }
                break;
            case CurrencyType.Diamond:
                if (PlayerModule.Instance.GetDiamond() >= num) {
                    PlayerModule.Instance.HandleDiamond(-num, false);
                }
                break;
            default:
                break;
        }
    }

    public int GetID() {
        if (characterData != null)
            return characterData.id;
        else
            return 10001;
    }


    /// <summary>
    /// Plays the button sound, removes this UI and opens the recharge shop.
    /// </summary>
    private void ToRechargeShopEvent() {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        UISystem.Instance.DelUI(CharacterUpgradeUI.UIName);
        UISystem.Instance.ShowUI(RechargeShopUI.UIName);
    }

    /// <summary>
    /// Sets the character select screen's choice type to Buy before showing it, so that screen
    /// opens in that mode.
    /// </summary>
    private void CloseCharacterUpgradeUI() {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        UISystem.Instance.characterSelectUIMgr.ct = CharacterSelectUIMgr.choiceType.Buy;
        UISystem.Instance.DelUI("CharacterUpgradeUI");
        UISystem.Instance.ShowUI(CharacterSelectUI.UIName);
    }

    /// <summary>
    /// Waits for the end of a frame, moves the panel up 130 and the bottom down 130, waits again,
    /// then bounces both and the top status bar back to the origin over 0.6 seconds.
    /// </summary>
    IEnumerator CharacterUpgradeAnim() {
        yield return new WaitForEndOfFrame();
        ResetSpritesPos();
        yield return new WaitForEndOfFrame();
        OpenAnimCharacterUpgrade();
    }

    private void ResetSpritesPos() {
        characterUpgradeUI.panel.transform.localPosition = new Vector3(0, 130f);
        characterUpgradeUI.bottom.transform.localPosition = new Vector3(0, -130f);
    }

    private void OpenAnimCharacterUpgrade(float time = 0.6f) {
        CommonFuns.PlayTweenBounceInAnim(UISystem.Instance.topStatusUIMgr.GetMainObject(), time, Vector3.zero);
        CommonFuns.PlayTweenBounceInAnim(characterUpgradeUI.panel, time, Vector3.zero);
        CommonFuns.PlayTweenBounceInAnim(characterUpgradeUI.bottom, time, Vector3.zero);
    }

    /// <summary>
    /// Slots below maxLife are shown in both columns, and each column lights the slots below its
    /// life count. For example, with maxLife 3, current 2 and next 3 across five slots, slots 0–2
    /// are shown, current lights 0–1 and next lights 0–2. At max level, next equals maxLife. The
    /// loop runs to obj_CurLifeList.Count, so the other three lists must be at least that long.
    /// </summary>
    void UpdateUpgradeLife() {
        int maxLife = cc.FindCharMaxLife(characterData.id);
        int currLife = cc.GetCharacterDataByLevel(characterData.id, characterData.level).lives;
        int nextLife = maxLife;
        if (characterData.level < cc.FindCharacterMaxLevel(characterData.id)) {
            nextLife = cc.GetCharacterDataByLevel(characterData.id, characterData.level + 1).lives;
        }
        for (int i = 0; i < characterUpgradeUI.obj_CurLifeList.Count; i++) {
            var showSlot = i < maxLife ? true : false;
            characterUpgradeUI.obj_CurLifeList[i].SetActive(showSlot);
            characterUpgradeUI.obj_NextLifeList[i].SetActive(showSlot);

            var curActive = i < currLife ? true : false;
            characterUpgradeUI.obj_CurLifeActiveList[i].SetActive(curActive);

            var nextActive = i < nextLife ? true : false;
            characterUpgradeUI.obj_NextLifeActiveList[i].SetActive(nextActive);
        }
    }
}
