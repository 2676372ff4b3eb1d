// Stand-in for the "Mecanim Control" plugin (MecanimControl, AnimationData); clips play for a fixed length of game time.
using UnityEngine;

/// <summary>One clip as it plays: its name, length and how often it has completed.</summary>
public class AnimationData
{
    public string clipName;
    /// <summary>Seconds one play of the clip takes at speed 1.</summary>
    public float length = 1f;
    public float speed = 1f;
    public bool loop = true;
    /// <summary>Completions so far; an event reports the count before the completion it announces.</summary>
    public int timesPlayed;
    public float secondsPlayed;
}

public class MecanimControl : MonoBehaviour
{
    public delegate void AnimationEvent(AnimationData animationData);

    /// <summary>Fired when a clip starts (Play, CrossFade, or the default clip at Start).</summary>
    public static event AnimationEvent OnAnimationBegin;
    /// <summary>Fired when a clip that does not loop completes; it then stays on its last frame.</summary>
    public static event AnimationEvent OnAnimationEnd;
    /// <summary>Fired each time a looping clip completes a play.</summary>
    public static event AnimationEvent OnAnimationLoop;

    /// <summary>Name of the clip played at Start when nothing was played before.</summary>
    public string defaultClipName = "Default";
    /// <summary>Length every clip is given (there are no real clips).</summary>
    public float defaultClipLength = 1f;
    /// <summary>Comma-separated names of the clips that play once instead of looping.</summary>
    public string onceClips = "IdleUp,IdleDown,RunOut,Victory";
    /// <summary>Speed of every clip on this character.</summary>
    public float speed = 1f;

    public AnimationData currentAnimationData;
    bool playing;

    void Start()
    {
        if (currentAnimationData == null && !string.IsNullOrEmpty(defaultClipName))
            Play(defaultClipName);
    }

    void Update()
    {
        AnimationData data = currentAnimationData;
        if (!playing || data == null)
            return;

        float length = data.length / Mathf.Max(0.0001f, Mathf.Abs(speed * data.speed));
        data.secondsPlayed += Time.deltaTime;
        if (data.secondsPlayed < length)
            return;

        if (data.loop)
        {
            data.secondsPlayed -= length;
            if (OnAnimationLoop != null)
                OnAnimationLoop(data);
            data.timesPlayed++;
        }
        else
        {
            data.secondsPlayed = length;
            playing = false;
            if (OnAnimationEnd != null)
                OnAnimationEnd(data);
            data.timesPlayed++;
        }
    }

    public void Play(string clipName)
    {
        AnimationData data = new AnimationData();
        data.clipName = clipName;
        data.length = defaultClipLength;
        data.loop = !IsOnceClip(clipName);
        currentAnimationData = data;
        playing = true;
        if (OnAnimationBegin != null)
            OnAnimationBegin(data);
    }

    /// <summary>No blending without real clips: the clip starts as with Play.</summary>
    public void CrossFade(string clipName, float transitionDuration)
    {
        Play(clipName);
    }

    public bool IsPlaying(string clipName)
    {
        return playing && currentAnimationData != null && currentAnimationData.clipName == clipName;
    }

    bool IsOnceClip(string clipName)
    {
        if (string.IsNullOrEmpty(onceClips))
            return false;
        foreach (string name in onceClips.Split(','))
        {
            if (name.Trim() == clipName)
                return true;
        }
        return false;
    }
}
