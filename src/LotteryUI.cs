/*
 * Holds references to the lottery panel under its scene root. These cover the animated purchase
 * view, with single and multi draw buttons, prices and a close button, and the success panel, with
 * a reward parent, name, title, and again and confirm buttons. Every lookup uses a fixed child
 * path, so a renamed node makes this constructor throw when it reads a missing child.
 */
using UnityEngine;

public class LotteryUI
{
    public Transform tf_SuccessReward;
    public GameObject obj_Main;
    public GameObject obj_Animation;
    public GameObject obj_SuccessPanel;
    public GameObject obj_SinglePrice;
    public GameObject bt_Single;
    public GameObject bt_More;
    public GameObject bt_SuccessAgain;
    public GameObject bt_SuccessConfirm;
    public GameObject bt_MoreIos;
    public GameObject bt_Close;
    public UILabel lb_SinglePrice;
    public UILabel lb_Single;
    public UILabel lb_More;
    public UILabel lb_MoreIos;
    public UILabel lb_MorePrice;
    public UILabel lb_SuccessName;
    public UILabel lb_SuccessTitle;
    public UILabel lb_SuccessAgain;
    public UILabel lb_SuccessConfirm;
    public UILabel lb_MorePriceIos;

    public LotteryUI()
    {
        Transform branch = UISystem.Instance.FindSceneRoot(UIName);
        tf_SuccessReward = branch.FindChild("SuccessPanel/RewardParent");
        // The main object is the panel root itself, not a child.
        obj_Main = branch.gameObject;
        obj_Animation = branch.FindChild("Animation").gameObject;
        obj_SuccessPanel = branch.FindChild("SuccessPanel").gameObject;
        // Price container for the single draw; its text is lb_SinglePrice.
        obj_SinglePrice = branch.FindChild("Animation/Single/Price").gameObject;
        bt_More = branch.FindChild("Animation/More/BuyButton").gameObject;
        bt_Single = branch.FindChild("Animation/Single/BuyButton").gameObject;
        // The multi draw has a second buy-button variant beside the regular one, each with its own
        // label and price.
        bt_MoreIos = branch.FindChild("Animation/More/BuyButtonIos").gameObject;
        bt_SuccessAgain = branch.FindChild("SuccessPanel/AgainButton").gameObject;
        bt_SuccessConfirm = branch.FindChild("SuccessPanel/ConfirmButton").gameObject;
        bt_Close = branch.FindChild("Animation/Close").gameObject;
        lb_SinglePrice = branch.FindChild("Animation/Single/Price/Label").GetComponent<UILabel>();
        lb_Single = branch.FindChild("Animation/Single/BuyButton/Label").GetComponent<UILabel>();
        lb_More = branch.FindChild("Animation/More/BuyButton/Label").GetComponent<UILabel>(); 
        lb_MorePrice = branch.FindChild("Animation/More/BuyButton/Price").GetComponent<UILabel>();
        lb_SuccessName = branch.FindChild("SuccessPanel/Name").GetComponent<UILabel>();
        lb_SuccessTitle = branch.FindChild("SuccessPanel/Title/Label").GetComponent<UILabel>();
        lb_SuccessAgain = branch.FindChild("SuccessPanel/AgainButton/Label").GetComponent<UILabel>();
        lb_SuccessConfirm = branch.FindChild("SuccessPanel/ConfirmButton/Label").GetComponent<UILabel>();
        lb_MoreIos = branch.FindChild("Animation/More/BuyButtonIos/Label").GetComponent<UILabel>();
        // lb_MorePrice sits on BuyButton/Price, but this variant's price label is one level
        // deeper, under Price/Label.
        lb_MorePriceIos = branch.FindChild("Animation/More/BuyButtonIos/Price/Label").GetComponent<UILabel>();
       
    }

    public static string UIName { get { return typeof(LotteryUI).Name; } }
}
