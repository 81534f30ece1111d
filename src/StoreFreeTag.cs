/*
 * Checks the store once a second while enabled. It shows the free tag when a free purchase is
 * available, and otherwise shows the new tag when newElementFlag is positive, so the two tags
 * never show together.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreFreeTag : GameBehaviour
{
    public Image tagImage;

    public Image newTag;

    [Inject]
    private StoreComponent StoreComponent { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        this.InvokeRepeating("UpdateState", 0, 1);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Stops the repeating call started in OnEnable; otherwise each re-enable would add another
        // one.
        this.CancelInvoke();
    }

    private void UpdateState()
    {
        tagImage.gameObject.SetActive(StoreComponent.CanBuyElementByFree());
        if (tagImage.IsActive())
        {
            newTag.gameObject.SetActive(false);
        }
        else
        {
            newTag.gameObject.SetActive(StoreComponent.newElementFlag > 0);
        }
    }
}
