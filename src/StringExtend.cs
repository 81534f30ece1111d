/*
 * Extension methods on string that forward to string.Format and string.IsNullOrEmpty, so callers
 * can write them as instance calls.
 */
using System;

public static class StringExtend
{

    public static string Format(this string str, params System.Object[] args)
    {
        return string.Format(str, args);
    }

    public static bool IsNullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }


    public static bool NotNullOrEmpty(this string str)
    {
        return !string.IsNullOrEmpty(str);
    }
}
