/*
 * Drives the widgets of one shop entry. It binds its child nodes lazily, then setters fill in
 * name, count, price, icon, description and level. The owner passes the entry index and the buy
 * and upgrade callbacks through SetClickEvent. Each button click plays a sound and hands that
 * index back. Every public setter calls Start itself while m_Bool is false, so it works on the
 * frame the prefab is created, before Unity has run Start. The flag then stops the binding from
 * running a second time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Item单元对象(用于商城界面)
/// </summary>
public class ShopItem : MonoBehaviour
{
    #region Property

    public static string Name { get { return typeof(ShopItem).Name; } }

    #endregion Property

    #region Private Member

    /// <summary>
    /// Both callbacks receive m_Index. They stay null until SetClickEvent is called, and until then
    /// a click only plays the sound.
    /// </summary>
    private Action<int>					BuyClickEvent;
	private Action<int>					UpgradeClickEvent;

	private Transform					m_Transform;

	//button
	private GameObject					bt_Buy;					//购买按钮
	private GameObject					bt_Upgrade;				//升级按钮

	//obj
	private GameObject					obj_MaxLevel;			//满级时显示

	//sprite
	private UISprite					sp_Quality;				//道具品质
	private UISprite					sp_Icon;				//道具图片
	private UISprite					sp_Currency;			//购买货币类型

	//label
	private UILabel						lb_Name;				//道具名称
	private UILabel						lb_Num;					//道具数量
	private UILabel						lb_Level;				//道具等级
	private UILabel						lb_Desc;				//道具描述
	private UILabel						lb_Price;				//购买价格
	private UILabel						lb_Upgrade;
	private UILabel						lb_Buy;
	private UILabel						lb_MaxLevel;

	//dataInfo
	private int							m_Index;

	private int							m_NameNumCount;
	//挂载到预制体上脚本，不执行Start函数会报错。为了第一帧能够正确初始化 加了此变量用于初始化用
	private bool						m_bInit;
	/// <summary>
	/// Holds the five progress-segment foregrounds in order, Item01 to Item05, filled in by Start.
	/// </summary>
	private List<GameObject>			obj_LevelList = new List<GameObject>();

	#endregion Private Member

	#region Internal Method

	private void Start()
	{
		// Start can be reached both from Unity and from any setter, so this flag makes the binding
		// and listener setup happen once.
		if( m_bInit == false )
		{
			m_bInit = true;
			m_Transform = transform;
			bt_Buy = m_Transform.FindChild("BuyBtn").gameObject;
			bt_Upgrade = m_Transform.FindChild("UpgradeBtn").gameObject;
			obj_MaxLevel = m_Transform.FindChild("MaxLevel").gameObject;
			for(int i = 0; i < 5; i++)
			{
				// "D2" pads the number to two digits, so i = 0 gives
				// "ProgressBar/Item01/Foreground" and i = 4 gives "Item05".
				obj_LevelList.Add(m_Transform.FindChild("ProgressBar/Item" + (i + 1).ToString("D2") + "/Foreground").gameObject);
			}

			sp_Quality = m_Transform.FindChild("Icon").GetComponent<UISprite>();
			sp_Icon = m_Transform.FindChild("Icon/Sprite").GetComponent<UISprite>();
			sp_Currency = m_Transform.FindChild("Price/Icon").GetComponent<UISprite>();

			lb_Num = m_Transform.FindChild("Num").GetComponent<UILabel>();
			lb_Name = m_Transform.FindChild("Name").GetComponent<UILabel>();
			lb_Desc = m_Transform.FindChild("Desc").GetComponent<UILabel>();
			lb_Level = m_Transform.FindChild("Level").GetComponent<UILabel>();
			lb_Price = m_Transform.FindChild("Price/Label").GetComponent<UILabel>();
			lb_Buy = m_Transform.FindChild("BuyBtn/Label").GetComponent<UILabel>();
			lb_MaxLevel = m_Transform.FindChild("MaxLevel/Label").GetComponent<UILabel>();
			lb_Upgrade = m_Transform.FindChild("UpgradeBtn/Label").GetComponent<UILabel>();

			lb_Buy.text = LanguageManager.Instance.XMLGetText("Item_Buy");
			lb_Upgrade.text = LanguageManager.Instance.XMLGetText("Item_Level_Up");
			lb_MaxLevel.text = LanguageManager.Instance.XMLGetText("Item_Max_Level");


			UIEventListener listener = null;
			listener = UIEventListener.Get(bt_Buy);
			listener.onClick = BuyButtonClicked;

			listener = UIEventListener.Get(bt_Upgrade);
			listener.onClick = UpgradeButtonClicked;
		}
	}

	/// <summary>
	/// 按钮处理
	/// </summary>
	/// <param name="btn">Button.</param>
	private void BuyButtonClicked (GameObject btn)
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
        if (BuyClickEvent != null)
        {
			// The count label then grows to 1.2 over 0.3 s. The second tween waits those 0.3 s and
			// shrinks it back to 1 over 0.2 s. The pulse plays only when a buy callback is set.
			BuyClickEvent(m_Index);
			//数字放大缩小动画
			iTween.ScaleTo(lb_Num.gameObject, iTween.Hash("time", 0.3f, "scale", new Vector3(1.2f,1.2f,1.2f)));
			iTween.ScaleTo(lb_Num.gameObject, iTween.Hash("time", 0.2f,"delay", 0.3f, "scale", Vector3.one));
        }
	}

	private void UpgradeButtonClicked(GameObject btn)
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
		if (UpgradeClickEvent != null)
		{
			UpgradeClickEvent(m_Index);
		}
	}

	#endregion Internal Method

    #region Public Method

	/// <summary>
	/// Sets the on click listener.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="buyEvent">Buy listener.</param>
	/// <param name="upgradeEvent">Upgrade listener.</param>
	public void SetClickEvent(int index,Action<int> buyEvent,Action<int> upgradeEvent)
	{
		m_Index = index;
		BuyClickEvent = buyEvent;
		UpgradeClickEvent = upgradeEvent;
	}

	public void SetPrice(int price,CurrencyType type = CurrencyType.Gold)
	{
		if(m_bInit == false)
		{
			Start();
		}
		// Any currency other than Gold or Diamond leaves the previous icon sprite in place; only
		// the price text changes.
		switch(type)
		{
			case CurrencyType.Gold:
				sp_Currency.spriteName = "icon_gold";
				break;
			case CurrencyType.Diamond:
				sp_Currency.spriteName = "icon_diamond";
				break;
		}
		lb_Price.text = price.ToString();
	}

    public void SetName(string name)
    {
		if(m_bInit == false)
		{
			Start();
		}
        lb_Name.text = name;
		ResetNumPos();

    }

	public void SetNum(int num)
	{
		if(m_bInit == false)
		{
			Start();
		}
		string numStr = string.Empty;
		// The count shows as "x" plus the number, capped at 999. For example, 5 gives "x5" and
		// 1500 gives "x999". Zero or a negative count clears the label.
		if (num > 0)
		{
			if(num>999)
			{
				numStr = "x999";
			}
			else
			{
				numStr = "x" + num;
			}
		}
		else
		{
			numStr = string.Empty;
		}

		lb_Num.text = numStr;
		ResetNumPos();
	}

    public void SetDesc(string description)
    {
		if(m_bInit == false)
		{
			Start();
		}
        lb_Desc.text = description;
    }

	public void SetIcon(string iconName)
	{
		if(m_bInit == false)
		{
			Start();
		}
		sp_Quality.spriteName = gFunction.GetQualitySpriteName (iconName);
		sp_Quality.MakePixelPerfect();
		sp_Icon.spriteName = gFunction.GetIconSpriteName(iconName);
	}

	public void SetLevel(int level, int total)
	{
		if(m_bInit == false)
		{
			Start();
		}
		// The localized "Item_Level" text has its "@@" placeholder replaced by the level, so level
		// 3 puts "3" where "@@" was.
		lb_Level.text = LanguageManager.Instance.XMLGetText("Item_Level").Replace("@@",level.ToString());
		SetActiveProgress(level,total);
		// Once level reaches or passes total, the upgrade button is hidden and the max-level
		// marker is shown instead.
		bool isMax = (level >= total) ? true : false;
		bt_Upgrade.SetActive(!isMax);
		obj_MaxLevel.SetActive (isMax);
	}

	private void SetActiveProgress(int level, int total = 5)
	{
		// Only totals of 5 and 1 change the segments; for any other total they keep their previous
		// state. With total 5 and level 3, segments 0 to 2 are on and 3 to 4 are off. With total
		// 1, all five segments switch on together once level reaches 1.
		for (int i = 0; i < obj_LevelList.Count; i++)
		{
			if(total == 5)
			{
				if (i < level)
				{
					obj_LevelList[i].SetActive(true);
				}
				else
				{
					obj_LevelList[i].SetActive(false);
				}
			}
			else if(total == 1)
			{
				if(level < total)
				{
					obj_LevelList[i].SetActive(false);
				}
				else
				{
					obj_LevelList[i].SetActive(true);
				}
			}
		}
	}
	#endregion Public Method

	private void ResetNumPos()
	{
	}
}
