/*
 * Bomb that disappears when it hits the collider named PlayerFrontCollider and leaves an explosion
 * effect in its place; other collisions are ignored.
 */
using UnityEngine;

public class BossObstacleScriptCS : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name != "PlayerFrontCollider")
            return;
        gameObject.SetActive(false);
        CommonFuns.CreateObject("EffectObjects/EFF_bombboom", null, transform.position);
    }
}
