// Replacement for the iTween plug-in: not iTween's code. The called members only; the move or
// rotation asked for is applied at once, since no easing over frames is needed here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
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

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.transform.localPosition = args.Contains("position") ? (Vector3)args["position"] : Amount(args, target.transform.localPosition);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        target.transform.localPosition = target.transform.localPosition + Amount(args, Vector3.zero);
    }

    /// <summary>Amounts are whole turns, as in iTween: 0.25 is a quarter turn.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 turns = Amount(args, Vector3.zero);
        target.transform.localEulerAngles = target.transform.localEulerAngles + new Vector3(turns.x * 360f, turns.y * 360f, turns.z * 360f);
    }
}
