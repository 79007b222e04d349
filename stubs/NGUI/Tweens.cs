// Stand-in for NGUI 3: EventDelegate and the tweeners (UITweener, TweenPosition, TweenAlpha, TweenScale).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        if (callback != null) callback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
    }
}

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI also has Style.Loop, which starts again from the beginning each cycle, but this stub
    /// has only Once and PingPong.
    /// </summary>
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool started;
    float startTime;
    float factor;
    float direction = 1f;

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = 0f;
        tween.style = Style.Once;
        tween.onFinished.Clear();
        tween.direction = 1f;
        tween.started = false;
        tween.factor = 0f;
        tween.enabled = true;
        return tween;
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    public void AddOnFinished(EventDelegate.Callback call)
    {
        onFinished.Add(new EventDelegate(call));
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    void Play(float dir)
    {
        direction = dir;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        started = false;
        factor = direction < 0f ? 1f : 0f;
        OnUpdate(factor);
    }

    void Update()
    {
        // Game time drives the tween here, so Time.timeScale slows or stops it, whereas NGUI
        // tweeners ignore the time scale by default because their ignoreTimeScale starts true.
        float delta = Time.deltaTime;
        if (!started)
        {
            started = true;
            startTime = Time.time + delay;
            delta = 0f;
        }
        if (Time.time < startTime) return;
        factor += duration > 0f ? direction * delta / duration : direction;
        if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        if (style == Style.Once && (duration == 0f || factor > 1f || factor < 0f))
        {
            factor = Mathf.Clamp(factor, 0f, 1f);
            OnUpdate(factor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else OnUpdate(factor);
    }

    protected abstract void OnUpdate(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = Vector3.Lerp(from, to, f);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f)
    {
        transform.localScale = Vector3.Lerp(from, to, f);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float f)
    {
        UIWidget[] widgets = GetComponents<UIWidget>();
        if (widgets.Length > 0) widgets[0].alpha = Mathf.Lerp(from, to, f);
    }
}
