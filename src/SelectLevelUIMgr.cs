/*
 * Drives the chapter and level selection screen, where a player picks one of four chapters on a
 * map, chooses a level, claims star rewards, or leaves for the menu or endless mode. Open works
 * out the starting chapter from saved progress (InitScene), builds the level markers on that
 * chapter's map object (Creatlevel), refreshes the chapter tabs, title and star-reward panel, then
 * plays an intro tween. Input stays blocked until that tween finishes and sets InitFinish.
 * Switching chapters runs through ChooseScene, which slides a cover panel and rebuilds the map
 * halfway through the slide. Several random popups for gifts and the month card are opened from
 * here. StopTouchScene and OpenTouchScene disable and restore taps on the map's level points while
 * those popups show.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectLevelUIMgr : BaseUIMgr {

	/// <summary>
	/// View wrapper that holds every widget this manager reads or toggles; it is created in Init,
	/// so Init must run before any other method.
	/// </summary>
	private SelectLevelUI				selectLevelUI;
	private int							m_nScene = 1; 				//场景标号 1-4
	private GameObject					levelPreb;
	private GameObject					adventureItemPreb;
	private GameObject					mapSelect;					//地图对象
	private GameObject					promptTextObj;
	private GameObject					stageBox;
	/// <summary>
	/// Star threshold of the next unclaimed star reward, picked in SortStarReward and claimed by
	/// OnClickReceivedReward.
	/// </summary>
	private int 						m_nTargetStarCount;
	/// <summary>
	/// While Creatlevel builds markers, true once the first level with no stars has been marked as
	/// the playable frontier, so every later unstarred level is shown locked.
	/// </summary>
	private bool						isLock;						//关卡解锁
	/// <summary>
	/// Latch for SetScene: once true, further SetScene calls do nothing until SetChangeScene(false)
	/// clears it.
	/// </summary>
	private bool 						bChangeMap;
	/// <summary>
	/// Set when the gift-bag button opens the good-gift tier selection; read and cleared from
	/// outside through GetShowGoodGift and SetShowGoodGift.
	/// </summary>
	private bool						bShowGoodGift;

	/// <summary>
	/// Stays false from Open until the exit button's intro tween ends; every click handler except
	/// closing the tips panel returns early while it is false.
	/// </summary>
	public	bool 						InitFinish;
	/// <summary>
	/// Raised by EnterLevelCondition when the level condition popup is opened straight from Open
	/// rather than by a tap.
	/// </summary>
	public	bool 						bDirectEnterLevelCondition;
	/// <summary>
	/// When set before Open (and the other conditions there hold), the next level's condition popup
	/// opens at once; Open clears it afterwards.
	/// </summary>
	public 	bool						bClickNextLevel;

	/// <summary>
	/// Character ids offered by the good-gift popup; ChoosePlayer and CreatGiftBag check whether
	/// the player owns them.
	/// </summary>
	private	int[] 						id = {10003,10005};
	/// <summary>
	/// Scratch list rebuilt by ChoosePlayer with the ids from id that exist in config but are not
	/// owned yet.
	/// </summary>
	private List<int>					IdList = new List<int>();
	private int 						random;
	/// <summary>
	/// Set from outside when the player returns from a run; ChoosePlayer only rolls for a popup
	/// while it is true and clears it afterwards.
	/// </summary>
	public	bool 						bEnterFromInGame;

	public SelectLevelUIMgr()
	{
		// Registers this manager under the view's UI name so UISystem can open and close it.
		UISystem.Instance.RegisterUIMgr(SelectLevelUI.UIName, this);
	}

	public override void Init()
	{
		selectLevelUI = new SelectLevelUI();

		UIEventListener.Get(selectLevelUI.exitBtn).onClick = OnClickExit;
		UIEventListener.Get(selectLevelUI.enterEndlessBtn).onClick = OnClickEnterEndless;
		UIEventListener.Get(selectLevelUI.bt_StarRewardRev).onClick = OnClickReceivedReward;
		UIEventListener.Get(selectLevelUI.tipsConfirmBtn).onClick = OnClickCloseTipsPanel;
		// All seven chapter tabs, both the normal Bg01 ones and the locked Bg03 overlays, share
		// one handler, which tells them apart by the parent object's name.
		UIEventListener.Get (selectLevelUI.scene01_Bg01).onClick = OnClickChooseScene;
		UIEventListener.Get(selectLevelUI.scene02_Bg01).onClick = OnClickChooseScene;
		UIEventListener.Get(selectLevelUI.scene03_Bg01).onClick = OnClickChooseScene;
		UIEventListener.Get(selectLevelUI.scene04_Bg01).onClick = OnClickChooseScene;
		UIEventListener.Get(selectLevelUI.scene02_Bg03).onClick = OnClickChooseScene;
		UIEventListener.Get(selectLevelUI.scene03_Bg03).onClick = OnClickChooseScene; 
		UIEventListener.Get(selectLevelUI.scene04_Bg03).onClick = OnClickChooseScene;

		UIEventListener.Get(selectLevelUI.giftBagBtn).onClick = OnClickGiftBagBtn;

		// Prefabs for one level marker and for the bonus box, instantiated again on every
		// Creatlevel.
		levelPreb = Resources.Load("UI/Item/LevelItem") as GameObject;
		adventureItemPreb = Resources.Load("UI/Item/AdventureItem") as GameObject;
	}

	public override void Open()
	{
		// Re-registers the Android back handler, because popups opened from this screen may have
		// replaced it.
		SetAndroidBack();

		if(GameDataManager.Instance.mainLobby != null)
			GameDataManager.Instance.mainLobby.SetActive (false);

		// Order matters: InitScene picks m_nScene, and every step after it (map, markers, tabs,
		// title) reads that value.
		InitScene ();
		Creatlevel ();
		SetSceneTitle ();
		ChangeUI ();

		SortStarReward ();

		// The endless button shows once chapter 1 level 3 has at least one star, or when endless
		// mode is force-enabled.
		if (MissionModule.GetInstance ().GetMissionPreview(1,3).currentStar > 0 || GameDataManager.ENABLE_ENDLESS)
			 selectLevelUI.enterEndlessBtn.SetActive(true);
		else
			 selectLevelUI.enterEndlessBtn.SetActive(false);

		InitFinish = false;
		// Auto-opens the next level's condition popup only for levels 1 to 9, so a CurrentLevel of
		// 0 (nothing played yet) never triggers it.
		if(!GameDataManager.LmPayment && TeamManager.CurrentLevel < 10 && bClickNextLevel && TeamManager.CurrentLevel != 0 && TutorialManager.Instance.CheckTutorialFinish)
		{
			EnterLevelCondition();
			bClickNextLevel = false;
		}
		Boot.Instance.StartCoroutine ( SelectLevelAnim() );
	}

	/// <summary>
	/// Rolls for an upsell popup after a run: a 30% chance (0 to 29 of 0..99), then a choice among
	/// the character gift, the good-gift player offer and the month card. The good-gift offer needs
	/// an unowned character in IdList, the month card is offered only with no month-card days left,
	/// and the character gift only when the player lacks some character. With a month card, all
	/// characters owned and IdList empty, nothing opens. Called from Creatlevel once the map is not
	/// in its first-entry animation.
	/// </summary>
	public void ChoosePlayer(){


		if(GameDataManager.LmPayment && TutorialManager.Instance.CheckTutorialFinish && bEnterFromInGame && GameDataManager.Instance.PlayTimesCount != 0)
		{
			int num = UnityEngine.Random.Range(0, 100);
			if(num >=0 && num < 30)
			{
				// IdList is cleared on each roll so it only holds ids from this check.
				IdList.Clear();
				for(int i = 0; i < id.Length; i ++)
				{
					if(CharacterModule.Instance.FindCharacterFromConfig(id[i]) && !CharacterModule.Instance.FindCharacter(id[i]))
					{
						IdList.Add(id[i]);
					}
				}
				
				if(ShopModule.Instance.GetMonthCardDays() <= 0)
				{
					if(!UISystem.Instance.characterSelectUIMgr.HaveAllChar())
					{
						if(IdList.Count > 0)
						{
							// Range(0, 3) on ints excludes the upper bound, giving 0, 1 or 2 with
							// equal odds.
							random = UnityEngine.Random.Range(0, 3);//0到2
							if(random == 0)
								CharGift();
							else if(random == 1)
								GoodGiftPlayer();
							else if(random == 2)
								MonthCard();
						}
						else
						{
							random = UnityEngine.Random.Range(0, 2);
							if(random == 0)
								CharGift();
							else if(random == 1)
								MonthCard();
						}
					}
					else
					{
						if(IdList.Count > 0)
						{
							random = UnityEngine.Random.Range(0, 2);//0到1
							if(random == 0)
								GoodGiftPlayer();
							else if(random == 1)
								MonthCard();
						}
						else
						{
							MonthCard();
						}
					}
				}
				else
				{
					if(!UISystem.Instance.characterSelectUIMgr.HaveAllChar())
					{
						if(IdList.Count > 0)
						{
							random = UnityEngine.Random.Range(0, 2);
							if(random == 0)
								GoodGiftPlayer();
							else if(random == 1)
								CharGift();
						}
						else
						{
							CharGift();
						}
					}
					else
					{
						if(IdList.Count > 0)
						{
							GoodGiftPlayer();
						}
					}
				}
			}
			// Cleared whether or not the roll hit, so at most one roll happens per return from a
			// run.
			bEnterFromInGame = false;
		}
	}

	/// <summary>
	/// Each popup helper opens its UI, tags it with SelectLevel as the entry point so it knows
	/// where it came from, and freezes map taps until it closes.
	/// </summary>
	private void CharGift()
	{
		UISystem.Instance.ShowUI ("CharGiftUI");
		UISystem.Instance.charGiftUIMgr.enterType = CharGiftUIMgr.EnterCharGiftType.SelectLevel;
		StopTouchScene ();
	}
	private void GoodGiftPlayer()
	{
		UISystem.Instance.ShowUI ("GoodGiftPlayerUI");
		UISystem.Instance.goodGiftPlayerUIMgr.enterType = GoodGiftPlayerUIMgr.EnterPlayerGiftType.SelectLevel;
		StopTouchScene ();
	}
	private void MonthCard()
	{
		UISystem.Instance.ShowUI ("MonthCardTipUI");
		UISystem.Instance.monthCardTipUIMgr.enterMonthCardTipUIType = MonthCardTipUIMgr.EnterMonthCardTipUIType.eSelectLevel;
		StopTouchScene ();
	}

	/// <summary>
	/// Rebuilds the level markers for m_nScene. Old markers are destroyed last-child-first so
	/// indices stay valid while removing. For each of up to 10 configured levels a marker is placed
	/// on the matching map point. With mission locking on, levels that have stars are open, the
	/// first level without stars becomes the open frontier and its index is passed to the map
	/// points, and any later unstarred level is locked. For example, stars on levels 1 to 3 only
	/// make level 4 (index 3) the frontier and levels 5 to 10 locked.
	/// </summary>
	public void Creatlevel()
	{
		int nLevelItemCount = selectLevelUI.levelParent.childCount;
		for(int i=nLevelItemCount;i>0;i--)
		{
			GameObject.DestroyImmediate(selectLevelUI.levelParent.GetChild(i-1).gameObject);
		}
	
		CreatBackground ();

		// Chapter 1 always starts unlocked; later chapters reset isLock only when the previous
		// chapter's level 10 has stars.
		if(m_nScene == 1)
		{
			isLock = false;
		}
		else
		{
			if(MissionModule.GetInstance().GetMissionPreview(m_nScene - 1, 10).currentStar > 0)
			{
				isLock = false;
			}
		}
		
		int nCurrentLockLevel = 0;
		MapSelect mapSelectScript = mapSelect.transform.GetComponent<MapSelect>();
		// Saved chapter and mission, defaulting to 1, mark which marker gets the guide post.
		int chapter = UnityEngine.PlayerPrefs.GetInt("Chapter",1);
		int mission = UnityEngine.PlayerPrefs.GetInt ( "Mission",1 );
		for(int i = 0; i < 10; i++)
		{
			MissionModule.MissionPreview preview = MissionModule.GetInstance().GetMissionPreview(m_nScene, i + 1);
			// A preview with no name means the chapter has no more configured levels, so fewer
			// than 10 markers can be built.
			if (preview.name == null) { break; }
			
			GameObject level = CommonFuns.InstantiateObject (levelPreb, selectLevelUI.levelParent);
			level.transform.localPosition = new Vector3(0, 600, 0);
			// Renames the clone with a two-digit level number, such as level 3 giving "03";
			// GetLevelItemObj looks markers up by the same "LevelItem" plus two-digit pattern.
			level.name = level.name.Replace("(Clone)", (i+1).ToString("D2"));
			Level levelScript = level.GetComponent<Level>();
			
			
			if(GameDataManager.LOCK_MISSION)
			{
				if(preview.currentStar <= 0)
				{
					if(!isLock)
					{
						isLock = true;
						levelScript.SetUnlock(true);
						nCurrentLockLevel = i;
					}
					else
					{
						levelScript.SetUnlock(false);
					}
				}
				else
				{
					levelScript.SetUnlock(true);
				}
				
			}
			else
			{
				levelScript.SetUnlock(true);
			}

			if(m_nScene == chapter && mission == i + 1)
			{
				levelScript.LoadGuidePost();
			}
			
			// Must come after the lock pass above so nCurrentLockLevel already holds the frontier
			// index.
			SetLevelPointPos(i + 1,level.transform,nCurrentLockLevel);
			levelScript.SetLevel(i + 1,m_nScene);
			levelScript.SetStar(preview);
			levelScript.SetLevelSign(preview);
			
			// Chapters 1 to 3 share stage map style 1; chapter 4 uses style 4.
			if(m_nScene < 4)
			{
				levelScript.SetStageMap(1);		
			}
			else
			{
				levelScript.SetStageMap(4);
			}
			
			// The first five markers are handed to MapSelect and hidden; on a first visit,
			// reaching the later markers starts the map's show animation and freezes taps.
			if(i < 5)
			{
				mapSelectScript.SetItemObj(i, level);
				level.SetActive(false);
			}
			else
			{
				if(GameDataManager.isFirstEnterMap[m_nScene-1] == true)
				{
					Boot.Instance.StartCoroutine(mapSelectScript.PlayShowAnim());
					StopTouchScene();
				}
					
			}
		}
		
		// The bonus box uses the same frontier index as the markers.
		GameObject bounsBox = CommonFuns.InstantiateObject (adventureItemPreb, selectLevelUI.levelParent);
		bounsBox.transform.localPosition = new Vector3(0, 600, 0);
		SetBounsboxPos(bounsBox.transform , nCurrentLockLevel);
		// The map's normal init and the popup roll run only when this chapter is not on its
		// first-entry animation.
		if(GameDataManager.isFirstEnterMap[m_nScene-1] == false)
		{
			mapSelectScript.Init();
			ChoosePlayer();
		}
		if(GameDataManager.LmPayment && TutorialManager.Instance.CheckTutorialFinish)
		{
			CreatGiftBag();
		}

	}

	/// <summary>
	/// Hides the previous chapter's map and shows the one for m_nScene; the map objects live in
	/// GameDataManager and are only toggled, not created here.
	/// </summary>
	private void CreatBackground()
	{
		if(mapSelect != null)
		{
			mapSelect.SetActive(false);
		}
		
		mapSelect = GameDataManager.Instance.missionMap[m_nScene - 1];
		mapSelect.SetActive(true);
		
	}
	
	public GameObject GetMapSelect()
	{
		return mapSelect;
	}

	public GameObject GetSelectLevelPanel()
	{
		return selectLevelUI.selectLevelPanel;
	}
	
	public void OnClickExit(GameObject go)
	{
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button);
			
		// The button sound plays before the guards, so a tap that is ignored still clicks.
		if (!UISystem.Instance.selectLevelUIMgr.InitFinish)
		return;
		
		// Blocks leaving while the current chapter is on its first-entry animation.
		if(GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene () - 1] == true)
		{
			return;
		}
		
		mapSelect.SetActive(false);
		UISystem.Instance.ShowUI(MenuUI.UIName);
		UISystem.Instance.CloseUI(SelectLevelUI.UIName );
		// Tells the character select screen that it is next entered from level select.
		UISystem.Instance.characterSelectUIMgr.ct = CharacterSelectUIMgr.choiceType.SelectLevel;
		
	}
	
	private void OnClickEnterEndless(GameObject go)
	{
		if (!UISystem.Instance.selectLevelUIMgr.InitFinish)
		return;
		
		if(GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene () - 1] == true)
		{
			return;
		}
		
		AudioManager.Instance.PlaySound (AudioManager.AudioName.se_button);
		
		selectLevelUI.selectLevelPanel.SetActive(false);
		mapSelect.SetActive(false);
		// Switches to endless mode and starts it directly, then deletes this UI instead of just
		// closing it.
		ModeSelector.GetInstance().Mode = ParkourMode.Endless;
		UISystem.Instance.menuUIMgr.DirectEnterEndless = true;
		UISystem.Instance.startEndlessUIMgr.StartEndlessGame(null);
		UISystem.Instance.DelUI(SelectLevelUI.UIName);
		
	}
	
	
	
	public int getScene()
	{
		return m_nScene;
	}
	
	/// <summary>
	/// Switches chapters from code and returns silently when bChangeMap is already set. With
	/// chapter locking on, chapter N needs stars on level 10 of chapter N-1 and at least 24*(N-1)
	/// stars summed over chapters 1 to N-1; for N = 3 that is 48 stars over chapters 1 and 2. A
	/// failed check shows the unlock prompt and still sets the latch. A value above 4 is clamped to
	/// 4 and the method returns without switching.
	/// </summary>
	public void SetScene(int scene)
	{
		if (!bChangeMap)
		{
			if (GameDataManager.RESERVE_VERSION)
			{
				if (scene > 2)
				{
					scene = 2;
					
					return;
				}
			}
			if( GameDataManager.LOCK_CHAPTER )
			{
				if ( MissionModule.GetInstance().GetMissionPreview(scene - 1, 10).currentStar <= 0 )
				{
					UISystem.Instance.selectLevelUIMgr.SetPromptText("获得" + 24 * (scene - 1) +  "颗星星且通关上一章解锁");
					
					bChangeMap = true;
					return;
				}
				
				
				int iStar = 0;
				for(int i = 0; i < (scene - 1); i ++)
				{
					iStar += MissionModule.GetInstance().GetStarPerChapter(i + 1);
				}
				if(iStar < 24 * (scene - 1))
				{
					UISystem.Instance.selectLevelUIMgr.SetPromptText("获得" + 24 * (scene - 1) +  "颗星星且通关上一章解锁");
					bChangeMap = true;
					return;
				}
			}
			
			m_nScene = scene;
			
			if (m_nScene > 4)
			{
				m_nScene = 4;
				return;
			}
			
			PlayerPrefs.SetInt("LastScene", m_nScene);
			ChooseScene();
			bChangeMap = true;
		}
	}

	/// <summary>
	/// Picks the chapter to open. It scans chapters 1 to 2 (reserve builds) or 1 to 4 and stops at
	/// the first chapter i whose level 10 has no stars or whose stars over chapters 1..i sum to
	/// less than 24*i; that chapter becomes m_nScene. If none stops it, m_nScene keeps its current
	/// value. Then, if the result differs from the saved UnLockScene, a new chapter was unlocked,
	/// so it is saved and opened; otherwise the player returns to the saved LastScene.
	/// </summary>
	private void InitScene()
	{
		//选择地图
		int iScene = 0;
		if(GameDataManager.RESERVE_VERSION)
		{
			iScene = 3;
		}
		else
		{
			iScene = 5;
		}
		for (int i = 1; i < iScene; ++i)
		{
			MissionModule.MissionPreview preview = MissionModule.GetInstance().GetMissionPreview(i, 10);
			if (0 >= preview.currentStar)
			{
				m_nScene = i;
				break;
			}
			int iStar = 0;
			for(int j = 0; j < i; j ++)
			{
				iStar += MissionModule.GetInstance().GetStarPerChapter(j + 1);
			}
			// Example: for i = 2 the sum of chapters 1 and 2 must reach 48, or chapter 2 is where
			// the player stays.
			if(iStar < 24 * i)
			{
				UISystem.Instance.selectLevelUIMgr.SetPromptText("获得" + 24 * i +  "颗星星且通关上一章解锁");
				m_nScene = i;
				break;
			}
		}
		//判断上次有无解锁新地图
		if(PlayerPrefs.HasKey("UnLockScene"))
		{
			if(m_nScene != PlayerPrefs.GetInt("UnLockScene"))
			{
				PlayerPrefs.SetInt("UnLockScene",m_nScene);
				PlayerPrefs.SetInt("LastScene",m_nScene);
			}
			else
			{
				m_nScene = PlayerPrefs.GetInt("LastScene");
			}
		}
		else
		{
            // First run: records chapter 1 as unlocked.
            PlayerPrefs.SetInt("UnLockScene", 1);
		}
		if(!PlayerPrefs.HasKey("LastScene"))
		{
			PlayerPrefs.SetInt("LastScene",m_nScene);
		}
	}

	/// <summary>
	/// Opens the condition popup for the level after TeamManager.CurrentLevel in the current
	/// chapter and freezes map taps behind it.
	/// </summary>
	private void EnterLevelCondition()
	{
		bDirectEnterLevelCondition = true;
		UISystem.Instance.levelConditionUIMgr.Level(m_nScene,TeamManager.CurrentLevel + 1);
		UISystem.Instance.ShowUI("LevelConditionUI");
		UISystem.Instance.selectLevelUIMgr.StopTouchScene();
	}

	public void SetChangeScene(bool bChange)
	{
		bChangeMap = bChange;
	}
	public bool GetChangeScene()
	{
		return bChangeMap;
	}

	public void OnClickChooseScene(GameObject go)
	{
		if (!UISystem.Instance.selectLevelUIMgr.InitFinish)
		return;
		
		// Tabs are ignored during the first-entry animation of the current chapter.
		if(GameDataManager.isFirstEnterMap[m_nScene-1] == true)
		{
			return;
		}
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
		// The parent name tells which chapter's tab was hit. Chapters 2, 3 and 4 need 24, 48 and
		// 72 stars summed over all earlier chapters plus stars on the previous chapter's level 10;
		// otherwise a prompt shows. In reserve builds chapters 3 and 4 show "opening soon".
		switch(go.transform.parent.name)
		{
		case "Scene_01":
			if(m_nScene != 1)
			{
				m_nScene = 1;
				ChooseScene();
			}
			break;
		case "Scene_02":
			if(m_nScene != 2)
			{
				if(GameDataManager.LOCK_CHAPTER)
				{
					if(MissionModule.GetInstance().GetStarPerChapter(1) < 24)
					{
						UISystem.Instance.selectLevelUIMgr.SetPromptText("获得24颗星星且通关上一章解锁");
					}
					else if(MissionModule.GetInstance().GetMissionPreview(1, 10).currentStar  > 0)
					{
						m_nScene = 2;
						ChooseScene();
					}
					else
					{
						UISystem.Instance.selectLevelUIMgr.SetPromptText("获得24颗星星且通关上一章解锁");
					}
				}
				else
				{
					m_nScene = 2;
					ChooseScene();
				}
			}
			break;
		case "Scene_03":
			if(!GameDataManager.RESERVE_VERSION)
			{
				if(m_nScene != 3)
				{
					if(GameDataManager.LOCK_CHAPTER)
					{	
						if(MissionModule.GetInstance().GetStarPerChapter(1) + MissionModule.GetInstance().GetStarPerChapter(2) < 48)
						{
							UISystem.Instance.selectLevelUIMgr.SetPromptText("获得48颗星星且通关上一章解锁");	
						}
						else if(MissionModule.GetInstance().GetMissionPreview(2, 10).currentStar  > 0)
						{	
							m_nScene = 3;
							ChooseScene();
						}
						else
						{
							UISystem.Instance.selectLevelUIMgr.SetPromptText("获得48颗星星且通关上一章解锁");
						}
					}
					else
					{
						m_nScene = 3;
						ChooseScene();
					}
				}
			}
			else
			{
				ShowOpenSoon ();
			}
			break;
		case "Scene_04":
			if(!GameDataManager.RESERVE_VERSION)
			{
				if(m_nScene != 4)
				{
					if(GameDataManager.LOCK_CHAPTER)
					{	
						if(MissionModule.GetInstance().GetStarPerChapter(1) + MissionModule.GetInstance().GetStarPerChapter(2) +
						   MissionModule.GetInstance().GetStarPerChapter(3) < 72)
						{
							UISystem.Instance.selectLevelUIMgr.SetPromptText("获得72颗星星且通关上一章解锁");	
						}
						else if(MissionModule.GetInstance().GetMissionPreview(3, 10).currentStar  > 0)
						{
							m_nScene = 4;
							ChooseScene();
						}
						else
						{
							UISystem.Instance.selectLevelUIMgr.SetPromptText("获得72颗星星且通关上一章解锁");
						}
					}
					else
					{
						m_nScene = 4;
						ChooseScene();
					}
				}
			}
			else
			{
				ShowOpenSoon ();
			}
			break;
		}
		// LastScene is saved after every tab tap, even when the chapter did not change.
		PlayerPrefs.SetInt("LastScene",m_nScene);
	}

	/// <summary>
	/// Freezes map taps behind the message box and restores them when the box is closed with either
	/// answer.
	/// </summary>
	private void ShowOpenSoon()
	{
		StopTouchScene ();
		UISystem.Instance.ShowMsgBox( LanguageManager.Instance.XMLGetText("Opening_Soon"), delegate(bool b) { OpenTouchScene(); }, null, null );
	}

	/// <summary>
	/// Rebuilds the tabs, title and markers 0.45s into the 0.8s cover slide, so the swap happens
	/// while the map is hidden.
	/// </summary>
	IEnumerator CreatScene()
	{
		yield return new WaitForSeconds(0.45f);
		ChangeUI ();
		SetSceneTitle();
		Creatlevel ();
		
	}

	/// <summary>
	/// After the 0.8s slide ends, parks the cover at x = -1600 for the next switch and re-enables
	/// the chapter tab colliders.
	/// </summary>
	IEnumerator SetPos()
	{
		yield return new WaitForSeconds(0.8f);
		selectLevelUI.waitingBg.transform.localPosition = new Vector3(-1600, 0, 0);
		selectLevelUI.scene01_Bg01.transform.GetComponent<BoxCollider>().enabled = true;
		selectLevelUI.scene02_Bg01.transform.GetComponent<BoxCollider>().enabled = true;
		selectLevelUI.scene03_Bg01.transform.GetComponent<BoxCollider>().enabled = true;
		selectLevelUI.scene04_Bg01.transform.GetComponent<BoxCollider>().enabled = true;

	}
	/// <summary>
	/// Starts the cover slide and the delayed rebuild, resets the chapter level counter, and
	/// disables tab colliders so a second tap cannot start another switch mid-transition.
	/// </summary>
	private void ChooseScene()
	{
		Boot.Instance.StartCoroutine( CreatScene() );
		TweenPosition.Begin(selectLevelUI.waitingBg, 0.8f, new Vector3(1600, 0,0));
		Boot.Instance.StartCoroutine( SetPos() );
		TeamManager.CurrentSceneLevel = 0;
		selectLevelUI.scene01_Bg01.transform.GetComponent<BoxCollider>().enabled = false;
		selectLevelUI.scene02_Bg01.transform.GetComponent<BoxCollider>().enabled = false;
		selectLevelUI.scene03_Bg01.transform.GetComponent<BoxCollider>().enabled = false;
		selectLevelUI.scene04_Bg01.transform.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Updates every chapter tab. Each tab shows its chapter's star count, and unlock labels read
	/// x0, x24, x48, x72 by index. Bg01 is the tappable look for other chapters and Bg02 the
	/// selected look for m_nScene. When chapter locking is on, a chapter failing its unlock rule
	/// hides both and shows the Bg03 locked overlay instead. Reserve builds always lock chapters 3
	/// and 4 and show a tips label in place of the star requirement.
	/// </summary>
	private void ChangeUI()
	{
		selectLevelUI.scene01Bg01SatrValue.text = "x" + MissionModule.GetInstance().GetStarPerChapter(1);
		selectLevelUI.scene01Bg02SatrValue.text = "x" + MissionModule.GetInstance().GetStarPerChapter(1);
		selectLevelUI.scene02Bg01SatrValue.text = "x" + MissionModule.GetInstance().GetStarPerChapter(2);
		selectLevelUI.scene02Bg02SatrValue.text = "x" + MissionModule.GetInstance().GetStarPerChapter(2);
		selectLevelUI.scene03Bg01SatrValue.text = "x" + MissionModule.GetInstance().GetStarPerChapter(3);
		selectLevelUI.scene03Bg02SatrValue.text = "x" + MissionModule.GetInstance().GetStarPerChapter(3);
		selectLevelUI.scene04Bg01SatrValue.text = "x" + MissionModule.GetInstance().GetStarPerChapter(4);
		selectLevelUI.scene04Bg02SatrValue.text = "x" + MissionModule.GetInstance().GetStarPerChapter(4);

		for(int i = 0; i < selectLevelUI.lb_SceneUnLockStar.Count; i ++)
		{
			selectLevelUI.lb_SceneUnLockStar[i].text = "x" + 24 * i;
		}

		if(m_nScene == 1)
		{
			selectLevelUI.scene01_Bg01.SetActive(false);
			selectLevelUI.scene02_Bg01.SetActive(true);
			selectLevelUI.scene03_Bg01.SetActive(true);
			selectLevelUI.scene04_Bg01.SetActive(true);
			
			selectLevelUI.scene01_Bg02.SetActive(true);
			selectLevelUI.scene02_Bg02.SetActive(false);
			selectLevelUI.scene03_Bg02.SetActive(false);
			selectLevelUI.scene04_Bg02.SetActive(false);
		}
		else if(m_nScene == 2)
		{
			selectLevelUI.scene01_Bg01.SetActive(true);
			selectLevelUI.scene02_Bg01.SetActive(false);
			selectLevelUI.scene03_Bg01.SetActive(true);
			selectLevelUI.scene04_Bg01.SetActive(true);
			
			selectLevelUI.scene01_Bg02.SetActive(false);
			selectLevelUI.scene02_Bg02.SetActive(true);
			selectLevelUI.scene03_Bg02.SetActive(false);
			selectLevelUI.scene04_Bg02.SetActive(false);
		}
		else if(m_nScene == 3)
		{
			selectLevelUI.scene01_Bg01.SetActive(true);
			selectLevelUI.scene02_Bg01.SetActive(true);
			selectLevelUI.scene03_Bg01.SetActive(false);
			selectLevelUI.scene04_Bg01.SetActive(true);
			
			selectLevelUI.scene01_Bg02.SetActive(false);
			selectLevelUI.scene02_Bg02.SetActive(false);
			selectLevelUI.scene03_Bg02.SetActive(true);
			selectLevelUI.scene04_Bg02.SetActive(false);
		}
		else if(m_nScene == 4)
		{
			selectLevelUI.scene01_Bg01.SetActive(true);
			selectLevelUI.scene02_Bg01.SetActive(true);
			selectLevelUI.scene03_Bg01.SetActive(true);
			selectLevelUI.scene04_Bg01.SetActive(false);
		
			selectLevelUI.scene01_Bg02.SetActive(false);
			selectLevelUI.scene02_Bg02.SetActive(false);
			selectLevelUI.scene03_Bg02.SetActive(false);
			selectLevelUI.scene04_Bg02.SetActive(true);
		}
		
		if(GameDataManager.LOCK_CHAPTER)
		{
			if( (MissionModule.GetInstance().GetStarPerChapter(1) >= 24 &&
			    MissionModule.GetInstance().GetMissionPreview(1, 10).currentStar  > 0))
			{
				selectLevelUI.scene02_Bg03.SetActive(false);
			}
			else
			{
				selectLevelUI.scene02_Bg01.SetActive(false);
				selectLevelUI.scene02_Bg02.SetActive(false);
				selectLevelUI.scene02_Bg03.SetActive(true);
			}
			
		    if(!GameDataManager.RESERVE_VERSION)
			{
				if(MissionModule.GetInstance().GetStarPerChapter(1) + MissionModule.GetInstance().GetStarPerChapter(2) >= 48 &&
				   MissionModule.GetInstance().GetMissionPreview(2, 10).currentStar  > 0)
				{
					selectLevelUI.scene03_Bg03.SetActive(false);
				}
				else
				{
					selectLevelUI.scene03_Bg01.SetActive(false);
					selectLevelUI.scene03_Bg02.SetActive(false);
					selectLevelUI.scene03_Bg03.SetActive(true);
				}
				
				if(MissionModule.GetInstance().GetStarPerChapter(1) + MissionModule.GetInstance().GetStarPerChapter(2) + 
				   MissionModule.GetInstance().GetStarPerChapter(3) >= 72 && 
				   MissionModule.GetInstance().GetMissionPreview(3,10).currentStar  > 0)
				{
					selectLevelUI.scene04_Bg03.SetActive(false);
				}
				else
				{
					selectLevelUI.scene04_Bg01.SetActive(false);
					selectLevelUI.scene04_Bg02.SetActive(false);
					selectLevelUI.scene04_Bg03.SetActive(true);
				}
			}
			else
			{
				selectLevelUI.scene03_Bg01.SetActive(false);
				selectLevelUI.scene03_Bg02.SetActive(false);
				selectLevelUI.scene03_Bg03.SetActive(true);
				selectLevelUI.scene03_Bg03Star.SetActive(false);
				selectLevelUI.scene03_Bg03TipsValue.SetActive(true);


				selectLevelUI.scene04_Bg01.SetActive(false);
				selectLevelUI.scene04_Bg02.SetActive(false);
				selectLevelUI.scene04_Bg03.SetActive(true);
				selectLevelUI.scene04_Bg03Star.SetActive(false);
				selectLevelUI.scene04_Bg03TipsValue.SetActive(true);

			}
		}
	}

	/// <summary>
	/// Chapters 1 to 3 share one title sprite and outline color; chapter 4 has its own.
	/// </summary>
	private void SetSceneTitle()
	{
		if(m_nScene < 4)
		{
			selectLevelUI.sceneTitle.transform.localPosition = new Vector3(2,-20,0);
			selectLevelUI.sceneTitleValue.effectColor = new Color(76.0f / 255, 133.0f / 255, 173.0f / 255);
		}
		else
		{
			selectLevelUI.sceneTitle.transform.localPosition = new Vector3(2,-20,0);
			selectLevelUI.sceneTitleValue.effectColor = new Color(63.0f / 255, 24.0f / 255, 0.0f);
		}
		
		if(m_nScene < 4)
		{
			selectLevelUI.sceneTitleSprite.spriteName = "BG_map01_title";
		}
		else
		{
			selectLevelUI.sceneTitleSprite.spriteName = "BG_map04_title";
		}
		
		if(m_nScene == 1)
		{
			selectLevelUI.sceneTitleLabel.text = "梦幻游轮上";
		}
		if(m_nScene == 2)
		{
			selectLevelUI.sceneTitleLabel.text = "机械船舱";
		}
		if(m_nScene == 3)
		{
			selectLevelUI.sceneTitleLabel.text = "梦幻游轮下";
		}
		if(m_nScene == 4)
		{
			selectLevelUI.sceneTitleLabel.text = "海巫森林";
		}
	}
	
	/// <summary>
	/// Finds the map point named after the level number under stage_box and attaches the marker to
	/// it, passing the frontier index.
	/// </summary>
	private void SetLevelPointPos(int level,Transform pointTra,int iLock)
	{
		GameObject obj = mapSelect.transform.Find("stage_box/" + level).gameObject;
		LevelPoint levelPoint = obj.GetComponent<LevelPoint>();
		levelPoint.SetUI(pointTra,iLock);
	}
	
	private void SetBounsboxPos(Transform pointTra,int iLock)
	{
		GameObject obj = mapSelect.transform.Find("stage_box/bounsbox").gameObject;
		LevelPoint levelPoint = obj.GetComponent<LevelPoint>();
		levelPoint.SetUI(pointTra,iLock);
	}
	
	/// <summary>
	/// Every child of stage_box is expected to carry a LevelPoint; each gets SetTouchMove(true).
	/// OpenTouchScene reverses this and also calls SetTouchMouse(true) on each.
	/// </summary>
	public void StopTouchScene()
	{
		stageBox = mapSelect.transform.FindChild("stage_box").gameObject;
		for(int i = 0; i < stageBox.transform.childCount; i++)
		{
			LevelPoint point = stageBox.transform.GetChild(i).GetComponent<LevelPoint>();
			point.SetTouchMove(true);
		}
	}
	
	public void OpenTouchScene()
	{
		stageBox = mapSelect.transform.FindChild("stage_box").gameObject;
		for(int i = 0; i < stageBox.transform.childCount; i++)
		{
			LevelPoint point = stageBox.transform.GetChild(i).GetComponent<LevelPoint>();
			point.SetTouchMove(false);
			point.SetTouchMouse(true);
		}
	}
	
	/// <summary>
	/// Destroys the previous prompt before creating a new one, so at most one prompt is shown at a
	/// time.
	/// </summary>
	public void SetPromptText(string label)
	{
		GameObject.DestroyImmediate(promptTextObj);
		promptTextObj = CommonFuns.InstantiateObject(Resources.Load("UI/Item/PromptText") as GameObject, selectLevelUI.selectLevelPanel.transform);
		PromptText promptText = promptTextObj.GetComponent<PromptText>();
		promptText.SetPromptTextLabel(label);
	}

	public void SetAndroidBack()
	{
		DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;
	}
	/// <summary>
	/// The Android back key closes the star reward tips panel when it is open and otherwise acts
	/// like the exit button.
	/// </summary>
	private void OnClickAndroidBackButton()
	{
		if(selectLevelUI.tipsPanel.activeSelf)
		{
			OnClickCloseTipsPanel(selectLevelUI.tipsConfirmBtn);
		}
		else
			OnClickExit (selectLevelUI.exitBtn);
	}

	/// <summary>
	/// Waits a frame before moving widgets to their start positions, and another before tweening
	/// them in, so the first layout pass does not override the start positions.
	/// </summary>
	IEnumerator SelectLevelAnim()
	{
		yield return new WaitForEndOfFrame();
		ResetSpritesPos ();
		yield return new WaitForEndOfFrame();
		OpenAnimSelectLevel (0.6f);
	}

	private void ResetSpritesPos()
	{
		selectLevelUI.exitBtn.transform.localPosition = new Vector3 (- 272, 130, 0);
		selectLevelUI.enterEndlessBtn.transform.localPosition = new Vector3 (245, 130, 0);
		selectLevelUI.sceneTitle.transform.localPosition = new Vector3 (-17, 130, 0);
		selectLevelUI.levelScene_01.transform.localPosition = new Vector3 (0, -130, 0);
		selectLevelUI.levelScene_02.transform.localPosition = new Vector3 (0, -130, 0);
		selectLevelUI.levelScene_03.transform.localPosition = new Vector3 (0, -130, 0);
		selectLevelUI.levelScene_04.transform.localPosition = new Vector3 (0, -130, 0);

		if(selectLevelUI.obj_StarReward.activeSelf)
		{
			selectLevelUI.obj_StarReward.transform.localPosition =  new Vector3(400, 150, 0);
		}
	}

	private void OpenAnimSelectLevel(float time)
	{
		CommonFuns.PlayTweenBounceInAnim(selectLevelUI.levelScene_01, time, Vector3.zero);
		CommonFuns.PlayTweenBounceInAnim(selectLevelUI.levelScene_02, time, Vector3.zero);
		CommonFuns.PlayTweenBounceInAnim(selectLevelUI.levelScene_03, time, Vector3.zero);
		CommonFuns.PlayTweenBounceInAnim(selectLevelUI.levelScene_04, time, Vector3.zero);

		CommonFuns.PlayTweenBounceInAnim(selectLevelUI.sceneTitle, time, new Vector3(-17, -5, 0) );
		CommonFuns.PlayTweenBounceInAnim(selectLevelUI.enterEndlessBtn, time, new Vector3(245, 0, 0) );
		if(selectLevelUI.obj_StarReward.activeSelf)
		{
			CommonFuns.PlayTweenBounceInAnim(selectLevelUI.obj_StarReward, time, new Vector3(255,150, 0) );
		}

		// The exit button's tween is the one whose end marks the screen ready. If the map's own
		// animation has finished the selection tutorial check runs; if not, taps stay frozen.
		TweenPosition tween = CommonFuns.PlayTweenBounceInAnim(selectLevelUI.exitBtn, time, new Vector3 (- 272, 17, 0) );
		tween.SetOnFinished(new EventDelegate (delegate() {
			// 事件 初始化完成.
			InitFinish = true;
			if(MapSelect.m_bFinish)
			{
				TutorialManager.Instance.CheckSelectLevelTutorial();
			}
			else
			{
				StopTouchScene();
			}
			
		} ));
	}

	/// <summary>
	/// Hides the gift-bag button once all three good-gift tiers are marked obtained and both
	/// characters 10003 and 10005 are owned. Otherwise there is a 30% chance to show it, dropping
	/// in from y = 540 to y = 0 over one second.
	/// </summary>
	private void CreatGiftBag()
	{
		if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet
		   && CharacterModule.Instance.FindCharacter(10003) && CharacterModule.Instance.FindCharacter(10005))
		{
			selectLevelUI.giftBagBtn.SetActive(false);
		}
		else
		{
			int num = UnityEngine.Random.Range(0, 100);
			if(GameDataManager.LmPayment && num < 30)
			{
				selectLevelUI.giftBagBtn.SetActive(true);
				CommonFuns.PlayTweenBounceInAnim(selectLevelUI.giftBagBtn,1.0f,new Vector3 ( - 135,  540, 0), new Vector3 ( - 135,  0, 0),null );
			}
			else
			{
				selectLevelUI.giftBagBtn.SetActive(false);
			}
		}


	}
	private void OnClickGiftBagBtn(GameObject go)
	{
		if (!UISystem.Instance.selectLevelUIMgr.InitFinish)
		return;
		
		if(GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene () - 1] == true)
		{
			return;
		}
			
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
		StopTouchScene();
		// With all gift tiers obtained only the character offer remains; with both characters
		// owned only the tier gift remains; otherwise a coin flip picks between them.
		if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet)
		{
			UISystem.Instance.ShowUI ("GoodGiftPlayerUI");
			UISystem.Instance.goodGiftPlayerUIMgr.enterType = GoodGiftPlayerUIMgr.EnterPlayerGiftType.SelectLevel;
		}
		else if (CharacterModule.Instance.FindCharacter(10003) && CharacterModule.Instance.FindCharacter(10005))
		{
			ChooseGoodGift();
			bShowGoodGift = true;
		}
		else
		{
			int num = UnityEngine.Random.Range(0, 2);
			if(num == 0)
			{
				ChooseGoodGift();
				bShowGoodGift = true;
			}
			else
			{
				UISystem.Instance.ShowUI ("GoodGiftPlayerUI");
				UISystem.Instance.goodGiftPlayerUIMgr.enterType = GoodGiftPlayerUIMgr.EnterPlayerGiftType.SelectLevel;
			}
		}
	}
	/// <summary>
	/// Picks which gift tier (1 to 3) to show from the flag naming which tiers are already
	/// obtained, choosing at random among the rest. For example, OneGetTwoNoThreeNo gives 2 or 3
	/// and OneNoTwoGetThreeNo gives 1 or 3. When all tiers are obtained iLevel stays 0.
	/// </summary>
	private void ChooseGoodGift()
	{
		int iLevel = 0;
		if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.None)
		{
			int a = UnityEngine.Random.Range(0, 3);
			iLevel = a + 1;
		}
		else if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeNo)
		{
			int a = UnityEngine.Random.Range(0, 2);
			iLevel = a + 2;
		}
		else if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeNo)
		{
			int a = UnityEngine.Random.Range(0, 2);
			if(a == 0)
				iLevel = 1;
			else
				iLevel = 3;
		}
		else if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneNoTwoNoThreeGet)
		{
			int a = UnityEngine.Random.Range(0, 2);
			if(a == 0)
				iLevel = 1;
			else
				iLevel = 2;
		}
		else if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeNo)
		{
			iLevel = 3;
		}
		else if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneGetTwoNoThreeGet)
		{
			iLevel = 2;
		}
		else if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneNoTwoGetThreeGet)
		{
			iLevel = 1;
		}
		else if(ShopModule.Instance.goodGiftConfig.GoodGiftStatFlag == GoodGiftConfig.GoodGiftStat.OneGetTwoGetThreeGet)
		{
			
		}
		ShopModule.Instance.goodGiftConfig.ShowGoodGiftSelectLV(iLevel);
	}

	public bool GetShowGoodGift()
	{
		return bShowGoodGift;
	}
	public void SetShowGoodGift(bool bGift)
	{
		bShowGoodGift = bGift;
	}
	public GameObject GetGiftBagBtn()
	{
		return selectLevelUI.giftBagBtn;
	}

	/// <summary>
	/// Pops a panel from 10% to full size in 0.2s with an overshooting ease.
	/// </summary>
	private void PanelScale(GameObject go)
	{
		go.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		iTween.ScaleTo(go, iTween.Hash( "easeType", iTween.EaseType.easeOutBack, 
		                               	 "time", 0.2f, 
		                                 "scale",new Vector3( 1f, 1f, 1f), 
		                                 "islocal", true));
	}

	#region 星星奖励
	private void OnClickReceivedReward (GameObject go)
	{
		if (!UISystem.Instance.selectLevelUIMgr.InitFinish)
		return;
		
		if(GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene () - 1] == true)
		{
			return;
		}
			
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
		
		// Claims the current target reward: reports it to the SDK, grants it, marks it received,
		// shows the reward tips panel, then rebuilds the panel for the next target. Taps stay
		// frozen until the tips panel closes.
		SDKManager.Instance.UMStarBonus(MissionModule.GetInstance().starRewardConfig.GetStarRewardDic[m_nTargetStarCount]);
		MissionModule.GetInstance().starRewardConfig.AddRewardInfo(m_nTargetStarCount);
		MissionModule.GetInstance().starRewardConfig.UpdateReceiveRecord(m_nTargetStarCount, true);
		SetTipsPanelDesc(true, m_nTargetStarCount);
		SortStarReward();
		StopTouchScene();
		SetAndroidBack();
	}
	
	/// <summary>
	/// Picks the next star reward and refreshes its panel. If the highest claimed threshold is
	/// above the player's total stars, the claim records are reset and read again. If the largest
	/// threshold is claimed, the panel hides. Otherwise the first unclaimed threshold in the
	/// dictionary's enumeration order becomes the target, claimable when total stars reach it. For
	/// example, with 10 claimed, 20 and 30 unclaimed and 25 stars, the target is 20 and the button
	/// lights up.
	/// </summary>
	private void SortStarReward()
	{
		Dictionary<int, bool> rcvRecordDic = new Dictionary<int, bool>();
		rcvRecordDic = GetRcvRecordDic;
		
		int maxReceivedStar = GetMaxRecordCount(rcvRecordDic);
		int totalStar = MissionModule.GetInstance().GetTotalStar();
		
		if(maxReceivedStar > totalStar)
		{
			MissionModule.GetInstance().starRewardConfig.ResetReceivedRecord();
			if(rcvRecordDic.Count != 0)
			{
				rcvRecordDic.Clear();
			}
			rcvRecordDic = GetRcvRecordDic;
			maxReceivedStar = 0;
			
			maxReceivedStar = GetMaxRecordCount(rcvRecordDic);
		}
		
		int maxTargetStar = MissionModule.GetInstance().starRewardConfig.GetRewardMaxStar;
		// Indexing throws if the largest configured threshold is missing from the records.
		if(rcvRecordDic[maxTargetStar])
		{
			selectLevelUI.obj_StarReward.SetActive(false);
			return;
		}
		
		bool isReceived = false;
		Dictionary<string, RewardInfo> rewardInfo;
		Dictionary<int, Dictionary<string, RewardInfo>> starRewardDic = MissionModule.GetInstance().starRewardConfig.GetStarRewardDic;
		foreach(int count in rcvRecordDic.Keys)
		{
			m_nTargetStarCount = count;
			if(!rcvRecordDic[count])
			{
				if(totalStar >= count)
				{
					isReceived = true;
				}
				rewardInfo = starRewardDic[count];
				break;
			}
		}


		
		// Removes the old reward item last-child-first before creating a fresh one.
		for(int i = selectLevelUI.tf_StarRewardParent.childCount; i > 0; i--)
		{
			GameObject.DestroyImmediate(selectLevelUI.tf_StarRewardParent.GetChild(i-1).gameObject);
		}
		
		Dictionary<string, RewardInfo> desc = MissionModule.GetInstance().starRewardConfig.GetRewardInfo(m_nTargetStarCount);
		GameObject obj = CommonFuns.InstantiateObject(Resources.Load("UI/Item/"+StarRewardItem.Name) as GameObject, selectLevelUI.tf_StarRewardParent);
		StarRewardItem starRewardItem = obj.GetComponent<StarRewardItem>();
		// Only the first reward entry is shown; the loop breaks after one pass.
		foreach(string name in desc.Keys)
		{
			starRewardItem.SetIcon(name.ToLower());
			
			starRewardItem.SetNum(desc[name].num);

			starRewardItem.SetAnimState(isReceived);
			break;
		}
		
		UpdateStartRewardProgress(totalStar, m_nTargetStarCount);
		StarRewardButtonState(isReceived);
	}
	
	/// <summary>
	/// Builds a new threshold-to-claimed map from the reward config on every read, so a read after
	/// ResetReceivedRecord sees the reset state.
	/// </summary>
	private Dictionary<int, bool> GetRcvRecordDic
	{
		get
		{
			Dictionary<int, bool> rcvRecordDic = new Dictionary<int, bool>();
			Dictionary<int, ReceiveRecord> receiveRecord =  MissionModule.GetInstance().starRewardConfig.ReceiveRecordDic;
			foreach(int starCount in receiveRecord.Keys)
			{
				bool isReceived = false;
				isReceived = receiveRecord[starCount].isReceived;
				rcvRecordDic.Add(starCount, isReceived);
			}
			return rcvRecordDic;
		}
	}

	/// <summary>
	/// Returns the largest claimed threshold, or 0 when nothing is claimed; for {10: claimed, 20:
	/// claimed, 30: not claimed} it returns 20.
	/// </summary>
	private int GetMaxRecordCount(Dictionary<int, bool> rcvRecordDic)
	{
		if(rcvRecordDic.Count == 0 || rcvRecordDic == null)
		{
			return 0;
		}
		
		int record = 0;
		foreach(int key in rcvRecordDic.Keys)
		{
			if(rcvRecordDic[key] && record < key)
			{
				record = key;
			}
		}

		return record;
	}
	
	/// <summary>
	/// Convert.ToInt32 maps false to 0 and true to 1, choosing the gray disabled style or the
	/// yellow active style; the button and collider are enabled only when claimable.
	/// </summary>
	private void StarRewardButtonState(bool isReceived)
	{
		string[] spriteName = {"btn_gray","btn_yellow"};
		Color[] color = {Color.white, CommonFuns.RGBToColor(252.0f, 237.0f, 10.0f)};
		Color[] txtColor = { CommonFuns.RGBToColor(106.0f, 255.0f), CommonFuns.RGBToColor(157.0f,59.0f,0.0f) };
		UIButton button = selectLevelUI.bt_StarRewardRev.GetComponent<UIButton>();
		BoxCollider box = selectLevelUI.bt_StarRewardRev.GetComponent<BoxCollider>();
		if(button != null)
		{
			button.normalSprite = spriteName[Convert.ToInt32(isReceived)];
			button.enabled = isReceived;
		}
		if(box != null)
		{
			box.enabled = isReceived;
		}
		selectLevelUI.sp_StarRewardBtn.spriteName = spriteName[Convert.ToInt32(isReceived)];
		selectLevelUI.lb_StarRewardBtn.effectColor = color[Convert.ToInt32(isReceived)];
		selectLevelUI.lb_StarRewardBtn.color = txtColor[Convert.ToInt32(isReceived)];
	}
	
	/// <summary>
	/// Shows current over target and fills the bar; 30 of 48 gives 0.625, and 60 of 48 is clamped
	/// to 1.
	/// </summary>
	private void UpdateStartRewardProgress(int current, int total)
	{
		selectLevelUI.lb_StarRewardTarget.text = current  + "/" + total;
		float progress = Convert.ToSingle(current) / Convert.ToSingle(total);
		if(progress > 1.0f)
		{
			progress = 1.0f;
		}
		selectLevelUI.sd_StarRewardProgress.value = progress;
	}
	
	/// <summary>
	/// Pops the tips panel in and fills it with the quality frame, icon and count of the first
	/// reward entry for that threshold.
	/// </summary>
	private void SetTipsPanelDesc(bool isActive, int count)
	{
		PanelScale(selectLevelUI.tipsPanel.gameObject);
		if (!selectLevelUI.tipsPanel.activeSelf)
		{
			selectLevelUI.tipsPanel.SetActive(isActive);
		}
		
		Dictionary<string, RewardInfo> desc = MissionModule.GetInstance().starRewardConfig.GetRewardInfo(count);
		foreach(string name in desc.Keys)
		{
			selectLevelUI.sp_starRewardQuality.spriteName = gFunction.GetQualitySpriteName(desc[name].type);	
			selectLevelUI.sp_starRewardQuality.MakePixelPerfect();
			
			selectLevelUI.starRewardIcon.spriteName = gFunction.GetIconSpriteName(desc[name].type);
			selectLevelUI.starRewardNum.text = "x"+desc[name].num;
			break;
		}
	}
	
	private void OnClickCloseTipsPanel(GameObject go)
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
		if(selectLevelUI.tipsPanel.activeSelf)
		{
			selectLevelUI.tipsPanel.SetActive(false);
		}
		// Restores map taps that were frozen when the reward was claimed.
		OpenTouchScene();
	}
	#endregion

	/// <summary>
	/// Returns a level marker by number and hides its guide post shortly after; throws if no marker
	/// with that name exists.
	/// </summary>
	public GameObject GetLevelItemObj(int id)
	{
		GameObject obj = selectLevelUI.levelParent.FindChild("LevelItem" + id.ToString("D2")).gameObject;
		Boot.Instance.StartCoroutine(HideGuidePost(obj));
		return obj;
		}
	public GameObject GetExitBtnObj()
	{
		return selectLevelUI.exitBtn;
	}

	IEnumerator HideGuidePost(GameObject obj)
	{
		yield return new WaitForSeconds(0.001f);
		// The marker may be destroyed by a rebuild before the delay ends, so it is checked again
		// before use.
		if(obj != null)
		{
			Transform guideObj = obj.transform.FindChild("GuidePost(Clone)");
			if(guideObj != null)
				guideObj.gameObject.SetActive(false);
		}
	}
}
