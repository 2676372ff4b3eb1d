/*
 * Builds a row of page dots under this transform and marks one as selected. CreateSelectPoint
 * destroys any earlier dots before laying out new ones 40 units apart and centred on zero.
 * SelectPoint and DeleteLastPoint then work on the tracked list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectPointCreater : MonoBehaviour {
	
	public int maxPoint;
	
	private List<Transform> tPoints = new List<Transform>();

	public SelectPointCreater()
	{
		
	}
	
	//create from left to right, generate width 40
	public void CreateSelectPoint(int max)
	{	
		//destory all point
		if(tPoints.Count != 0)
		{
			foreach(Transform trans in tPoints)
			{
				DestroyImmediate(trans.gameObject);
			}
			tPoints.Clear();
		}
		
		int start = 0;
		// Even counts centre on a gap: max 4 gives start -60, so dots sit at -60, -20, 20, 60. Odd
		// counts centre on a dot: max 3 gives -40, 0, 40.
		if(max % 2 == 0)
		{
			 start = -20 + (max / 2 - 1) * -40;
		} else
		{
			 start = (max / 2) * -40;
		}
		
		// One prefab is loaded from Resources and cloned for every dot.
		Object obj = Resources.Load("UI/Item/SelectPoint");
		for(int i = 0; i < max; i++)
		{
			GameObject clone =  Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(start + 40 * i, -173.5f, 0);
			clone.transform.localScale = Vector3.one;
			tPoints.Add(clone.transform);
		} 
	}   
	
	public void SelectPoint(int index)
	{
		for(int i = 0; i < tPoints.Count; i ++)
		{
			// Only the dot at index shows its "Selected" child. An index outside the list hides
			// every marker.
			if(i == index)
			{
				tPoints[i].Find("Selected").gameObject.SetActive(true);
			} else
			{
				tPoints[i].Find("Selected").gameObject.SetActive(false);
			}
		}
	}
	
	public void DeleteLastPoint()
	{
		// The last dot's object is destroyed only when more than one dot exists, while the list
		// entry is removed either way.
		if(tPoints.Count > 1){
			DestroyImmediate(tPoints[tPoints.Count - 1].gameObject);
		}
		tPoints.RemoveAt(tPoints.Count - 1);
	}
}
