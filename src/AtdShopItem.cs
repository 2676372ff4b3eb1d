/*
 * One reward tile used in two modes: a daily sign-in entry set up by AttendanceInit, or a
 * purchasable recharge pack set up by RechargeInit. Each mode shows its own button, hides the
 * other, and stores a callback. That callback receives the day number or the RechargeData when the
 * button is clicked. Child lookups happen once in Start, guarded by m_bInit. Every public method
 * calls Start first if it has not run yet, so a tile can be filled right after instantiation.
 */
using UnityEngine;

public class AtdShopItem : MonoBehaviour
{
    public static string Name { get { return typeof(AtdShopItem).Name; } }

    System.Action<int> m_AttendanceEvent;
    System.Action<RechargeData> m_RechargeEvent;

    Transform m_Transform;

    GameObject obj_Received;
    GameObject obj_RechargeDiscount;

    GameObject bt_RechargePrice;
    GameObject bt_AttendanceDay;

    UISprite sp_Quality;
    UISprite sp_Icon;
    UILabel lb_Description;
    UILabel lb_RechargePrice;
    UILabel lb_AttendanceDay;
    UILabel lb_RechargeDiscount;
    UILabel lb_Num;

    /// <summary>
    /// Guards the one-time lookup in Start, which the public methods may call before Unity does.
    /// </summary>
    bool m_bInit = false;
    int m_AttendanceDay = 0;
    RechargeData m_RechargeData = new RechargeData();

    void Start()
    {
        if (m_bInit == false)
        {
            m_bInit = true;

            if (m_Transform == null)
            {
				m_Transform = transform;
            }
            obj_Received = m_Transform.FindChild("Received").gameObject;
            obj_RechargeDiscount = m_Transform.FindChild("RechargeDiscount").gameObject;

            bt_RechargePrice = m_Transform.FindChild("RechargePrice").gameObject;
            bt_AttendanceDay = m_Transform.FindChild("AttendanceDay").gameObject;

            sp_Quality = m_Transform.FindChild("Quality").GetComponent<UISprite>();
            sp_Icon = m_Transform.FindChild("Icon").GetComponent<UISprite>();
            lb_Num = m_Transform.FindChild("Num").GetComponent<UILabel>();
            lb_Description = m_Transform.FindChild("Description").GetComponent<UILabel>();
            lb_RechargePrice = m_Transform.FindChild("RechargePrice/Label").GetComponent<UILabel>();
            lb_AttendanceDay = m_Transform.FindChild("AttendanceDay/Label").GetComponent<UILabel>();
            lb_RechargeDiscount = m_Transform.FindChild("RechargeDiscount/Label").GetComponent<UILabel>();

            UIEventListener.Get(bt_AttendanceDay).onClick = AttendanceDayClicked;
            UIEventListener.Get(bt_RechargePrice).onClick = RechargePriceClicked;

            obj_RechargeDiscount.SetActive(false);
        }
    }

    /// <summary>
    /// A null clickEvent keeps any handler stored earlier rather than clearing it.
    /// </summary>
    public void AttendanceInit(SignInItem signInItem, System.Action<int> clickEvent)
    {
        if (m_bInit == false)
            Start();

        m_AttendanceDay = signInItem.day;

        sp_Quality.spriteName = gFunction.GetQualitySpriteName(signInItem.item.id.ToString());
        sp_Quality.MakePixelPerfect();
        sp_Icon.spriteName = gFunction.GetIconSpriteName(signInItem.item.id.ToString());
        sp_Icon.MakePixelPerfect();
        sp_Icon.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
        lb_Num.text = "x" + signInItem.item.num;
        lb_Description.text = ItemModule.Instance.GetItemName(signInItem.item) + "x" + signInItem.item.num;
        lb_AttendanceDay.text = AttendanceDayInfo(signInItem.day);

        bt_AttendanceDay.SetActive(true);
        if (bt_RechargePrice.activeSelf)
        {
            bt_RechargePrice.SetActive(false);
        }

        if (clickEvent != null)
        {
            m_AttendanceEvent = clickEvent;
        }
    }

