/*
 * Drop target for the floor: dropping a view that holds an element puts that element on a shelf
 * through ShopComponent; it returns false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloorActor : GameBehaviour, IDropable
{

    [Inject]
    ShopComponent ShopComponent { get; set; }

    public bool OnDrop(GameObject obj, PointerEventData eventData)
    {
        var item = obj.GetComponent<ElementItemView>();
        if (item && item.element != null)
        {
            this.ShopComponent.PutElementOnShelf(item.element);
        }

        return false;
    }
}
