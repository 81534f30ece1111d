/*
 * One row of the research list. It shows a TechnologyValue as locked, or as buyable with its gold
 * price, or as owned. Taps go to the callback supplied in SetData. The TechnologyType is BuffName1
 * cast to the enum.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using GameConfig;

public class TechnologyItemView : View, IPointerClickHandler
{
    public Text level;
    public Text cost;
    public Text des;
    public Text ownedLab;
    public Image iconImage;
    public Image selectImage;
    public Image buyTypeImage;
    public GameObject obj0;
    public GameObject obj1;
    Action<TechnologyValue> onClick;

    public TechnologyValue data { get; private set; }

    [Inject]
    TechnologyComponent TechnologyComponent { get; set; }
    public void OnPointerClick(PointerEventData eventData)
    {
        // The null check makes a row that was never bound by SetData ignore taps.
        onClick?.Invoke(data);
    }
    public void SetData(TechnologyValue cfg, Action<TechnologyValue> onClick)
    {
        data = cfg;
        this.onClick = onClick;
        UpdateView();
    }
    public void SetSelect(bool value)
    {
        // Returns when unchanged, so refreshes don't restart the scale tween on obj1.
        if (selectImage.enabled == value) return;
        selectImage.enabled = value;
        if (value)
        {
            obj1.transform.DOScale(1.02f, 0.2f);
        }
        else
        {
            obj1.transform.DOScale(1, 0.2f);
        }
    }
    public void UpdateView()
    {
        TechnologyType technologyType = (TechnologyType)data.BuffName1;
        int curLevel = TechnologyComponent.curLevels[technologyType];
        level.text = "LV." + data.Level;
        // A locked row shows only obj0 and skips the icon, text and price.
        if (TechnologyComponent.IsLock(data))
        {
            obj0.SetActive(true);
            obj1.SetActive(false);
        }
        else
        {
            obj0.SetActive(false);
            obj1.SetActive(true);
            SpriteConfig.Instance.SetSprite(iconImage, data);
            des.text = data.Buffdesc;

            // A row that is neither buyable nor owned keeps the cost and owned-label visibility
            // from its previous binding.
            if (TechnologyComponent.IsCanBuy(data))
            {
                cost.GetComponent<PriceTextCtr>().SetValue(BuyType.Glod, data.BuffPrice, true);
                ownedLab.gameObject.SetActive(false);
                cost.gameObject.SetActive(true);
            }
            else if (TechnologyComponent.IsOwned(data))
            {
                cost.gameObject.SetActive(false);
                ownedLab.gameObject.SetActive(true);
            }
        }
    }
}
