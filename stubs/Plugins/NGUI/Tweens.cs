// Stand-in for NGUI: tweens (UITweener and TweenAlpha/Color/Position/Rotation/Scale/FOV/Volume/Height)
// and ActiveAnimation. Tweens move their value each frame and, when done, set the end value and call
// their finish callbacks.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
        IgnoreDisabledState
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    private float mFactor;
    private float mAmountPerDelta = 1f;
    private float mStartTime = -1f;

    protected abstract void OnUpdate(float factor, bool isFinished);

    private float Ease(float f)
    {
        // BounceIn and BounceOut reach the default case, so they run linearly in this stub; NGUI
        // gives both a bouncing curve.
        switch (method)
        {
            case Method.EaseIn:
                return f * f;
            case Method.EaseOut:
                return 1f - (1f - f) * (1f - f);
            case Method.EaseInOut:
                return f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
            default:
                return f;
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
    }

    protected virtual void Update()
    {
        if (mStartTime < 0f)
        {
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        float delta = duration > 0f ? Time.deltaTime / duration : 1000f;
        mFactor += mAmountPerDelta * delta;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mAmountPerDelta = -mAmountPerDelta;
        }
        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void ResetToBeginning()
    {
        mStartTime = -1f;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.mStartTime = -1f;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        float current = go.GetComponent<UIRect>() != null ? go.GetComponent<UIRect>().alpha : 1f;
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = current;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.value = alpha;
        }
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                return w.color;
            }
            Light light = GetComponent<Light>();
            if (light != null)
            {
                return light.color;
            }
            Renderer r = GetComponent<Renderer>();
            return r != null ? r.material.color : Color.white;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            Light light = GetComponent<Light>();
            Renderer r = GetComponent<Renderer>();
            if (w != null)
            {
                w.color = value;
            }
            else if (light != null)
            {
                light.color = value;
            }
            else if (r != null)
            {
                r.material.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        Color current = go.GetComponent<TweenColor>() != null ? go.GetComponent<TweenColor>().value : CurrentColor(go);
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = current;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.value = color;
        }
        return comp;
    }

    private static Color CurrentColor(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        return w != null ? w.color : Color.white;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        if (duration <= 0f)
        {
            go.transform.localPosition = pos;
        }
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localEulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f)
        {
            go.transform.localRotation = rot;
        }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        if (duration <= 0f)
        {
            go.transform.localScale = scale;
        }
        return comp;
    }
}

public class TweenFOV : UITweener
{
    public float from = 45f;
    public float to = 45f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Camera cam = GetComponent<Camera>();
        if (cam != null)
        {
            cam.fieldOfView = Mathf.Lerp(from, to, factor);
        }
    }

    public static TweenFOV Begin(GameObject go, float duration, float to)
    {
        Camera cam = go.GetComponent<Camera>();
        TweenFOV comp = Begin<TweenFOV>(go, duration);
        comp.from = cam != null ? cam.fieldOfView : to;
        comp.to = to;
        if (duration <= 0f && cam != null)
        {
            cam.fieldOfView = to;
        }
        return comp;
    }
}

public class TweenVolume : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
        {
            source.volume = Mathf.Lerp(from, to, factor);
        }
    }

    public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
    {
        AudioSource source = go.GetComponent<AudioSource>();
        TweenVolume comp = Begin<TweenVolume>(go, duration);
        comp.from = source != null ? source.volume : targetVolume;
        comp.to = targetVolume;
        if (duration <= 0f && source != null)
        {
            source.volume = targetVolume;
        }
        return comp;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.height = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
        }
    }

    protected virtual void Awake()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            from = w.height;
        }
    }
}

// Nothing is animated: the clip counts as played at once, and the object is disabled afterwards
// when asked.
public class ActiveAnimation : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection, EnableCondition enableBeforePlay, DisableCondition disableCondition)
    {
        GameObject go = anim.gameObject;
        if (!go.activeInHierarchy)
        {
            if (enableBeforePlay != EnableCondition.EnableThenPlay)
            {
                return null;
            }
            go.SetActive(true);
        }
        ActiveAnimation aa = go.GetComponent<ActiveAnimation>() ?? go.AddComponent<ActiveAnimation>();
        anim.Play(clipName);
        if ((int)disableCondition != 0 && (int)disableCondition == (int)playDirection)
        {
            go.SetActive(false);
        }
        EventDelegate.Execute(aa.onFinished);
        return aa;
    }
}
