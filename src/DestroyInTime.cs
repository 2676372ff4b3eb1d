/*
 * Destroys this game object destroyTime seconds after Start runs.
 */
using UnityEngine;

public class DestroyInTime : MonoBehaviour {
	
    public float destroyTime;
	
	void Start () 
	{
        Destroy(gameObject, destroyTime);
	}
	
	void Update () 
	{
	
	}
}
