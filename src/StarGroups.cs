using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Star rating: tapping star i sets Value to i + 1 and lights the stars up to it. No star is
/// chosen at first (Value 0).
/// </summary>
public class StarGroups : MonoBehaviour
{
    public Button[] stars;
    public GameObject[] lights;

    public int Value { get; private set; }

    void Awake()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            int value = i + 1;
            stars[i].onClick.AddListener(() => SetValue(value));
        }
    }

    void SetValue(int value)
    {
        Value = value;
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(i < value);
        }
    }
}
