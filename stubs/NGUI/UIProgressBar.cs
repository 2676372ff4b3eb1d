// Stand-in for NGUI's UIProgressBar, UISlider, UIToggle and UIInput: their values are kept and onChange fires on a change.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    /// <summary>The bar whose onChange delegates are running.</summary>
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected float mValue = 1f;

    /// <summary>0 to 1; a change fires onChange while the bar is active.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val)
                return;
            mValue = val;
            if (current == null && enabled && gameObject.activeInHierarchy && EventDelegate.IsValid(onChange))
                NotifyChange();
        }
    }

    protected void Start()
    {
        if (current == null && onChange != null)
            NotifyChange();
    }

    void NotifyChange()
    {
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : UIWidgetContainer
{
    /// <summary>The state the toggle starts in.</summary>
    public bool startsActive;

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
                startsActive = value;
            else
                mIsActive = value;
        }
    }

    protected void Start()
    {
        if (mStarted)
            return;
        mIsActive = startsActive;
        mStarted = true;
    }
}

public class UIInput : MonoBehaviour
{
    /// <summary>The label that shows the typed text.</summary>
    public UILabel label;

    protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null)
                label.text = mValue;
        }
    }
}
