/*
 * Bomb the player kicks back at the boss. It tracks the player like an obstacle, and when hit it
 * hides the kick tip, shows the trail, may play one of two bomb sounds, and tweens at 600 units
 * per second to a point 50 ahead of the boss and 5 to 11 up. On arrival, AttackBoss hides the
 * children, slows time during the boss-defeat camera, explodes, and waits for the boss's own
 * attack coroutine. It then restores the children and deactivates. Initialize needs an active
 * object named Boss.
 */
using UnityEngine;
using System.Collections;

public class AttackBossProjectile : BaseObstacle 
{
	public enum ProjectileType
	{
		Bomb,
		MagicBall,
		Other
	}
    public GameObject kickTips;
    public GameObject trailer;
    public Transform projectile;

    public bool rotate = true;


    public ProjectileType projectileType = ProjectileType.Other;

    GameObject bossObj;
    BossBaseScriptCS bossScriptCS;
    CameraControllerCS hCameraControllerCS;
    InGameScriptCS hInGameScriptCS;

	void Start () 
    {
        Initialize();
    }

    public override void Register()
    {
        base.Register();
        this.transform.localEulerAngles = Vector3.zero;
        if (kickTips)
        {
            kickTips.SetActive(true);
        }
        if (trailer)
        {
            trailer.SetActive(false);
        }
        // rotate is set again on every registration, so the spin in Update runs until the
        // projectile is kicked.
        rotate = true;
    }

    public override void Initialize()
    {
        base.Initialize();
		elementType = ElementType.Projectile;
        fCatchDistance = 90000f;

        hInGameScriptCS = GameDataManager.Instance.hInGameScriptCS;
        hCameraControllerCS = GameDataManager.Instance.hCameraControllerCS;
        // GameObject.Find returns only active objects; if Boss is missing or inactive, the
        // GetComponent call that follows throws.
        bossObj = GameObject.Find("Boss");
        bossScriptCS = bossObj.GetComponent<BossBaseScriptCS>();
    }
	
	void Update () 
    {
        if (!hInGameScriptCS.isGameRun())
            return;
        this.SetTargetState();
        if (rotate)
        {
            projectile.Rotate(0, Time.deltaTime * 160, 0);
        }
	}

    public override void HandleCollider()
    {
        if (kickTips)
        {
            kickTips.SetActive(false);
        }
        if (trailer)
        {
            trailer.SetActive(true);
        }
        rotate = false;
        // A bomb sound plays only when both checks return true; Range(0, 2) with integers gives 0
        // or 1, an even pick between the two.
        if (AudioManager.Instance.IsPlaySound(AudioManager.AudioName.se_bomb_bg01, 5f) && AudioManager.Instance.IsPlaySound(AudioManager.AudioName.se_bomb_bg02, 5f))
        {
            int musicIndex = UnityEngine.Random.Range(0, 2);
            if (musicIndex == 0)
            {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_bomb_bg01, false, 5f);
            }
            else
            {
                AudioManager.Instance.PlaySound(AudioManager.AudioName.se_bomb_bg02, false, 5f);
            }
        }

        Vector3 newPos = bossObj.transform.position + new Vector3(50, UnityEngine.Random.Range(5, 12), 0);
        // iTween calls AttackBoss by name on this object when the tween ends, at constant speed
        // because of the linear easing.
        iTween.MoveTo(this.gameObject, iTween.Hash("easeType", iTween.EaseType.linear, "position", newPos, "speed", 600f,
                                                    "oncomplete", "AttackBoss", "oncompletetarget", this.gameObject));
    }

    IEnumerator AttackBoss()
    {
        SetVisible(false);
        if (hCameraControllerCS.CamState == CameraControllerCS.CameraState.DefeatBoss)
        {
            // Slows the game to a fifth of normal speed while the boss-defeat camera is active.
            Time.timeScale = 0.2f;
        }
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_bomb);
        CommonFuns.CreateObject("EffectObjects/EFF_bombboom", null, transform.position);
        if (bossObj.activeSelf)
        {
            // The projectile waits for the boss's attack to finish; if the boss is inactive, this
            // step is skipped.
            yield return StartCoroutine(bossScriptCS.AttackBoss());
        }
        // Children are re-shown before the root is deactivated, so the projectile is whole when
        // reused.
        SetVisible(true);
        this.gameObject.SetActive(false);
    }
	
	void SetVisible(bool isVisible)
	{
		// Only the children are hidden, because deactivating the root would stop this running
		// coroutine.
		for (int i = 0; i < this.transform.childCount; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(isVisible);
		}
	}
}
