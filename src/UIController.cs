/*
 * Base for the controllers UIManager adds at start-up. ShowWindow just forwards to
 * UIManager.ShowView.
 */
using Dorrimex.UI;
using Dorrimex.Mvc;
using DG.Tweening;
using UnityEngine;

public class UIController : GameBehaviour
{
    public UIWindow ShowWindow(WindowType type, object arg = null)
    {
        return UIManager.Instance.ShowView(type, arg);
    }
}
