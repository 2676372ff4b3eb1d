// Stand-in for the per-tween iTween component: runs one tween started by the iTween stand-in on the object it is added to.
using System;
using System.Collections;
using UnityEngine;

public class iTweenDriver : MonoBehaviour
{
    internal iTween.Kind kind;
    internal Hashtable args;

    bool running;
    bool disposed;
    float waited;
    float time;
    float elapsed;
    bool isLocal;
    iTween.EaseType easeType = iTween.EaseType.easeOutExpo;
    Vector3 fromVector;
    Vector3 toVector;
    Renderer[] renderers;
    Color[] rendererColors;

    void Update()
    {
        if (disposed || args == null)
            return;
        if (!running)
        {
            waited += Time.deltaTime;
            if (waited < GetFloat("delay", 0f))
                return;
            TweenStart();
            if (disposed)
                return;
        }

        elapsed += Time.deltaTime;
        float percentage = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        Apply(percentage);
        if (percentage >= 1f)
            TweenComplete();
    }

    /// <summary>Stops the tween at once and removes the component.</summary>
    internal void Dispose()
    {
        disposed = true;
        running = false;
        Destroy(this);
    }

    void TweenStart()
    {
        running = true;
        ConflictCheck();
        if (disposed)
            return;

        isLocal = GetBool("islocal", false);
        if (args.ContainsKey("easetype"))
            easeType = ToEaseType(args["easetype"]);
        Transform t = transform;
        switch (kind)
        {
            case iTween.Kind.MoveTo:
                fromVector = isLocal ? t.localPosition : t.position;
                toVector = GetVector("position", fromVector);
                break;
            case iTween.Kind.RotateTo:
                fromVector = isLocal ? t.localEulerAngles : t.eulerAngles;
                Vector3 rotation = GetVector("rotation", fromVector);
                // Each angle turns the short way round.
                toVector = new Vector3(Clerp(fromVector.x, rotation.x, 1f), Clerp(fromVector.y, rotation.y, 1f), Clerp(fromVector.z, rotation.z, 1f));
                break;
            case iTween.Kind.ScaleTo:
                fromVector = t.localScale;
                toVector = GetVector("scale", fromVector);
                break;
            case iTween.Kind.ScaleAdd:
                fromVector = t.localScale;
                toVector = fromVector + GetVector("amount", Vector3.zero);
                break;
            case iTween.Kind.PunchScale:
                fromVector = t.localScale;
                toVector = GetVector("amount", Vector3.zero);
                break;
            case iTween.Kind.FadeTo:
                renderers = GetComponentsInChildren<Renderer>(true);
                rendererColors = new Color[renderers.Length];
                for (int i = 0; i < renderers.Length; i++)
                    rendererColors[i] = renderers[i].material != null ? renderers[i].material.color : Color.white;
                break;
            case iTween.Kind.ValueTo:
                break;
        }

        time = GetFloat("time", 1f);
        if (args.ContainsKey("speed") && kind != iTween.Kind.ValueTo && kind != iTween.Kind.FadeTo)
        {
            float speed = GetFloat("speed", 1f);
            time = speed > 0f ? Vector3.Distance(fromVector, toVector) / speed : 0f;
        }
    }

    /// <summary>A new tween of the same kind replaces a running one; an identical new tween is dropped instead.</summary>
    void ConflictCheck()
    {
        if (kind == iTween.Kind.ValueTo)
            return;
        foreach (iTweenDriver other in GetComponents<iTweenDriver>())
        {
            if (other == this || other.disposed || !other.running || other.kind != kind)
                continue;
            if (SameArgs(other.args, args))
            {
                Dispose();
                return;
            }
            other.Dispose();
        }
    }

