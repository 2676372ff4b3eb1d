/*
 * Describes one bonus stat read from text: which effect it applies, whether its amount is added or
 * a percentage, and the amount.
 */
using UnityEngine;

public class AttachStat
{
	public enum Identifier { None = 0, Magnetism, Ghost, Currency, Revive, shield,Fly,Other }	//only declare the item which we want ,not all
    public enum Modifier { Added = 0, Percent,Other }

    public Identifier id;
    public Modifier modifier;
    public float amount;
	
	public string StatName() { return id.ToString(); }
	public static string GetName(Identifier i) { return i.ToString(); }
	
	/// <summary>
	/// Only Magnetism has a description text; every other id returns null.
	/// </summary>
	public string GetDescription() {
		switch (id) {
		case Identifier.Magnetism:
			return string.Format("磁铁持续时间增加{0}。",
							amount);
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Names are parsed with Enum.Parse, which throws on an unknown name, and None gives null; the
	/// amount is read with Convert.ToSingle.
	/// </summary>
	public static AttachStat CreateStat(string id, string modifier, string value) {
		Identifier i = (Identifier) System.Enum.Parse(typeof(Identifier), id);
		if (i == Identifier.None) {
			return null;
		}
		
		AttachStat bonus = new AttachStat();
		bonus.id = i;
		bonus.modifier = (Modifier) System.Enum.Parse(typeof(Modifier), modifier);
		bonus.amount = System.Convert.ToSingle(value);
		
		return bonus;
	}
}
