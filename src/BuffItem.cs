/*
 * Shows a buff badge with a percentage label and an info bubble that presses toggle. Init chooses
 * the fragment or gold look. Child lookups run once in Start, and Init and ActiveInfo call Start
 * themselves if it has not run yet.
 */
using UnityEngine;

public class BuffItem : MonoBehaviour
{
    public static string Name { get { return typeof(BuffItem).Name; } }

    Transform tf_Main;

    GameObject obj_InfoView;

    UISprite sp_BuffType;
    UISprite sp_InfoView;

    UILabel lb_AddPercent;
    UILabel lb_InfoView;

    bool m_bInit = false;

    bool m_bPressFlag = false;     // 触摸Bool

    void Start()
    {
        if (m_bInit == false)
        {
            m_bInit = true;

            if (tf_Main == null)
            {
                tf_Main = transform;
            }
            obj_InfoView = tf_Main.FindChild("InfoView").gameObject;

            sp_BuffType = tf_Main.FindChild("Background").GetComponent<UISprite>();
            sp_InfoView = tf_Main.FindChild("InfoView/Background").GetComponent<UISprite>();

            lb_AddPercent = tf_Main.FindChild("Label").GetComponent<UILabel>();
            lb_InfoView = tf_Main.FindChild("InfoView/Label").GetComponent<UILabel>();
        }
    }

    public void Init(CurrencyType type, string info, int percent = 100)
    {
        if( m_bInit == false ) Start();

        // CurrencyType.Fragment gets the buff_fragment sprite and its own text and outline
        // colours. Every other type is shown as the gold buff.
        if (type == CurrencyType.Fragment)
        {
            sp_BuffType.spriteName = "buff_fragment";

			lb_AddPercent.color = CommonFuns.RGBToColor(255, 239, 0);
			lb_AddPercent.effectColor = CommonFuns.RGBToColor(75, 17, 13);
        }
        else
        {
            sp_BuffType.spriteName = "buff_gold";
			lb_AddPercent.color = CommonFuns.RGBToColor(144, 255, 0);
			lb_AddPercent.effectColor = CommonFuns.RGBToColor(5, 42, 11);
        }

        // Replaces "@@" in the Item_Add_Precent text with the percent, which defaults to 100.
        lb_AddPercent.text = LanguageManager.Instance.XMLGetText("Item_Add_Precent").Replace("@@", percent.ToString());
        lb_InfoView.text = info;

        // The bubble background is sized to the label's width plus 10.
        sp_InfoView.width = lb_InfoView.width + 10;
    }

    /// <summary>
    /// Each call flips the flag, so successive presses alternate between showing and hiding the
    /// info bubble.
    /// </summary>
    public void OnPress()
    {
        m_bPressFlag = !m_bPressFlag;
        ActiveInfo(m_bPressFlag);
    }

    void ActiveInfo(bool state)
    {
        if( m_bInit == false ) Start();
        
        obj_InfoView.SetActive(state);
    }
}
