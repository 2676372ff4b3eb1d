/*
 * Plain data for one character at one level, as parsed from the character config. cmpMatList and
 * both PayOrders are created with each instance, so the parser can fill them directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterData
{
    public int id;
    public int level;
    public int lives;
    public int cashid; //chij专用
    public float powerUpAddition;
    public float goldAddition;
    public string logicName;
    public string physicalName_chij;
    public string physicalName_chif;
    public string physicalName_eng;
    public string physicalName_jap;
    public string physicalName_kor;
	public string tagSound;
    public bool inUse;
    public Dictionary<int, int> cmpMatList = new Dictionary<int, int>();
    public AttachStat skillStat;
    public PayOrder upgradeExpense = new PayOrder();
    public PayOrder price = new PayOrder(); 
    public GameObject character;
}
