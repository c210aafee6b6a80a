// Stand-in for the GoKit tween plug-in (Go, GoTweenConfig, GoTween, GoTweenChain): tweens named float, Color or
// Vector3 properties or fields of the target (position, localScale, ...) over the engine's frames, then calls onComplete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class AbstractGoTween
{
    public float duration { get; protected set; }
    public bool autoRemoveOnComplete;
    internal Action<AbstractGoTween> onCompleteHandler;

    internal abstract IEnumerator Run();
}

public class GoTweenConfig
{
    internal readonly List<(string name, object end, bool relative)> properties = new List<(string, object, bool)>();
    internal Action<AbstractGoTween> onUpdateHandler;
    internal Action<AbstractGoTween> onCompleteHandler;

    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        properties.Add((propertyName, endValue, isRelative));
        return this;
    }

    public GoTweenConfig colorProp(string propertyName, Color endValue)
    {
        properties.Add((propertyName, endValue, false));
        return this;
    }

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        properties.Add(("position", endValue, isRelative));
        return this;
    }

    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
    {
        properties.Add(("localScale", endValue, isRelative));
        return this;
    }

    public GoTweenConfig onUpdate(Action<AbstractGoTween> handler)
    {
        onUpdateHandler = handler;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> handler)
    {
        onCompleteHandler = handler;
        return this;
    }
}

public class GoTween : AbstractGoTween
{
    private readonly object target;
    private readonly GoTweenConfig config;

    public GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
        onCompleteHandler = config.onCompleteHandler;
    }

    private object Get(string name)
    {
        PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return p != null ? p.GetValue(target) : target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    private void Set(string name, object value)
    {
        PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (p != null)
        {
            p.SetValue(target, value);
        }
        else
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }

    private static object Lerp(object from, object to, float t)
    {
        if (from is Color a && to is Color b)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        if (from is Vector3 u && to is Vector3 v)
        {
            return new Vector3(u.x + (v.x - u.x) * t, u.y + (v.y - u.y) * t, u.z + (v.z - u.z) * t);
        }
        float f = (float)from;
        return f + ((float)to - f) * t;
    }

    internal override IEnumerator Run()
    {
        var starts = new List<object>();
        var ends = new List<object>();
        foreach (var prop in config.properties)
        {
            object start = Get(prop.name);
            starts.Add(start);
            if (!prop.relative)
            {
                ends.Add(prop.end);
            }
            else
            {
                ends.Add(start is Vector3 v ? v + (Vector3)prop.end : (object)((float)start + (float)prop.end));
            }
        }
        float elapsed = 0f;
        while (true)
        {
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            for (int i = 0; i < starts.Count; i++)
            {
                Set(config.properties[i].name, Lerp(starts[i], ends[i], t));
            }
            config.onUpdateHandler?.Invoke(this);
            if (t >= 1f)
            {
                break;
            }
            yield return null;
            elapsed += Time.deltaTime;
        }
        onCompleteHandler?.Invoke(this);
    }
}

/// <summary>Plays the appended tweens one after the other.</summary>
public class GoTweenChain : AbstractGoTween
{
    private readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

    public GoTweenChain append(AbstractGoTween tween)
    {
        tweens.Add(tween);
        duration += tween.duration;
        return this;
    }

    public void setOnCompleteHandler(Action<AbstractGoTween> handler)
    {
        onCompleteHandler = handler;
    }

    public void play()
    {
        Go.Start(this);
    }

    internal override IEnumerator Run()
    {
        foreach (AbstractGoTween tween in tweens)
        {
            yield return tween.Run();
        }
        onCompleteHandler?.Invoke(this);
    }
}

public static class Go
{
    /// <summary>Only named by an alias in the files.</summary>
    public enum EaseType
    {
        Linear
    }

    private class Runner : MonoBehaviour
    {
    }

    private static Runner runner;

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        Start(tween);
        return tween;
    }

    internal static void Start(AbstractGoTween tween)
    {
        if (runner == null)
        {
            runner = new GameObject("GoKit").AddComponent<Runner>();
        }
        runner.StartCoroutine(tween.Run());
    }
}
