/*
 * On click, closes the nearest UIWindow on this object or its parents, or, when there is none,
 * asks the UIManager to go back if one exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UICloseBtn : MonoBehaviour , IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        UIWindow ui = transform.GetComponentInParent<UIWindow>();
        if (ui)
        {
            ui.Close();
        }
        else
        {
            if (UIManager.Instance != null)
                UIManager.Instance.Back();
        }
    }
}
