using System;
using UnityEngine;

/// <summary>
/// Actions a guide step can call by name: add a level-2 boxed element at table slot 1, add buff 3,
/// reset the global actor speed to 1, open a window, or open the link game.
/// </summary>
public class GuideActionScripts : GameBehaviour
{
    [Inject]
    private ShopComponent ShopComponent { get; set; }
    [Inject]
    private BuffComponent BuffComponent { get; set; }
    
    public void CreatElement()
    {
        var palace = ShopComponent.GetTableSlotByPos(1);
        ShopComponent.AddElementOnTable(new Element()
        {
            Level = 2,
            state = Element.State.Boxing
        },palace);
    }

    public void GiveAutoMergeBuff()
    {
        BuffComponent.AddBuff(3);
    }

    public void ResetCustomSpeed()
    {
        Actor.GlobalSpeed = 1;
    }

    /// <summary>
    /// type must match a WindowType member name exactly, case included. Any other string is ignored
    /// without error.
    /// </summary>
    public void OpenUI(string type)
    {

        if (Enum.TryParse(type, out WindowType windowType))
        {
            UIManager.Instance.ShowView(windowType);
        }
    }

    public void OpenLinkGame()
    {
        LinkGameManager.Ins.OpenLinkGame();
    }
}
