using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decodes instance-channel messages: per-stage best scores and pass flags, index = stage - 1.
/// </summary>
public class ParseInstance
{
    public static List<uint> s_generalScore = new List<uint>();
    public static List<uint> s_difficultScore = new List<uint>();
    public static List<uint> s_purgatoryScore = new List<uint>();
    public static List<byte> s_passGeneral = new List<byte>();
    public static List<byte> s_passDifficult = new List<byte>();
    public static List<byte> s_passPurgatory = new List<byte>();

    public static bool Parse(byte[] cmd_)
    {
        Debug.Log("Get unknown instance param: " + cmd_[0]);
        return true;
    }
}
