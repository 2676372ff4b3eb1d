// Stand-in for NGUI's UISpriteAnimation: steps the sprite on its object through the atlas sprites named with the prefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    public bool snap = true;

    UISprite mSprite;
    float mDelta;
    int mIndex;
    bool mActive = true;
    List<string> mSpriteNames = new List<string>();

    public bool isPlaying { get { return mActive; } }

    protected void Start()
    {
        RebuildSpriteList();
    }

    protected void Update()
    {
        if (!mActive || mSpriteNames.Count <= 1 || framesPerSecond <= 0)
            return;
        mDelta += RealTime.deltaTime;
        float rate = 1f / framesPerSecond;
        // Only one frame advances per Update here, unlike NGUI, which loops until every frame that
        // is due has been shown.
        if (rate >= mDelta)
            return;
        mDelta = mDelta - rate;
        if (++mIndex >= mSpriteNames.Count)
        {
            mIndex = 0;
            mActive = loop;
        }
        if (mActive)
            ShowFrame();
    }

    /// <summary>Lists the atlas sprites whose names start with the prefix, in name order.</summary>
    void RebuildSpriteList()
    {
        if (mSprite == null)
            mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null)
            return;
        foreach (UISpriteData sprite in mSprite.atlas.spriteList)
        {
            if (sprite != null && (string.IsNullOrEmpty(namePrefix) || sprite.name.StartsWith(namePrefix)))
                mSpriteNames.Add(sprite.name);
        }
        mSpriteNames.Sort();
    }

    void ShowFrame()
    {
        mSprite.spriteName = mSpriteNames[mIndex];
        if (snap)
            mSprite.MakePixelPerfect();
    }

    public void Play()
    {
        mActive = true;
    }

    /// <summary>Back to the first frame, playing.</summary>
    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        if (mSprite == null)
            RebuildSpriteList();
        if (mSprite != null && mSpriteNames.Count > 0)
            ShowFrame();
    }
}
