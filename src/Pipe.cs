/*
 * Pipe obstacle that hooks two triggers each time it is registered. The enable trigger sets the
 * ground-detect height back to 20 after 2 seconds if controls are enabled by then. The disable
 * trigger re-enables controls if the pipe is broken or the player is not ducking, and otherwise
 * lowers the ground-detect height to 5.
 */
using UnityEngine;
using System.Collections;

public class Pipe : NormalObstacle
{
    public EnableCtrlTrigger enableCtrlTrigger;
    public DisableCtrlTrigger disableCtrlTrigger;

    public override void Register()
    {
        base.Register();

        if (enableCtrlTrigger)
        {
            // Assignment replaces any earlier action, so re-registering a reused pipe does not
            // stack handlers.
            enableCtrlTrigger.TAction = () => { StartCoroutine(ResetGroundDetectHeightLater()); };
        }

        if (disableCtrlTrigger)
        {
            disableCtrlTrigger.TAction = () =>
            {
                if (isBroken || !GameDataManager.Instance.hControllerScriptCS.InDuckState)
                {
                    GameDataManager.Instance.hControllerScriptCS.bControlsEnabled = true;
                }
                else
                {
                    GameDataManager.Instance.hControllerScriptCS.GroudDetectHeight = 5f;
                }
            };
        }
    }

    private IEnumerator ResetGroundDetectHeightLater()
    {
        yield return new WaitForSeconds(2f);
        if (GameDataManager.Instance.hControllerScriptCS.bControlsEnabled)
        {
            GameDataManager.Instance.hControllerScriptCS.GroudDetectHeight = 20;
        }
    }
}
