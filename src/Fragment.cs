/*
 * Plain data for an upgrade fragment: id, type, attribute, icon name, and a name and description
 * for each language.
 */
using System.Xml.Serialization;
using UnityEngine;
public class Fragment
{	
	public int id;
	public FragmentType type;
	public FragmentAttribute attribute;
	public string iconName;	
	public string name_chij;
	public string name_chif;
	public string name_eng;
	public string name_jap;
	public string name_kor;
	public string description_chij;
	public string description_chif;
	public string description_eng;
	public string description_jap;
	public string description_kor;

}
