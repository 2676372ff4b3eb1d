/*
 * Shows the rope object whenever this object is enabled, and hides it on request.
 */
using UnityEngine;

public class BoxRopeEvent : MonoBehaviour 
{
	public GameObject boxRope;
	
	void OnEnable()
	{
		boxRope.SetActive (true);
	}
	
	/// <summary>
	/// The int argument is ignored.
	/// </summary>
	void HideBoxRope(int var)
	{
		boxRope.SetActive (false);
	}
}
