/*
 * Forwards pointer clicks on a GameObject to the onClick delegate; Get reuses the object's
 * existing listener instead of adding a second one.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click callback for any object: UIEventListener.Get(go).onClick = (go, data) => ...
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerClickHandler
{
    public Action<GameObject, PointerEventData> onClick;

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        // The engine's bool check counts a destroyed listener as absent, so a new one is added.
        return listener ? listener : go.AddComponent<UIEventListener>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks with no handler set are ignored.
        onClick?.Invoke(gameObject, eventData);
    }
}
