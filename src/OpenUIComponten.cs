/*
 * On click, opens the configured window unless the Vip flag is true. If a child name is set, that
 * name is sent to the window's SetChildPanel method, and windows without such a method ignore it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenUIComponten : GameBehaviour, IPointerClickHandler
{
    public WindowType type;
    public string child; 
    [Inject]
    StateModel stateModel
    {
        get;set;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if(stateModel.Vip.Value == true)
        {
            return;
        }
        var win = UIManager.Instance.ShowView(type);
        if (!child.IsNullOrEmpty())
        {
            win.SendMessage("SetChildPanel", child, SendMessageOptions.DontRequireReceiver);
        }
    }

    
}
