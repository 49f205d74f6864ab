// Stand-in for the LeanTween plug-in: real tweens advanced each frame, on scaled time unless
// setIgnoreTimeScale(true), with the easings, delays, loops and completion calls the game uses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
    linear, easeOutQuad, easeInQuart, easeOutQuart, easeInCirc,
    easeInBack, easeOutBack, easeInOutBack
}

public class LTDescr
{
    internal GameObject target;
    internal bool hasTarget;
    internal float time, delay, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool ignoreTimeScale, begun, pingPong, forward = true;
    internal int legs = 1;
    internal Action onComplete;
    internal Action begin;
    internal Action restart;
    internal Action<float> apply;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool ignore)
    {
        ignoreTimeScale = ignore;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Back and forth; each loop is there and back, -1 forever.</summary>
    public LTDescr setLoopPingPong(int loops = -1)
    {
        pingPong = true;
        legs = loops < 0 ? -1 : loops * 2;
        return this;
    }

    /// <summary>How many runs (for a ping-pong: how many legs), -1 forever.</summary>
    public LTDescr setLoopCount(int loops)
    {
        legs = loops == 0 ? 1 : loops;
        return this;
    }

    /// <summary>Each run starts again from the start value.</summary>
    public LTDescr setLoopClamp()
    {
        pingPong = false;
        return this;
    }

    internal bool TargetGone { get { return hasTarget && target == null; } }

    // Returns true when the tween has ended.
    internal bool Advance()
    {
        if (TargetGone) return true;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return false;
            dt = -delay;
            delay = 0;
        }
        if (!begun)
        {
            begun = true;
            if (begin != null) begin();
        }
        passed += dt;
        while (true)
        {
            float ratio = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
            if (apply != null) apply(Ease(forward ? ratio : 1 - ratio));
            if (ratio < 1) return false;
            if (legs > 0 && --legs == 0) return true;
            passed = time <= 0 ? 0 : passed - time;
            if (pingPong) forward = !forward;
            else if (restart != null) restart();
            if (time <= 0) return false;
        }
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return t * (2 - t);
            case LeanTweenType.easeInQuart: return t * t * t * t;
            case LeanTweenType.easeOutQuart: return 1 - Mathf.Pow(1 - t, 4);
            case LeanTweenType.easeInCirc: return 1 - Mathf.Sqrt(1 - t * t);
            case LeanTweenType.easeInBack: return t * t * ((s + 1) * t - s);
            case LeanTweenType.easeOutBack: return 1 + (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s);
            case LeanTweenType.easeInOutBack:
                {
                    const float s2 = s * 1.525f;
                    return t < 0.5f
                        ? (2 * t) * (2 * t) * ((s2 + 1) * 2 * t - s2) / 2
                        : ((2 * t - 2) * (2 * t - 2) * ((s2 + 1) * (2 * t - 2) + s2) + 2) / 2;
                }
            default: return t;
        }
    }
}

public static class LeanTween
{
    /// <summary>
    /// This list has no limit, unlike LeanTween, which keeps a fixed number of slots (400 unless
    /// init sets another) and logs an error when they run out.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>
    /// The host's frame event drives the tweens here, and each reset empties them, whereas
    /// LeanTween runs from the Update of a hidden object it creates.
    /// </summary>
    static LeanTween()
    {
        UnityPlayer.Frame += Tick;
        UnityPlayer.Resetting += () => tweens.Clear();
    }

    static void Tick()
    {
        foreach (var t in tweens.ToList())
        {
            if (!tweens.Contains(t)) continue;
            bool ended;
            // An exception from a tween is caught and reported here, and that tween ends without
            // its completion call, whereas LeanTween's own update catches nothing.
            try { ended = t.Advance(); }
            catch (Exception e)
            {
                UnityPlayer.ReportException(e);
                ended = true;
                t.onComplete = null;
            }
            if (!ended) continue;
            tweens.Remove(t);
            if (t.onComplete != null && !t.TargetGone)
            {
                try { t.onComplete(); }
                catch (Exception e) { UnityPlayer.ReportException(e); }
            }
        }
    }

