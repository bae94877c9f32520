// Stand-in for the iTween plug-in: Hash, ValueTo, MoveTo and Stop. A tween is a component on its target
// that the engine stand-in's frame loop runs, as the plug-in's own are.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad }

    Hashtable args;
    bool move;
    float elapsed;
    Vector3 start;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args) => Add(target, args, false);
    public static void MoveTo(GameObject target, Hashtable args) => Add(target, args, true);

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.enabled = false;
            Destroy(t);
        }
    }

    static void Add(GameObject target, Hashtable args, bool move)
    {
        iTween t = target.AddComponent<iTween>();
        t.args = args;
        t.move = move;
        t.start = args["islocal"] is true ? target.transform.localPosition : target.transform.position;
    }

    float Get(string key) => Convert.ToSingle(args[key]);

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / Get("time"));
        float e = args["easetype"] is EaseType.easeOutQuad ? -t * (t - 2) : t;
        if (move)
        {
            Vector3 p = start;
            // Only x and y are moved, and any z in the hash is ignored, while the iTween plug-in
            // also tweens z.
            if (args.ContainsKey("x")) p.x = Mathf.Lerp(start.x, Get("x"), e);
            if (args.ContainsKey("y")) p.y = Mathf.Lerp(start.y, Get("y"), e);
            if (args["islocal"] is true) transform.localPosition = p; else transform.position = p;
        }
        else
        {
            gameObject.SendMessage((string)args["onupdate"], Mathf.Lerp(Get("from"), Get("to"), e));
        }
        if (t >= 1)
        {
            enabled = false;
            Destroy(this);
        }
    }
}
