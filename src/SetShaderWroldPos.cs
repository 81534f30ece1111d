/*
 * Copies the RectTransform's rect, sizeDelta and anchoredPosition into public fields every frame,
 * in edit mode as well, so they show and update in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// shader 世界坐标
/// </summary>
[ExecuteInEditMode]
public class SetShaderWroldPos : MonoBehaviour
{
    public Rect rect;
    public Vector2 sizeDelta;
    public Vector2 anchoredPosition;

    RectTransform rectTransform;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update () {
        rect = rectTransform.rect;
        sizeDelta = rectTransform.sizeDelta;
        anchoredPosition = rectTransform.anchoredPosition;
    }
}
