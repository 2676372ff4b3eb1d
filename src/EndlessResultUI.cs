/*
 * Collects the endless-mode result screen's buttons, labels, reward and buff parents, and the
 * new-record tween, using fixed child paths under the scene root registered under this type's
 * name.
 */
using UnityEngine;

public class EndlessResultUI {
    public Transform tf_RewardParent;
    public Transform tf_BuffParent;
    public GameObject bt_Back;
    public GameObject bt_Share;
    public GameObject bt_Restart;
    public UILabel lb_Gold;
    public UILabel lb_Best;
    public UILabel lb_Score;
    public UILabel lb_Distance;
    public UILabel lb_RewardNone;
    public UILabel lb_DistanceTitle;
    public UILabel lb_MeterMark;
    public UILabel lb_RewardTitle;
    public UILabel lb_AddGold;
    public UILabel lb_Back;
    public UILabel lb_Restart;
    public TweenScale ts_NewRecord;

    /// <summary>
    /// Each path is resolved once here. If a child is renamed or moved, FindChild returns null and
    /// the following gameObject or GetComponent access throws, so these strings have to match the
    /// scene hierarchy.
    /// </summary>
    public EndlessResultUI() {
        var root = UISystem.Instance.FindSceneRoot(UIName);

        tf_BuffParent = root.FindChild("Success/Side");
        tf_RewardParent = root.FindChild("Success/Bottom/Reward");
        bt_Back = root.FindChild("BackBtn").gameObject;
        bt_Share = root.FindChild("ShareBtn").gameObject;
        bt_Restart = root.FindChild("RestartBtn").gameObject;
        lb_Gold = root.FindChild("Success/Middle/Gold/Label").GetComponent<UILabel>();
        lb_AddGold = root.FindChild("Success/Middle/Gold/Add").GetComponent<UILabel>();
        lb_Best = root.FindChild("Success/Bottom/BestDistance").GetComponent<UILabel>();
        lb_Score = root.FindChild("Success/Middle/Score/Label").GetComponent<UILabel>();
        lb_RewardNone = root.FindChild("Success/Bottom/NoneLabel").GetComponent<UILabel>();
        lb_Distance = root.FindChild("Success/Middle/Distance/Label").GetComponent<UILabel>();
        lb_RewardTitle = root.FindChild("Success/Bottom/Title/Label").GetComponent<UILabel>();
        lb_DistanceTitle = root.FindChild("Success/Middle/Distance/Name").GetComponent<UILabel>();
        lb_MeterMark = root.FindChild("Success/Middle/Distance/MeterMark").GetComponent<UILabel>();
        ts_NewRecord = root.FindChild("Success/Middle/NewRecord").GetComponent<TweenScale>();
    }

    /// <summary>
    /// The type name, used to look up this screen's scene root.
    /// </summary>
    public static string UIName {
        get {
            return typeof(EndlessResultUI).Name;
        }
    }

}
