/*
 * Deactivates this game object sleepTime seconds after Start begins.
 */
using UnityEngine;
using System.Collections;

public class SleepInTime : MonoBehaviour {
	
	public float sleepTime;
	
	IEnumerator Start () 
	{	
		yield return new WaitForSeconds(sleepTime);
		gameObject.SetActive(false);
	}
}
