/*
 * Play state: Enter switches shaders to the Curved set and loads the Parkour scene, and once that
 * scene is active it resets game events and starts the ModeSelector instance. Exit unsubscribes
 * and tells ModeSelector to exit.
 */
using UnityEngine;

public class GameState : State
{
    /// <summary>
    /// 상태 이름을 외부에서 호출하기 위해 생성한 프로퍼티
    /// </summary>
    public static string StateName
    {
        get { return typeof(GameState).Name; }
    }

    public override void Create()
    {
    }

    public override void Enter()
    {
        CommonFuns.ReplaceShader(ShaderType.Curved);

        SceneManager.Instance.LoadSceneFinish += OnSceneLoadFinish;
        SceneManager.Instance.ChangeScene("Parkour");
    }

    public override void Exit()
    {
        SceneManager.Instance.LoadSceneFinish -= OnSceneLoadFinish;
        ModeSelector.GetInstance().Exit();
    }

    private void OnSceneLoadFinish(string str)
    {
        GameEvent.Reset();
        ModeSelector.GetInstance().Start();
    }
}
