/*
 * Shows one month-card reward entry: a sprite chosen from the reward id and an x count label, each
 * looked up on first use.
 */
using UnityEngine;

public class MonthCardReward : MonoBehaviour 
{
	UISprite monthCardValue;
	UILabel monthCardNum;
    // Use this for initialization
    void Start () {
	
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }
    public void SetMonthCard(int id)
    {
        if (monthCardValue == null)
        {
            monthCardValue = transform.FindChild("Value").GetComponent<UISprite>();
        }
        string iconName = string.Empty;
        // Checks run in order and each later match overwrites the name, so ids 0 and 1 always end
        // as gold and diamond; an id that matches nothing leaves an empty sprite name.
        if (ActiveItemModule.Instance.IsActiveItem((ActiveItemType)id))
            iconName = ActiveItemModule.Instance.GetActiveItem((ActiveItemType)id).iconName;

        if(PassiveItemModule.GetInstance().IsPassiveItem((PassiveItemType)id))
            iconName = PassiveItemModule.GetInstance().GetPassiveItem((PassiveItemType)id).iconName;

        if (FragmentModule.GetInstance().IsFragment(id))
            iconName = FragmentModule.GetInstance().GetFragmentData(id).fragment.iconName;

        if (id == 0)
            iconName = "icon_gold";

        if (id == 1)
            iconName = "icon_diamond";

        monthCardValue.spriteName = iconName;
    }

    public void SetMonthCardNum(int num)
    {
        if (monthCardNum == null)
        {
            monthCardNum = transform.FindChild("Num").GetComponent<UILabel>();
        }

        // For example, num 10 shows "x10".
        monthCardNum.text = ("x" + num.ToString());

    }
}
