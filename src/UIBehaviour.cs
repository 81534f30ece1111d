using Dorrimex.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's UI base (not the engine's EventSystems.UIBehaviour): a GameBehaviour that can give a
/// child its own sorting canvas, so it draws above its neighbours, and take it away again.
/// </summary>
public class UIBehaviour : GameBehaviour
{
    /// <summary>
    /// Adds an override-sorting Canvas (and a GraphicRaycaster, so it stays clickable) one order
    /// above the canvas that go sits in.
    /// </summary>
    protected void AddCanvas(GameObject go)
    {
        var parent = go.transform.parent ? go.transform.parent.GetComponentInParent<Canvas>() : null;
        var canvas = go.GetOrAddComponent<Canvas>();
        canvas.overrideSorting = true;
        if (parent)
        {
            canvas.sortingLayerID = parent.sortingLayerID;
            canvas.sortingOrder = parent.sortingOrder + 1;
        }
        go.GetOrAddComponent<GraphicRaycaster>();
    }

    protected void RemoveCanvas(GameObject go)
    {
        Destroy(go.GetComponent<GraphicRaycaster>());
        Destroy(go.GetComponent<Canvas>());
    }
}
