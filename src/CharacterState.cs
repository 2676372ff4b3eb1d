/*
 * Character-select state: Enter subscribes to the scene-load finish event and then loads the Menu
 * scene, and once that scene is active it shows the character select UI; Exit unsubscribes and
 * removes that UI.
 */
using UnityEngine;

/// <summary>
/// 캐릭터 선택-능력치 상태.
/// </summary>
public class CharacterState : State
{
    /// <summary>
    /// 상태 이름을 외부에서 호출하기 위해 생성한 프로퍼티
    /// </summary>
    public static string StateName
    {
        get { return typeof(CharacterState).Name; }
    }

    public override void Create()
    {

    }

    public override void Enter()
    {
        SceneManager.Instance.LoadSceneFinish += OnSceneLoadFinish;
        SceneManager.Instance.ChangeScene("Menu");
    }

    public override void Exit()
    {
        SceneManager.Instance.LoadSceneFinish -= OnSceneLoadFinish;

        UISystem.Instance.DelUI(CharacterSelectUI.UIName);
    }

    void OnSceneLoadFinish(string str)
    {
        UISystem.Instance.ShowUI(CharacterSelectUI.UIName);
    }
}
