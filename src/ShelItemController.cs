using UnityEngine;

public class ShelItemController : GameBehaviour
{
    [Inject]
    ShopComponent ShopComponent { get; set; }

    ShelfItemView[] childs;
    public ShelfSlotItem FindEmptyShelfSlot(QualityType quality)
    {
        var slot = ShopComponent.FindEmptyShelfSlot(quality);
        if (slot == null)
        {
            return null;
        }
        if(childs == null)
        {
            childs = this.GetComponentsInChildren<ShelfItemView>();
        }
        if(childs == null)
        {
            return null;
        }
        foreach (var child in childs)
        { 
            foreach (var shelSlot in child.slotItems)
            {
                if (shelSlot.shelfSlot == slot)
                {
                    return shelSlot;
                }
            }
        }
        return null;
    }
}
