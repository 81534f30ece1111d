/*
 * Dispatches its inputEvent through the base event system when the Button on this object is
 * clicked; without a Button it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputEventBtn : GameBehaviour
{
    public InputEvent inputEvent;

    protected override void Awake()
    {
        base.Awake();

        var btn = GetComponent<Button>();
        if(btn)
        {
            btn.onClick.AddListener(() => {
                Dispatch(inputEvent);
            });
        }
    }
}
