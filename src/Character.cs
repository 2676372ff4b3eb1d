/*
 * Builds an owned character from the config data for its id and level. It copies the names, lives,
 * bonuses, material map and model object. cmpMatList and character are reference assignments, so
 * the Character shares them with the CharacterData. The uid is not set here; the caller assigns it
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : BaseItem {

	public bool isChecked = false;
	public int level;
	public int lives;

	public GameObject character;

	public float powerupAddition;
	public float goldAddition;

	public Dictionary<int, int> cmpMatList = new Dictionary<int, int>();

	public static Character CreateFromData(CharacterData data) {
		Character character = new Character() {
			id = data.id,
			level = data.level,
			lives = data.lives,
			logicName = data.logicName,
			physicalName_chij = data.physicalName_chij,
			physicalName_chif = data.physicalName_chif,
			physicalName_eng = data.physicalName_eng,
			physicalName_jap = data.physicalName_jap,
			physicalName_kor = data.physicalName_kor,
			powerupAddition = data.powerUpAddition,
			goldAddition = data.goldAddition,
			cmpMatList = data.cmpMatList,
			character = data.character
		};
		return character;
	}


}
