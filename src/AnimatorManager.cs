/*
 * Drives an Animator through the integer parameter "ctrlAnimState". Start uses the assigned
 * Animator, else one on this object, else one in its children, and caches the parameter hash. The
 * coroutines, which must be run with StartCoroutine, set the parameter to a sequence of enum
 * values with waits between them.
 */
using UnityEngine;
using System.Collections;

public class AnimatorManager : MonoBehaviour
{
	public Animator m_Animator;
	/// <summary>
	/// Values cast to int in declaration order: Idle is 0 and TurnBack is 9. None (10) tells the
	/// coroutines to stop.
	/// </summary>
	public enum ControlAnimationState
	{
		Idle,
		Run,
		Attack,
		Hurt,
		Death,
		Victory,
		TurnLeft,
		TurnRight,
		Saved,
		TurnBack,
		None,
	}
	private int m_CtrlAnimStateId;

	private void Start()
	{
		if(m_Animator == null) {
			m_Animator = this.GetComponent<Animator>();
			if(m_Animator == null) {
				m_Animator = this.GetComponentInChildren<Animator>();
			}
		}
		m_CtrlAnimStateId = Animator.StringToHash("ctrlAnimState");
	}
	
	private void AnimationState(int value)
	{
		// If no Animator was found, calls do nothing.
		if(m_Animator)
		{
			m_Animator.SetInteger(m_CtrlAnimStateId,value);
		}
	}

	/// <summary>
	/// For example, (Attack, Idle, 0.5f) sets the parameter to 2, then to 0 half a second later.
	/// </summary>
	public IEnumerator SetCtrlAnimState(ControlAnimationState state, ControlAnimationState nextState, float waitTime)
	{
		AnimationState((int)state);
		yield return new WaitForSeconds(waitTime);
		if(nextState != ControlAnimationState.None)
		{
			AnimationState((int)nextState);
		}
	}

	public IEnumerator SetCtrlAnimState(ControlAnimationState state, ControlAnimationState nextState, ControlAnimationState nNextState, float waitTime)
	{
		AnimationState((int)state);
		yield return new WaitForSeconds(waitTime);
		if(nextState != ControlAnimationState.None)
		{
			AnimationState((int)nextState);
			// The same waitTime is used for both gaps.
			yield return new WaitForSeconds(waitTime);
			if(nNextState != ControlAnimationState.None)
			{
				AnimationState((int)nNextState);
			}
		}
	}
}
