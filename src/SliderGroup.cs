using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar of segment images showing a 0..1 value: the segments fill in order, so with four
/// segments 0.6 fills two, fills the third to 40% and leaves the fourth empty.
/// </summary>
public class SliderGroup : MonoBehaviour
{
    public Image[] items;

    float m_Value;

    public float value
    {
        get { return m_Value; }
        set
        {
            m_Value = value;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].fillAmount = Mathf.Clamp01(value * items.Length - i);
            }
        }
    }
}
