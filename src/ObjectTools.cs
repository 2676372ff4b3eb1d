/*
 * Public methods that either deactivate or destroy this component's game object.
 */
using UnityEngine;

public class ObjectTools : MonoBehaviour {

	public ObjectTools()
	{
		
	}
	
	public void SleepObject()
	{
		gameObject.SetActive (false);
	}
	
	public void DestroyObject()
	{
		Destroy (gameObject);
	}
}
