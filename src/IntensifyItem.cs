/*
 * Drives one upgrade row: icon, name, level text, a five-slot progress bar with two foreground
 * rows, and an upgrade or maxed button. Each setter finds its child objects on first use and
 * caches them, so the setters work in any order without relying on Start. SetLevel updates the
 * bar, buttons and text together. The upgrade button passes the public id to the registered
 * ClickEvent and then asks the upgrade UI to refresh its props item.
 */
using UnityEngine;

public class IntensifyItem : MonoBehaviour {

	private UISprite iconSprite;
	private UISprite sp_Quality;
	private UILabel nameLabel;
	private UILabel levelLabel;
	private GameObject upBtn;
	private GameObject fullBtn;
	
	/// <summary>
	/// Filled with the current level first, then the total.
	/// </summary>
	private const string K_NAME_LEVEL = "等级 {0}/{1}";
	
	private ClickEvent upgradeClickEvent;
	
	private GameObject[] progressObj_01 = new GameObject[5];
	private GameObject[] progressObj_02 = new GameObject[5];
	public int id;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	public void SetIcon(int id)
	{
		if(sp_Quality == null)
		{
			sp_Quality = transform.FindChild("IconBg").GetComponent<UISprite>();
		}
		if(iconSprite == null)
		{
			iconSprite = transform.FindChild("IconBg/Icon").GetComponent<UISprite>();
		}
		
		sp_Quality.spriteName = gFunction.GetQualitySpriteName(id.ToString());
		sp_Quality.MakePixelPerfect();
		iconSprite.spriteName = gFunction.GetIconSpriteName(id.ToString());
		iconSprite.MakePixelPerfect();
		iconSprite.transform.localScale = new Vector3(0.9f, 0.9f, 1);
	}
	
	public void SetName(string name)
	{
		if(nameLabel == null)
		{
			nameLabel = transform.FindChild("Name").GetComponent<UILabel>();
		}
		nameLabel.text = "提升" + name + "等级";
	}
	
	public void SetLevel(int current, int total)
	{
		if(levelLabel == null)
		{
			levelLabel = transform.FindChild("Level").GetComponent<UILabel>();
		}
		SetProgress(current, total);
		SetBtn(current, total);
		
		levelLabel.text = string.Format (K_NAME_LEVEL, current, total);
	}
	
	private void SetBtn(int current, int total)
	{
		if(upBtn == null)
		{
			upBtn = transform.FindChild("UpBtn").gameObject;
		}
		if(fullBtn == null)
		{
			fullBtn = transform.FindChild("FullBtn").gameObject;
		}	
		
		// At or above the total only the full button shows; below it only the upgrade button.
		if(current >= total)
		{
			upBtn.SetActive(false);
			fullBtn.SetActive(true);
		}
		else
		{
			upBtn.SetActive(true);
			fullBtn.SetActive(false);
		}
	}
	
	private void SetProgress(int current, int total)
	{
		// Every slot in both rows is cleared first, so lowering the level hides slots lit earlier.
		for(int i = 0; i < progressObj_01.Length; i++)
		{
			if(progressObj_01[i] == null)
			{
				progressObj_01[i] = transform.Find("LevelProgressBar/Item" + (i+1).ToString("D2") + "/Foreground_01").gameObject;
			}
			if(progressObj_01[i].activeSelf)
			{
				progressObj_01[i].SetActive(false);
			}
		}
		for(int i = 0; i < progressObj_02.Length; i++)
		{
			if(progressObj_02[i] == null)
			{
				progressObj_02[i] = transform.Find("LevelProgressBar/Item" + (i+1).ToString("D2") + "/Foreground_02").gameObject;
			}
			if(progressObj_02[i].activeSelf)
			{
				progressObj_02[i].SetActive(false);
			}
		}
		// How slots map to levels depends on total. With 5, each level lights one slot of the
		// first row. With 1, any level lights the whole first row. With 10, levels 1 to 5 fill the
		// first row and 6 to 10 the second, so 7 of 10 shows five plus two. Any other total lights
		// nothing.
		for(int i = 0; i < current; i++)
		{
			if(total == 5)
			{
				if(!progressObj_01[i].activeSelf)
				{
					progressObj_01[i].SetActive(true);
				}
			}
			else if(total == 1)
			{
				for(int j = 0; j < progressObj_01.Length; j++)
				{
					if(!progressObj_01[j].activeSelf)
					{
						progressObj_01[j].SetActive(true);
					}
				}
			}
			else if(total == 10)
			{
				if(i < 5)
				{
					if(!progressObj_01[i].activeSelf)
					{
						progressObj_01[i].SetActive(true);
					}
				}
				else
				{
					if(!progressObj_02[i - 5].activeSelf)
					{
						progressObj_02[i - 5].SetActive(true);
					}
				}
			}
		}
	}
	
	public void SetUpgradeListener(ClickEvent upgradeEvent)
	{
		if(upBtn == null)
		{
			upBtn = transform.FindChild("UpBtn").gameObject;
		}
		
		// A null argument keeps the previously registered event while still rebinding the click.
		if(upgradeEvent != null)
		{
			upgradeClickEvent = upgradeEvent;
		}
		
		UIEventListener.Get(upBtn).onClick = OnClickUpgrade;
	}
	
	private void OnClickUpgrade(GameObject go)
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
		// With no event registered, a click only plays the sound.
		if(upgradeClickEvent != null)
		{
			upgradeClickEvent(id);
			UISystem.Instance.intensifyUIMgr.SetActivePropsItem();
		}
	}
	
	public delegate void ClickEvent(int index);
}
