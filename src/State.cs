/*
 * Base for the game's states: subclasses override the empty Create, Enter, Update, Exit and
 * Destory hooks, and UpdateStateDone holds one callback a state can run when its work finishes.
 */
using UnityEngine;

public abstract class State
{
    public delegate void UpdateStateHandler();
    public UpdateStateHandler UpdateStateCreate;
    public UpdateStateHandler UpdateStateDone;

    // For instance. 실행 시점 문제로 Com 인스턴스가 만들어 지만 UI인스턴스가 아직 생성되지 않을 시 호출한다.
    public void SetStateDoneEvent(UpdateStateHandler stateEvent)
    {
        // Replaces any earlier callback instead of adding to it.
        UpdateStateDone = stateEvent;
    }

    // Constructor
    protected State()
    {
        // doesn't nothing
    }

    public virtual void Create()
    {
    }

    public virtual void Destory()
    {
    }

    public virtual void Enter()
    {
    }

    public virtual void Update()
    {
        //Doesn't nothing
    }

    public virtual void Exit()
    {
    }
}