    static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
            return false;
        foreach (DictionaryEntry entry in a)
        {
            if (!b.ContainsKey(entry.Key) || !Equals(entry.Value, b[entry.Key]))
                return false;
        }
        return true;
    }

    /// <summary>
    /// In this stub, onupdate is sent only for ValueTo, while iTween sends it every frame for a
    /// tween of any kind.
    /// </summary>
    void Apply(float percentage)
    {
        // The end is met exactly, whatever the easing gives at 1.
        float f = percentage >= 1f ? 1f : iTween.Ease(easeType, percentage);
        Transform t = transform;
        switch (kind)
        {
            case iTween.Kind.MoveTo:
                if (isLocal) t.localPosition = Lerp(fromVector, toVector, f);
                else t.position = Lerp(fromVector, toVector, f);
                break;
            case iTween.Kind.RotateTo:
                if (isLocal) t.localEulerAngles = Lerp(fromVector, toVector, f);
                else t.eulerAngles = Lerp(fromVector, toVector, f);
                break;
            case iTween.Kind.ScaleTo:
            case iTween.Kind.ScaleAdd:
                t.localScale = Lerp(fromVector, toVector, f);
                break;
            case iTween.Kind.PunchScale:
                t.localScale = fromVector + new Vector3(Punch(toVector.x, percentage), Punch(toVector.y, percentage), Punch(toVector.z, percentage));
                break;
            case iTween.Kind.FadeTo:
                float alpha = GetFloat("alpha", 0f);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] == null || renderers[i].material == null)
                        continue;
                    Color c = rendererColors[i];
                    c.a = c.a + (alpha - c.a) * f;
                    renderers[i].material.color = c;
                }
                break;
            case iTween.Kind.ValueTo:
                object value = CurrentValue(f);
                if (value != null)
                    SendTo(GetTarget("onupdatetarget"), args["onupdate"] as string, value);
                break;
        }
    }

    object CurrentValue(float f)
    {
        object from = args["from"];
        object to = args["to"];
        if (from is Vector3 && to is Vector3)
            return Lerp((Vector3)from, (Vector3)to, f);
        if (from is Vector2 && to is Vector2)
        {
            Vector2 a = (Vector2)from, b = (Vector2)to;
            return new Vector2(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f);
        }
        if (from is Color && to is Color)
        {
            Color a = (Color)from, b = (Color)to;
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }
        if (IsNumber(from) && IsNumber(to))
        {
            float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
            float v = a + (b - a) * f;
            // Whole numbers are handed on as whole numbers, so a handler taking an int receives one.
            if (from is int && to is int)
                return (int)Math.Round(v);
            return v;
        }
        // Rect values, which iTween's ValueTo also tweens, are not handled in this stub: they
        // reach this error, and the tween is removed.
        Debug.LogError("iTween Error: ValueTo() only works with matching float, int, Vector2, Vector3 or Color values.");
        Dispose();
        return null;
    }

    void TweenComplete()
    {
        running = false;
        if (args.ContainsKey("oncomplete"))
        {
            SendTo(GetTarget("oncompletetarget"), args["oncomplete"] as string, args["oncompleteparams"]);
        }
        Dispose();
    }

    GameObject GetTarget(string key)
    {
        GameObject target = args.ContainsKey(key) ? args[key] as GameObject : null;
        return target != null ? target : gameObject;
    }

    /// <summary>Sends the named message to the target's scripts (a coroutine method is started), as iTween does.</summary>
    static void SendTo(GameObject target, string method, object value)
    {
        if (target != null && !string.IsNullOrEmpty(method))
            target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    float GetFloat(string key, float fallback)
    {
        return args.ContainsKey(key) && IsNumber(args[key]) ? Convert.ToSingle(args[key]) : fallback;
    }

    bool GetBool(string key, bool fallback)
    {
        return args.ContainsKey(key) && args[key] is bool ? (bool)args[key] : fallback;
    }

    Vector3 GetVector(string key, Vector3 fallback)
    {
        if (!args.ContainsKey(key))
            return fallback;
        object value = args[key];
        if (value is Vector3)
            return (Vector3)value;
        if (value is Transform)
            return key == "scale" ? ((Transform)value).localScale : key == "rotation" ? ((Transform)value).eulerAngles : ((Transform)value).position;
        return fallback;
    }

    static iTween.EaseType ToEaseType(object value)
    {
        if (value is iTween.EaseType)
            return (iTween.EaseType)value;
        iTween.EaseType parsed;
        if (value != null && Enum.TryParse(value.ToString(), out parsed))
            return parsed;
        return iTween.EaseType.easeOutExpo;
    }

    static bool IsNumber(object value)
    {
        return value is float || value is double || value is int || value is long;
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float f)
    {
        return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
    }

    static float Punch(float amplitude, float percentage)
    {
        return amplitude < 0f ? -iTween.Punch(-amplitude, percentage) : iTween.Punch(amplitude, percentage);
    }

    /// <summary>The angle between start and end at value, going round the short way.</summary>
    static float Clerp(float start, float end, float value)
    {
        const float half = 180f;
        if (end - start < -half)
            return start + ((360f - start) + end) * value;
        if (end - start > half)
            return start - ((360f - end) + start) * value;
        return start + (end - start) * value;
    }
}
