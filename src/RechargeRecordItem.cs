/*
 * One recharge record with amounts spent and an int-to-int map. Records sort chronologically by
 * date.
 */
using System;
using System.Collections.Generic;

public class RechargeRecordItem : IComparable
{
	public ulong uid;
	public DateTime date;
	public float money;
	public int useGold;
	public int useDiamond;
	public Dictionary<int,int> moreInfo = new Dictionary<int, int>();
	
	/// <summary>
	/// Earlier dates sort first. A null or non-record argument ends in an exception.
	/// </summary>
	public int CompareTo(object obj)
    {
		try
		{
			RechargeRecordItem other = obj as RechargeRecordItem;
			return this.date.CompareTo(other.date);
		}
		catch(Exception ex)
		{
			throw new Exception(ex.Message);
		}
    }
}
