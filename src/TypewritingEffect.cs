using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types out the current text of the Text on this object one character every interval seconds.
/// StopWriting shows the whole text at once.
/// </summary>
public class TypewritingEffect : MonoBehaviour
{
    public float interval = 0.05f;

    public bool isShowing { get; private set; }

    Text text;
    string content;
    Coroutine writing;

    public void StartWriting()
    {
        if (isShowing)
        {
            StopCoroutine(writing);
        }
        text = GetComponent<Text>();
        content = text.text;
        text.text = string.Empty;
        isShowing = true;
        writing = StartCoroutine(Write());
    }

    IEnumerator Write()
    {
        for (int i = 1; i <= content.Length; i++)
        {
            yield return new WaitForSeconds(interval);
            text.text = content.Substring(0, i);
        }
        isShowing = false;
    }

    public void StopWriting()
    {
        StopCoroutine(writing);
        text.text = content;
        isShowing = false;
    }
}
