using System.Collections;
using UnityEngine;

/// <summary>
/// Coin fly-in: each time the object is shown, its children fly from where they were laid out to
/// its centre over duration seconds, then the object hides itself.
/// </summary>
public class CollectCoinsAnimtor : MonoBehaviour
{
    public float duration = 1f;

    Vector3[] starts;

    void OnEnable()
    {
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        if (starts == null)
        {
            starts = new Vector3[transform.childCount];
            for (int i = 0; i < starts.Length; i++)
            {
                starts[i] = transform.GetChild(i).localPosition;
            }
        }
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            for (int i = 0; i < starts.Length; i++)
            {
                transform.GetChild(i).localPosition = Vector3.Lerp(starts[i], Vector3.zero, t / duration);
            }
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
