/*
 * Hides this tag when the current UI changes to a Menu window, with the listener registered at
 * int.MaxValue priority.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewTagTriggerView : UIBehaviour
{
    [ListenEventType(UIEvent.OnCurrentUIChange, int.MaxValue)]
    void OnOpenView(UIWindow window)
    {
        if (window.Type == WindowType.Menu)
        {
            gameObject.SetActive(false);
        }
    }
}
