// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel): they keep the state that is set; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    Texture mTexture;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>Puts the widget on whole pixels: position rounded, scale back to 1 (keeping its sign).</summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = transform;
        Vector3 pos = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        Vector3 ls = t.localScale;
        t.localScale = new Vector3(ls.x < 0f ? -1f : 1f, ls.y < 0f ? -1f : 1f, 1f);
    }
}

public class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;

    /// <summary>How much of a filled sprite shows, 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    UIAtlas mAtlas;
    string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    /// <summary>Sizes the widget to its sprite's size in the atlas (when the atlas knows it), then as UIWidget.</summary>
    public override void MakePixelPerfect()
    {
        UISpriteData sprite = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
        if (sprite != null)
            SetDimensions(sprite.width, sprite.height);
        base.MakePixelPerfect();
    }
}

public class UITexture : UIBasicSprite
{
    /// <summary>Sizes the widget to its texture, then as UIWidget.</summary>
    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null)
            SetDimensions(tex.width, tex.height);
        base.MakePixelPerfect();
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    string mText = "";

    public int fontSize = 16;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public int spacingX;

    /// <summary>The text shown; null is kept as an empty text, as NGUI does.</summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
