/*
 * Menu state: Enter hooks a prepare step that restores the Normal shaders and checks the team
 * before the Menu scene loads. Once the scene is active, it shows the level select UI in Mission
 * mode or the main menu UI in Endless mode. Exit removes its UIs.
 */
using UnityEngine;

public class MenuState : State
{
    public bool isFirstEnter = true; //최초로 들어왔는지 판별.

    /// <summary>
    /// 상태 이름을 외부에서 호출하기 위해 생성한 프로퍼티
    /// </summary>
    public static string StateName
    {
        get { return typeof(MenuState).Name; }
    }

    public override void Create()
    {

    }

    public override void Enter()
    {
        SceneManager.Instance.LoadPrepare += OnScenePrepare;
        SceneManager.Instance.LoadSceneFinish += OnSceneLoadFinish;
        SceneManager.Instance.ChangeScene("Menu");
    }

    public override void Exit()
    {
        // LoadPrepare needs no removal here, because SceneManager clears it after each load.
        SceneManager.Instance.LoadSceneFinish -= OnSceneLoadFinish;

        UISystem.Instance.DelUI(MenuUI.UIName);
        UISystem.Instance.DelUI(PetUI.UIName);
        UISystem.Instance.DelUI(CharacterSelectUI.UIName);
    }

    private bool OnScenePrepare()
    {
        CommonFuns.ReplaceShader(ShaderType.Normal);
        TeamManager.Instance.CheckTeam();
        return true;
    }

    private void OnSceneLoadFinish(string str)
    {
        GameDataManager.Instance.PreloadLobbyObject();
        GameDataManager.Instance.ChangeMenuCameraViewNow();

        if (ModeSelector.GetInstance().Mode == ParkourMode.Mission)
        {
            UISystem.Instance.CloseUI(MenuUI.UIName);
            UISystem.Instance.ShowUI(SelectLevelUI.UIName);
        }
        else if (ModeSelector.GetInstance().Mode == ParkourMode.Endless)
            UISystem.Instance.ShowUI(MenuUI.UIName);

        // A pending done callback runs once and is then cleared.
        if (UpdateStateDone != null)
        {
            UpdateStateDone();
            UpdateStateDone = null;
        }

    }
}
