// Stand-in for the iTween tweening plug-in: MoveTo and ScaleTo over time on scaled time, then onComplete.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // Every ease runs linearly here.
    public enum EaseType
    {
        linear,
        spring,
        easeInSine
    }

    // One running tween of a kind (move or scale) on this object.
    class Tween
    {
        public Hashtable args;
        public float delay;
        public bool started;
        public float elapsed;
        public float duration;
        public Vector3 from, to;
        public bool isLocal;
    }

    Tween move;
    Tween scale;
    bool removed;

    /// <summary>
    /// An odd trailing item is dropped here, while iTween's Hash logs an error for an odd count of
    /// arguments and returns null.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        For(target).move = NewTween(args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        For(target).scale = NewTween(args);
    }

    static iTween For(GameObject target)
    {
        iTween tween = target.GetComponent<iTween>();
        if (!tween || tween.removed)
        {
            tween = target.AddComponent<iTween>();
        }
        return tween;
    }

    static Tween NewTween(Hashtable args)
    {
        Tween tween = new Tween();
        tween.args = args;
        tween.delay = Number(Get(args, "delay"), 0);
        tween.isLocal = Get(args, "islocal") != null && Convert.ToBoolean(Get(args, "islocal"), CultureInfo.InvariantCulture);
        return tween;
    }

    void Update()
    {
        if (removed)
        {
            return;
        }
        if (move != null && Step(move, true))
        {
            Tween done = move;
            move = null;
            Complete(done);
        }
        if (scale != null && Step(scale, false))
        {
            Tween done = scale;
            scale = null;
            Complete(done);
        }
        // onComplete may have started a new tween on this object: only an idle tween removes itself.
        if (move == null && scale == null && !removed)
        {
            removed = true;
            Destroy(this);
        }
    }

    // Advances a tween by this frame's scaled time; true when it has reached its target.
    bool Step(Tween tween, bool isMove)
    {
        // Frame time here is always scaled, because the ignoretimescale key that iTween reads is
        // not looked at.
        float dt = Time.deltaTime;
        if (!tween.started)
        {
            if (tween.delay > 0)
            {
                tween.delay -= dt;
                if (tween.delay > 0)
                {
                    return false;
                }
            }
            Begin(tween, isMove);
        }
        tween.elapsed += dt;
        float t = tween.duration > 0 ? Math.Min(1f, tween.elapsed / tween.duration) : 1f;
        Set(tween, isMove, tween.from + (tween.to - tween.from) * t);
        return t >= 1f;
    }

    void Begin(Tween tween, bool isMove)
    {
        tween.started = true;
        if (isMove)
        {
            tween.from = tween.isLocal ? transform.localPosition : transform.position;
            // Only x, y and z set the target here. iTween also reads a position key, which is
            // ignored here, so a tween given only position leaves the object in place.
            tween.to = new Vector3(
                Number(Get(tween.args, "x"), tween.from.x),
                Number(Get(tween.args, "y"), tween.from.y),
                Number(Get(tween.args, "z"), tween.from.z));
        }
        else
        {
            tween.from = transform.localScale;
            object s = Get(tween.args, "scale");
            tween.to = s is Vector3 ? (Vector3)s : tween.from;
        }
        object speed = Get(tween.args, "speed");
        if (speed != null)
        {
            float distance = (tween.to - tween.from).magnitude;
            float unitsPerSecond = Number(speed, 0);
            tween.duration = unitsPerSecond > 0 ? distance / unitsPerSecond : 0;
        }
        else
        {
            tween.duration = Number(Get(tween.args, "time"), 1);
        }
    }

    void Set(Tween tween, bool isMove, Vector3 value)
    {
        if (!isMove)
        {
            transform.localScale = value;
        }
        else if (tween.isLocal)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }

    void Complete(Tween tween)
    {
        object method = Get(tween.args, "oncomplete");
        if (method == null)
        {
            return;
        }
        GameObject receiver = Get(tween.args, "oncompletetarget") as GameObject;
        if (Get(tween.args, "oncompletetarget") == null)
        {
            receiver = gameObject;
        }
        if (receiver)
        {
            // iTween passes oncompleteparams and does not require a receiver. Here no argument is
            // sent, and a missing receiver logs an error.
            receiver.SendMessage(method.ToString());
        }
    }

    static object Get(Hashtable args, string key)
    {
        foreach (DictionaryEntry entry in args)
        {
            if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase))
            {
                return entry.Value;
            }
        }
        return null;
    }

    static float Number(object value, float fallback)
    {
        if (value == null)
        {
            return fallback;
        }
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }
}
