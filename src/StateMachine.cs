/*
 * The game's state machine, owned by Boot. Initialize creates the five states (CheckUpdate, Login,
 * Menu, Game, Character) by their StateName, shows the logo screen for LogoUIMgr.LogoTime seconds,
 * then removes it and enters the update check. ChangeState exits the current state and enters the
 * named one (also when it is the current one: it is exited and entered again); SetCurrentState
 * makes a state current without running Exit or Enter; Update ticks the current state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Common
{
    public class StateMachine
    {
        private Dictionary<string, State> stateDict = new Dictionary<string, State>();
        private State currentState = null;

        /// <summary>
        /// 创建所有状态并开始: 显示Logo, 结束后进入更新检查
        /// </summary>
        public void Initialize()
        {
            AddState(CheckUpdateState.StateName, new CheckUpdateState());
            AddState(LoginState.StateName, new LoginState());
            AddState(MenuState.StateName, new MenuState());
            AddState(GameState.StateName, new GameState());
            AddState(CharacterState.StateName, new CharacterState());

            UISystem.Instance.ShowUI(LogoUI.UIName);
            Scheduler.Instance.AddTimer(UISystem.Instance.logoUIMgr.LogoTime, false, OnLogoFinish);
        }

        private void AddState(string name, State state)
        {
            if (stateDict.ContainsKey(name)) return;

            stateDict.Add(name, state);
            state.Create();
        }

        private void OnLogoFinish()
        {
            UISystem.Instance.DelUI(LogoUI.UIName);
            ChangeState(CheckUpdateState.StateName);
        }

        /// <summary>
        /// 退出当前状态并进入指定状态
        /// </summary>
        public void ChangeState(string name)
        {
            State state;
            if (!stateDict.TryGetValue(name, out state))
            {
                Debug.LogError("StateMachine: no state named " + name);
                return;
            }

            if (currentState != null)
            {
                currentState.Exit();
            }

            currentState = state;
            currentState.Enter();
        }

        /// <summary>
        /// 设置当前状态, 不执行 Exit / Enter
        /// </summary>
        public void SetCurrentState(string name)
        {
            State state;
            if (!stateDict.TryGetValue(name, out state))
            {
                Debug.LogError("StateMachine: no state named " + name);
                return;
            }

            currentState = state;
        }

        /// <summary>
        /// 设置指定状态的完成回调
        /// </summary>
        public void SetStateDoneEvent(string name, State.UpdateStateHandler stateEvent)
        {
            State state;
            if (stateDict.TryGetValue(name, out state))
            {
                state.SetStateDoneEvent(stateEvent);
            }
        }

        /// <summary>
        /// 每帧由 Boot 调用
        /// </summary>
        public void Update()
        {
            if (currentState != null)
            {
                currentState.Update();
            }
        }
    }
}
