// Stand-in for the GoKit tween plug-in (Go, GoTweenConfig, AbstractGoTween): tweens a named float or Color
// property or field of the target over the engine's frames, then calls onComplete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class AbstractGoTween
{
    public float duration { get; protected set; }
}

public class GoTweenConfig
{
    internal readonly List<(string name, object end)> properties = new List<(string, object)>();
    internal Action<AbstractGoTween> onUpdateHandler;
    internal Action<AbstractGoTween> onCompleteHandler;

    public GoTweenConfig floatProp(string propertyName, float endValue)
    {
        properties.Add((propertyName, endValue));
        return this;
    }

    public GoTweenConfig colorProp(string propertyName, Color endValue)
    {
        properties.Add((propertyName, endValue));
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
        float f = (float)from;
        return f + ((float)to - f) * t;
    }

    internal IEnumerator Run()
    {
        var starts = new List<object>();
        foreach (var prop in config.properties)
        {
            starts.Add(Get(prop.name));
        }
        float elapsed = 0f;
        while (true)
        {
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            for (int i = 0; i < starts.Count; i++)
            {
                Set(config.properties[i].name, Lerp(starts[i], config.properties[i].end, t));
            }
            config.onUpdateHandler?.Invoke(this);
            if (t >= 1f)
            {
                break;
            }
            yield return null;
            elapsed += Time.deltaTime;
        }
        config.onCompleteHandler?.Invoke(this);
    }
}

public static class Go
{
    private class Runner : MonoBehaviour
    {
    }

    private static Runner runner;

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        if (runner == null)
        {
            runner = new GameObject("GoKit").AddComponent<Runner>();
        }
        var tween = new GoTween(target, duration, config);
        runner.StartCoroutine(tween.Run());
        return tween;
    }
}
