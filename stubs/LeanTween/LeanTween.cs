// Stand-in for LeanTween (LeanTween, LTDescr, LeanTweenType), written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeInOutQuad,
}

/// <summary>
/// Starts tweens. Each one is stepped every frame by a hidden updater object (made on first use,
/// kept across scenes) and stops when done or when its GameObject is destroyed.
/// </summary>
public static class LeanTween
{
    private static LeanTweenUpdater s_updater;

    /// <summary>Tweens the colour of the object's Renderer material; does nothing without a Renderer.</summary>
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.Color, gameObject, time) { toColor = to });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.Move, gameObject, time) { toVector = to });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.MoveLocal, gameObject, time) { toVector = to });
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.MoveLocalZ, gameObject, time) { toFloat = to });
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.MoveY, gameObject, time) { toFloat = to });
    }

    /// <summary>Calls callOnUpdate every frame with the value going from `from` to `to`.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    /// <summary>A float going from `from` to `to`, handed to the setOnUpdate callback every frame.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.Value, gameObject, time) { fromFloat = from, toFloat = to });
    }

    /// <summary>A colour going from `from` to `to`, handed to the setOnUpdate callback every frame.</summary>
    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.ValueColor, gameObject, time) { fromColor = from, toColor = to });
    }

    private static LTDescr Add(LTDescr tween)
    {
        if (!s_updater)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_updater = go.AddComponent<LeanTweenUpdater>();
        }
        s_updater.tweens.Add(tween);
        return tween;
    }
}

/// <summary>One running tween; its setters return it so they can be chained.</summary>
public sealed class LTDescr
{
    internal enum Kind { Move, MoveLocal, MoveLocalZ, MoveY, Color, Value, ValueColor }

    private readonly Kind kind;
    private readonly GameObject target;
    private readonly float duration;
    private float passed;
    private bool started;
    private LeanTweenType ease = LeanTweenType.linear;
    private bool unscaled;
    private Action<float> onUpdateFloat;
    private Action<Color> onUpdateColor;
    private Renderer renderer;

    internal float fromFloat, toFloat;
    internal Vector3 fromVector, toVector;
    internal Color fromColor, toColor;

    internal LTDescr(Kind kind, GameObject target, float duration)
    {
        this.kind = kind;
        this.target = target;
        this.duration = duration;
    }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    /// <summary>True: the tween runs on unscaled time, so it goes on whatever Time.timeScale is.</summary>
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { unscaled = useUnScaledTime; return this; }

    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }

    public LTDescr setOnUpdate(Action<Color> onUpdate) { onUpdateColor = onUpdate; return this; }

    /// <summary>Advances one frame; true when the tween is over (done, or its object destroyed).</summary>
    internal bool Step()
    {
        if (!target) return true;
        if (!started) Begin();
        passed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        float ratio = duration <= 0f ? 1f : Math.Min(1f, passed / duration);
        Apply(Eased(ratio));
        return ratio >= 1f;
    }

    /// <summary>The start values are taken when the tween first runs, as the object is then.</summary>
    private void Begin()
    {
        started = true;
        Transform t = target.transform;
        switch (kind)
        {
            case Kind.Move: fromVector = t.position; break;
            case Kind.MoveLocal: fromVector = t.localPosition; break;
            case Kind.MoveLocalZ: fromFloat = t.localPosition.z; break;
            case Kind.MoveY: fromFloat = t.position.y; break;
            case Kind.Color:
                renderer = target.GetComponent<Renderer>();
                if (renderer) fromColor = renderer.material.color;
                break;
        }
    }

    private void Apply(float k)
    {
        Transform t = target.transform;
        switch (kind)
        {
            case Kind.Move: t.position = fromVector + (toVector - fromVector) * k; break;
            case Kind.MoveLocal: t.localPosition = fromVector + (toVector - fromVector) * k; break;
            case Kind.MoveLocalZ:
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x, p.y, fromFloat + (toFloat - fromFloat) * k);
                break;
            }
            case Kind.MoveY:
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x, fromFloat + (toFloat - fromFloat) * k, p.z);
                break;
            }
            case Kind.Color:
                if (!renderer) return;
                Color c = Mix(fromColor, toColor, k);
                renderer.material.color = c;
                if (onUpdateColor != null) onUpdateColor(c);
                break;
            case Kind.Value:
                if (onUpdateFloat != null) onUpdateFloat(fromFloat + (toFloat - fromFloat) * k);
                break;
            case Kind.ValueColor:
                if (onUpdateColor != null) onUpdateColor(Mix(fromColor, toColor, k));
                break;
        }
    }

    private float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            default: return t;
        }
    }

    private static Color Mix(Color a, Color b, float k)
    {
        return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
    }
}

/// <summary>The hidden component that steps every running tween once a frame.</summary>
internal sealed class LeanTweenUpdater : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    void Update()
    {
        // A callback may start new tweens; they begin on the next frame.
        foreach (LTDescr tween in tweens.ToArray())
            if (tween.Step()) tweens.Remove(tween);
    }
}
