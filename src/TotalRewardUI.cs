/*
 * Caches the widgets of the TotalRewardUI panel so that a manager can fill them in: title, time
 * and count labels, next-tier texts, a progress slider, the item and star parents, and the close
 * and recharge buttons. Every reference is looked up once in the constructor under the root found
 * by UIName, and nothing here reads or changes them afterwards.
 */
using UnityEngine;
using System;

public class TotalRewardUI
{
    #region UI Member

    public UILabel lb_Title;
    public UILabel lb_TimeName;
    public UILabel lb_TimeValue;
    public UILabel lb_CountName;
    public UILabel lb_CountRecharge;
    public UILabel lb_CountConsume;
    public UILabel lb_NextMax;
    public UILabel lb_NextAgain;
    public UILabel lb_NextReward;
    public UILabel lb_NextRecharge;
    public UILabel lb_NextConsume;
    public UILabel lb_ButtonRecharge;

    public UISlider sd_Progress;

    public UnityEngine.Transform tf_ItemsParent;
    public UnityEngine.Transform tf_StarParent;

    public UnityEngine.GameObject obj_Animation;
    /// <summary>
    /// Nested under Next/Normal, so hiding obj_NextNormal also hides this block whatever its own
    /// active state.
    /// </summary>
    public UnityEngine.GameObject obj_NextConsume;
    /// <summary>
    /// Parent of lb_CountConsume, so toggling it shows or hides that label along with it.
    /// </summary>
    public UnityEngine.GameObject obj_CountConsume;
    public UnityEngine.GameObject obj_NextNormal;
    public UnityEngine.GameObject bt_Close;
    public UnityEngine.GameObject bt_Recharge;

    #endregion

    //UI脚本的命名空间相对路径名
    public static string UIName { get { return typeof(TotalRewardUI).Name; } }

    /// <summary>
    /// A path absent from the hierarchy makes FindChild return null, and the chained .gameObject or
    /// GetComponent then throws a NullReferenceException, so every path must match the prefab.
    /// </summary>
    public TotalRewardUI()
    {
        Transform tf = UISystem.Instance.FindSceneRoot(UIName);

        tf_ItemsParent = tf.FindChild("Animation/BottomInfo/ItemsParent");
        tf_StarParent = tf.FindChild("Animation/TopInfo/Progress/Target");

        obj_Animation = tf.FindChild("Animation").gameObject;
        obj_NextNormal = tf.FindChild("Animation/TopInfo/Next/Normal").gameObject;
        obj_CountConsume = tf.FindChild("Animation/TopInfo/Count/Consume").gameObject;
        obj_NextConsume = tf.FindChild("Animation/TopInfo/Next/Normal/Consume").gameObject;
        bt_Close = tf.FindChild("Animation/ButtonClose").gameObject;
        bt_Recharge = tf.FindChild("Animation/TopInfo/Next/ButtonRecharge").gameObject;

        lb_Title = tf.FindChild("Animation/Title/Label").GetComponent<UILabel>();
        lb_TimeName = tf.FindChild("Animation/TopInfo/Time/Name").GetComponent<UILabel>();
        lb_TimeValue = tf.FindChild("Animation/TopInfo/Time/Label").GetComponent<UILabel>();
        lb_CountName = tf.FindChild("Animation/TopInfo/Count/Name").GetComponent<UILabel>();
        lb_CountRecharge = tf.FindChild("Animation/TopInfo/Count/Recharge").GetComponent<UILabel>();
        lb_CountConsume = tf.FindChild("Animation/TopInfo/Count/Consume/Label").GetComponent<UILabel>();
        lb_NextMax = tf.FindChild("Animation/TopInfo/Next/Max").GetComponent<UILabel>();
        lb_NextAgain = tf.FindChild("Animation/TopInfo/Next/Normal/Again").GetComponent<UILabel>();
        lb_NextReward = tf.FindChild("Animation/TopInfo/Next/Normal/Reward").GetComponent<UILabel>();
        lb_NextRecharge = tf.FindChild("Animation/TopInfo/Next/Normal/Recharge").GetComponent<UILabel>();
        lb_NextConsume = tf.FindChild("Animation/TopInfo/Next/Normal/Consume/Label").GetComponent<UILabel>();
        lb_ButtonRecharge = tf.FindChild("Animation/TopInfo/Next/ButtonRecharge/Label").GetComponent<UILabel>();

        // The slider comes from Progress/Bar, while the star parent above comes from its sibling
        // Progress/Target.
        sd_Progress = tf.FindChild("Animation/TopInfo/Progress/Bar").GetComponent<UISlider>();
    }
}
