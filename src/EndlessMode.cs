/*
 * Game mode for an endless run. Enter shows the in-game UI, takes over the player's game-flow
 * callbacks and launches the game: a 3-2-1 countdown (no goal banner as in a mission), then the
 * run, which only ends in a death the player does not revive from. InGameScriptCS.failGame then
 * reports GameOver, and this mode replaces the in-game UI with the endless result screen, giving
 * it the gift-box rewards, the run's gold and score (with their bonuses) and the distance. The
 * fragments and props won from the boxes are granted here; the result screen itself only shows
 * them and credits the gold.
 * Exit deletes the in-game UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessMode : BaseMode
{
    private InGameScriptCS hInGameScriptCS;
    private ControllerScriptCS hControllerScriptCS;

    public override void Enter()
    {
        GameDataManager.Instance.allowToCreateElement = true;

        UISystem.Instance.ShowUI(GameUI.UIName);

        GameObject playerObj = GameObject.Find("Player");
        hInGameScriptCS = (InGameScriptCS)playerObj.GetComponent(typeof(InGameScriptCS));
        hControllerScriptCS = (ControllerScriptCS)playerObj.GetComponent(typeof(ControllerScriptCS));

        // Wired before the launch, so the player's ReadyToStart finds them.
        hInGameScriptCS.GameReady = GameReady;
        hInGameScriptCS.GameEndCountDown = GameEndCountDown;
        hInGameScriptCS.GameComplete = null;
        hInGameScriptCS.GameOver = GameOver;

        hInGameScriptCS.LaunchGame();
    }

    public override void Exit()
    {
        UISystem.Instance.DelUI(GameUI.UIName);
    }

    /// <summary>
    /// 准备: the camera follows the run and the countdown starts at once.
    /// </summary>
    private void GameReady()
    {
        GameObject.Find("Main Camera").GetComponent<CameraControllerCS>().SetCameraState(CameraControllerCS.CameraState.Gameplay);
        UISystem.Instance.gameUIMgr.SetGameUIOnOrOff(true);
        hInGameScriptCS.StartCountDown();
    }

    private void GameEndCountDown()
    {
        hControllerScriptCS.StartRun();
        TeamManager.Instance.PlayCharacterTagSound(false, 0);
    }

    /// <summary>
    /// The run is over (failGame has produced the box rewards and the result's gold and score).
    /// </summary>
    private void GameOver()
    {
        List<BoxRewardItem> rewardItems = GamingRewardModule.GetInstance().GetRewardItemList();
        GrantRewardItems(rewardItems);

        UISystem.Instance.CloseUI(GameUI.UIName);
        UISystem.Instance.ShowUI(EndlessResultUI.UIName);
        UISystem.Instance.endlessResultUIMgr.SetResultInfo(rewardItems,
            MoneyAndScoreControll.GetInstance().GetGold(),
            MoneyAndScoreControll.GetInstance().GetScoreAddition(),
            (int)hControllerScriptCS.getCurrentMileage());
    }

    /// <summary>
    /// Fragments and props go to the player's stock. The money entry is the boxes' gold, already in
    /// the run's gold that the result screen credits.
    /// </summary>
    private void GrantRewardItems(List<BoxRewardItem> rewardItems)
    {
        foreach (BoxRewardItem item in rewardItems)
        {
            if (item.type == GameRewardItemType.Fragment)
            {
                ItemModule.Instance.AddItem(new GameItem((int)ItemModule.GameItemType.Fragment, item.id, item.count));
            }
            else if (item.type == GameRewardItemType.ActiveItem)
            {
                ItemModule.Instance.AddItem(new GameItem((int)ItemModule.GameItemType.ActiveProp, item.id, item.count));
            }
        }
    }
}
