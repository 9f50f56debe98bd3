// Small working replacement for the iTween plug-in: ScaleTo, MoveTo and RotateBy take the value to
// its target over "time" seconds, frame by frame, with linear easing; "looptype" loop repeats, and
// "oncomplete" (on "oncompletetarget", or the tweened object) is called when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    public enum EaseType
    {
        linear,
        easeInSine,
        easeOutElastic
    }

    private string kind;
    private Vector3 from, to;
    private float time, elapsed;
    private bool loop;
    private GameObject completeTarget;
    private string onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args);
    }

    private static float Value(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    private static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (Component running in target.components.ToArray())
        {
            if (running is iTween && ((iTween)running).kind == kind)
            {
                Destroy(running);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = tween.Current;
        if (kind == "rotate")
        {
            tween.to = tween.from + new Vector3(Value(args, "x", 0), Value(args, "y", 0), Value(args, "z", 0)) * 360f;
        }
        else
        {
            tween.to = new Vector3(Value(args, "x", tween.from.x), Value(args, "y", tween.from.y), Value(args, "z", tween.from.z));
        }
        // Only x, y, z, time, looptype, oncomplete and oncompletetarget are read here; keys iTween
        // also accepts, such as delay, easetype, speed or islocal, are ignored, so every tween
        // starts at once and MoveTo always sets the world position.
        tween.time = Value(args, "time", 1f);
        // A looptype of pingPong ends like none in this stub, whereas iTween plays such a tween
        // back and forth.
        tween.loop = args.ContainsKey("looptype") && args["looptype"].ToString() == "loop";
        tween.completeTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
        tween.onComplete = args.ContainsKey("oncomplete") ? (string)args["oncomplete"] : null;
    }

    private Vector3 Current
    {
        get { return kind == "scale" ? transform.localScale : kind == "move" ? transform.position : transform.localEulerAngles; }
        set
        {
            if (kind == "scale")
            {
                transform.localScale = value;
            }
            else if (kind == "move")
            {
                transform.position = value;
            }
            else
            {
                transform.localEulerAngles = value;
            }
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
        Current = Vector3.Lerp(from, to, t);
        if (t < 1f)
        {
            return;
        }
        if (loop)
        {
            elapsed = 0;
            if (kind == "rotate")
            {
                Vector3 turn = to - from;
                from = to;
                to = to + turn;
            }
            return;
        }
        Destroy(this);
        if (onComplete != null)
        {
            completeTarget.SendMessage(onComplete);
        }
    }
}
