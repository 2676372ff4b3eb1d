/*
 * Shows one milestone star for a cumulative reward. Init binds the child nodes once. It then sets
 * the sprite, collider and glow from the RewardItems state and labels the star with its limit. A
 * click passes the grade to the callback only while the state is Receive. Receive switches the
 * star to its collected look. Receive reads itemsInfo, so it must be called after Init.
 */
using System;
using UnityEngine;

public class TotalRewardStar : MonoBehaviour
{
	#region Property

	public static string Name { get { return typeof(TotalRewardStar).Name; } }

	#endregion Property

	#region Private Member

	private Transform       tf_Main;
	private GameObject      obj_Anim;	//星星动画
	private UILabel         lb_Num;
	private UISprite        sp_Star;
	private BoxCollider     bc_Star;

	private RewardItems itemsInfo;
	private bool		m_bInit;
	#endregion Private Member

	#region Internal Method

	private void Start()
	{
		if (m_bInit == true)
		{
			return;
		}
		m_bInit = true;
		if (tf_Main == null)
		{
			tf_Main = transform;
		}
		obj_Anim = tf_Main.FindChild("Animation").gameObject;
		lb_Num = tf_Main.FindChild("Label").GetComponent<UILabel>();
		sp_Star = tf_Main.FindChild("Sprite").GetComponent<UISprite>();
		bc_Star = tf_Main.GetComponent<BoxCollider>();

		// The glow starts hidden; Init turns it on only for stars in the Receive state.
		obj_Anim.SetActive(false);
	}

	#endregion Internal Method

	#region Public Method

	public void Init(RewardItems rts, Action<int> callBack = null)
	{
		if (!m_bInit)
			Start();
		itemsInfo = rts;

		// The collider is off by default, so only claimable stars respond to clicks.
		bc_Star.enabled = false;

		if (itemsInfo.state == RewardState.Receive)
		{
			bc_Star.enabled = true;
			sp_Star.spriteName = "star_enable";
			obj_Anim.SetActive(true);
		}
		else if(itemsInfo.state == RewardState.Completed)
		{
			sp_Star.spriteName = "star_got";
		}
		else if (itemsInfo.state == default(RewardState))
		{
			sp_Star.spriteName = "star_disable";
		}
		sp_Star.MakePixelPerfect();
		lb_Num.text = itemsInfo.limit.ToString();
		UIEventListener listener = UIEventListener.Get(this.gameObject);
		// The handler reads itemsInfo when the click happens, so a later Init with new data
		// changes what a click does. Assigning onClick replaces any earlier handler instead of
		// adding to it.
		listener.onClick = (go) => 
		{
            if (itemsInfo.state == RewardState.Receive)
            {
                if (callBack != null)
                {
                    callBack(itemsInfo.grade);

                }
            }
		};

	}
    /// <summary>
    /// 领取星星
    /// </summary>
	public void Receive()
	{
		// Receive changes only the sprite, the glow and the collider. itemsInfo.state is left as
		// it was.
		if (itemsInfo.state != RewardState.Receive)
		{
			return;
		}
		if (sp_Star != null)
		{
			sp_Star.spriteName = "star_got";
		}
		obj_Anim.SetActive(false);
		bc_Star.enabled = false;
		sp_Star.MakePixelPerfect();
	}

	#endregion Public Method
}
