using System;
using System.IO;
using System.Security.Cryptography;

public class Util
{
    /// <summary>
    /// MD5 of a file as 32 upper-case hex digits (the form version.xml's Md5Code uses), and its
    /// size in bytes.
    /// </summary>
    public static string GetMd5Hash(string filePath_, out long fileSize_)
    {
        using (FileStream stream = File.OpenRead(filePath_))
        {
            fileSize_ = stream.Length;
            return BitConverter.ToString(MD5.Create().ComputeHash(stream)).Replace("-", "");
        }
    }

    /// <summary>
    /// True when the string is one or more decimal digits.
    /// </summary>
    public static bool isNum(string str_)
    {
        if (string.IsNullOrEmpty(str_))
        {
            return false;
        }
        foreach (char c in str_)
        {
            if (c < '0' || c > '9')
            {
                return false;
            }
        }
        return true;
    }
}
