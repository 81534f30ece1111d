/*
 * Finds the empty data slot that ShopComponent picks for a quality, then returns the ShelfSlotItem
 * view bound to it from the child ShelfItemViews. It returns null when there is no empty slot or
 * no view shows it. Child views are looked up once, then cached.
 */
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
            foreach (var slotItem in child.slotItems)
            {
                if (slotItem.shelfSlot == slot)
                {
                    return slotItem;
                }
            }
        }
        return null;
    }
}
