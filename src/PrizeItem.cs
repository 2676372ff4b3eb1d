/*
 * Displays one reward item: a quality background, an icon, a count, a name and a fragment marker.
 * It can play a pop-in animation. Child widgets and tweens are looked up once in Start, guarded by
 * m_bInit, and each public setter calls Start first, so setters work before Unity starts the
 * object. The icon setters get the background and icon sprite names from gFunction for the same
 * id. They show the fragment marker for fragment ids except character fragments.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 物品类
/// </summary>
public class PrizeItem : MonoBehaviour
{
    private Transform           m_Transform;
    private GameObject          obj_Fragment;
    private GameObject          obj_Icon;
    private UISprite            sp_Background;
    private UISprite            sp_Icon;
    private UILabel             lb_Num;
    private UILabel             lb_Name;
    private TweenScale          ts_Main;
    private TweenScale          ts_Circle;
    private TweenAlpha          ta_Light;
    private TweenRotation       tr_Main;
    private TweenRotation       tr_Circle;

    /// <summary>
    /// Set by the first Start call, so the child lookups run once whether Unity or a setter
    /// triggers them.
    /// </summary>
    private bool                m_bInit = false;

    public static string Name { get { return typeof (PrizeItem).Name; } }

    void Start ()
    {
        if (!m_bInit)
        {
            m_bInit = true;
            m_Transform = transform;
            obj_Icon            = m_Transform.FindChild("Icon").gameObject;
            obj_Fragment        = m_Transform.FindChild("Fragment").gameObject;
            sp_Icon             = m_Transform.FindChild("Icon").GetComponent<UISprite>();
            sp_Background       = m_Transform.FindChild("Background").GetComponent<UISprite>();
            lb_Num              = m_Transform.FindChild("Num").GetComponent<UILabel>();
            lb_Name             = m_Transform.FindChild("Name").GetComponent<UILabel>();
            ts_Main             = m_Transform.GetComponent<TweenScale>();
            ts_Circle           = m_Transform.FindChild("Circle").GetComponent<TweenScale>();
            ta_Light            = m_Transform.FindChild("Light").GetComponent<TweenAlpha>(); ;
            tr_Main             = m_Transform.GetComponent<TweenRotation>();
            tr_Circle           = m_Transform.FindChild("Circle").GetComponent<TweenRotation>(); ;
        }
	}

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 更新物品图标物品背景图标
    /// </summary>
    /// <param name="iconName">背景图id</param>
    public void SetBackground(string iconName)
    {
        if (!m_bInit)
        {
            Start();
        }
        sp_Background.spriteName = iconName;
    }
    public void SetBackground(UIAtlas atlas, string iconName)
    {
        if (!m_bInit)
        {
            Start();
        }
        sp_Background.atlas         = atlas;
        sp_Background.spriteName    = iconName;
    }

    /// <summary>
    /// 更新物品图标
    /// </summary>
    /// <param name="iconId">物品id</param>
    public void SetIcon(int iconId)
    {
        if (!m_bInit)
        {
            Start();
        }
        // Both sprites are first drawn at native size, then the icon is scaled to 90% so it sits
        // inside the background.
        sp_Background.spriteName    = gFunction.GetQualitySpriteName(iconId.ToString());
        sp_Background.MakePixelPerfect();
        sp_Icon.spriteName          = gFunction.GetIconSpriteName(iconId.ToString());
        sp_Icon.MakePixelPerfect();
        sp_Icon.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        // The marker is only ever switched on in this class, so a reused item keeps it until
        // something else hides it.
        if (gFunction.IsFragmentIdName(iconId.ToString()) && !gFunction.IsCharFragmentIdName(iconId.ToString()))
        {
            obj_Fragment.SetActive(true);
        }
    }
    public void SetIcon(string iconName)
    {
        if (!m_bInit)
        {
            Start();
        }
        sp_Background.spriteName    = gFunction.GetQualitySpriteName(iconName);
        sp_Background.MakePixelPerfect();
        sp_Icon.spriteName          = gFunction.GetIconSpriteName(iconName);
        sp_Icon.MakePixelPerfect();
        sp_Icon.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        if (gFunction.IsFragmentIdName(iconName) && !gFunction.IsCharFragmentIdName(iconName))
        {
            obj_Fragment.SetActive(true);
        }
    }
    public void SetIcon(UIAtlas atlas, string iconName)
    {
        if (!m_bInit)
        {
            Start();
        }
        // The new atlas applies only to the icon. The background's sprite name is looked up in the
        // atlas it already has.
        if (gFunction.IsFragmentIdName(iconName) && !gFunction.IsCharFragmentIdName(iconName))
        {
            obj_Fragment.SetActive(true);
        }
        sp_Background.spriteName    = gFunction.GetQualitySpriteName(iconName);
        sp_Background.MakePixelPerfect();
        sp_Icon.atlas               = atlas;
        sp_Icon.spriteName          = gFunction.GetIconSpriteName(iconName);
        sp_Icon.MakePixelPerfect();
        sp_Icon.transform.localScale = new Vector3(0.9f, 0.9f, 1);
    }

    /// <summary>
    /// 更新物品数据
    /// </summary>
    /// <param name="itemNum">物品数量</param>
    public void SetNum(int itemNum)
    {
        if (!m_bInit)
        {
            Start();
        }
        // A count of 0 clears the label, and 5 shows "x5".
        if (itemNum != 0)
        { 
            lb_Num.text = "x" + itemNum;
        }
        else
        {
            lb_Num.text = string.Empty;
        }
    }

    /// <summary>
    /// 更新物品名字
    /// </summary>
    /// <param name="itemName">物品名字</param>
    public void SetName(string itemName)
    {
        if (!m_bInit)
        {
            Start();
        }
        // Null or empty names clear the label.
        if (itemName != string.Empty && itemName != string.Empty && itemName != null)
        {
            lb_Name.text = itemName;
        }
        else
        {
            lb_Name.text = string.Empty;
        }
    }

    /// <summary>
    /// 播放物品tween
    /// </summary>
    public void PlayMainTween(float itemScale = 0.8f, bool isLight = true)
    {
        // Sets the scale target, and runs Start if needed, before the tweens are reset, so the
        // reset starts from zero scale.
        SetTargetScale(itemScale);
        ts_Main.ResetToBeginning();
        tr_Main.ResetToBeginning();
        ts_Main.PlayForward();
        tr_Main.PlayForward();
        // The light fade starts 0.1 s after the scale and rotation begin.
        StartCoroutine(PlayLightTween());
    }
    private IEnumerator PlayLightTween()
    {
        yield return new WaitForSeconds(0.1f);
        ta_Light.ResetToBeginning();
        ta_Light.PlayForward();
    }
    /// <summary>
    /// Does not call Start, so the item must already be initialized. When the circle rotation
    /// finishes, the circle hides and the count and name labels appear.
    /// </summary>
    private void PlayCircleTween()
    {
        obj_Icon.gameObject.SetActive(true);
        ts_Circle.gameObject.SetActive(true);
        ts_Circle.ResetToBeginning();
        tr_Circle.ResetToBeginning();
        ts_Circle.PlayForward();
        tr_Circle.PlayForward();
        tr_Circle.SetOnFinished(new EventDelegate(delegate
        {
            ts_Circle.gameObject.SetActive(false);
            lb_Num.gameObject.SetActive(true);
            lb_Name.gameObject.SetActive(true);
        }));
    }
    /// <summary>
    /// Shows the count and name labels after a fixed 0.5 s instead of waiting for a tween.
    /// </summary>
    private IEnumerator ShowNameNum()
    {
        yield return new WaitForSeconds(0.5f);
        lb_Num.gameObject.SetActive(true);
        lb_Name.gameObject.SetActive(true);
    }
    private void SetTargetScale(float itemScale = 0.8f)
    {
        if (!m_bInit)
        {
            Start();
        }
        // Scales the item from nothing up to itemScale on every axis, e.g. 0.8 by default.
        ts_Main.from = Vector3.zero;
        ts_Main.to = new Vector3(itemScale, itemScale, itemScale);
    }
}
