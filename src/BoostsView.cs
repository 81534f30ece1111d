/*
 * Lists every boost from the boosts config in a grid and lets the player buy one with diamonds. On
 * enable the effect mask is hidden and each grid item receives its config row, the current offline
 * earning speed and the OnBuy callback. A purchase the player can afford shows the mask, plays a
 * sound and an effect, and only completes through the store once the effect reports it has
 * finished.
 */
using System.Collections.Generic;
using System.Linq;
using GameConfig;
using UnityEngine;

public class BoostsView : View
{
    [Inject] private ShopComponent ShopComponent { get; set; }
    [Inject] private StateModel StateModel { get; set; }
    [Inject] private StoreComponent StoreComponent { get; set; }

    public Transform grid;
    public Transform effectRoot;
    public GameObject effectMask;

    protected override void OnEnable()
    {
        base.OnEnable();
        effectMask.gameObject.SetActive(false);
        UpdateView();
    }

    void UpdateView()
    {
        List<Boosts> configs = GetConfig<BoostsCfg>().ToList();
        // Read once per refresh and shared by every item in the grid.
        double speed = ShopComponent.GetOffLineEarningSpeed();
        UpdateGrid(grid, configs.Count, (i, item) =>
        {
            BoostsItemView view = item.GetComponent<BoostsItemView>();
            view.SetData(configs[i], speed);
            view.OnBuy = OnBuy;
        });
    }

    void OnBuy(Boosts boosts)
    {
        if (StateModel.Diamond.Value >= boosts.diamond)
        {
            // The mask stays shown for the length of the effect and is hidden again in OnFinish.
            effectMask.gameObject.SetActive(true);
            AudioManager.PlayClip(AudioManager.Clip.时光机);
            BaseScriptConfig<EffectConfig>.Instance.PlayEffect(EffectConfig.EffectAsset.Boots, effectRoot)
                .GetComponent<EffectController>().OnFinish = () =>
                {
                    effectMask.gameObject.SetActive(false);
                    StoreComponent.BuyBoosts(boosts);
                };
        }
        else
        {
            Dispatch(GameEvent.GameMessage, MessageType.NoEnoughDiamond);
        }
    }
}
