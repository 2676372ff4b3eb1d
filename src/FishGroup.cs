/*
 * Cycles forever through the fish objects in order, showing each for a fixed 1.5 seconds after a
 * random wait. The coroutine starts in Start and runs for as long as this component does.
 */
using UnityEngine;
using System.Collections;

public class FishGroup : MonoBehaviour 
{
	const float LoopTime = 1.5f;
	
	public GameObject[] fishes;
	
	int iCurrentFish;
	
	void Start()
	{
		StartCoroutine( FishBehavior() );
	}
		

	IEnumerator FishBehavior()
	{
        while (true)
        {
            for (int i = 0; i < fishes.Length; i++)
            {
                // The int overload of Random.Range excludes its upper bound, so the wait is 1 to 4
                // whole seconds.
                yield return new WaitForSeconds(Random.Range(1, 5)); 
                fishes[i].SetActive(true);
                yield return new WaitForSeconds(LoopTime);
                fishes[i].SetActive(false);
            }
        }
	}
	
}
