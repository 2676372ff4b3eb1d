/*
 * Plain data for a purchasable item: lock state, ids, currency and price, and a name and
 * description for each language.
 */
using System.Xml.Serialization;
using UnityEngine;
public class BaseItem
{	
	public bool	isLocked;
	public ulong uid;
	public int id;
	public CurrencyType purchaseCurrency;
	public int purchasePrice;
	public string logicName;
	public string physicalName_chij;
	public string physicalName_chif;
	public string physicalName_eng;
	public string physicalName_jap;
	public string physicalName_kor;
	public string description_ChiJ;
	public string description_ChiF;
	public string description_Eng;
	public string description_Jap;
	public string description_Kor;
}
