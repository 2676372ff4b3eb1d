/*
 * Plays a pop and fly-away effect on its own object, then destroys it. Move grows the scale by 0.5
 * per axis and, after 0.5 s, tweens the object 100 right and 500 up while shrinking it over 0.8 s.
 * The object is destroyed 0.6 s later, before that tween ends.
 */
using UnityEngine;
using System.Collections;

public class Reveiver : MonoBehaviour

{
    public Reveiver()
    { }

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(Move());
	}

    public void ReveiverScale() 
    {
        iTween.ScaleAdd(this.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.15f);
    }

    public void ReveiverMove()
    {
        TweenPosition.Begin(this.gameObject, 0.8f, new Vector3(transform.position.x + 100, transform.position.y + 500, transform.position.z));
        iTween.ScaleTo(this.gameObject, iTween.Hash("time", 0.8f, "scale", new Vector3(0, 0, 0)));
    }

    public void ReveiverClose()
    {
        Destroy(this.gameObject);
    }

    IEnumerator Move()
    {
        ReveiverScale();
        yield return new WaitForSeconds(0.5f);
        ReveiverMove();
        yield return new WaitForSeconds(0.6f);
        ReveiverClose();
    }
}
