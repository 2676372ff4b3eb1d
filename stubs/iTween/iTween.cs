// Stand-in for the iTween tweening plugin: each call adds an iTweenDriver component to its target, which runs the tween with game time.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
        punch
    }

    /// <summary>The kinds of tween; two running tweens of one kind on one object conflict.</summary>
    internal enum Kind { MoveTo, RotateTo, ScaleTo, ScaleAdd, FadeTo, PunchScale, ValueTo }

    /// <summary>Builds the argument table from name/value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
            table.Add(args[i], args[i + 1]);
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveTo);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.RotateTo);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleTo);
    }

    public static void ScaleAdd(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), Kind.ScaleAdd);
    }

    /// <summary>Fades the colour alpha of the renderers' materials of the object and its children.</summary>
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        Launch(target, Hash("alpha", alpha, "time", time), Kind.FadeTo);
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), Kind.PunchScale);
    }

    /// <summary>Tweens "from" to "to" (float, int, Vector2, Vector3 or Color) and hands each value to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (args == null || !args.ContainsKey("onupdate") || !args.ContainsKey("from") || !args.ContainsKey("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
            return;
        }
        Launch(target, args, Kind.ValueTo);
    }

    /// <summary>Stops and removes every tween running on the object.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
            return;
        foreach (iTweenDriver driver in target.GetComponents<iTweenDriver>())
            driver.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null || args == null)
            return;
        // iTween reads its argument names without regard to case ("isLocal", "easeType").
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry entry in args)
            clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        // Only the keys the driver reads take effect; others such as "looptype", "onstart" and
        // "ignoretimescale" are ignored in this stub, while iTween honours loop types, onstart
        // callbacks and unscaled time.
        iTweenDriver driver = target.AddComponent<iTweenDriver>();
        driver.kind = kind;
        driver.args = clean;
    }

    /// <summary>The eased fraction (0 at the start, 1 at the end) for the linear fraction t.</summary>
    public static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear: case EaseType.punch: return t;
            case EaseType.spring:
                return (float)((Math.Sin(t * Math.PI * (0.2f + 2.5f * t * t * t)) * Math.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t))));
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return Out(t, x => x * x);
            case EaseType.easeInOutQuad: return InOut(t, x => x * x);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return Out(t, x => x * x * x);
            case EaseType.easeInOutCubic: return InOut(t, x => x * x * x);
            case EaseType.easeInQuart: return t * t * t * t;
            case EaseType.easeOutQuart: return Out(t, x => x * x * x * x);
            case EaseType.easeInOutQuart: return InOut(t, x => x * x * x * x);
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutQuint: return Out(t, x => x * x * x * x * x);
            case EaseType.easeInOutQuint: return InOut(t, x => x * x * x * x * x);
            case EaseType.easeInSine: return SineIn(t);
            case EaseType.easeOutSine: return Out(t, SineIn);
            case EaseType.easeInOutSine: return InOut(t, SineIn);
            case EaseType.easeInExpo: return ExpoIn(t);
            case EaseType.easeOutExpo: return Out(t, ExpoIn);
            case EaseType.easeInOutExpo: return InOut(t, ExpoIn);
            case EaseType.easeInCirc: return CircIn(t);
            case EaseType.easeOutCirc: return Out(t, CircIn);
            case EaseType.easeInOutCirc: return InOut(t, CircIn);
            case EaseType.easeInBounce: return Out(t, BounceOut);
            case EaseType.easeOutBounce: return BounceOut(t);
            case EaseType.easeInOutBounce: return InOut(t, x => Out(x, BounceOut));
            case EaseType.easeInBack: return BackIn(t, 1.70158f);
            case EaseType.easeOutBack: return Out(t, x => BackIn(x, 1.70158f));
            case EaseType.easeInOutBack: return InOut(t, x => BackIn(x, 1.70158f * 1.525f));
            case EaseType.easeInElastic: return ElasticIn(t);
            case EaseType.easeOutElastic: return ElasticOut(t);
            case EaseType.easeInOutElastic: return t < 0.5f ? ElasticIn(t * 2f) * 0.5f : ElasticOut(t * 2f - 1f) * 0.5f + 0.5f;
        }
        return t;
    }

    /// <summary>iTween's punch curve: a decaying shake that starts and ends at 0.</summary>
    public static float Punch(float amplitude, float t)
    {
        if (t <= 0f || t >= 1f)
            return 0f;
        const float period = 0.3f;
        return (float)(amplitude * Math.Pow(2, -10 * t) * Math.Sin(t * (2 * Math.PI) / period));
    }

    static float Out(float t, Func<float, float> easeIn) { return 1f - easeIn(1f - t); }
    static float InOut(float t, Func<float, float> easeIn) { return t < 0.5f ? easeIn(t * 2f) * 0.5f : 1f - easeIn(2f - t * 2f) * 0.5f; }
    static float SineIn(float t) { return 1f - (float)Math.Cos(t * Math.PI / 2); }
    static float ExpoIn(float t) { return (float)Math.Pow(2, 10 * (t - 1)); }
    static float CircIn(float t) { return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t)); }
    static float BackIn(float t, float s) { return t * t * ((s + 1) * t - s); }

    static float BounceOut(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    static float ElasticIn(float t)
    {
        if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
        const float p = 0.3f;
        t -= 1f;
        return -(float)(Math.Pow(2, 10 * t) * Math.Sin((t - p / 4) * (2 * Math.PI) / p));
    }

    static float ElasticOut(float t)
    {
        if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
        const float p = 0.3f;
        return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4) * (2 * Math.PI) / p)) + 1f;
    }
}
