// Stand-in for LeanTween: tweens advance each frame (driven by a hidden runner object), call their
// update callbacks, and at the end set the end value and call their completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutQuad,
    easeInQuad,
    easeInOutQuad,
    easeInQuart,
    easeOutQuart,
    easeInOutQuart,
    easeInElastic,
    easeOutElastic,
    punch
}

public class LTDescr
{
    private static int nextId;

    internal GameObject target;
    internal float time;
    internal float passed;
    internal float delay;
    internal bool pingPong;
    internal bool reverse;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action<float> apply;
    internal Action onComplete;
    internal Action<float> onUpdateFloat;
    internal Action<float, float> onUpdateFloatRatio;
    internal Action<Color> onUpdateColor;
    internal Color fromColor;
    internal Color toColor;

    public Vector3 from;
    public Vector3 to;

    // Ping-pong halves still to run; -1 runs until cancelled.
    public int loopCount;

    internal LTDescr()
    {
        id = ++nextId;
        uniqueId = id;
    }

    public int id { get; private set; }
    public int uniqueId { get; private set; }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color> onUpdate)
    {
        onUpdateColor = onUpdate;
        return this;
    }

    public LTDescr setFrom(float from)
    {
        this.from = new Vector3(from, 0f, 0f);
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>
    /// LeanTween runs a tween given true here on unscaled time, so it keeps going while the game is
    /// paused. Here the argument is ignored: every tween advances by Time.deltaTime in the runner,
    /// so at a time scale of 0 it stands still.
    /// </summary>
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        loopCount = loopCount == 0 ? -1 : loopCount;
        return this;
    }

    public LTDescr setLoopPingPong(int loops)
    {
        pingPong = true;
        loopCount = loops == 0 ? 1 : loops;
        return this;
    }

    private float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInQuad:
                return t * t;
            case LeanTweenType.easeInQuart:
                return t * t * t * t;
            case LeanTweenType.easeOutQuart:
                return 1f - Mathf.Pow(1f - t, 4f);
            case LeanTweenType.easeInElastic:
                return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * Mathf.PI / 3f));
            // easeInOutQuad, easeInOutQuart, easeOutElastic and punch all land here and run
            // linearly, unlike LeanTween, which gives each of them its own curve.
            default:
                return t;
        }
    }

    // Returns true when the tween has ended.
    internal bool Step(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            return false;
        }
        passed += dt;
        bool end = passed >= time;
        float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        Set(Eased(reverse ? 1f - t : t));
        if (!end)
        {
            return false;
        }
        if (pingPong && loopCount != 0)
        {
            if (loopCount > 0)
            {
                loopCount--;
            }
            if (loopCount != 0)
            {
                passed = 0f;
                reverse = !reverse;
                return false;
            }
        }
        onComplete?.Invoke();
        return true;
    }

    private void Set(float ratio)
    {
        apply?.Invoke(ratio);
        float value = Mathf.LerpUnclamped(from.x, to.x, ratio);
        onUpdateFloat?.Invoke(value);
        onUpdateFloatRatio?.Invoke(value, ratio);
        onUpdateColor?.Invoke(LerpColor(ratio));
    }

    internal Color LerpColor(float ratio)
    {
        return fromColor + (toColor - fromColor) * ratio;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTweenRunner runner;

    private class LeanTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            foreach (LTDescr d in tweens.ToArray())
            {
                if (!tweens.Contains(d))
                {
                    continue;
                }
                if (d.target == null || d.Step(Time.deltaTime))
                {
                    tweens.Remove(d);
                }
            }
        }
    }

    private static LTDescr Add(GameObject target, float time, Vector3 from, Vector3 to, Action<LTDescr, float> apply)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            runner = go.AddComponent<LeanTweenRunner>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        var d = new LTDescr { target = target, time = time, from = from, to = to };
        if (apply != null)
        {
            d.apply = r => apply(d, r);
        }
        tweens.Add(d);
        return d;
    }

    private static Vector3 Lerp(LTDescr d, float r)
    {
        return d.from + (d.to - d.from) * r;
    }

    private static LTDescr ColorTween(GameObject target, Color from, Color to, float time, Action<Color> apply)
    {
        LTDescr d = Add(target, time, Vector3.zero, Vector3.one, null);
        d.fromColor = from;
        d.toColor = to;
        if (apply != null)
        {
            d.apply = r => apply(d.LerpColor(r));
        }
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), null);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, Action<float, float> callOnUpdateRatio, float from, float to, float time)
    {
        LTDescr d = value(gameObject, from, to, time);
        d.onUpdateFloatRatio = callOnUpdateRatio;
        return d;
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        return ColorTween(gameObject, from, to, time, null);
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        return ColorTween(gameObject, from, to, time, callOnUpdate);
    }

    private static float GetAlpha(GameObject go)
    {
        Graphic g = go.GetComponent<Graphic>();
        if (g != null)
        {
            return g.color.a;
        }
        Renderer r = go.GetComponent<Renderer>();
        return r != null ? r.material.color.a : 1f;
    }

    private static void SetAlpha(GameObject go, float a)
    {
        Graphic g = go.GetComponent<Graphic>();
        if (g != null)
        {
            Color c = g.color;
            c.a = a;
            g.color = c;
            return;
        }
        Renderer r = go.GetComponent<Renderer>();
        if (r != null)
        {
            Color c = r.material.color;
            c.a = a;
            r.material.color = c;
        }
    }

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, new Vector3(GetAlpha(gameObject), 0f, 0f), new Vector3(to, 0f, 0f), (d, r) => SetAlpha(d.target, Lerp(d, r).x));
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return alpha(rectTrans.gameObject, to, time);
    }

    public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
    {
        return alpha(rectTransform.gameObject, to, time);
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Graphic g = rectTrans.GetComponent<Graphic>();
        return ColorTween(rectTrans.gameObject, g != null ? g.color : Color.white, to, time, c =>
        {
            if (g != null)
            {
                g.color = c;
            }
        });
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(rectTrans.gameObject, time, rectTrans.localScale, to, (d, r) => d.target.transform.localScale = Lerp(d, r));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, time, gameObject.transform.position, to, (d, r) => d.target.transform.position = Lerp(d, r));
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        Vector2 p = rectTrans.anchoredPosition;
        return Add(rectTrans.gameObject, time, new Vector3(p.x, 0f, 0f), new Vector3(to, 0f, 0f), (d, r) =>
        {
            var rt = (RectTransform)d.target.transform;
            rt.anchoredPosition = new Vector2(Lerp(d, r).x, rt.anchoredPosition.y);
        });
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, new Vector3(gameObject.transform.position.y, 0f, 0f), new Vector3(to, 0f, 0f), (d, r) =>
        {
            Vector3 p = d.target.transform.position;
            d.target.transform.position = new Vector3(p.x, Lerp(d, r).x, p.z);
        });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, new Vector3(gameObject.transform.localPosition.y, 0f, 0f), new Vector3(to, 0f, 0f), (d, r) =>
        {
            Vector3 p = d.target.transform.localPosition;
            d.target.transform.localPosition = new Vector3(p.x, Lerp(d, r).x, p.z);
        });
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, time, gameObject.transform.eulerAngles, to, (d, r) => d.target.transform.eulerAngles = Lerp(d, r));
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => d.target == gameObject);
    }

    public static void cancel(GameObject gameObject, int uniqueId)
    {
        tweens.RemoveAll(d => d.target == gameObject && d.uniqueId == uniqueId);
    }

    public static void cancel(int uniqueId)
    {
        tweens.RemoveAll(d => d.uniqueId == uniqueId);
    }
}
