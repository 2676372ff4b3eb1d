// Stand-in for NGUI's UIPanel, UIRoot and UIScrollView: draw order, UI scale and scroll state are kept; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }

    public int depth;
    public int sortingOrder;
    public RenderQueue renderQueue = RenderQueue.Automatic;

    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth;
    public bool fitHeight = true;

    Scaling activeScaling
    {
        get
        {
            if (scalingStyle == Scaling.ConstrainedOnMobiles)
                return Application.platform == RuntimePlatform.Android ? Scaling.Constrained : Scaling.Flexible;
            return scalingStyle;
        }
    }

    /// <summary>
    /// The height of the UI in virtual pixels, from the scaling style and the screen size. Setting it (a view file
    /// may) fixes the height: constrained scaling, fitted to that manual height.
    /// </summary>
    public int activeHeight
    {
        set
        {
            scalingStyle = Scaling.Constrained;
            manualHeight = value;
            fitHeight = true;
            fitWidth = false;
        }
        get
        {
            float screenWidth = Screen.width;
            float screenHeight = Screen.height;
            float aspect = screenWidth / screenHeight;
            if (activeScaling == Scaling.Flexible)
            {
                if (screenHeight < minimumHeight) return minimumHeight;
                if (screenHeight > maximumHeight) return maximumHeight;
                return Mathf.RoundToInt(screenHeight);
            }
            float initialAspect = (float)manualWidth / manualHeight;
            if (fitWidth && fitHeight)
                return initialAspect > aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
            if (fitWidth)
                return Mathf.RoundToInt(manualWidth / aspect);
            if (fitHeight)
                return manualHeight;
            return initialAspect < aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    bool mPositionKept;
    Vector3 mStartPosition;

    protected void Awake()
    {
        KeepStartPosition();
    }

    /// <summary>Scrolls back to the start: the content returns to where the view began.</summary>
    public void ResetPosition()
    {
        if (mPositionKept)
            transform.localPosition = mStartPosition;
        else
            KeepStartPosition();
    }

    void KeepStartPosition()
    {
        if (mPositionKept)
            return;
        mPositionKept = true;
        mStartPosition = transform.localPosition;
    }
}
