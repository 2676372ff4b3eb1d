/*
 * Runs the character-selection screen. It builds a carousel of level-1 character entries from the
 * character config and shows one entry at a time: its 3D model, life slots, bonus percentages,
 * skill text, and a buy, upgrade or max-level button. Open builds the list and picks the first
 * slot. UpdateCharacterInfo redraws everything for a slot index, and the arrow coroutines,
 * purchase callbacks and close coroutine all come back through it. While some character is
 * unowned, the last slot shows a separate model for id 10099 and links to CharGiftUI. The index,
 * tempList/chars, charTemp, charGift and bAnimationFinish fields are shared by all of these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Assets.Script.Common;

public class CharacterSelectUIMgr : BaseUIMgr
{
    /// <summary>
    /// View object created anew by each Init. Every handler reaches its buttons, labels and panels
    /// through it, so Init must run before Open or any click.
    /// </summary>
    public CharacterSelectUI characterSelcetUI;
    CharacterConfig characterConfig;
    /// <summary>
    /// Current carousel slot. UpdateCharacterInfo takes its slot as a parameter and never writes
    /// this field, so each caller stores the slot here itself, as the arrow coroutines do with
    /// index = index - 1.
    /// </summary>
    public int index;
    /// <summary>
    /// Array snapshot of tempList, rebuilt by Open, GetCharGiftSuccess and each non-gift refresh.
    /// Slot numbers index into it, so it must be rebuilt whenever tempList changes.
    /// </summary>
    CharacterData[] chars;
    /// <summary>
    /// Entry shown by the last non-gift refresh. The upgrade, fragment and button-enable logic all
    /// read it. It is left unchanged while the 10099 slot is shown.
    /// </summary>
    CharacterData charTemp;
    /// <summary>
    /// Team character id captured by Open. ChooseNoHaveChar falls back to it.
    /// </summary>
    int id_temp;
    MecanimControl mecanimControl;
    /// <summary>
    /// Starts true so that the refresh run from Open keeps the model already in the scene instead
    /// of calling ChangeTeamCharacter. Open clears it at its end, and WaitForClose sets it again on
    /// the way back to the menu.
    /// </summary>
    bool isMenuToChar = true;
    /// <summary>
    /// Becomes true once the last select point is dropped, or when Init never created it. This
    /// makes DeleteLastPoint run at most once.
    /// </summary>
    bool isRemoveGiftPoint;
    /// <summary>
    /// Set while an arrow coroutine runs and cleared at its end. Further arrow clicks in that time
    /// only play the switch sound.
    /// </summary>
    bool isChangeChar;
    bool isPetToChar;
    /// <summary>
    /// Level-1 CharacterData objects taken from the config dictionary, with their level field
    /// overwritten by the owned levels. Open never clears it and relies on Contains to avoid
    /// duplicates across reopenings. GetCharGiftSuccess clears and rebuilds it.
    /// </summary>
    public List<CharacterData> tempList = new List<CharacterData>();
    /// <summary>
    /// Transform at Boot/TeamManager found in Open. Team, pet and 10099 models are placed under it.
    /// </summary>
    Transform Formation;
    /// <summary>
    /// Model for id 10099. It is created the first time the last slot is shown and destroyed by any
    /// arrow press, by the close button and by GetCharGiftSuccess.
    /// </summary>
    GameObject charGift;
    public GameObject petObj;
    bool isEnterGame;
    /// <summary>
    /// When true, UpdateFragmentNum delegates to UpdateFragementNum instead of its own per-id
    /// lookup.
    /// </summary>
    bool isUseAllpowerful;
    public int lastPlayCharId = 10001;
    public bool bGameStart;

    /// <summary>
    /// Records what triggered the latest refresh. UpdateCharacterInfo resets ct to None at its end,
    /// so a value set before a refresh does not survive it.
    /// </summary>
    public enum choiceType
    {
        None = 0,
        Left = 1,
        Right = 2,
        Buy = 3,
        SelectLevel = 4,
        BuyCharGiftAtPos = 5,
        Gift = 6,
        BuyCancel = 7,
    };
    public CharacterSelectUIMgr.choiceType ct;
    /// <summary>
    /// Team model that was current when an arrow coroutine finished its 0.3 s wait. The coroutine
    /// destroys it once the new model is in place.
    /// </summary>
    GameObject needTodelete;

    /// <summary>
    /// Gates every click handler. Init clears it and only the last step of Open sets it, so input
    /// during the opening sequence is ignored.
    /// </summary>
    bool bAnimationFinish = false;
    
    /// <summary>
    /// Name of the model that last ran off in an arrow coroutine. UpdateCharacterInfo finds that
    /// object with GameObject.Find when TeamManager holds no character object.
    /// </summary>
    public string perCharName;

    LanguageManager language;

    /// <summary>
    /// Registering in the constructor makes the manager reachable through UISystem under
    /// CharacterSelectUI.UIName as soon as it exists, before Init runs.
    /// </summary>
    public CharacterSelectUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(CharacterSelectUI.UIName, this);
    }

    /// <summary>
    /// Creates a fresh view, wires each button to its handler and creates the row of select points.
    /// Example: with 7 config entries and 7 owned characters it makes 6 points and sets
    /// isRemoveGiftPoint, so UpdateCharacterInfo will not delete another. With 6 owned it makes 7
    /// points, and the last one is removed once everything is owned.
    /// </summary>
    public override void Init()
    {
		bAnimationFinish = false;
        characterSelcetUI = new CharacterSelectUI();
        characterConfig = CharacterModule.Instance.GetCharacterConfig();

        language = LanguageManager.Instance;

        UIEventListener.Get(characterSelcetUI.leftBtn).onClick = OnClickLeftButton;
        UIEventListener.Get(characterSelcetUI.rightBtn).onClick = OnClickRightButton;
        UIEventListener.Get(characterSelcetUI.upgradeBtn).onClick = OnClickUpgradeButton;
        UIEventListener.Get(characterSelcetUI.allPowerful).onClick = OnClickAllPowerful;
        UIEventListener.Get(characterSelcetUI.charGiftBtn).onClick = OnClickCharGiftButton;
        UIEventListener.Get(characterSelcetUI.getBtn).onClick = OnClickGetButton;
		UIEventListener.Get(characterSelcetUI.playerguideBg).onClick = OnClickPlayerGuideBg;

        int charsListLength = CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength();
        int carCount = CharacterModule.Instance.GetCharacters().Count;
        if (carCount >= charsListLength)
        {
            isRemoveGiftPoint = true;
            characterSelcetUI.hPointCreater.CreateSelectPoint(charsListLength - 1);
        }
        else
        {
            characterSelcetUI.hPointCreater.CreateSelectPoint(charsListLength);
        }
    }

    /// <summary>
    /// Chains the idle clips: IdleUp ends into Idle_1, and Idle_1 or Default end into Idle_2.
    /// mecanimControl is re-read from TeamManager first because the team model may have been
    /// swapped since the last event.
    /// </summary>
    private void OnAnimationEnd(AnimationData animData)
    {
        mecanimControl = TeamManager.Instance.GetCharacterMecCtrl();

        if (animData.clipName.Equals("IdleUp"))
        {
            mecanimControl.Play("Idle_1");
        }
        if (animData.clipName.Equals("Idle_1") || animData.clipName.Equals("Default"))
        {
            mecanimControl.Play("Idle_2");
        }
    }

    /// <summary>
    /// Uses the cached mecanimControl without re-reading it, so it acts only after Open or a
    /// refresh has stored one. A starting Default clip is blended into Idle_2 over 0.3 s.
    /// </summary>
    private void OnAnimationBegin(AnimationData animData)
    {
        if (animData.clipName.Equals("Default") && mecanimControl != null)
        {
            mecanimControl.CrossFade("Idle_2", 0.3f);
        }
    }

    /// <summary>
    /// Alternates the looping idles. Idle_1 blends to Idle_2 when timesPlayed is 0 or 1, and Idle_2
    /// blends back to Idle_1 when timesPlayed is 1. Other counts let the current clip keep looping.
    /// </summary>
    private void OnAnimationLoop(AnimationData animData)
    {
        mecanimControl = TeamManager.Instance.GetCharacterMecCtrl();
        if (animData.clipName.Equals("Idle_1"))
        {
            if (animData.timesPlayed == 0 || animData.timesPlayed == 1)
            {
                mecanimControl.CrossFade("Idle_2", 0.3f);
            }
        }
        else if (animData.clipName.Equals("Idle_2") && animData.timesPlayed == 1)
        {
            mecanimControl.CrossFade("Idle_1", 0.3f);
        }
    }

    /// <summary>
    /// Timer callback that the arrow coroutines schedule when they land on the last slot. It marks
    /// the gift screen as entered from character selection before showing it.
    /// </summary>
    void ShowCharGiftUI()
    {
        UISystem.Instance.charGiftUIMgr.enterType = CharGiftUIMgr.EnterCharGiftType.CharacterSelect;
        UISystem.Instance.ShowUI("CharGiftUI");
    }

    /// <summary>
    /// True when the owned count reaches the config list length. Example: 7 entries and 7 owned
    /// give true; 6 owned give false. Most branches here switch on it to include or drop the 10099
    /// slot.
    /// </summary>
    public bool HaveAllChar()
    {
        int charsListLength = CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength();
        int carCount = CharacterModule.Instance.GetCharacters().Count;
        if (carCount >= charsListLength)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Tutorial overlay tap. It forwards to the upgrade handler with the real button, then stores
    /// IsFirstPlay = 7 in PlayerPrefs and saves at once so the value persists.
    /// </summary>
    private void OnClickPlayerGuideBg(GameObject go)
    {
        if (!bAnimationFinish)
            return;
        OnClickUpgradeButton(characterSelcetUI.upgradeBtn);
        UnityEngine.PlayerPrefs.SetInt("IsFirstPlay", 7);
		UnityEngine.PlayerPrefs.Save();
	}

    /// <summary>
    /// Only shows the overlay; OnClickPlayerGuideBg handles the tap.
    /// </summary>
    public void PlayerGuideInfo()
    {
        characterSelcetUI.playerguide.SetActive(true);
    }

    /// <summary>
    /// Reads the remaining time of the CharGift schedule into the LabelTime child of the gift
    /// button and sets Run. RestartTimeInfo below does the same work for outside callers.
    /// </summary>
    void UpdateTimeInfo()
    {
        UITimeLabel TimeLabel = characterSelcetUI.charGiftBtn.transform.Find("LabelTime").GetComponent<UITimeLabel>();
        TimeLabel.Value = (long)Schedule<string>.GetRemainTime("CharGift");
        TimeLabel.Run = true;
    }

    public void RestartTimeInfo()
    {
        UITimeLabel TimeLabel = characterSelcetUI.charGiftBtn.transform.Find("LabelTime").GetComponent<UITimeLabel>();
        TimeLabel.Value = (long)Schedule<string>.GetRemainTime("CharGift");
        TimeLabel.Run = true;
    }

    /// <summary>
    /// Locks the upgrade button for 1.5 s after Open, then unlocks it only if charTemp is below its
    /// max level. At max level the refresh has already disabled the button.
    /// </summary>
    IEnumerator UpgradeBtnWaitIE()
    {
        characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        if (charTemp.level != characterConfig.FindCharacterMaxLevel(charTemp.id))
        {
            characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Shows the top status bar with close and recharge callbacks, rebuilds tempList, hooks the
    /// animation events and chooses the first slot to show. The first refresh runs with
    /// isMenuToChar still true, so the model already in the scene is kept. bAnimationFinish turns
    /// true only as the last step, which keeps clicks inert until then.
    /// </summary>
    public override void Open()
    {
        gFunction.ShowTopStatusUI(characterSelcetUI.mainRoot,
            EnterRechargeShop.CharaterSelect,
            new Action(CloseCharacterSelectUI),
            new Action(ToRechargeShopEvent));
        Formation = GameObject.Find("Boot/TeamManager").transform;
        GameDataManager.Instance.mainLobby.SetActive(true);
        // When everything is owned, GetCharGiftSuccess drops the 10099 entry from tempList before
        // the loop below, and the loop's own HaveAllChar check keeps it out.
        if (HaveAllChar())
        {
            GetCharGiftSuccess();
        }
        if (TeamManager.Instance.Character.character != null)
        {
            mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
        }

        // Started before the slot is chosen, but the coroutine reads charTemp only after its 1.5 s
        // wait, by which time the refresh below has run.
        Boot.Instance.StartCoroutine(UpgradeBtnWaitIE());
        bGameStart = false;

        if (!HaveAllChar())
        {
            UpdateTimeInfo();
        }
        SetConstLabelText();
        GameDataManager.Instance.HandleHighScoreView(false);
        // CharacterSelectAnim waits two frames before tweening, so the intro starts after Open
        // returns.
        Boot.Instance.StartCoroutine(CharacterSelectAnim());
        if (GameDataManager.LmPayment)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                ShopModule.Instance.goodGiftConfig.ShowGoodGift();
                GoodGiftOneUIMgr.isInCharSelectUI = true;
                GoodGiftTwoUIMgr.isInCharSelectUI = true;
                GoodGiftThreeUIMgr.isInCharSelectUI = true;
            }
        }

        if (TeamManager.Instance.Character.character != null)
        {
            mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
        }
        // Static events. Each Open adds one subscription and Close removes one, so the calls must
        // stay paired or each handler runs more than once per clip.
        MecanimControl.OnAnimationEnd += OnAnimationEnd;
        MecanimControl.OnAnimationBegin += OnAnimationBegin;
        MecanimControl.OnAnimationLoop += OnAnimationLoop;
        isEnterGame = false;
        if (PetModule.Instance.GetCurrentPet() != null)
            TeamManager.Instance.ChangeTeamPet(characterSelcetUI.character.transform, PetModule.Instance.GetCurrentPet().id);

        // For each config entry, adds its level-1 data (Value[1]) once, skipping id 10099 when all
        // characters are owned, then copies owned levels onto every listed entry. These objects
        // are the ones held by the config dictionary, so their level changes there too. The
        // refresh loop sits inside the outer loop and repeats per entry, with the same result as a
        // single pass.
        id_temp = TeamManager.Instance.Character.id;
        foreach (KeyValuePair<int, Dictionary<int, CharacterData>> characterKeyValuePair
            in characterConfig.GetCharacterConfigDict())
        {
            if (!tempList.Contains(characterKeyValuePair.Value[1]))
            {
                if (!HaveAllChar())
                {
                    tempList.Add(characterKeyValuePair.Value[1]);
                }
                else
                {
                    if (characterKeyValuePair.Value[1].id != 10099)
                    tempList.Add(characterKeyValuePair.Value[1]);
                }
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                foreach (Character ch in CharacterModule.Instance.GetCharacters())
                {
                    if (tempList[i].id == ch.id)
                    {
                        tempList[i].level = ch.level;
                        break;
                    }
                }
            }
        }

        chars = tempList.ToArray();

        // The 10099 slot is shown first only when its model still exists from an earlier visit and
        // not everything is owned.
        if (charGift != null && !HaveAllChar())
        {
            UpdateCharacterInfo(CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(10099));
            index = CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(10099);            
        }
        else
        {
            // When GameDataManager.lauchedGame is true, Open goes through ChooseNoHaveChar once
            // and clears the flag. Otherwise the current team character is shown and its tag sound
            // played.
            if (!GameDataManager.Instance.lauchedGame)
            {
                UpdateCharacterInfo(CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(id_temp));
                index = CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(id_temp);
                CharacterModule.Instance.PlayTagSound(id_temp);
            }
            else
            {
                // Both flags are cleared first so that this refresh swaps the team model through
                // ChangeTeamCharacter.
                isMenuToChar = false;
                isPetToChar = false;
                ChooseNoHaveChar();
                GameDataManager.Instance.lauchedGame = false;
            }
        }
        // Cleared for every later refresh, including arrow presses and purchases, which must swap
        // the model.
        isMenuToChar = false;
        isPetToChar = false;
        bAnimationFinish = true;
    }

    /// <summary>
    /// Picks the slot to show and also makes it the player's character. It keeps id_temp when
    /// everything is owned, when the tutorial is unfinished, or when the owned count is exactly one
    /// below the list length. Otherwise it draws a random config key that matches no owned
    /// character. Example: 7 entries with 6 owned keeps id_temp, while 4 owned takes the random
    /// branch.
    /// </summary>
    public void ChooseNoHaveChar()
    {
        if (HaveAllChar() || !TutorialManager.Instance.CheckTutorialFinish)
        {
            UpdateCharacterInfo(CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(id_temp));
            index = CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(id_temp);
            PlayerModule.Instance.SetCharacter(id_temp);
            CharacterModule.Instance.PlayTagSound(id_temp);
        }
        else
        {
            if (CharacterModule.Instance.GetCharacters().Count == (CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength()-1))
            {
                UpdateCharacterInfo(CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(id_temp));
                index = CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(id_temp);
                PlayerModule.Instance.SetCharacter(id_temp);
                CharacterModule.Instance.PlayTagSound(id_temp);
            }
            else
            {
                List<int> charIdList = new List<int>();
                foreach (KeyValuePair<int, Dictionary<int, CharacterData>> characterKeyValuePair
                in characterConfig.GetCharacterConfigDict())
                {
                    // hasFound ends true only when the inner loop went through every owned
                    // character without a match; a match sets it false and breaks. With no owned
                    // characters the loop body never runs and hasFound stays false.
                    bool hasFound = false;
                    for (int i = 0; i < CharacterModule.Instance.GetCharacters().Count; i++)
                    {
                        if (CharacterModule.Instance.GetCharacters()[i].id == characterKeyValuePair.Key)
                        {
                            hasFound = false;
                            break;
                        }
                        else
                        {
                            hasFound = true;
                        }
                    }
                    if (hasFound == true)
                    {
                        charIdList.Add(characterKeyValuePair.Key);
                    }
                }
                // Unity's integer Random.Range excludes its upper bound, so the draw is an index
                // from 0 to charIdList.Count - 1.
                int charIdIndex = UnityEngine.Random.Range(0, charIdList.Count);
                UpdateCharacterInfo(CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(charIdList[charIdIndex]));
                index = CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(charIdList[charIdIndex]);
                PlayerModule.Instance.SetCharacter(charIdList[charIdIndex]);
                CharacterModule.Instance.PlayTagSound(charIdList[charIdIndex]);
            }
        }
    }

    /// <summary>
    /// Unhooks the static animation events added in Open, after the base close.
    /// </summary>
    public override void Close()
    {
        base.Close();
        MecanimControl.OnAnimationEnd -= OnAnimationEnd;
        MecanimControl.OnAnimationBegin -= OnAnimationBegin;
        MecanimControl.OnAnimationLoop -= OnAnimationLoop;
    }

    /// <summary>
    /// Redraws the whole screen for the given slot without storing it in the field of the same
    /// name. The last slot (list length - 1) shows the 10099 model, the get button and the second
    /// info panel. Any other slot swaps the team model, pet and labels, then chooses a buy, upgrade
    /// or max-level button. It ends by clearing ct.
    /// </summary>
    public void UpdateCharacterInfo(int index)
    {
        // Once everything is owned, the gift button hides. The first time only, the last select
        // point is removed to match the shorter list.
        if (HaveAllChar())
        {
            if (!isRemoveGiftPoint)
            {
                isRemoveGiftPoint = true;
                characterSelcetUI.hPointCreater.DeleteLastPoint();
            }
            characterSelcetUI.charGiftBtn.SetActive(false);
        }
        else
        {
            characterSelcetUI.charGiftBtn.SetActive(true);
        }
        characterSelcetUI.hPointCreater.SelectPoint(index);
        // Compared against the config list length, not chars.Length. chars[index] is not read on
        // this path.
        if (index == CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength() - 1)
        {
            // Created once and reused. Its position (-18, 0, -15) and -180 degree yaw are local to
            // Formation.
            if (charGift == null)
            {
                charGift = CommonFuns.InstantiateObject(Resources.Load("Characters/" + characterConfig.GetCharacterDataByLevel(10099, 1).logicName) as GameObject, Formation);
                charGift.transform.localPosition = new Vector3(-18, 0, -15);
                charGift.transform.localEulerAngles = new Vector3(0, -180, 0);
            }
            characterSelcetUI.life.SetActive(false);
            characterSelcetUI.infoPanel1.SetActive(false);
            characterSelcetUI.infoPanel2.SetActive(true);
            characterSelcetUI.UpgradeInfo.gameObject.SetActive(false);
            characterSelcetUI.getBtn.SetActive(true);
            characterSelcetUI.upgradeBtn.SetActive(false);
        }
        else
        {
            characterSelcetUI.life.SetActive(true);
            characterSelcetUI.infoPanel1.SetActive(true);
            characterSelcetUI.infoPanel2.SetActive(false);
            characterSelcetUI.UpgradeInfo.gameObject.SetActive(true);
            characterSelcetUI.getBtn.SetActive(false);
            characterSelcetUI.upgradeBtn.SetActive(true);
            // Skipped while isMenuToChar or isPetToChar is set, which keeps the model already in
            // the scene during Open's first refresh.
            if (!isMenuToChar && !isPetToChar)
            {
                // Reads from the live tempList, so the model follows the entry even before chars
                // is re-snapshotted below.
                TeamManager.Instance.ChangeTeamCharacter(Formation, tempList.ToArray()[index].id);
            }

            if (TeamManager.Instance.Character.character != null)
            {
                mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
            }
            else
            {
                // Fallback when TeamManager holds no model reference: the object named by
                // perCharName, stored by the arrow coroutines, is looked up again.
                TeamManager.Instance.Character.character = GameObject.Find(perCharName).gameObject;
                mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
            }
            if (mecanimControl != null)
            {
                mecanimControl.Play("Idle_1");
            }

            // An owned pet is shown only when TeamManager has its object and EquipPet returns
            // true. It is then reattached to Formation, scaled to 10, placed at PetIdlePos, turned
            // to -90 degrees and given animator state 2. A pet the player does not own is hidden.
            if (TeamManager.Instance.Pet != null)
            {
                if (PetModule.Instance.HasPet(TeamManager.Instance.Pet.id))
                {
                    if (TeamManager.Instance.Pet.character != null && PlayerModule.Instance.EquipPet(TeamManager.Instance.Pet.id))
                    {
                        TeamManager.Instance.Pet.character.gameObject.SetActive(true);
                        TeamManager.Instance.ChangeTeamPet(Formation, TeamManager.Instance.Pet.id);
                        TeamManager.Instance.Pet.character.transform.localScale = new Vector3(10f, 10f, 10f);
                        TeamManager.Instance.Pet.character.transform.localPosition = GameDataManager.Instance.PetIdlePos;
                        TeamManager.Instance.Pet.character.transform.localEulerAngles = new Vector3(0, -90, 0);
                        TeamManager.Instance.Pet.character.GetComponent<Animator>().SetInteger("pet_state", 2);
                    }
                }
                else
                {
                    TeamManager.Instance.Pet.character.gameObject.SetActive(false);
                }
            }
            // Re-snapshot so that chars and charTemp follow any change made to tempList since the
            // last refresh.
            chars = tempList.ToArray();
            charTemp = chars[index];

            // Only five language codes are handled. With any other code the name label keeps its
            // previous text.
            if (LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
            {
                characterSelcetUI.characterNameLabel.text = chars[index].physicalName_chij;
            }
            else if (LanguageManager.Instance.GetLanguage().Equals("CHIF"))
            {
                characterSelcetUI.characterNameLabel.text = chars[index].physicalName_chif;
            }
            else if (LanguageManager.Instance.GetLanguage().Equals("ENG"))
            {
                characterSelcetUI.characterNameLabel.text = chars[index].physicalName_eng;
            }
            else if (LanguageManager.Instance.GetLanguage().Equals("JAP"))
            {
                characterSelcetUI.characterNameLabel.text = chars[index].physicalName_jap;
            }
            else if (LanguageManager.Instance.GetLanguage().Equals("KOR"))
            {
                characterSelcetUI.characterNameLabel.text = chars[index].physicalName_kor;
            }
            characterSelcetUI.characterLevelLabel.text = "Lv." + chars[index].level;


            // Two counts drive the life row. The level-5 data decides how many slots (the icons'
            // parents) are visible, and the current level's data decides how many icons inside
            // them are lit. Example: level-5 lives of 4 and current lives of 2 show four slots
            // with two filled. Values outside 1 to 5 leave that part of the row as it was.
            int lives = characterConfig.GetCharacterDataByLevel(chars[index].id, chars[index].level).lives;
            switch (characterConfig.GetCharacterDataByLevel(chars[index].id, 5).lives)
            {
                case 1:
                    characterSelcetUI.lifeOne.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.transform.parent.gameObject.SetActive(false);
                    characterSelcetUI.lifeThree.transform.parent.gameObject.SetActive(false);
                    characterSelcetUI.lifeFour.transform.parent.gameObject.SetActive(false);
                    characterSelcetUI.lifeFive.transform.parent.gameObject.SetActive(false);
                    break;
                case 2:
                    characterSelcetUI.lifeOne.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeThree.transform.parent.gameObject.SetActive(false);
                    characterSelcetUI.lifeFour.transform.parent.gameObject.SetActive(false);
                    characterSelcetUI.lifeFive.transform.parent.gameObject.SetActive(false);
                    break;
                case 3:
                    characterSelcetUI.lifeOne.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeThree.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeFour.transform.parent.gameObject.SetActive(false);
                    characterSelcetUI.lifeFive.transform.parent.gameObject.SetActive(false);
                    break;
                case 4:
                    characterSelcetUI.lifeOne.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeThree.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeFour.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeFive.transform.parent.gameObject.SetActive(false);
                    break;
                case 5:
                    characterSelcetUI.lifeOne.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeThree.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeFour.transform.parent.gameObject.SetActive(true);
                    characterSelcetUI.lifeFive.transform.parent.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            switch (lives)
            {
                case 1:
                    characterSelcetUI.lifeOne.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.gameObject.SetActive(false);
                    characterSelcetUI.lifeThree.gameObject.SetActive(false);
                    characterSelcetUI.lifeFour.gameObject.SetActive(false);
                    characterSelcetUI.lifeFive.gameObject.SetActive(false);
                    break;
                case 2:
                    characterSelcetUI.lifeOne.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.gameObject.SetActive(true);
                    characterSelcetUI.lifeThree.gameObject.SetActive(false);
                    characterSelcetUI.lifeFour.gameObject.SetActive(false);
                    characterSelcetUI.lifeFive.gameObject.SetActive(false);
                    break;
                case 3:
                    characterSelcetUI.lifeOne.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.gameObject.SetActive(true);
                    characterSelcetUI.lifeThree.gameObject.SetActive(true);
                    characterSelcetUI.lifeFour.gameObject.SetActive(false);
                    characterSelcetUI.lifeFive.gameObject.SetActive(false);
                    break;
                case 4:
                    characterSelcetUI.lifeOne.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.gameObject.SetActive(true);
                    characterSelcetUI.lifeThree.gameObject.SetActive(true);
                    characterSelcetUI.lifeFour.gameObject.SetActive(true);
                    characterSelcetUI.lifeFive.gameObject.SetActive(false);
                    break;
                case 5:
                    characterSelcetUI.lifeOne.gameObject.SetActive(true);
                    characterSelcetUI.lifeTwo.gameObject.SetActive(true);
                    characterSelcetUI.lifeThree.gameObject.SetActive(true);
                    characterSelcetUI.lifeFour.gameObject.SetActive(true);
                    characterSelcetUI.lifeFive.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            // The bonus labels come from the current level's data. The remaining-levels label is
            // max level minus current level, for example 7 at level 3 of 10.
            characterSelcetUI.characterAdditionOneCountLabel.text = "+" + characterConfig.GetCharacterDataByLevel(chars[index].id, chars[index].level).powerUpAddition + "%";
            characterSelcetUI.characterAdditionTwoCountLabel.text = "+" + characterConfig.GetCharacterDataByLevel(chars[index].id, chars[index].level).goldAddition + "%";
            characterSelcetUI.characterCanUpgradeLevelCountLabel.text = (characterConfig.FindCharacterMaxLevel(chars[index].id) - chars[index].level) + "";

            // Four skill ids map to localized text keys. Fly and the no-skill case use fixed
            // literal strings instead, and any other skill id leaves the label unchanged.
            if (charTemp.skillStat != null)
            {
                if (charTemp.skillStat.id == AttachStat.Identifier.Magnetism)
                {
                    characterSelcetUI.characterSkillDesLabel.text = LanguageManager.Instance.XMLGetText("juese014");
                    
                }
                else if (charTemp.skillStat.id == AttachStat.Identifier.Revive)
                {
                    characterSelcetUI.characterSkillDesLabel.text = LanguageManager.Instance.XMLGetText("juese017");
                }
                else if (charTemp.skillStat.id == AttachStat.Identifier.Ghost)
                {
                    characterSelcetUI.characterSkillDesLabel.text = LanguageManager.Instance.XMLGetText("juese015");
                }
                else if (charTemp.skillStat.id == AttachStat.Identifier.shield)
                {
                    characterSelcetUI.characterSkillDesLabel.text = LanguageManager.Instance.XMLGetText("juese016");
                }
                else if (charTemp.skillStat.id == AttachStat.Identifier.Fly)
                {
                    characterSelcetUI.characterSkillDesLabel.text = "每2000米跳起飞行5秒";
                }
            }
            else
            {
                characterSelcetUI.characterSkillDesLabel.text = "我很强壮，因为我爱吃菠菜";
            }
            

            // Unowned entry: the button becomes a blue buy button with a price. The price comes
            // from the level-1 data's cashid through SDKManager. For id 10002 the price label
            // stays empty; OnClickUpgradeButton obtains that entry with fragments instead of
            // money.
            if (!CharacterModule.Instance.FindCharacter(chars[index].id))
            {
                characterSelcetUI.upgradeBtnLabel2.color = Color.white;
                characterSelcetUI.upgradeBtnLabel2.effectColor = CommonFuns.RGBToColor(4, 170, 220, 255);
                SetUpgradeBtnState();
                if (charTemp.level == characterConfig.FindCharacterMaxLevel(charTemp.id))
                {
                    characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = true;
                }
                characterSelcetUI.upgradeBtnLabel.gameObject.SetActive(false);
                characterSelcetUI.UpgradeInfo.gameObject.SetActive(false);
                CharacterData charBuyData = CharacterModule.Instance.GetCharacterDataByLevel(chars[index].id,
                    1);
                int price = SDKManager.Instance.GetCashPrice(charBuyData.cashid);
                characterSelcetUI.upgradeBtnLabel2.gameObject.SetActive(true);
                characterSelcetUI.upgradeBtnLabel2.text = LanguageManager.Instance.XMLGetText("Item_Buy");
                characterSelcetUI.upgradeBtnLabel3.gameObject.SetActive(true);
                characterSelcetUI.upgradeBtnLabel2.transform.localPosition = new Vector3(28, 5, 0);
                string s = string.Empty;

                if (chars[index].id != 10002)
                {
                    s = "¥" + CommonFuns.FenToYuan(price);
                }
                characterSelcetUI.upgradeBtnLabel3.text = s;
                characterSelcetUI.upgradeBtnIcon.gameObject.SetActive(false);     
            }
            else
            {
                // Owned entry. At max level the button turns gray with the juese013 text, its
                // collider and TweenScale are switched off and no upgrade cost is shown. Below max
                // level it shows the juese004 text with its icon.
                characterSelcetUI.upgradeDiamond.SetActive(false);
                characterSelcetUI.upgradeDiamondNum.SetActive(false);
                characterSelcetUI.UpgradeInfo.gameObject.SetActive(true);
                if (charTemp.level == characterConfig.FindCharacterMaxLevel(charTemp.id))
                {
                    characterSelcetUI.upgradeBtnLabel.gameObject.SetActive(false);
                    characterSelcetUI.upgradeBtnLabel2.gameObject.SetActive(true);
                    characterSelcetUI.upgradeBtnLabel3.gameObject.SetActive(false);
                    characterSelcetUI.UpgradeInfo.gameObject.SetActive(false);
                    characterSelcetUI.upgradeBtnLabel2.text = LanguageManager.Instance.XMLGetText("juese013");
                    characterSelcetUI.upgradeBtnLabel2.color = CommonFuns.RGBToColor(106, 255);
                    characterSelcetUI.upgradeBtnLabel2.effectColor = Color.white;
                    SetUpgradeBtnState("btn_gray");
                    characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = false;
                    characterSelcetUI.upgradeBtnLabel2.transform.localPosition = new Vector3(0, 5, 0);
                    characterSelcetUI.upgradeBtnIcon.gameObject.SetActive(false);

                    characterSelcetUI.upgradeBtn.GetComponent<TweenScale>().enabled = false;
                }
                else
                {
                    characterSelcetUI.upgradeBtnLabel2.color = Color.white;
                    characterSelcetUI.upgradeBtnLabel2.effectColor = CommonFuns.RGBToColor(4, 170, 220, 255);
                    if (charTemp.level == characterConfig.FindCharacterMaxLevel(charTemp.id))
                    {
                        characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = true;
                    }
                    characterSelcetUI.upgradeBtnLabel.gameObject.SetActive(true);
                    characterSelcetUI.upgradeBtnLabel2.gameObject.SetActive(false);
                    characterSelcetUI.upgradeBtnLabel3.gameObject.SetActive(false);
                    characterSelcetUI.UpgradeInfo.gameObject.SetActive(true);
                    characterSelcetUI.upgradeBtnLabel.text = LanguageManager.Instance.XMLGetText("juese004");
                    characterSelcetUI.upgradeBtnIcon.gameObject.SetActive(true);

                }
            }


            // Runs for every non-gift slot before the per-id blocks below decide which fragment
            // widgets are visible.
            UpdateFragmentNum();

            // Per-id fragment display. 10001 and 10003 to 10006 hide the fragment icon and count.
            // 10002 shows them while unowned and hides them once owned below max level. Ids not
            // listed here keep whatever visibility the previous slot left.
            if (charTemp.id == 10001)
            {
                characterSelcetUI.hPointCreater.SelectPoint(index);
                if (charTemp.level != characterConfig.FindCharacterMaxLevel(charTemp.id))
                {
                    SetUpgradeBtnState();
                }
                characterSelcetUI.upgradeBtnLabel5.gameObject.SetActive(false);
                characterSelcetUI.charFragment.gameObject.SetActive(false);
                characterSelcetUI.fragmentLabel.gameObject.SetActive(false);
            }
            else if (charTemp.id == 10002)
            {
                characterSelcetUI.hPointCreater.SelectPoint(index);
                if (charTemp.level != characterConfig.FindCharacterMaxLevel(charTemp.id))
                {
					SetUpgradeBtnState();
                }

                if (!CharacterModule.Instance.FindCharacter(10002))
                {
                    int needNum = characterConfig.GetCharacterDataByLevel(charTemp.id, charTemp.level).upgradeExpense.amount;
                    int fragNum = FragmentModule.GetInstance().GetFragmentData(Convert.ToInt32(characterConfig.GetCharacterDataByLevel(charTemp.id, 1).upgradeExpense.currency)).currentNum;
                    characterSelcetUI.charFragment.gameObject.SetActive(true);
                    characterSelcetUI.fragmentLabel.gameObject.SetActive(true);
                    characterSelcetUI.upgradeBtnLabel2.gameObject.SetActive(false);
                }
                else
                {
                    if (charTemp.level != characterConfig.FindCharacterMaxLevel(charTemp.id))
                    {
                        characterSelcetUI.charFragment.gameObject.SetActive(false);
                        characterSelcetUI.fragmentLabel.gameObject.SetActive(false);
                    }
                }
				characterSelcetUI.upgradeBtnLabel5.gameObject.SetActive(false);
				// The fragment icon sprite is set from the same icon id for 10002 and for 10003 to
				// 10006.
				characterSelcetUI.charFragment.GetComponent<UISprite>().spriteName = gFunction.GetIconSpriteName(1101.ToString());
			}
			else if (charTemp.id == 10003 || charTemp.id == 10004 || charTemp.id == 10005 || charTemp.id == 10006)
            {
                characterSelcetUI.hPointCreater.SelectPoint(index);
                if (charTemp.level != characterConfig.FindCharacterMaxLevel(charTemp.id))
                {
					SetUpgradeBtnState();
                }
				characterSelcetUI.upgradeBtnLabel5.gameObject.SetActive(false);
				characterSelcetUI.charFragment.gameObject.SetActive(false);
                characterSelcetUI.fragmentLabel.gameObject.SetActive(false);
				characterSelcetUI.charFragment.GetComponent<UISprite>().spriteName = gFunction.GetIconSpriteName(1101.ToString());
			}
            // if there are more characters, put another "else if" statement here
            OnClickAllPowerful(characterSelcetUI.allPowerful.gameObject);
        }

        // Applied after either branch, so the fragment icon is reset to 70% of its pixel-perfect
        // size on every refresh.
        characterSelcetUI.charFragment.GetComponent<UISprite>().MakePixelPerfect();
        characterSelcetUI.charFragment.transform.localScale = new Vector3(0.7f, 0.7f, 1);

        // Clears any choice that a caller set before this refresh.
        ct = CharacterSelectUIMgr.choiceType.None;


    }

    /// <summary>
    /// Leaves the screen. It blocks input and, if the shown slot is the 10099 slot or an unowned
    /// entry, redraws the player's current character. After a frame it restores input and swaps
    /// this UI for MenuUI; one more frame later it plays IdleDown and switches the camera.
    /// isMenuToChar is set so the next Open keeps that model.
    /// </summary>
    IEnumerator WaitForClose()
    {
        UISystem.Instance.topStatusUIMgr.SetClickButton(false);
        characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = false;
        characterSelcetUI.charGiftBtn.GetComponent<UIButton>().collider.enabled = false;
        characterSelcetUI.leftBtn.GetComponent<UIButton>().collider.enabled = false;
        characterSelcetUI.rightBtn.GetComponent<UIButton>().collider.enabled = false;
        // An unowned or 10099 entry must not carry over to the menu, so the slot of PlayerModule's
        // current character is redrawn first.
        if ((index == CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength() - 1) ||
            (!CharacterModule.Instance.FindCharacter(chars[index].id)))
        {
            int currentCharId = PlayerModule.Instance.GetCharacter();

            int id = CharacterModule.Instance.GetCharacterConfig().GetCharsIndexInUI(currentCharId);
            UpdateCharacterInfo(id);
        }
        yield return new WaitForEndOfFrame();
        // Fetched after a frame so it belongs to the model left by the refresh above. This local
        // hides the field of the same name.
        MecanimControl mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));

        UISystem.Instance.topStatusUIMgr.SetClickButton(true);
        if (charTemp.level != characterConfig.FindCharacterMaxLevel(charTemp.id))
        {
            characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = true;
        }
        characterSelcetUI.charGiftBtn.GetComponent<UIButton>().collider.enabled = true;
        characterSelcetUI.leftBtn.GetComponent<UIButton>().collider.enabled = true;
        characterSelcetUI.rightBtn.GetComponent<UIButton>().collider.enabled = true;

        // Turned back on here after CloseCharacterSelectUI switched it off before starting this
        // coroutine.
        BackgroundChar.bCanSwiep = true;

        UISystem.Instance.DelUI(TopStatusUI.UIName);

        UISystem.Instance.CloseUI(CharacterSelectUI.UIName);
        UISystem.Instance.ShowUI(MenuUI.UIName);

        // IdleDown plays one frame after MenuUI is shown.
        yield return new WaitForEndOfFrame();
        mecanimControl.Play("IdleDown");
        isMenuToChar = true;
        GameDataManager.Instance.ChangeMenuCameraView();
    }

    void OnClickCancel(GameObject go)
    {
        UISystem.Instance.CloseUI(MsgBoxUI.UIName);
    }

    /// <summary>
    /// Cancels any pending gift popup timer and plays the switch sound. Unless a switch is already
    /// running, it then locks the upgrade and top bar buttons, destroys the 10099 model and starts
    /// OnClickLeftButtonIE. The sound plays even when the press is otherwise ignored.
    /// </summary>
    public void OnClickLeftButton(GameObject go)
    {
        if (!bAnimationFinish)
            return;

        ct = CharacterSelectUIMgr.choiceType.Left;

        if (GameDataManager.LmPayment)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                // A new delegate for the same method on this instance equals the one given to
                // AddTimer, since delegate equality compares target and method.
                Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(ShowCharGiftUI));
            }
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_change_player);

        if (!isChangeChar)
        {
            isChangeChar = true;
            characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = false;
            UISystem.Instance.topStatusUIMgr.SetClickButton(false);
            if (charGift != null)
                UnityEngine.Object.DestroyObject(charGift);
            Boot.Instance.StartCoroutine(OnClickLeftButtonIE());
        }
    }
    /// <summary>
    /// Mirror of OnClickLeftButton that starts OnClickRightButtonIE.
    /// </summary>
    public void OnClickRightButton(GameObject go)
    {
        if (!bAnimationFinish)
            return;

        ct = CharacterSelectUIMgr.choiceType.Right;

        if (GameDataManager.LmPayment)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(ShowCharGiftUI));
            }
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_change_player);

        if (!isChangeChar)
        {
            isChangeChar = true;
            characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = false;
            UISystem.Instance.topStatusUIMgr.SetClickButton(false);
            if (charGift != null)
                UnityEngine.Object.DestroyObject(charGift);
            Boot.Instance.StartCoroutine(OnClickRightButtonIE());
        }
    }

    /// <summary>
    /// Steps left with wrap-around: index 0 goes to chars.Length - 1 (6 with 7 entries), any other
    /// index to index - 1. The outgoing model runs toward CharacterBackPos over 2.5 s. After 0.3 s
    /// the slot is redrawn and the new model starts at CharacterBackPos, runs to CharacterIdlePos
    /// in 1 s and turns to -90 degrees after a 0.48 s delay. After another 0.5 s it plays its tag
    /// sound and Idle_1. Landing on the last slot schedules the gift popup instead.
    /// </summary>
    IEnumerator OnClickLeftButtonIE()
    {
        if (index != (CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength() - 1))
        {
            mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
            mecanimControl.Play("Run");
            iTween.RotateTo(TeamManager.Instance.Character.character, Vector3.right, 0.3f);
            iTween.MoveTo(TeamManager.Instance.Character.character, GameDataManager.Instance.CharacterBackPos, 2.5f);
            perCharName = TeamManager.Instance.Character.character.name;
        }
        else
        {
            // Leaving from the last slot has no team model to run off. ct is set here, though the
            // refresh below clears it.
            ct = CharacterSelectUIMgr.choiceType.Gift;

        }
        yield return new WaitForSeconds(0.3f);
        // Captured before the refresh swaps the team model, so this is the outgoing object
        // destroyed at the end.
        needTodelete = TeamManager.Instance.Character.character;
        if (index != 0)
        {
            UpdateCharacterInfo(index = index - 1);
        }
            
        else
        {
            UpdateCharacterInfo(chars.Length - 1);
            index = chars.Length - 1;
        }
        if (index != (CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength() - 1))
        {
            // Each arrow step also makes the shown entry the player's character, owned or not.
            PlayerModule.Instance.SetCharacter(charTemp.id);
            mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
            mecanimControl.Play("Run");
            TeamManager.Instance.Character.character.transform.position = GameDataManager.Instance.CharacterBackPos;
            iTween.RotateTo(TeamManager.Instance.Character.character, new Vector3(0, 180, 0), 0.1f);
            iTween.MoveTo(TeamManager.Instance.Character.character, GameDataManager.Instance.CharacterIdlePos, 1f);
            Hashtable ht = new Hashtable();
            ht.Add("rotation", new Vector3(0, -90, 0));
            ht.Add("time", 0.2f);
            ht.Add("delay", 0.48f);
            iTween.RotateTo(TeamManager.Instance.Character.character, ht);
            yield return new WaitForSeconds(0.5f);
            CharacterModule.Instance.PlayTagSound(charTemp.id);
            mecanimControl.Play("Idle_1");
        }
        else
        {
            if (GameDataManager.LmPayment && TutorialManager.Instance.CheckTutorialFinish && !HaveAllChar())
            {
                // Scheduled only when LmPayment is on, the tutorial is finished and some character
                // is still unowned. Any arrow, upgrade, gift, get, shop or close click removes it
                // again.
                Scheduler.Instance.AddTimer(3, false, ShowCharGiftUI);
            }
        }
        isChangeChar = false;
        UISystem.Instance.topStatusUIMgr.SetClickButton(true);
        // Re-enabled only below max level, matching the disabled max-level state the refresh sets.
        if (charTemp.level != characterConfig.FindCharacterMaxLevel(charTemp.id))
        {
            characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = true;
        }
        UnityEngine.Object.DestroyObject(needTodelete);
    }

    /// <summary>
    /// Mirror of OnClickLeftButtonIE stepping right: the last index wraps to 0 (6 of 7 entries goes
    /// to 0), and any other index goes to index + 1.
    /// </summary>
    IEnumerator OnClickRightButtonIE()
    {
        if (index != (CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength() - 1))
        {
            mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
            mecanimControl.Play("Run");
            iTween.RotateTo(TeamManager.Instance.Character.character, Vector3.right, 0.3f);
            iTween.MoveTo(TeamManager.Instance.Character.character, GameDataManager.Instance.CharacterBackPos, 2.5f);
            perCharName = TeamManager.Instance.Character.character.name;
        }
        else
        {
            ct = CharacterSelectUIMgr.choiceType.Gift;

        }
        yield return new WaitForSeconds(0.3f);
        needTodelete = TeamManager.Instance.Character.character;

        if(index != (chars.Length - 1))
            UpdateCharacterInfo(index = index + 1);
        else
        {
            UpdateCharacterInfo(0);
            index = 0;
        }

        if (index != (CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength() - 1))
        {
            PlayerModule.Instance.SetCharacter(charTemp.id);
            mecanimControl = (MecanimControl)TeamManager.Instance.Character.character.transform.GetComponent(typeof(MecanimControl));
            mecanimControl.Play("Run");
            TeamManager.Instance.Character.character.transform.position = GameDataManager.Instance.CharacterBackPos;
            iTween.RotateTo(TeamManager.Instance.Character.character, new Vector3(0, 180, 0), 0.1f);
            iTween.MoveTo(TeamManager.Instance.Character.character, GameDataManager.Instance.CharacterIdlePos, 1f);
            Hashtable ht = new Hashtable();
            ht.Add("rotation", new Vector3(0, -90, 0));
            ht.Add("time", 0.2f);
            ht.Add("delay", 0.48f);
            iTween.RotateTo(TeamManager.Instance.Character.character, ht);
            yield return new WaitForSeconds(0.5f);
            CharacterModule.Instance.PlayTagSound(charTemp.id);
            mecanimControl.Play("Idle_1");
        }
        else
        {
            if (GameDataManager.LmPayment && TutorialManager.Instance.CheckTutorialFinish && !HaveAllChar())
            {
                Scheduler.Instance.AddTimer(3, false, ShowCharGiftUI);
            }
        }
        isChangeChar = false;
        UISystem.Instance.topStatusUIMgr.SetClickButton(true);
        if (charTemp.level != characterConfig.FindCharacterMaxLevel(charTemp.id))
        {
            characterSelcetUI.upgradeBtn.GetComponent<BoxCollider>().enabled = true;
        }
        if(needTodelete != null)
            UnityEngine.Object.DestroyObject(needTodelete);
    }

    /// <summary>
    /// For an unowned entry, compares fragments held against the current level's expense amount. Id
    /// 10002 with enough fragments is unlocked on the spot; every other case goes to BuyChar. For
    /// an owned entry, charTemp and tempList are passed to the upgrade screen, which then replaces
    /// this one. Example: needing 30 with 45 held unlocks 10002 and leaves 15.
    /// </summary>
    void OnClickUpgradeButton(GameObject go)
    {
        if (!bAnimationFinish)
            return;

        if (GameDataManager.LmPayment)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(ShowCharGiftUI));
            }
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);

        if (!CharacterModule.Instance.FindCharacter(chars[index].id)) // No chooice
        {

            // Update Fragment number ,when click button     
            int needNum = characterConfig.GetCharacterDataByLevel(charTemp.id, charTemp.level).upgradeExpense.amount;
            // The fragment type is the level-1 data's expense currency, converted to an integer
            // id.
            int fragNum = FragmentModule.GetInstance().GetFragmentData(Convert.ToInt32(characterConfig.GetCharacterDataByLevel(charTemp.id, 1).upgradeExpense.currency)).currentNum;

            // && binds tighter than ||, so this reads as (not enough and id 10002) or any id other
            // than 10002.
            if (fragNum < needNum && chars[index].id == 10002 || chars[index].id != 10002)
            {
                // not enough fragments, or not the captain: buy with money
                BuyChar();
            }
            else if (fragNum >= needNum && chars[index].id == 10002)
            {
                CharacterModule.Instance.AddItem(chars[index].id, false, 1); 
                FragmentModule.GetInstance().SetFragmentNum(Convert.ToInt32(characterConfig.GetCharacterDataByLevel(charTemp.id, 1).upgradeExpense.currency), fragNum - needNum);
                BuySuccessTheChar(chars[index].id);
            }

            // The upgrade screen receives the entry on this path too, but it is not opened.
            UISystem.Instance.characterUpgradeUIMgr.SetCharacterData(charTemp,tempList);
        }
        else
        {
            UISystem.Instance.characterUpgradeUIMgr.SetCharacterData(charTemp, tempList);
            UISystem.Instance.CloseUI(CharacterSelectUI.UIName);
            UISystem.Instance.ShowUI("CharacterUpgradeUI");
        }
    }

    /// <summary>
    /// Id 10002 reaches here only without enough fragments and gets the juese023 message. For other
    /// ids it builds the confirm text by replacing @@ with the price and XX with the level-1 name,
    /// starts the purchase with gFunction.BuyItem and logs a purchase event. Missing level-1 data
    /// returns with no action.
    /// </summary>
    void BuyChar()
    {
        if (chars[index].id == 10002)
        {
            UISystem.Instance.ShowMsgBox(LanguageManager.Instance.XMLGetText("juese023"), null, null);
        }
        else
        {
            CharacterData charBuyData = CharacterModule.Instance.GetCharacterDataByLevel(chars[index].id, 1);
            if(charBuyData == null)
            {
                return;
            }

            int price = SDKManager.Instance.GetCashPrice(charBuyData.cashid);

            string s = null;
            s = LanguageManager.Instance.XMLGetText("Recharge_Buy_Tip");
            s = s.Replace("@@", CommonFuns.FenToYuan(price));
            s = s.Replace("XX", charBuyData.physicalName_chij);
            gFunction.BuyItem(s, PurchaseHelper.CallType.BuyChar, chars[index].id, price);
            SDKManager.Instance.umEventType = UMEventType.Genl;
            SDKManager.Instance.UMPurchaseEvent((IAPItem)charBuyData.cashid, true);
        }
    }

    /// <summary>
    /// Purchase callback. It updates the currency bar and counts achievements: one general count,
    /// plus one more for each of 10002 to 10006. If the good-gift player screen was entered in game
    /// or from level select, it only exits that screen. Otherwise it rebuilds the list when
    /// everything is now owned, redraws the current slot and spawns the level-up effect.
    /// </summary>
    public void BuySuccessTheChar(int charId)
    {
        UISystem.Instance.topStatusUIMgr.UpdateCurrency();
        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_characters, 1);

        if (charId == 10002)
        {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_captain, 1);
        }
        if (charId == 10003)
        {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_cowboy, 1);
        }
        if (charId == 10004)
        {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_american, 1);
        }
        if (charId == 10005)
        {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_picheng, 1);
        }
        if (charId == 10006)
        {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.player_superman, 1);
        }

        if (UISystem.Instance.goodGiftPlayerUIMgr.enterType == GoodGiftPlayerUIMgr.EnterPlayerGiftType.InGame ||
            UISystem.Instance.goodGiftPlayerUIMgr.enterType == GoodGiftPlayerUIMgr.EnterPlayerGiftType.SelectLevel)
        {
            UISystem.Instance.goodGiftPlayerUIMgr.OnClickExitBtn(null);
        }
        else
        {
            if (HaveAllChar())
            {
                GetCharGiftSuccess();
            }
            ct = CharacterSelectUIMgr.choiceType.Buy;
            UpdateCharacterInfo(index);
            CommonFuns.CreateObject("EffectObjects/Eff_levelup", GameObject.Find("Boot/TeamManager").transform, new Vector3(2, 0.7f, -8.6f));
        }
    }

    /// <summary>
    /// Flashes the tip for 0.5 s, then opens CharGiftUI under the same payment and tutorial
    /// conditions the timers use.
    /// </summary>
    IEnumerator TipShow()
    {
        characterSelcetUI.tip.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        characterSelcetUI.tip.gameObject.SetActive(false); 
		if (GameDataManager.LmPayment) 
		{
			if (TutorialManager.Instance.CheckTutorialFinish) 
			{
                UISystem.Instance.ShowUI("CharGiftUI");
			}
		}
    }

    /// <summary>
    /// Only Gold and Diamond are checked; any other currency type gives false. An equal balance
    /// counts as enough.
    /// </summary>
    bool IsCurrencyEnough(CurrencyType type, int num)
    {
        bool ret = false;
        switch (type)
        {
            case CurrencyType.Gold:
                if (PlayerModule.Instance.GetGold() >= num)
                {
                    ret = true;
                }
                break;
            case CurrencyType.Diamond:
                if (PlayerModule.Instance.GetDiamond() >= num)
                {
                    ret = true;
                }
                break;
        }
        return ret;
    }

    /// <summary>
    /// Deducts only when the balance covers num. Otherwise nothing changes and nothing is reported.
    /// </summary>
    void ReduceCurrency(CurrencyType type, int num)
    {
        switch (type)
        {
            case CurrencyType.Gold:
                if (PlayerModule.Instance.GetGold() >= num)
                {
                    PlayerModule.Instance.HandleGold(-num, true);
                }
                break;
            case CurrencyType.Diamond:
                if (PlayerModule.Instance.GetDiamond() >= num)
                {
                    PlayerModule.Instance.HandleDiamond(-num, true);
                }
                break;
        }
    }

    /// <summary>
    /// Returns charTemp, which is null until the first non-gift refresh.
    /// </summary>
    public CharacterData GetCurCharacterData()
    {
        if(charTemp != null)
        {
            return charTemp;
        }
        return null;
    }

    /// <summary>
    /// Refreshes the fragment label. Every non-gift refresh also calls it, and during Open the
    /// bAnimationFinish check turns that call into a no-op.
    /// </summary>
    public void OnClickAllPowerful(GameObject go)
    {
        if (!bAnimationFinish)
            return;

        UpdateFragmentNum();
    }

    /// <summary>
    /// Writes held/needed for the current level's expense into the fragment label. Examples: 12
    /// held with 10 needed gives 12/10; 5 held gives 5/10 and sets allPowerfulLabel to 0; exactly
    /// 10 held reaches the final branch and gives 10/10.
    /// </summary>
    public void UpdateFragementNum()
    {
        int needNum = characterConfig.GetCharacterDataByLevel(charTemp.id, charTemp.level).upgradeExpense.amount;
        int fragNum = FragmentModule.GetInstance().GetFragmentData(Convert.ToInt32(characterConfig.GetCharacterDataByLevel(charTemp.id, 1).upgradeExpense.currency)).currentNum;
        string s = string.Empty;
        if (fragNum > needNum)
        {
            s = fragNum + "/" + needNum;

            characterSelcetUI.fragmentLabel.text = s.ToString();
        }
        else
        {
            if (fragNum - needNum < 0)
            {
                s = fragNum + "/" + needNum;
                characterSelcetUI.allPowerfulLabel.text = "0";
            }
            else
            {
                s = needNum + "/" + needNum;
            }
            characterSelcetUI.fragmentLabel.text = s;
        }
    }

    /// <summary>
    /// Shows fragments held over the expense of the next level, or of the current level once at
    /// max. Example: level 3 of max 5 uses level 4's amount. Each id from 10001 to 10006 reads its
    /// own fragment id, and any other id leaves the held count at -1.
    /// </summary>
    public void UpdateFragmentNum()
    {
        if (isUseAllpowerful)
        {
            UpdateFragementNum();
        }
        else
        {
            int needNum = -1;
            switch (charTemp.id)
            {
                case 10001:
                    needNum = FragmentModule.GetInstance().GetFragmentData(1100).currentNum;
                    break;
                case 10002:
                    needNum = FragmentModule.GetInstance().GetFragmentData(1101).currentNum;
                    break;
                case 10003:
                    needNum = FragmentModule.GetInstance().GetFragmentData(1102).currentNum;
                    break;
                case 10004:
                    needNum = FragmentModule.GetInstance().GetFragmentData(1103).currentNum;
                    break;
				case 10005:
					needNum = FragmentModule.GetInstance().GetFragmentData(1105).currentNum;
					break;
				case 10006:
					needNum = FragmentModule.GetInstance().GetFragmentData(1106).currentNum;
					break;
				default:
                    break;
            }
                // Reading level + 1 past the max would ask the config for a level beyond the
                // highest one, so the max-level case uses the current level.
                if (charTemp.level >= characterConfig.FindCharacterMaxLevel(charTemp.id))
                {
                    characterSelcetUI.fragmentLabel.text =
                        needNum + "/" + characterConfig.GetCharacterDataByLevel(charTemp.id, charTemp.level).upgradeExpense.amount;
                }
                else
                {
                    characterSelcetUI.fragmentLabel.text =
                        needNum + "/" + characterConfig.GetCharacterDataByLevel(charTemp.id, charTemp.level + 1).upgradeExpense.amount;

                }
        }
    }

    /// <summary>
    /// Same effect as OnClickGetButton; the extra braces only scope the sound call.
    /// </summary>
    void OnClickCharGiftButton(GameObject go)
    {
        if (!bAnimationFinish)
            return;

        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        }

        if (GameDataManager.LmPayment)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(ShowCharGiftUI));
            }
        }
        
        UISystem.Instance.charGiftUIMgr.enterType = CharGiftUIMgr.EnterCharGiftType.CharacterSelect;
        UISystem.Instance.ShowUI("CharGiftUI");
    }

    /// <summary>
    /// Get button on the 10099 slot. It cancels the pending popup timer and opens CharGiftUI marked
    /// as entered from character selection.
    /// </summary>
    public void OnClickGetButton(GameObject go)
    {
        if (!bAnimationFinish)
            return;

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);

        if (GameDataManager.LmPayment)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(ShowCharGiftUI));
            }
        }

        UISystem.Instance.charGiftUIMgr.enterType = CharGiftUIMgr.EnterCharGiftType.CharacterSelect;
        UISystem.Instance.ShowUI("CharGiftUI");
    }

    /// <summary>
    /// Rebuilds tempList without 10099 and with owned levels, then redraws. If the 10099 slot was
    /// showing, index moves to 0; otherwise the current slot is redrawn. The 10099 model is
    /// destroyed last.
    /// </summary>
    public void GetCharGiftSuccess()
    {
        tempList.Clear();
        foreach (KeyValuePair<int, Dictionary<int, CharacterData>> characterKeyValuePair
            in characterConfig.GetCharacterConfigDict())
        {
            if (!tempList.Contains(characterKeyValuePair.Value[1]))
            {
                if (characterKeyValuePair.Value[1].id == 10099) 
                {
                    continue;
                }
                tempList.Add(characterKeyValuePair.Value[1]);
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                foreach (Character ch in CharacterModule.Instance.GetCharacters())
                {
                    if (tempList[i].id == ch.id)
                    {
                        tempList[i].level = ch.level;
                        break;
                    }
                }
            }
        }

        chars = tempList.ToArray();
        if (index == CharacterModule.Instance.GetCharacterConfig().GetCharactersListLength() - 1)
        {
            ct = CharacterSelectUIMgr.choiceType.BuyCharGiftAtPos;
            UpdateCharacterInfo(0);
            index = 0;
        }
        else
        {
            ct = CharacterSelectUIMgr.choiceType.Buy;
            UpdateCharacterInfo(index);
        }
        if (charGift != null)
            UnityEngine.Object.DestroyObject(charGift);
    }

    /// <summary>
    /// Fixed texts. The get button's price comes from cash id 7 and replaces @@ in Buy_Declare.
    /// </summary>
    void SetConstLabelText()
    {
        characterSelcetUI.charGiftBtnLabel.text = language.XMLGetText("juese005");
        int buyPrice = SDKManager.Instance.GetCashPrice(7);
        characterSelcetUI.getBtnLabel.text = language.XMLGetText("Buy_Declare")
            .Replace("@@", CommonFuns.FenToYuan(buyPrice));
        characterSelcetUI.charGiftNameLabel.text = language.XMLGetText("juese024");
        characterSelcetUI.charGiftDescLabel.text = language.XMLGetText("juese025");
    }

    /// <summary>
    /// Waits one frame, moves the widgets to their start positions, waits another frame, then
    /// tweens them over 0.6 s, so every tween begins from the reset positions.
    /// </summary>
    IEnumerator CharacterSelectAnim()
    {
        yield return new WaitForEndOfFrame();
        ResetSpritesPos();
        yield return new WaitForEndOfFrame();
        OpenAnimCharacterSelect(0.6f);
    }

    /// <summary>
    /// Start positions for the intro, which OpenAnimCharacterSelect tweens from. For example, the
    /// left arrow moves from x -400 to -230 and the info panel from y 430 to 300.
    /// </summary>
    void ResetSpritesPos()
    {
        characterSelcetUI.infoPanel1.transform.localPosition = new Vector3(0, 430, 0);
        characterSelcetUI.leftBtn.transform.localPosition = new Vector3(-400, -15);
        characterSelcetUI.rightBtn.transform.localPosition = new Vector3(400, -15);
        characterSelcetUI.charGiftBtn.transform.localPosition = new Vector3(400, 180);
    }

    void OpenAnimCharacterSelect(float time)
    {
        CommonFuns.PlayTweenBounceInAnim(UISystem.Instance.topStatusUIMgr.GetMainObject(), time, Vector3.zero);
        CommonFuns.PlayTweenBounceInAnim(characterSelcetUI.infoPanel1, time, new Vector3(0, 300, 0));
        CommonFuns.PlayTweenBounceInAnim(characterSelcetUI.leftBtn, time, new Vector3(-230, -15f));
        CommonFuns.PlayTweenBounceInAnim(characterSelcetUI.rightBtn, time, new Vector3(230, -15));
        CommonFuns.PlayTweenBounceInAnim(characterSelcetUI.charGiftBtn, time, new Vector3(234, 171, 0));
    }

    /// <summary>
    /// Sets both the sprite and the button's normal sprite so the button's resting sprite matches
    /// the shown one. Defaults to btn_blue.
    /// </summary>
    void SetUpgradeBtnState(string iconName = "btn_blue")
    {
        characterSelcetUI.upgradeBtn.GetComponent<UISprite>().spriteName = iconName;
        characterSelcetUI.upgradeBtn.GetComponent<UIButton>().normalSprite = iconName;
    }

    /// <summary>
    /// Top bar shop button. It cancels the pending popup timer and swaps this screen for
    /// RechargeShopUI.
    /// </summary>
    void ToRechargeShopEvent()
    {
        if (!bAnimationFinish)
            return;

        if (GameDataManager.LmPayment)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(ShowCharGiftUI));
            }
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        UISystem.Instance.CloseUI(CharacterSelectUI.UIName);
        UISystem.Instance.ShowUI(RechargeShopUI.UIName);
    }

    /// <summary>
    /// Top bar close button. It cancels the popup timer, resets the parkour mode, destroys the
    /// 10099 model and turns off background swiping. WaitForClose does the rest and turns swiping
    /// back on.
    /// </summary>
    public void CloseCharacterSelectUI()
    {
        if (!bAnimationFinish)
            return;

        if (GameDataManager.LmPayment)
        {
            if (TutorialManager.Instance.CheckTutorialFinish)
            {
                Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(ShowCharGiftUI));
            }
        }

        ModeSelector.GetInstance().Mode = ParkourMode.None;
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        if (charGift != null)
            UnityEngine.Object.DestroyObject(charGift);
        BackgroundChar.bCanSwiep = false;
        Boot.Instance.StartCoroutine(WaitForClose());
    }
}
