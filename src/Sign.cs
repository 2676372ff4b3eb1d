/*
 * Plays a short gift-box sign animation and then removes the sign. On Start it gets the game UI's
 * gift box, unless one is already set, and starts a coroutine. The sign first grows by half its
 * scale over 0.5 s. It then flies to the gift box while shrinking to zero over 0.5 s. Finally it
 * refreshes the gift box with the current box count and destroys itself. SetGiftBoxSprite swaps
 * the sign's image on its own, independent of the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
public class Sign : MonoBehaviour {

    private Vector3 startPos;//初始位置
    private GameObject giftBox;//礼包
    private GameObject giftBoxBg;
    private UISprite giftBoxSprite;
	// Use this for initialization
	void Start () {
        if (giftBox == null)
        {
            giftBox = UISystem.Instance.gameUIMgr.GetGiftBox();
        }
        StartCoroutine(Move());
        
    }

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// 招牌放大动画
    /// </summary>
    public void SignScale()
    {
        //放大
        iTween.ScaleAdd(this.gameObject, new Vector3(0.5f,0.5f,0.5f), 0.5f);
    }

    /// <summary>
    /// 招牌移动动画
    /// </summary>
    public void SignMove()
    {
        //移动位置
        startPos = new Vector3(giftBox.transform.localPosition.x, giftBox.transform.localPosition.y, 0);
          // The target is the gift box's local x and y with z set to 0, used as the sign's local
          // position. The eased move and the shrink below run in parallel over the same 0.5 s.
          TweenPosition.Begin(this.gameObject, 0.5f, startPos).method = UITweener.Method.EaseInOut;
          //缩小
          TweenScale.Begin(this.gameObject, 0.5f, new Vector3(0, 0, 0));
    }

    /// <summary>
    /// 招牌消亡
    /// </summary>
    public void SignClose()
    {
        // The gift box count is refreshed before the sign is destroyed, so the box shows the new
        // total as the sign disappears into it.
        UISystem.Instance.gameUIMgr.SetGiftBox(GamingRewardModule.GetInstance().getCurBoxCount());
        Destroy(this.gameObject);
    }

    IEnumerator Move()
    {
        SignScale();
        // Each wait matches the 0.5 s length of the tween before it, so each step begins as the
        // previous one ends.
        yield return new WaitForSeconds(0.5f);
        SignMove();
        yield return new WaitForSeconds(0.5f);
        SignClose();
    }

    public void SetGiftBoxSprite(string value)
    {
        if(giftBoxSprite == null)
        {
            giftBoxSprite = this.gameObject.transform.FindChild("GiftBox").GetComponent<UISprite>();
        }

        giftBoxSprite.spriteName = value;
        giftBoxSprite.MakePixelPerfect();
    }
}
