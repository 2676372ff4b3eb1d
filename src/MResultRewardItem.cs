/*
 * Displays one flip-card result reward: a 1-based slot number, the gold gained, and a selected
 * marker for a card already flipped.
 */
using UnityEngine;

public class MResultRewardItem : MonoBehaviour 
{
	Transform m_Transform;
	GameObject obj_Selected;
	UILabel lb_RewardGold;
	UILabel lb_Index;

	bool m_bInit;

	public static string Name { get { return typeof(MResultRewardItem).Name; } }

	void Start () 
	{
		m_bInit = true;
		if(m_Transform == null) {
			m_Transform = transform;
		}
		obj_Selected = m_Transform.FindChild("Finish/Selected").gameObject;
		lb_RewardGold = m_Transform.FindChild("Label").GetComponent<UILabel>();
		lb_Index = m_Transform.FindChild("Index/Label").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 设置翻牌奖励信息
	/// </summary>
	/// <param name="index">索引</param>
	/// <param name="rewardGold">奖励金币</param>
	/// <param name="finish">是否已翻过牌</param>
	public void SetInfo(int index, int rewardGold, bool finish = false)
	{
		// Called first because it runs Start when needed, so the labels below are found before
		// use.
		SetFinishState(finish);
		// Index is zero-based; index 2 is shown as "3".
		this.lb_Index.text = "" + (index + 1) ;
		this.lb_RewardGold.text = "+ " + rewardGold;
	}

	public void SetFinishState(bool finish = false)
	{
		if(!m_bInit) {
			Start();
		}
		this.obj_Selected.SetActive(finish);
	}
}
