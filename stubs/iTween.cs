// Stands in for iTween (the tweening plug-in): our own small replacement, doing only the tweens the
// scripts ask for. As in iTween, a tween is a component on its target that runs in Update over scaled
// game time and removes itself when done.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo }

    private string method;          // MoveTo, MoveBy, RotateTo, ScaleTo, ValueTo, ShakePosition, ShakeRotation
    private Hashtable args;
    private float time = 1f;        // iTween's defaults: 1 second, no delay, easeOutExpo, world space
    private float delay;
    private float runningTime;
    private EaseType easeType = EaseType.easeOutExpo;
    private bool isLocal;
    private bool running;
    private bool done;
    private Vector3 from, to;
    private Vector3 applied;        // how far MoveBy has moved, or the shake offset now on the target

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "MoveTo"); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "MoveBy"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "RotateTo"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "ScaleTo"); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "ValueTo"); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "ShakePosition"); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "ShakeRotation"); }

    // Ends every tween on target, leaving it where it is.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose(false);
        }
    }

    static void Launch(GameObject target, Hashtable args, string method)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = new Hashtable();
        // as iTween does: keys in any case, whole numbers as floats
        foreach (DictionaryEntry entry in args)
        {
            object value = entry.Value;
            if (value is int || value is double)
            {
                value = System.Convert.ToSingle(value);
            }
            tween.args[entry.Key.ToString().ToLower()] = value;
        }
        if (tween.args.Contains("time")) tween.time = (float)tween.args["time"];
        if (tween.args.Contains("delay")) tween.delay = (float)tween.args["delay"];
        if (tween.args.Contains("easetype")) tween.easeType = (EaseType)tween.args["easetype"];
        tween.isLocal = tween.args.Contains("islocal") && (bool)tween.args["islocal"];
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0)
            {
                return;
            }
            TweenStart();
        }
        else
        {
            runningTime += Time.deltaTime;
        }

        if (runningTime < time)
        {
            TweenApply(runningTime / time);
        }
        else
        {
            Dispose(true);
        }
    }

    // After the delay: the start values, and a new tween of a kind replaces a running one, as in iTween.
    void TweenStart()
    {
        running = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.running && other.method == method && method != "ValueTo")
            {
                other.Dispose(false);
            }
        }

        Transform t = transform;
        switch (method)
        {
            case "MoveTo":
                from = isLocal ? t.localPosition : t.position;
                to = Target("position", from);
                break;
            case "RotateTo":
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                to = Target("rotation", from);
                // the short way round
                to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
                break;
            case "ScaleTo":
                from = t.localScale;
                to = Target("scale", from);
                break;
            case "ValueTo":
                from = new Vector3((float)args["from"], 0, 0);
                to = new Vector3((float)args["to"], 0, 0);
                break;
            default:
                // MoveBy and the shakes: an amount
                from = Vector3.zero;
                to = Target("amount", Vector3.zero);
                break;
        }
    }

    // The Vector3 under key (or start), with any x, y, z given replacing its parts.
    Vector3 Target(string key, Vector3 start)
    {
        Vector3 v = args.Contains(key) ? (Vector3)args[key] : start;
        if (args.Contains("x")) v.x = (float)args["x"];
        if (args.Contains("y")) v.y = (float)args["y"];
        if (args.Contains("z")) v.z = (float)args["z"];
        return v;
    }

    void TweenApply(float percentage)
    {
        Vector3 now = percentage >= 1 ? to : from + (to - from) * Ease(percentage);
        Transform t = transform;
        switch (method)
        {
            case "MoveTo":
                if (isLocal) t.localPosition = now; else t.position = now;
                break;
            case "MoveBy":
                t.Translate(now - applied);
                applied = now;
                break;
            case "RotateTo":
                if (isLocal) t.localRotation = Quaternion.Euler(now); else t.rotation = Quaternion.Euler(now);
                break;
            case "ScaleTo":
                t.localScale = now;
                break;
            case "ValueTo":
                GameObject receiver = args.Contains("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
                if (args.Contains("onupdate"))
                {
                    receiver.SendMessage((string)args["onupdate"], now.x, SendMessageOptions.DontRequireReceiver);
                }
                break;
            case "ShakePosition":
                // added on top of any other movement (iTween pins the target to its start instead)
                Vector3 offset = Shake(percentage);
                if (isLocal) t.localPosition += offset - applied; else t.position += offset - applied;
                applied = offset;
                break;
            case "ShakeRotation":
                offset = Shake(percentage);
                t.localRotation = t.localRotation * Quaternion.Inverse(Quaternion.Euler(applied)) * Quaternion.Euler(offset);
                applied = offset;
                break;
        }
    }

    // A random offset within the amount, dying down to none at the end.
    Vector3 Shake(float percentage)
    {
        float fade = 1 - Mathf.Min(percentage, 1);
        return new Vector3((Random.value * 2 - 1) * to.x * fade, (Random.value * 2 - 1) * to.y * fade, (Random.value * 2 - 1) * to.z * fade);
    }

    float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.linear:
                return t;
            default:
                return 1 - Mathf.Pow(2, -10 * t);
        }
    }

    // complete: the last step first; a stopped shake still takes its offset back.
    void Dispose(bool complete)
    {
        if (running && !done && (complete || method.StartsWith("Shake")))
        {
            TweenApply(1);
        }
        done = true;
        Destroy(this);
    }
}
