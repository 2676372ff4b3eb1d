/*
 * Holds a halo object and a flag, and on the move-complete callback shows or hides that halo by
 * the flag.
 */
using UnityEngine;

public class PetIconMoveCallBack : MonoBehaviour {
	
	public class HaloShower
	{
		public GameObject halo;
		public bool  visiable;
		
		public HaloShower(GameObject go, bool visiable)
		{
			halo = go;
			this.visiable = visiable;
		}
	}
	
	void OnPetIconMoveComplete(HaloShower hs)
	{
		hs.halo.SetActive(hs.visiable);
	}
}