    /// <summary>
    /// Only true has any effect. The button and its collider are disabled so the tile cannot be
    /// clicked, and the Received marker appears. Passing false leaves the tile unchanged.
    /// </summary>
    public void SetAttendanceReceived(bool received = false)
    {
        if (m_bInit == false)
            Start();

        if (received)
        {
            UIButton btn = bt_AttendanceDay.GetComponent<UIButton>();
            BoxCollider groupCollider = bt_AttendanceDay.GetComponent<BoxCollider>();

            if (btn != null)
            {
                btn.enabled = false;
            }
            if (groupCollider != null)
            {
                groupCollider.enabled = false;
            }
            obj_Received.SetActive(true);
        }
    }

    void AttendanceDayClicked(GameObject btn)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        if (m_AttendanceEvent != null)
        {
            m_AttendanceEvent(m_AttendanceDay);
        }
    }

    /// <summary>
    /// Returns null for days above 10. Otherwise it takes the Attendance_Day text and replaces "@@"
    /// with the text stored under a two-digit key, so day 3 looks up "Chi_Num_03".
    /// </summary>
    string AttendanceDayInfo(int day)
    {
        if (day > 10)
            return null;

        string date = LanguageManager.Instance.XMLGetText("Attendance_Day");
        string key = LanguageManager.Instance.XMLGetText("Chi_Num_" + day.ToString("D2"));

        return date.Replace("@@", key);
    }

    public void RechargeInit(RechargeData data, int price, System.Action<RechargeData> clickEvent)
    {
        if (m_bInit == false)
            Start();

        m_RechargeData = data;

        // The quality sprite here comes from ItemModule's quality for the item, whereas attendance
        // tiles derive it from the item id.
        sp_Quality.spriteName = gFunction.GetQualitySpriteName(ItemModule.Instance.GetItemQuality(data.item));
        sp_Quality.MakePixelPerfect();
        sp_Icon.spriteName = RechargeIconSpriteName(data.item);
        sp_Icon.MakePixelPerfect();
        sp_Icon.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
        lb_Num.text = "x" + data.item.num;

        lb_Description.text = ItemModule.Instance.GetItemName(data.item) + "x" + data.item.num;
        lb_RechargePrice.text = LanguageManager.Instance.XMLGetText("Recharge_Item_Price").Replace("@@", price.ToString());

        bt_RechargePrice.SetActive(true);
        if (bt_AttendanceDay.activeSelf)
        {
            bt_AttendanceDay.SetActive(false);
        }

        if (clickEvent != null)
        {
            m_RechargeEvent = clickEvent;
        }
    }

    /// <summary>
    /// The discount badge is hidden in Start and shown only here, with the bare number as its text.
    /// </summary>
    public void SetRechargeDiscount(int discount)
    {
        if (m_bInit == false)
            Start();

        lb_RechargeDiscount.text = discount.ToString();
        obj_RechargeDiscount.SetActive(true);
    }

    void RechargePriceClicked(GameObject btn)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        if (m_RechargeEvent != null)
        {
            m_RechargeEvent(m_RechargeData);
        }
    }

    /// <summary>
    /// Currency packs get a tiered icon based on the amount, built from the lowercased CurrencyType
    /// name. Gold up to 10000 uses "icon_gold_01", and more uses "_02". Diamonds up to 100 use
    /// "_01", up to 300 use "_02", and above that "_03", so 250 diamonds gives "icon_diamond_02".
    /// Any other item type falls back to the icon for its item id.
    /// </summary>
    string RechargeIconSpriteName(GameItem item)
    {
        ItemModule.GameItemType itemType = (ItemModule.GameItemType)item.type;

        switch (itemType)
        {
            case ItemModule.GameItemType.Gold:
                if (item.num <= 10000)
                    return "icon_" + CurrencyType.Gold.ToString().ToLower() + "_01";
                else
                    return "icon_" + CurrencyType.Gold.ToString().ToLower() + "_02";
            case ItemModule.GameItemType.Diamond:
                if (item.num <= 100)
                    return "icon_" + CurrencyType.Diamond.ToString().ToLower() + "_01";
                else if (item.num <= 300)
                    return "icon_" + CurrencyType.Diamond.ToString().ToLower() + "_02";
                else if (item.num <= 500)
                    return "icon_" + CurrencyType.Diamond.ToString().ToLower() + "_03";
                else
                    return "icon_" + CurrencyType.Diamond.ToString().ToLower() + "_03";
            default:
                return gFunction.GetIconSpriteName(item.id.ToString());
        }
    }
}
