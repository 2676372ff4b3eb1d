/*
 * Shows the sign-in count activity as a vertical list of reward tiers, each with a claim callback,
 * and returns to the activity hub when closed. SignCountActivityUI caches the panel, the close
 * button and the list grid. The manager fills the grid in Init from the SignInCount activity's
 * rewardItemsList, then plays the entrance tween in Open.
 */
using UnityEngine;

public class SignCountActivityUI
{
    public UnityEngine.Transform rootPanel;
    public UnityEngine.Transform rootItems;
    public UnityEngine.GameObject closeBtn;

    public static string UIName { get { return typeof(SignCountActivityUI).Name; } }

    public SignCountActivityUI()
    {
        Transform tempTransform = UISystem.Instance.FindSceneRoot(UIName);
        rootPanel = tempTransform.Find("Anim").transform;
        closeBtn = rootPanel.Find("CloseButton").gameObject;

        rootItems = rootPanel.Find("Scroll View/UIGrid").transform;
    }
}

public class SignCountActivityUIMgr : BaseUIMgr
{
    SignCountActivityUI signCountActivityUI;

    public SignCountActivityUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(SignCountActivityUI.UIName, this);
    }

    public override void Init()
    {
        signCountActivityUI = new SignCountActivityUI();
        SignInCountActivity useActivity = ActivityModule.Instance.GetActivity(ActivityType.SignInCount) as SignInCountActivity;

        // The same sign-in count is shown against each tier's limit, e.g. "3/7" on a seven-day
        // tier.
        int currentSign = useActivity.GetCurrentRecord();
        for (int i = 0; i < useActivity.rewardItemsList.Count; i++)
        {
            GameObject rewardItem = GameObject.Instantiate(Resources.Load("UI/Item/GameRewardItem")) as GameObject;
            GameRewardItem cItem = rewardItem.GetComponent<GameRewardItem>();
            // On a claim, the tier is looked up again by grade after GetReward, so that its items
            // can be reported to the SDK.
            cItem.Init(useActivity.rewardItemsList[i], (int grade) =>
            {
                useActivity.GetReward(grade);

                RewardItems ri = useActivity.rewardItemsList.Find(o => { return o.grade == grade; });
                SDKManager.Instance.UMActivityBonus(ri.items);
            }
            , string.Format("第{0}天", useActivity.rewardItemsList[i].limit)
            , string.Format("{0}/{1}", currentSign, useActivity.rewardItemsList[i].limit)
            , ActivityType.SignInCountReward);

            rewardItem.transform.parent = signCountActivityUI.rootItems;
            rewardItem.transform.localScale = Vector3.one;
            // Rows step down 120 units from y = 220: tier 0 sits at 220, tier 1 at 100 and tier 2
            // at -20.
            rewardItem.transform.localPosition = new Vector3(0, 220f - 120f * i, 0f);
        }

        UIEventListener.Get(signCountActivityUI.closeBtn).onClick = (GameObject go) =>
        {
            UISystem.Instance.DelUI(SignCountActivityUI.UIName);
            // Closing removes this UI and reopens the activity hub.
            UISystem.Instance.ShowUI(ActivityUI.UIName);
        };
    }

    public override void Open()
    {
        // Bounces the panel in from x = -400 to 0, with y held at -37 throughout.
        CommonFuns.PlayTweenBounceInAnim(signCountActivityUI.rootPanel.gameObject, 0.4f, new Vector3(-400f, -37f, 0f), new Vector3(0, -37f, 0), null);
    }

    public override void Close()
    {
       
    }

    public override void Destroy()
    {
      
    }
}
