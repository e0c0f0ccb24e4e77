// Replacement for the iTween plug-in: not iTween's code. The called members only: each tween is a
// component on its target that moves or rotates the transform over the frames, from where it is
// to where it is asked, in "time" seconds (1 by default) after "delay", once or, with loopType
// "pingPong", back and forth without end. The ease is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool m_rotate;
    Vector3 m_from, m_to;
    float m_time = 1f, m_delay, m_started;
    bool m_pingPong;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    static Vector3 Amount(Hashtable args, Vector3 start)
    {
        if (args.Contains("amount")) return (Vector3)args["amount"];
        return new Vector3(Part(args, "x", start.x), Part(args, "y", start.y), Part(args, "z", start.z));
    }

    static float Part(Hashtable args, string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

    static void Launch(GameObject target, Hashtable args, bool rotate, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_rotate = rotate;
        tween.m_from = rotate ? target.transform.localEulerAngles : target.transform.localPosition;
        tween.m_to = to;
        tween.m_time = Part(args, "time", 1f);
        tween.m_delay = Part(args, "delay", 0f);
        tween.m_pingPong = "pingPong".Equals(args["loopType"]);
        tween.m_started = Time.time;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, args.Contains("position") ? (Vector3)args["position"] : Amount(args, target.transform.localPosition));
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, false, target.transform.localPosition + Amount(args, Vector3.zero));
    }

    /// <summary>Amounts are whole turns, as in iTween: 0.25 is a quarter turn.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 turns = Amount(args, Vector3.zero);
        Launch(target, args, true, target.transform.localEulerAngles + new Vector3(turns.x * 360f, turns.y * 360f, turns.z * 360f));
    }

    void Update()
    {
        float t = (Time.time - m_started - m_delay) / m_time;
        if (t < 0f) return;
        if (m_pingPong) t = t % 2f > 1f ? 2f - t % 2f : t % 2f;
        else if (t >= 1f) { t = 1f; Destroy(this); }
        Vector3 at = new Vector3(m_from.x + (m_to.x - m_from.x) * t, m_from.y + (m_to.y - m_from.y) * t, m_from.z + (m_to.z - m_from.z) * t);
        if (m_rotate) transform.localEulerAngles = at;
        else transform.localPosition = at;
    }
}
