// Stand-in for NGUI's UIWidgetContainer, UIButtonColor and UIButton: the button's enabled state, sprite and click delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    /// <summary>The object whose widget shows the button's state; the button's own object when not set.</summary>
    public GameObject tweenTarget;

    protected UISprite mSprite;
    protected bool mInitDone;

    protected void Awake()
    {
        if (!mInitDone)
            OnInit();
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null)
            tweenTarget = gameObject;
        mSprite = tweenTarget.GetComponent<UISprite>();
    }
}

public class UIButton : UIButtonColor
{
    /// <summary>The button being clicked while its onClick delegates run.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    protected override void OnInit()
    {
        base.OnInit();
        if (mSprite != null && mNormalSprite == null)
            mNormalSprite = mSprite.spriteName;
    }

    /// <summary>Whether the button takes clicks: the component is enabled and its collider (if any) too.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
                return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value)
                return;
            Collider col = GetComponent<Collider>();
            if (col != null)
                col.enabled = value;
            else
                enabled = value;
        }
    }

    /// <summary>The sprite shown in the normal state; setting it shows it on the target sprite.</summary>
    public string normalSprite
    {
        get
        {
            if (!mInitDone) OnInit();
            return mNormalSprite;
        }
        set
        {
            if (!mInitDone) OnInit();
            if (mSprite == null && tweenTarget != null)
                mSprite = tweenTarget.GetComponent<UISprite>();
            mNormalSprite = value;
            if (mSprite != null)
                mSprite.spriteName = value;
        }
    }
}
