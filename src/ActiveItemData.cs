/*
 * Holds one power-up's current level definition, owned count, level and fragment progress.
 */
using UnityEngine;

public class ActiveItemData
{
	public ActiveItem item;
	public ActiveItemType type;
	public int currentNum;		//拥有數量
	public int currentLevel;	//目前等級
	public FragmentData fragmentData;
}
