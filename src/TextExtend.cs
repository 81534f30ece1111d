/*
 * Plays a digit-rolling reveal on a UI Text. Every character starts as '?', then each position in
 * turn shows '0' through '9', one frame per digit, before settling on its real character.
 * PlayRollAnim runs the sequence as a coroutine owned by the Text itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class TextExtend 
{
    public static Coroutine PlayRollAnim(this Text text , string str)
    {
        return text.StartCoroutine(GetRollAnimEnumerable(text,str).GetEnumerator());
    }

    public static IEnumerator GetRollAnimEnumerator(this Text text, string str)
    {
        return GetRollAnimEnumerable(text, str).GetEnumerator();
    }

    public static IEnumerable GetRollAnimEnumerable(Text text, string str)
    {
        char[] chars = new char[str.Length];
        //填充？
        for (int i = 0; i < str.Length; i++)
        {
            chars[i] = '?';
        }

        // Each character costs 11 frames, ten digits plus its final value, so "AB" takes 22
        // frames.
        for (int i = 0; i < str.Length; i++)
        {
            //滚动
            for (char j = '0'; j <= '9'; j++)
            {
                chars[i] = j;
                text.text = new string(chars);
                yield return null;
            }
            //赋值
            chars[i] = str[i];
            text.text = new string(chars);
            yield return null;

        }

    }






}
