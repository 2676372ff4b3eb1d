/*
 * Represents one level button on the level-select map. Setters fill its number, target sign,
 * earned stars, stage image and lock state, and a click opens the level's condition screen.
 * Children are found and cached on first use, so the setters work before Start binds the click.
 * Clicks are ignored until the select-level UI reports InitFinish and while the current scene is
 * still in its first-entry state. A locked level shows a prompt instead of opening.
 */
using UnityEngine;

public class Level : MonoBehaviour {
	
	private UISprite levelItemSprite;
	private UIButton levelItemButton;
	
	private GameObject levelValue;
	private UILabel levelValueLabel;
	
	private UISprite levelSign;
	
	private GameObject levelStarFg_01;
	private GameObject levelStarFg_02;
	private GameObject levelStarFg_03;
	
	private UISprite stageMap;
	
	private GameObject levelUnLock;
	
	private GameObject starObj;
	
	private int m_nLevel;
	
	private int m_nStar;
	
	private bool isUnlock;
	
	void Start ()
	{
		UIEventListener.Get(gameObject).onClick = OnClickEnterLevel;
	}
	
	public void SetLevel(int level, int scene)
	{
		m_nLevel = level;
		
		if(levelValue == null)
		{
			levelValue = transform.FindChild("Value").gameObject;
		}
		if(levelValueLabel == null)
		{
			levelValueLabel = transform.FindChild("Value").GetComponent<UILabel>();
		}
		if(levelItemSprite == null)
		{
			levelItemSprite = transform.GetComponent<UISprite>();
		}
		if(levelItemButton == null)
		{
			levelItemButton = transform.GetComponent<UIButton>();
		}
		
		levelValueLabel.text = level.ToString();
		
		levelValueLabel.text = level.ToString();
		if(scene < 4)
		{
			levelValue.transform.localPosition = new Vector3(-7, 95, 0);
		}
		else
		{
			levelValue.transform.localPosition = new Vector3(-2, 80, 0);
		}
	}
	
	public void SetLevelSign(MissionModule.MissionPreview preview)
	{
		if(levelSign == null)
		{
			levelSign = transform.FindChild("Sign").GetComponent<UISprite>();
		}
		// Checks run in this order and the first substring found wins, so a name containing both
		// "Break" and "Time" gets the break sign; names containing none of them also fall back to
		// the break sign.
		if(preview.name.Contains("Break"))
		{
			levelSign.spriteName = "target_break";
		}
		else if(preview.name.Contains("Avoid"))
		{
			levelSign.spriteName = "target_avoid";
		}
		else if(preview.name.Contains("Distance"))
		{
			levelSign.spriteName = "target_distance";
		}
		else if(preview.name.Contains("Time"))
		{
			levelSign.spriteName = "target_time";
		}
		else if(preview.name.Contains("Collect"))
		{
			levelSign.spriteName = "target_collect";
		}
		else
		{
			levelSign.spriteName = "target_break";	
		}
	}
	
	public void SetStar(MissionModule.MissionPreview preview)
	{
		if(levelStarFg_01 == null)
		{
			levelStarFg_01 = transform.FindChild("Star/StarFg_01").gameObject;
		}
		if(levelStarFg_02 == null)
		{
			levelStarFg_02 = transform.FindChild("Star/StarFg_02").gameObject;
		}
		if(levelStarFg_03 == null)
		{
			levelStarFg_03 = transform.FindChild("Star/StarFg_03").gameObject;
		}	
		
		// Stars are only switched on here, never off, so a later call with fewer stars does not
		// hide stars already shown.
		m_nStar = preview.currentStar;
		if(m_nStar >= 1)
		{
			levelStarFg_01.SetActive(true);
		}
		if(m_nStar >= 2)
		{
			levelStarFg_02.SetActive(true);
		}
		if(m_nStar >= 3)
		{
			levelStarFg_03.SetActive(true);
		}
	}
	
	public void SetUnlock(bool isLock)
	{
		// The argument is stored as the unlock flag, where true means playable; false darkens the
		// button, shows the lock overlay and hides the star row.
		isUnlock = isLock;
		if(levelUnLock == null)
		{
			levelUnLock = transform.FindChild("UnLock").gameObject;
		}
		if(!isUnlock)
		{
			CommonFuns.SetWidgetShadow(gameObject, true, true);
			levelUnLock.SetActive(true);
			SetStarShow();
		}
		else
		{
			levelUnLock.SetActive(false);
			CommonFuns.SetWidgetShadow(gameObject, false, true);
		}
	}
	
	public void LoadGuidePost()
	{
		GameObject go = Instantiate(Resources.Load("UI/Item/GuidePost")) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
	}
	
	public void SetStageMap(int scene)
	{
		if(stageMap == null)
		{
			stageMap = transform.FindChild("StageMap01").GetComponent<UISprite>();
		}
		// The scene number is padded to two digits, so scene 3 selects BG_stage_map03.
		stageMap.spriteName = "BG_stage_map" + scene.ToString("D2");
	}
	
	private void SetStarShow()
	{
		if(starObj == null)
		{
			starObj = transform.FindChild("Star").gameObject;
		}
		starObj.SetActive(false);
	}
	
	private void OnClickEnterLevel(GameObject go)
	{
		if(!UISystem.Instance.selectLevelUIMgr.InitFinish)
		{
			return;
		}
		
		// The scene number is 1-based, while isFirstEnterMap is indexed from 0.
		if(GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene()-1])
		{
			return;
		}
		
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		if(!isUnlock)
		{
			UISystem.Instance.selectLevelUIMgr.SetPromptText("通关上一关卡解锁");
		}
		else
		{
			UISystem.Instance.levelConditionUIMgr.Level(UISystem.Instance.selectLevelUIMgr.getScene(), m_nLevel);
			
			// Both the current level and the current scene level receive the same level number.
			TeamManager.CurrentLevel = m_nLevel;
			TeamManager.CurrentSceneLevel = m_nLevel;
			UISystem.Instance.ShowUI("LevelConditionUI");
			UISystem.Instance.selectLevelUIMgr.StopTouchScene();
		}
	}
}
