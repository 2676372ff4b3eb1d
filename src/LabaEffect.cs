/*
 * Replays the particle system every peaceTime seconds, each play delayed by delayTime after its
 * trigger, and stops triggering when the object is disabled.
 */
using UnityEngine;
using System.Collections;

public class LabaEffect : MonoBehaviour {

    public float delayTime, peaceTime;
    private ParticleSystem ps;

	// Use this for initialization
	void Start () {
        ps = gameObject.GetComponent<ParticleSystem>();
        InvokeRepeating("StartEffect", 0, peaceTime);
	}
	
	void StartEffect () {
        StartCoroutine(Test());
	}

    IEnumerator Test()
    {
        yield return new WaitForSeconds(delayTime);
        ps.Play();
        
    }

    void OnDisable()
    {
        CancelInvoke("StartEffect");
    }
}
