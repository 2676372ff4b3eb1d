// Stand-in for NGUI's UIAtlas asset: a placeholder (Resources.Load gives a blank one) that may list its sprites.
using System.Collections.Generic;

public class UIAtlas : UnityEngine.Object
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UIAtlas() { }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        foreach (UISpriteData sprite in spriteList)
        {
            if (sprite != null && sprite.name == name)
                return sprite;
        }
        return null;
    }
}

/// <summary>Stand-in for NGUI's UISpriteData: one sprite of an atlas, by name and pixel size.</summary>
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}
