/*
 * Shows a hint finger that demonstrates a drag move after the player has been idle for checkTime
 * seconds. Outside of guides, Update counts the timer down and, once it drops below zero, first
 * tries to show a merge between two table elements. Only if no merge exists does it show a move
 * from the table to an empty shelf slot. A mouse press or an element-merged event calls
 * StopFingerAnim, which hides the finger and restarts the full wait. No hint is shown while the
 * AutoMerge buff is active.
 */
using System.Collections.Generic;
using System.Linq;
using Dorrimex.Util;
using UnityEngine;
using UnityEngine.UI;

public class FingerReminder : GameBehaviour
{
    public Image fingerImage;
    public Image clickFinger;
    public ShelItemController shelItemController;
    public TableSlotItemController tableSlotItemController;
    public Vector3 clickOffset;
    /// <summary>
    /// Idle seconds before the first hint after start, and after each click or merge.
    /// </summary>
    public float checkTime = 20;
    private DragFingerAnimator fingerAnimator;
    private Actor actor;
    private float timer;

    [Inject]
    private ShopComponent ShopComponent { get; set; }
    [Inject]
    private BuffComponent buffComponent { get; set; }


    protected override void Awake()
    {
        base.Awake();
        fingerImage.gameObject.SetActive(false);
        fingerAnimator = gameObject.AddComponent<DragFingerAnimator>();
        fingerAnimator.fingerImage = fingerImage;
    }

    protected override void Start()
    {
        base.Start();
        timer = checkTime;
    }

    private void Update()
    {
        if (GuideView.IsGuiding)
            return;
        timer -= Time.deltaTime;
        if(timer<0){
            // Adds one second instead of resetting, so with the default of 20 the first hint comes
            // after 20 seconds and is then retried about every second.
            timer++;
            if(!buffComponent.HasBuff(BuffType.AutoMerge)){
                // CheckPutOn runs only when CheckMerge returns false. Both return true while an
                // animation is playing, so a running hint is never replaced.
                if(!CheckMerge()&&CheckPutOn()){
                }
            }
        }
        if (actor)
            clickFinger.transform.position = actor.transform.position + clickOffset;
        if (Input.GetMouseButtonDown(0))
        {
            StopFingerAnim();
        }
    }
    private bool CheckMerge()
    {
        if (fingerAnimator.IsPlaying)
            return true;
        var mergePairElements = ShopComponent.FindCanMergeElement();
        if (mergePairElements == null)
            return false;
        // The finger drags from the slot of the pair's second element to the slot of its first.
        var start = tableSlotItemController.FindTableSlotByElement(mergePairElements[1]).transform;
        var end = tableSlotItemController.FindTableSlotByElement(mergePairElements[0]).transform;
        fingerAnimator.start = start;
        fingerAnimator.end = end;
        fingerAnimator.Play();
        return true;
    }
    private bool CheckPutOn()
    {
        if (fingerAnimator.IsPlaying)
            return true;
        ShelfSlotItem shelfSlotItem = shelItemController.FindEmptyShelfSlot(QualityType.Normal);
        if (shelfSlotItem == null)
        {
            shelfSlotItem = shelItemController.FindEmptyShelfSlot(QualityType.Advance);
        }
        if (shelfSlotItem == null)
            return false;

        Shelf shelf = ShopComponent.FindShelfByShelfSlot(shelfSlotItem.shelfSlot);
        Vector3 shelfPos = shelfSlotItem.transform.position;

        List<Element> tableElements = ShopComponent.GetTableElements();
        // Candidates are idle table elements whose quality matches the shelf; the highest level
        // wins, so between levels 2 and 5 the level 5 element is shown.
        var findList = tableElements.Where((Element e) => e.state == Element.State.Idle && e.quality == shelf.quality).OrderByDescending((Element e) => e.Level);

        if (findList.Count() <= 0)
            return false;
        var findElement = findList.First();
        if (findElement == null)
            return false;
        TableSlotItem findTableSlotItem = tableSlotItemController.FindTableSlotByElement(findElement);
        fingerAnimator.start = findTableSlotItem.transform;
        fingerAnimator.end = shelfSlotItem.transform;
        fingerAnimator.Play();
        return true;
    }


    private bool FindActor()
    {
        if (actor != null)
            return false;
        if (ShopComponent.FindEmptyTableSlot() == null)
            return false;
        var actors = ActorFactory.Instance.Actors;
        if (actors.Count == 0)
            return false;
        actor = actors[actors.Count - 1];
        clickFinger.gameObject.SetActive(true);
        actor.onDespawn = () =>
        {
            actor = null;
        };
        return true;
    }

    [ListenEventType(GameEvent.OnElementMerged)]
    void StopFingerAnim()
    {
        // Restores the full wait, so the next hint comes checkTime seconds after the last click or
        // merge.
        timer = checkTime;
        fingerAnimator.Stop();
        actor = null;
        clickFinger.gameObject.SetActive(false);
    }
}
