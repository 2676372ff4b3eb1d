/*
 * Shows a popup with a score and an optional combo count, and removes itself once the value stops
 * changing. SetValue credits the score and resets a 1.35-second countdown, which Update lowers
 * each frame. The Move coroutine starts on the first Update, waits at least one second, and then
 * waits until the countdown falls to 0.05, so each new SetValue keeps the popup alive longer. It
 * then hides the combo, slides and shrinks the score toward the score background's position, and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComboScore : MonoBehaviour {
	
	private float fChangeFlagTime = 1.35f;
	private bool bIsMove = false;
	private bool bInit = false;
	private int scoreValue;
	
	private GameObject score;
	private UILabel scoreValueLabel;
	
	private GameObject combo;
	private UILabel comboValueLabel;
	
	private Vector3 v3AnimStartPos;
	
	// Use this for initialization
	void Start () {
		bIsMove = false;
		
		v3AnimStartPos = UISystem.Instance.gameUIMgr.GetScoreBg().transform.localPosition;
		v3AnimStartPos.z = 0;

		// SetValue can run before Start, so both call Init through the bInit guard and the child
		// lookups happen only once.
		if(!bInit)
		{
			Init();
		}
	}
	
	private void Init()
	{
		combo = this.gameObject.transform.Find("Combo").gameObject;
		comboValueLabel = combo.transform.Find("Value").GetComponent<UILabel>();
		
		score = this.gameObject.transform.Find("Score").gameObject;
		scoreValueLabel = score.transform.Find("Value").GetComponent<UILabel>();
		
		bInit = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!bIsMove)
		{
			StartCoroutine(Move());
			bIsMove = true;
		}
		
		fChangeFlagTime -= Time.deltaTime;
	}
	
	private void NpcScoreMove()
	{
		TweenPosition tp = TweenPosition.Begin(score.gameObject, 0.4f, v3AnimStartPos);
		tp.method = UITweener.Method.EaseInOut;
		
		iTween.ScaleTo(score, iTween.Hash(
			"time", 0.4f,
			"scale", new Vector3(0.3f, 0.3f, 0.3f)));
	}
	
	private void AddScore()
	{
		MoneyAndScoreControll.GetInstance().AdditionScoreByNpc( scoreValue );
	}
	
	private IEnumerator Move()
	{
		yield return new WaitForSeconds(1);
		
		// Polls once per frame; after a single SetValue this wait ends about 1.3 seconds after the
		// countdown was reset.
		while(fChangeFlagTime > 0.05f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		combo.SetActive(false);
		
		yield return new WaitForSeconds(0.15f);
		NpcScoreMove();
		yield return new WaitForSeconds(0.5f);
		
		Destroy(this.gameObject);
	}
	
	public void SetValue(int comboValue, int scoreValue)
	{
		if(!bInit)
		{
			Init();
		}
		
		fChangeFlagTime = 1.35f;

		this.scoreValue = scoreValue;
		scoreValueLabel.text = scoreValue.ToString();
		
		AddScore();

		iTween.PunchScale(scoreValueLabel.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.5f);
		
		// A combo of 1 or less is hidden rather than shown as "1".
		if(comboValue > 1)
		{
			combo.SetActive(true);
			comboValueLabel.text = comboValue.ToString();
			
			iTween.PunchScale(comboValueLabel.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.5f);
		}
		else
		{
			combo.SetActive(false);
		}
	}
}
