// Stand-in for the third-party iTween tweening script: a small working replacement written from the project's calls, not the original.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween. The static calls add an iTween component to the target GameObject; the
/// component advances its tween in Update with Time.deltaTime and removes itself when done.
/// Destroying the component stops the tween. A GameObject may hold several at once.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring, easeOutBack, easeOutQuad }

    enum Kind { Value, Move, Scale, Rotate, PunchScale, Shake }

    Kind kind;
    Hashtable args;
    float time, delay, elapsed;
    EaseType ease;
    bool isLocal, begun;

    // Value tween.
    float from, to;
    string onUpdate;
    GameObject onUpdateTarget;

    // Vector tweens: start, target and which of x, y, z the tween drives.
    float[] start, end;
    bool[] axes;

    /// <summary>Builds a Hashtable from key, value, key, value...</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Sends the eased value from "from" to "to" to "onupdate" on "onupdatetarget" every frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Value);
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.onUpdate = args["onupdate"] as string;
        tween.onUpdateTarget = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : target;
    }

    /// <summary>Moves to any of "x", "y", "z" (position, or localPosition with "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    /// <summary>Scales localScale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    /// <summary>Rotates to "rotation" (euler) or to "y" degrees (eulerAngles, or localEulerAngles with "islocal"), the short way.</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

    /// <summary>Pushes localScale by "amount" and wobbles back to where it began.</summary>
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchScale); }

    /// <summary>Shakes the position by up to "amount", fading out, and ends where it began.</summary>
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
            return;
        if (!begun)
        {
            begun = true;
            Begin();
        }
        float t = time <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / time);
        Apply(t);
        if (t >= 1f)
            Destroy(this);
    }

    /// <summary>Reads the start values when the tween begins (after its delay).</summary>
    void Begin()
    {
        if (kind == Kind.Value)
            return;
        start = ToArray(Read());
        end = (float[])start.Clone();
        axes = new bool[] { true, true, true };
        switch (kind)
        {
            case Kind.Move:
                TakeAxes();
                break;
            case Kind.Scale:
                end = ToArray((Vector3)args["scale"]);
                break;
            case Kind.Rotate:
                if (args.ContainsKey("rotation"))
                    end = ToArray((Vector3)args["rotation"]);
                else
                    TakeAxes();
                break;
            case Kind.PunchScale:
            case Kind.Shake:
                end = ToArray((Vector3)args["amount"]);
                // Only the axes the amount moves, so other tweens on the object keep the rest.
                for (int i = 0; i < 3; i++)
                    axes[i] = end[i] != 0f;
                break;
        }
    }

    /// <summary>Only the axes named "x", "y", "z" are driven; the others keep their current values.</summary>
    void TakeAxes()
    {
        string[] names = { "x", "y", "z" };
        for (int i = 0; i < 3; i++)
        {
            axes[i] = args.ContainsKey(names[i]);
            if (axes[i])
                end[i] = Convert.ToSingle(args[names[i]]);
        }
    }

    void Apply(float t)
    {
        if (kind == Kind.Value)
        {
            float value = t >= 1f ? to : from + (to - from) * Ease(ease, t);
            if (onUpdate != null)
                onUpdateTarget.SendMessage(onUpdate, value);
            return;
        }

        float[] now = ToArray(Read());
        for (int i = 0; i < 3; i++)
        {
            if (!axes[i])
                continue;
            if (kind == Kind.PunchScale || kind == Kind.Shake)
            {
                // Both leave the start and come back to it; the amount is in end. Punch swings a
                // few times, shake many; neither uses the ease.
                int swings = kind == Kind.Shake ? 16 : 3;
                now[i] = t >= 1f ? start[i] : start[i] + end[i] * Wobble(t, swings);
            }
            else if (t >= 1f)
            {
                now[i] = end[i];
            }
            else
            {
                float delta = end[i] - start[i];
                if (kind == Kind.Rotate)
                    delta = ShortAngle(delta);
                now[i] = start[i] + delta * Ease(ease, t);
            }
        }
        Write(new Vector3(now[0], now[1], now[2]));
    }

    Vector3 Read()
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
            case Kind.Shake:
                return isLocal ? tr.localPosition : tr.position;
            case Kind.Rotate:
                return isLocal ? tr.localEulerAngles : tr.eulerAngles;
            default:
                return tr.localScale;
        }
    }

    void Write(Vector3 v)
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
            case Kind.Shake:
                if (isLocal) tr.localPosition = v; else tr.position = v;
                break;
            case Kind.Rotate:
                if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v;
                break;
            default:
                tr.localScale = v;
                break;
        }
    }

    /// <summary>Eases t in 0..1 to a progress that starts at 0 and ends at 1.</summary>
    static float Ease(EaseType type, float t)
    {
        float u = 1f - t;
        switch (type)
        {
            case EaseType.easeOutQuad:
                return 1f - u * u;
            case EaseType.easeOutBack:
                // A cubic that passes 1 by about 12 % near the middle and settles back on 1.
                return 1f - u * u * (1f - 3f * t);
            case EaseType.spring:
                // A damped cosine: overshoots about 20 % once, then settles on 1.
                return 1f - (float)Math.Cos(2.5 * Math.PI * t) * u * u * u;
            default:
                return t;
        }
    }

    /// <summary>Offset factor for punch and shake: swings both ways, fades, and is 0 at both ends.</summary>
    static float Wobble(float t, int swings)
    {
        return (float)Math.Sin(swings * Math.PI * t) * (1f - t);
    }

    /// <summary>Turns an angle difference into the shortest one, in -180..180.</summary>
    static float ShortAngle(float delta)
    {
        delta %= 360f;
        if (delta > 180f) delta -= 360f;
        if (delta < -180f) delta += 360f;
        return delta;
    }

    static float[] ToArray(Vector3 v) { return new float[] { v.x, v.y, v.z }; }
}
