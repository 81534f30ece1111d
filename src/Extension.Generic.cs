/*
 * Extension helpers used across the game. They set localized UI text through I2 Localize
 * components with named parameters, wrap strings in rich-text color tags, search arrays, roll
 * chances, reset transforms and forward serialization to SerializeManager. Both NumberToString
 * overloads share unitStrs and firstLetterCode and follow the same steps: take the absolute value,
 * divide by 1000 per unit, choose decimals by magnitude, then append the unit and the optional
 * sign.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex.Util;
using I2.Loc;
using System.Numerics;

/// <summary>
/// 扩展工具
/// </summary>
public static class Extend
{
    //单位
    private static string[] unitStrs = new string[] { "K", "M", "B", "G", "T" };
    /// <summary>
    /// Both formatters add zero-based letter offsets to this code to build the two-letter suffix
    /// used once unitStrs runs out.
    /// </summary>
    private const int firstLetterCode = 97;
    /// <summary>
    /// 设置多语言文本
    /// </summary>
    /// <param name="param">param必须为成对出现开头字符串必须为$开头.双数parm为关键词.单数param为替换词，从父节点开始替换</param>
    public static void SetTerm(this Text text, string name, params string[] param)
    {
        // Reuses an existing Localize component or adds one, so repeated calls on the same Text do
        // not stack components.
        Localize localize = text.transform.GetOrAddComponent<Localize>();
        localize.SetTerm(name, "Font");
        SetTermParam(text, param);
    }

    public static void SetTerm(this Text text, string name, string defaultValue, params string[] param)
    {
        Localize localize = text.transform.GetOrAddComponent<Localize>();
        // The term is looked up first; when it has no data, no term is set and defaultValue is
        // written straight into the Text.
        TermData data = LocalizationManager.GetTermData(name);
        if (data != null)
        {
            localize.SetTerm(name, "Font");
        }
        else
        {
            text.text = defaultValue;
        }
        
        SetTermParam(text, param);
    }

    public static void SetTermParam(this Text text, params string[] param)
    {
        // Only an even, non-empty list is used, read as name/value pairs; with an odd count, e.g.
        // three strings, no parameter is set at all.
        if (param.Length > 0 && param.Length % 2 == 0)
        {
            LocalizationParamsManager paramsManager = text.transform.GetOrAddComponent<LocalizationParamsManager>();
            for (int i = 0; i < param.Length; i += 2)
            {
                paramsManager.SetParameterValue(param[i], param[i + 1], true);
            }
        }
    }

    /// <summary>
    /// 返回一个Html字符串
    /// </summary>
    public static string ToHtmlColorStr(this string str, Color color)
    {
        // ToHtmlStringRGBA gives eight hex digits without a leading '#', so the format adds it;
        // alpha is kept in the tag.
        string colorStr = ColorUtility.ToHtmlStringRGBA(color);
        return string.Format("<color=#{0}>{1}</color>", colorStr, str);
    }

    /// <summary>
    /// 获取索引，如果找到指定元素，则返回该元素在数组中的位置，从0开始计数。如果未找到，则返回-1，
    /// </summary>
    /// <returns>The of.</returns>
    /// <param name="item">Item.</param>
    public static int IndexOf(this Array array, object item)
    {
        // Counts elements passed before the first match, so for a multi-dimensional array the
        // result is the flat position in enumeration order; item must be non-null because Equals
        // is called on it.
        int index = 0;
        foreach (var element in array)
        {
            if (item.Equals(element))
                break;
            index++;
        }
        // No match leaves index equal to Length, which maps to -1.
        if (index >= array.Length)
            index = -1;

        return index;
    }

    /// <summary>
    /// 随机到某个范围
    /// </summary>
    public static bool RandomRange(this float rate, float min, float max)
    {
        // True when a value drawn between min and max is below rate; e.g. rate 0.3 with range 0 to
        // 1 succeeds about 30% of the time.
        return UnityEngine.Random.Range(min, max) < rate;
    }
    
    /// <summary>
    /// Transforms the pos and scale.
    /// </summary>
    /// <param name="transform">Transform.</param>
    public static void ResetPosAndScale(this Transform transform, Transform parent)
    {
        // After reparenting, the local reset puts it at the parent's origin with unit scale;
        // rotation is left unchanged.
        transform.SetParent(parent);
        transform.ResetPosAndScale();
    }

    /// <summary>
    /// 重置transform 的位置和scale
    /// </summary>
    /// <param name="transform">Transform.</param>
    public static void ResetPosAndScale(this Transform transform)
    {
        transform.localPosition = UnityEngine.Vector3.zero;
        transform.localScale = UnityEngine.Vector3.one;
    }

    public static string RateToString(this float rate)
    {
        // Scales to percent and rounds to a whole number using the current culture's grouping:
        // 0.256 gives "26%".
        return (rate * 100).ToString("#,0") + "%";
    }
    
    /// <summary>
    /// 数字转换为字符串，转换后统一转换为： ***.**K,***.**M,...
    /// </summary>
    /// <returns>The to string.</returns>
    /// <param name="value">Value.</param>
    /// <param name="sign">If set to <c>true</c> sign.</param>
    public static string NumberToString(this double value, bool sign = false)
    {
        // The sign comes from the original value and is added only when sign is true; zero counts
        // as "+".
        double signedValue = value;
        value = Math.Abs(value);

        int unitIndex = 0;
        //替换为数值表同一表示方法，1000等于1K
        while (value >= 1000)
        {
            // Each division moves up one unit: 1234567 becomes 1234.567, then 1.234567, leaving
            // unitIndex 2.
            value = value / 1000;
            unitIndex++;
        }

        string str;
        // Fewer decimals as the mantissa grows: 1.234567 gives "1.23", 12.34 gives "12.3", 123.4
        // gives "123".
        if (value < 10)
        {
            str = value.ToString("#,0.00", CultureInfo.InvariantCulture);
        }
        else if (value >= 10 && value < 100)
        {
            str = value.ToString("#,0.0", CultureInfo.InvariantCulture);
        }
        else
        {
            str = value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        //加上单位
        if (unitIndex > 0)
        {
            // Indices 1 to 5 read unitStrs, so unitIndex 2 appends "M" and 1234567 becomes
            // "1.23M".
            if (unitIndex < 6)
            {
                str += unitStrs[unitIndex - 1];
            }
            else
            {
                // From unitIndex 6 on, letterIndex / 26 picks the first letter, which is
                // uppercased, and letterIndex % 26 picks the second; e.g. unitIndex 33 gives
                // offsets 1 and 1.
                int letterIndex = unitIndex - 6;
                int firstLetterIndex = letterIndex / 26;
                int secondLetterIndex = letterIndex % 26;
                char firstLetter = (char)(firstLetterIndex + firstLetterCode);
                char secondLetter = (char)(secondLetterIndex + firstLetterCode);
                str = str + firstLetter.ToString().ToUpper() + secondLetter;
            }
        }

        if (sign)
        {
            str = (signedValue >= 0 ? "+" : "-") + str;
        }

        return str;
    }

    public static string NumberToString(this BigInteger value, bool sign = false)
    {
        BigInteger signedValue = value;
        value = BigInteger.Abs(value);

        int unitIndex = 0;
        //替换为数值表同一表示方法，1000等于1K
        BigInteger tmpIntValue = new BigInteger(1000);

        // lastValue keeps the value before the last division, so digits dropped by integer
        // division can still be shown.
        BigInteger lastValue = value;
        while (value >= 1000)
        {
            lastValue = value;
            value = value / tmpIntValue;
            unitIndex++;
        }

        // When the loop ran, lastValue is at least 1000 and is shown divided by 1000: 1234567 ends
        // with lastValue 1234, giving 1.234 and "1.23M"; values below 1000 are shown as is.
        double shownValue = (double)lastValue;
        if (lastValue != value)
        {
            shownValue = shownValue / 1000;
        }

        string str;
        if (shownValue < 10)
        {
            str = shownValue.ToString("#,0.00", CultureInfo.InvariantCulture);
        }
        else if (shownValue >= 10 && shownValue < 100)
        {
            str = shownValue.ToString("#,0.0", CultureInfo.InvariantCulture);
        }
        else
        {
            str = shownValue.ToString("#,0", CultureInfo.InvariantCulture);
        }

        //加上单位
        if (unitIndex > 0)
        {
            if (unitIndex < 6)
            {
                str += unitStrs[unitIndex - 1];
            }
            else
            {
                int letterIndex = unitIndex - 6;
                int firstLetterIndex = letterIndex / 26;
                int secondLetterIndex = letterIndex % 26;
                char firstLetter = (char)(firstLetterIndex + firstLetterCode);
                char secondLetter = (char)(secondLetterIndex + firstLetterCode);
                str = str + firstLetter.ToString().ToUpper() + secondLetter;
            }
        }

        if (sign)
        {
            str = (signedValue >= 0 ? "+" : "-") + str;
        }

        return str;
    }

    /// <summary>
    /// Deserialize the specified obj and info.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="info">Info.</param>
    public static void Deserialize(this ISerializable obj, SerializationInfo info)
    {
        SerializeManager.Deserialize(obj, info);
    }

    /// <summary>
    /// Serialize the specified obj and info.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="info">Info.</param>
    public static void Serialize(this ISerializable obj, SerializationInfo info)
    {
        SerializeManager.Serialize(obj, info);
    }
}
