/*
 * Shows a floating "+N" gold reward. SetRewardGoldLabel finds the reward label on first use and
 * sets its text. UpdateRewardStarGoldLabel then tweens from the last total to the new one and
 * reveals the label. When the tween ends, RestartNum hides the label, stores the new total and
 * replays its position and fade tweens.
 */
using UnityEngine;

public class GameAnimControl : MonoBehaviour
{
    /// <summary>
    /// Static, so the start value of each count tween is shared by every instance.
    /// </summary>
    public static int Gold = 0;
    private GameObject rewardGold;
    private UILabel rewardGoldLabel;
    private int currentGoldNum;

    void OnUpdateGold(int value)
    {
    }

    public void UpdateRewardStarGoldLabel(int num)
    {
        currentGoldNum = num;

       

        // rewardGold is looked up only in SetRewardGoldLabel, so that call must come first; the
        // tween runs 0.35 s and calls RestartNum when done.
        iTween.ValueTo(gameObject,iTween.Hash("time",0.35f,"from",Gold,"to",num,
            "onupdate","OnUpdateGold","onupdatetarget",gameObject,
            "oncomplete","RestartNum","oncompletetarget",gameObject));
        rewardGold.SetActive(true);
    }

    void RestartNum()
    {
        rewardGold.SetActive(false);

        Gold = currentGoldNum;

        TweenPosition tp = rewardGold.GetComponent<TweenPosition>();
        TweenAlpha tf = rewardGold.GetComponent<TweenAlpha>();
        tp.ResetToBeginning();
        tp.PlayForward();
        tf.ResetToBeginning();
        tf.PlayForward();

        // Position and colour are then set directly to (100, -210, 0) and opaque white.
        rewardGold.transform.localPosition = new Vector3(100, -210, 0);
        rewardGoldLabel.color = new Color(1, 1, 1, 1);
        
    }

    public void SetRewardGoldLabel(int num)
    {
        if (rewardGold == null)
        {
           
            rewardGold = gameObject.transform.FindChild("Game/UpBg/Gold/RewardGold").gameObject;
            rewardGoldLabel = rewardGold.transform.GetComponent<UILabel>();
        }

        rewardGoldLabel.text = "+" + num.ToString();
    }
}
