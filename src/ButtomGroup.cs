/*
 * Bottom menu bar that toggles badges and its own visibility. The shop badge follows
 * StoreComponent.CanLevelUp on shop level-up and max-element events. The bar hides during the link
 * mini-game and returns when it closes. A coroutine polls every second for a claimable competitor
 * reward and arranges for the daily box to appear on return to the main UI.
 */
using UnityEngine;
using System.Collections.Generic;
using LinkGame;
using GameConfig;


public class ButtomGroup : GameBehaviour
{
    public GameObject obj;
    public GameObject shop_new_tag;
    public GameObject daily_box;
    int index;
    EarningReward earningReward;
    [Inject]
    CompetitorComponent competitorComponent { get; set; }
    [Inject]
    ShopComponent shopComponent { get; set; }
    [Inject]
    StoreComponent StoreComponent { get; set; }

    [Inject]
    StateModel StateModel { get; set; }

    protected override void Start()
    {
        base.Start();
        UpdateShopTag();
        StartCoroutine(CheckDailyBox());
    }
    [ListenEventType(ShopEvent.OnShopLevelUp)]
    [ListenEventType(GameEvent.OnElementMaxLevelUpdate)]
    private void UpdateShopTag()
    {
        if (shop_new_tag)
        {
            // Null-checked because the badge is optional on this object.
            shop_new_tag.SetActive(StoreComponent.CanLevelUp);
        }
    }
    [ListenEventType(GameEvent.OnLinkGameStart)]
    private void OnLinkGameStart()
    {
        obj.SetActive(false);
    }

    [ListenEventType(GameEvent.OnLinkGameClose)]
    private void OnLinkGameClose()
    {

        obj.SetActive(true);
    }
    System.Collections.IEnumerator CheckDailyBox()
    {
        while (true)
        {
            var reward = competitorComponent.GetFirstCanTakeReward();
            if (reward != null)
            {
                // Compared by reference, so each new reward object queues the action only once.
                // Polling the same pending reward again does nothing.
                if (reward != earningReward)
                {
                    earningReward = reward;
                    // The box is not shown at once; the action is registered with
                    // UIManager.AddActionOnBackMainUI. Nothing in this class hides daily_box
                    // again.
                    UIManager.Instance.AddActionOnBackMainUI(() =>
                    {
                        daily_box.SetActive(true);
                    });
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
}
