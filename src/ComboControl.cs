/*
 * Exposes the most recently awakened component through a static field; Update does nothing.
 */
using UnityEngine;

public class ComboControl : MonoBehaviour {
	public static ComboControl Instance = null;

	void Awake () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
