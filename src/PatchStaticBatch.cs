/*
 * Enables or disables the sky box and picks a matching camera background colour, then combines
 * this object and all its descendants for static batching. It runs once in Start and reads both
 * shared objects from GameDataManager.
 */
using UnityEngine;

public class PatchStaticBatch : MonoBehaviour {
	
	public bool enbaleSkybox = true;
	
	// Use this for initialization
	void Start () 
	{
		GameDataManager.Instance.skyBox.enabled = enbaleSkybox;
		if(enbaleSkybox)
        {
            GameDataManager.Instance.gameCamera.backgroundColor = new Color(188 / 255f, 245 / 255f, 1, 1);
        } else
        {
            GameDataManager.Instance.gameCamera.backgroundColor = new Color(182 / 255f, 246 / 255f, 1, 1);
        }
		// Passing true includes inactive children, and the result also contains this object's own
		// transform.
		Transform[] trans = gameObject.GetComponentsInChildren<Transform>(true);
        GameObject[] gos = new GameObject[trans.Length];
        for(int i = 0; i < trans.Length; i++)
        {
            gos[i] = trans[i].gameObject;
        }
        // The parent object serves as the batch root, so this object must have a parent.
        StaticBatchingUtility.Combine(gos, transform.parent.gameObject);
	}
}
