// Stand-in for LeanTween (no registry here serves it): tweens an object's scale, local position or SpriteRenderer alpha over the engine's frames, with easing, loops, ping-pong and a completion call, and delayed calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear, easeInOutCubic, easeSpring
}

public class LTDescr
{
    internal GameObject m_object;
    internal Action<Vector3> m_set;
    internal Vector3 m_from;
    internal Vector3 m_to;
    internal float m_time;
    internal bool m_cancelled;
    float m_elapsed;
    int m_loops = 1;
    bool m_pingPong;
    LeanTweenType m_ease;
    Action m_onComplete;

    public LTDescr setEase(LeanTweenType ease)
    {
        m_ease = ease;
        return this;
    }

    public LTDescr setLoopCount(int loopCount)
    {
        m_loops = loopCount;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        m_pingPong = true;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        m_onComplete = onComplete;
        return this;
    }

    internal bool Update(float deltaTime)
    {
        m_elapsed += deltaTime;
        float t = m_time > 0 ? Math.Min(m_elapsed / m_time, 1) : 1;
        if (m_set != null)
            m_set(m_from + (m_to - m_from) * Ease(t));
        if (t < 1)
            return false;
        if (--m_loops > 0)
        {
            m_elapsed = 0;
            if (m_pingPong)
            {
                Vector3 from = m_from;
                m_from = m_to;
                m_to = from;
            }
            return false;
        }
        return true;
    }

    internal void Complete()
    {
        if (m_onComplete != null)
            m_onComplete();
    }

    float Ease(float t)
    {
        switch (m_ease)
        {
            case LeanTweenType.easeInOutCubic:
                return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
            case LeanTweenType.easeSpring:
                // easeSpring here is the stub's own damped cosine, which overshoots to about 1.44
                // at t = 1/3. LeanTween's spring curve is a different formula, so the in-between
                // values will not match it.
                return 1 - (float)(Math.Cos(t * Math.PI * 3) * Math.Pow(1 - t, 2));
            default:
                return t;
        }
    }
}

public static class LeanTween
{
    static List<LTDescr> s_tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, gameObject.transform.localScale, to, time, value => gameObject.transform.localScale = value);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, gameObject.transform.localPosition, to, time, value => gameObject.transform.localPosition = value);
    }

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        if (renderer == null)
            return Add(gameObject, Vector3.zero, Vector3.zero, time, null);
        return Add(gameObject, new Vector3(renderer.color.a, 0, 0), new Vector3(to, 0, 0), time, value => renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, value.x));
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, Vector3.zero, Vector3.zero, delayTime, null).setOnComplete(callback);
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in s_tweens.ToArray())
        {
            if (tween.m_object == gameObject)
            {
                tween.m_cancelled = true;
                s_tweens.Remove(tween);
            }
        }
    }

    static LTDescr Add(GameObject gameObject, Vector3 from, Vector3 to, float time, Action<Vector3> set)
    {
        LTDescr tween = new LTDescr();
        tween.m_object = gameObject;
        tween.m_from = from;
        tween.m_to = to;
        tween.m_time = time;
        tween.m_set = set;
        s_tweens.Add(tween);
        return tween;
    }

    internal static void Update(float deltaTime)
    {
        foreach (LTDescr tween in s_tweens.ToArray())
        {
            if (!tween.m_cancelled && tween.Update(deltaTime))
            {
                s_tweens.Remove(tween);
                tween.Complete();
            }
        }
    }

    internal static void Reset()
    {
        s_tweens.Clear();
    }
}
