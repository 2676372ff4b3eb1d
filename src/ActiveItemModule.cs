/*
 * Manages the player's consumable power-ups through a lazily created singleton whose per-type
 * records live in the dictionary of an ActiveItemConfig. Init must run before any other call,
 * because every lookup goes through activeItemConfig. Buying and adding raise the owned count up
 * to the item's maxNum. Upgrading raises the level up to the config's maximum, swaps in that
 * level's definition and may spend fragments. Changes to count or level are then passed to
 * UpdateData.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveItemModule
{
	public ActiveItemConfig activeItemConfig;
	private static ActiveItemModule instance = null;
	
	public static ActiveItemModule Instance
	{
		get
		{
			if ( instance == null )
			{
				instance = new ActiveItemModule();
			}
			
			return instance;
		}
	}
	
	public void Init()
	{
		activeItemConfig = new ActiveItemConfig ();
	}
	
	public bool IsActiveItem( ActiveItemType type )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			return true;
		}
		
		return false;
	}
	
	public int GetItemCount()
	{
		return activeItemConfig.itemDataDic.Count;
	}
	
	public Dictionary< ActiveItemType, ActiveItemData > GetItemList()
	{
	
		return activeItemConfig.itemDataDic;
	}
	
	public ActiveItem GetActiveItem( ActiveItemType type )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			return ItemDataDic[type].item;
		}
	
		return null;
	}
	
	public ActiveItem GetNextLevelActiveItem( ActiveItemType type )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			// Returns the definition one level above the current one, or null at the maximum; for
			// example, at level 2 of 3 it returns level 3, and at level 3 it returns null.
			int leve = ItemDataDic[type].currentLevel+1;
			
			if ( leve > GetMaxLevel( type ) )
			{
				return null;
			}
			
			return activeItemConfig.GetActiveItem( type, leve );
		}
		
		return null;
	}
	
	//拥有数量
	public int GetCurrentNum( ActiveItemType type )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			return ItemDataDic[type].currentNum;
		}
		
		return 0;
	}
	
	//最大拥有数量
	private int GetMaxNum( ActiveItemType type )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			return ItemDataDic[type].item.maxNum;
		}
		
		return 0;
	}
	
	//目前等级
	public int GetCurrentLevel( ActiveItemType type )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			return ItemDataDic[type].currentLevel;
		}
		
		return 0;
	}
	
	//最大等级
	public int GetMaxLevel( ActiveItemType type )
	{
		return activeItemConfig.GetMaxLevel ( type );
	}
	
	//目前碎片数量
	public int GetCurrentFragment( ActiveItemType type )
	{
		int num = 0;
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			num = ItemDataDic[type].fragmentData.currentNum;
			// The count is capped at 999 only in the returned value; the stored fragment count is
			// left as it is.
			if ( num > 999 )
			{
				num = 999;
			}
		}
		
		return num;
	}
	
	//升级所需碎片数量
	public int GetMaxFragment( ActiveItemType type )
	{
		// Gives the requiredFragment of the next level, or 0 when the item is at its maximum level
		// or the type is unknown.
		ActiveItem item = GetNextLevelActiveItem( type );
		if ( item != null )
		{
			return item.requiredFragment;
		}
		
		return 0;
	}
	
	//购买
	public void BuyActiveItem( ActiveItemType type )
	{
		int num = ItemDataDic[type].currentNum+1;
		// A purchase is refused when it would exceed maxNum; for example, with 5 owned and a
		// maxNum of 5, nothing changes.
		if ( num > GetMaxNum( type ) )
		{
			return;
		}
		
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			ItemDataDic[type].currentNum += 1;
			activeItemConfig.UpdateData( ItemDataDic[type] );
		}
	}
	
	//合成
	public void UpgradeActiveItem( ActiveItemType type )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			int leve = ItemDataDic[type].currentLevel+1;
			
			if ( leve > GetMaxLevel( type ) )
			{
				return;
			}

			// The pre-increment raises currentLevel before the lookup, so item becomes the
			// definition for the new level; this overload spends no fragments.
			ItemDataDic[type].item = activeItemConfig.GetActiveItem( type, ++ItemDataDic[type].currentLevel );
			activeItemConfig.UpdateData( ItemDataDic[type] );
		}
	}
	
	public void UpgradeActiveItem( ActiveItemType type, bool isUseAllPowerful )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			int leve = ItemDataDic[type].currentLevel+1;
			
			if ( leve > GetMaxLevel( type ) )
			{
				return;
			}

			// Normally the cost is subtracted, read through GetMaxFragment before the level rises
			// and so the price of the level being reached; with isUseAllPowerful the fragment
			// count is set to zero instead.
			if ( !isUseAllPowerful )
			{
				ItemDataDic[type].fragmentData.currentNum -= GetMaxFragment ( type );
			}
			else
			{
				ItemDataDic[type].fragmentData.currentNum = 0;
			}
			ItemDataDic[type].item = activeItemConfig.GetActiveItem( type, ++ItemDataDic[type].currentLevel );
			activeItemConfig.UpdateData( ItemDataDic[type] );
		}
	}
	
	//增加碎片
	public void AddFragment( ActiveItemType type, int count = 1 )
	{
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			ItemDataDic[type].fragmentData.currentNum += count;
			activeItemConfig.UpdateData( ItemDataDic[type] );
		}
	}
	
	//增加道具
	public void AddActiveItem( ActiveItemType type, int count = 1 )
	{
		// Unlike BuyActiveItem, an overflow here is clamped rather than refused; for example, with
		// 4 owned, a maxNum of 5 and a count of 3, the result is 5.
		int num = ItemDataDic[type].currentNum+count;
		if ( num > GetMaxNum( type ) )
		{
			num = GetMaxNum( type );
		}
		
		if ( ItemDataDic.ContainsKey( type ) ) 
		{
			ItemDataDic[type].currentNum = num;
			activeItemConfig.UpdateData( ItemDataDic[type] );
		}
	}
	
	/// <summary>
	/// Adds the active item.
	/// 
	/// </summary>
	/// <param name='type'>
	/// Type<1001, 1002, 1003, 1004>
	/// 
	/// </param>
	/// <param name='count'>
	/// Count<1~X>
	/// 
	/// </param>
	public void AddActiveItem( int type, int count )
	{
		// Ids of 1005 and above are ignored, and lower ids are cast straight to ActiveItemType.
		if ( type >= 1005 )
		{
			return;
		}
		AddActiveItem( (ActiveItemType)type, count );
	}
	
	public Dictionary< ActiveItemType, ActiveItemData > ItemDataDic
	{
		get
		{
			return activeItemConfig.itemDataDic;
		}
	}
	
	public string GetItemName( ActiveItemType type )
	{
		return activeItemConfig.GetItemName( type );
	}
}
