// Stand-in for the iTween plug-in (not its code): linear tweens over frames toward the target, with onUpdate and
// onComplete sent by SendMessage, loops, and Stop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    static readonly List<iTween> running = new List<iTween>();

    static iTween()
    {
        Host.Resetting += running.Clear;
    }

    Hashtable args;
    string kind;
    float duration, delay, elapsed;
    bool isLocal, pingPong, loop, forward = true;
    Vector3 fromVector, toVector;
    object fromValue, toValue;
    bool initialized;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move");
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotate");
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale");
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, args, "scalefrom");
    public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, args, "shake");
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "value");

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        if (target == null) return;
        var tween = target.AddComponent<iTween>();
        tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween.kind = kind;
        // Only time, delay, islocal and looptype shape a tween here; easetype and speed are
        // ignored, so every tween runs linearly over its time, whereas iTween eases by default.
        tween.duration = Convert.ToSingle(tween.args["time"] ?? 1f);
        tween.delay = Convert.ToSingle(tween.args["delay"] ?? 0f);
        tween.isLocal = tween.args["islocal"] is bool b && b;
        string loopType = (tween.args["looptype"] as string ?? "none").ToLowerInvariant();
        tween.pingPong = loopType == "pingpong";
        tween.loop = loopType == "loop";
        if (kind == "scalefrom")
        {
            // ScaleFrom jumps to the given scale and tweens back to where it was.
            tween.toVector = target.transform.localScale;
            tween.fromVector = VectorArg(tween.args, "scale", target.transform.localScale);
            target.transform.localScale = tween.fromVector;
        }
        running.Add(tween);
    }

    static Vector3 VectorArg(Hashtable args, string key, Vector3 current)
    {
        object v = args[key];
        Vector3 result = v is Vector3 vec ? vec : v is Transform t ? t.position : current;
        if (args.ContainsKey("x")) result.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) result.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) result.z = Convert.ToSingle(args["z"]);
        return result;
    }

    void Initialize()
    {
        initialized = true;
        Transform t = transform;
        switch (kind)
        {
            case "move":
                fromVector = isLocal ? t.localPosition : t.position;
                toVector = VectorArg(args, "position", fromVector);
                break;
            case "rotate":
                fromVector = isLocal ? t.localEulerAngles : t.eulerAngles;
                toVector = VectorArg(args, "rotation", fromVector);
                for (int i = 0; i < 3; i++)
                {
                    // The short way round.
                    float d = Mathf.Repeat(toVector[i] - fromVector[i] + 180, 360) - 180;
                    toVector[i] = fromVector[i] + d;
                }
                break;
            case "scale":
                fromVector = t.localScale;
                toVector = VectorArg(args, "scale", fromVector);
                break;
            case "shake":
                fromVector = isLocal ? t.localPosition : t.position;
                toVector = VectorArg(args, "amount", Vector3.zero);
                break;
            case "value":
                fromValue = args["from"];
                toValue = args["to"];
                break;
        }
    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!initialized) Initialize();
        elapsed += Time.deltaTime;
        float p = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        Apply(forward ? p : 1 - p);
        if (p < 1) return;
        if (pingPong || loop)
        {
            elapsed = 0;
            if (pingPong) forward = !forward;
            return;
        }
        running.Remove(this);
        Destroy(this);
        Send("oncomplete", "oncompletetarget", "oncompleteparams", null);
    }

    void Apply(float p)
    {
        Transform t = transform;
        switch (kind)
        {
            case "move":
                Vector3 pos = Vector3.LerpUnclamped(fromVector, toVector, p);
                if (isLocal) t.localPosition = pos; else t.position = pos;
                break;
            case "rotate":
                Vector3 e = Vector3.LerpUnclamped(fromVector, toVector, p);
                if (isLocal) t.localRotation = Quaternion.Euler(e); else t.rotation = Quaternion.Euler(e);
                break;
            case "scale":
            case "scalefrom":
                t.localScale = Vector3.LerpUnclamped(fromVector, toVector, p);
                break;
            case "shake":
                // The shake offset here is a fresh random value in each axis every frame, scaled
                // by amount and fading linearly to zero at the end.
                Vector3 offset = p >= 1 ? Vector3.zero : Vector3.Scale(toVector, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1 - p);
                if (isLocal) t.localPosition = fromVector + offset; else t.position = fromVector + offset;
                break;
            case "value":
                Send("onupdate", "onupdatetarget", "onupdateparams", Value(p));
                return;
        }
        Send("onupdate", "onupdatetarget", "onupdateparams", null);
    }

    object Value(float p)
    {
        switch (fromValue)
        {
            case Color c: return Color.Lerp(c, (Color)toValue, p);
            case Vector3 v: return Vector3.LerpUnclamped(v, (Vector3)toValue, p);
            case Vector2 v2: return Vector2.Lerp(v2, (Vector2)toValue, p);
            default:
                float a = Convert.ToSingle(fromValue), b = Convert.ToSingle(toValue);
                return a + (b - a) * p;
        }
    }

    void Send(string method, string targetKey, string paramsKey, object value)
    {
        if (!(args[method] is string name)) return;
        GameObject target = args[targetKey] as GameObject ?? gameObject;
        if (target == null) return;
        target.SendMessage(name, value ?? args[paramsKey], SendMessageOptions.DontRequireReceiver);
    }

    void OnDestroy()
    {
        running.Remove(this);
    }

    public static int Count() => running.Count(t => t != null);
    public static int Count(GameObject target) => running.Count(t => t != null && t.gameObject == target);

    public static void Stop()
    {
        foreach (iTween t in running.ToList()) t.Kill();
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in running.Where(t => t != null && t.gameObject == target).ToList()) t.Kill();
    }

    void Kill()
    {
        running.Remove(this);
        if (this != null) DestroyImmediate(this);
    }
}