    static LTDescr Add(GameObject target, float time, Action begin, Action<float> apply)
    {
        var d = new LTDescr { target = target, hasTarget = !ReferenceEquals(target, null), time = time, begin = begin, apply = apply };
        tweens.Add(d);
        return d;
    }

    static LTDescr Vector(GameObject target, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        Vector3 from = Vector3.zero;
        return Add(target, time, () => from = get(), r => set(from + (to - from) * r));
    }

    static LTDescr Float(GameObject target, float time, Func<float> get, Action<float> set, float to)
    {
        float from = 0;
        return Add(target, time, () => from = get(), r => set(from + (to - from) * r));
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        var t = go.transform;
        return Vector(go, time, () => t.position, v => t.position = v, to);
    }

    public static LTDescr move(RectTransform rt, Vector3 to, float time)
    {
        return Vector(rt.gameObject, time, () => rt.anchoredPosition, v => rt.anchoredPosition = v, to);
    }

    public static LTDescr moveX(RectTransform rt, float to, float time)
    {
        return Float(rt.gameObject, time, () => rt.anchoredPosition.x, x => rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y), to);
    }

    public static LTDescr moveY(RectTransform rt, float to, float time)
    {
        return Float(rt.gameObject, time, () => rt.anchoredPosition.y, y => rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y), to);
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        var t = go.transform;
        return Float(go, time, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), to);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        var t = go.transform;
        return Vector(go, time, () => t.localScale, v => t.localScale = v, to);
    }

    public static LTDescr scale(RectTransform rt, Vector3 to, float time) { return scale(rt.gameObject, to, time); }

    public static LTDescr size(RectTransform rt, Vector2 to, float time)
    {
        return Vector(rt.gameObject, time, () => rt.sizeDelta, v => rt.sizeDelta = v, to);
    }

    public static LTDescr rotate(GameObject go, Vector3 to, float time)
    {
        var t = go.transform;
        return Vector(go, time, () => t.eulerAngles, v => t.eulerAngles = v, to);
    }

    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        var t = go.transform;
        return Float(go, time, () => t.localEulerAngles.z, z => t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, z), to);
    }

    public static LTDescr rotateAround(GameObject go, Vector3 axis, float degrees, float time)
    {
        var t = go.transform;
        float done = 0;
        var d = Add(go, time, () => done = 0, r =>
        {
            t.Rotate(axis, degrees * r - done);
            done = degrees * r;
        });
        d.restart = () => done = 0;
        return d;
    }

    public static LTDescr alpha(GameObject go, float to, float time)
    {
        var sr = go.GetComponent<SpriteRenderer>();
        var img = go.GetComponent<UnityEngine.UI.Image>();
        Func<float> get = () => sr != null ? sr.color.a : img != null ? img.color.a : 1f;
        Action<float> set = a =>
        {
            if (sr != null) sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, a);
            if (img != null) img.color = new Color(img.color.r, img.color.g, img.color.b, a);
        };
        return Float(go, time, get, set, to);
    }

    public static LTDescr alphaCanvas(CanvasGroup group, float to, float time)
    {
        return Float(group.gameObject, time, () => group.alpha, a => group.alpha = a, to);
    }

    public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(go, time, null, r => callOnUpdate(from + (to - from) * r));
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, 0, null, null).setDelay(delayTime).setOnComplete(callback);
    }

    public static void cancel(GameObject go)
    {
        tweens.RemoveAll(t => t.hasTarget && ReferenceEquals(t.target, go));
    }

    public static void cancelAll()
    {
        tweens.Clear();
    }

    public static bool isTweening(GameObject go)
    {
        return tweens.Any(t => t.hasTarget && ReferenceEquals(t.target, go));
    }
}
