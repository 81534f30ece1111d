/*
 * Builds the research list from TechnologyValueCfg and drives a detail panel with one buy button.
 * UpdateView orders the entries in three passes over TechnologyType, then fills the looping scroll
 * with TechnologyItemView rows that report taps to OnClickItem. OnClickItem stores the selection
 * and refreshes highlights and the panel. It runs again after each purchase, while the whole list
 * rebuilds on enable and on the level-update event.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameConfig;
public class TechnologyView : View
{

    public Text level;
    public Text cost;
    public Text name_lab;
    public Text des;
    public Image iconImage;
    public Button buyBtn;
    public ScrollLoop scrollLoop;
    public GameObject itemPrefab;
    public Transform parent;
    List<TechnologyItemView> items = new List<TechnologyItemView>();
    [Inject]
    TechnologyComponent TechnologyComponent { get; set; }
    private TechnologyValue currentItem;
    protected override void Awake()
    {
        base.Awake();
        buyBtn.onClick.AddListener(OnClickBuyBtn);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateView();
    }
    static Comparison<TechnologyValue> tv = null;
    [ListenEventType(TechnologyEvent.OnCurLevelUpdate)]
    void UpdateView()
    {
        TechnologyValueCfg technologyCfg = GetConfig<TechnologyValueCfg>();
        List<TechnologyValue> list = new List<TechnologyValue>();
        // Pass one adds, for each type, the next level to buy (current level + 1). A type at level
        // 2 adds its level-3 row; a type with no such row adds nothing.
        foreach (var type in Enum.GetValues(typeof(TechnologyType)))
        {
            TechnologyValue vo = technologyCfg.Find((a) => a.Level == TechnologyComponent.curLevels[(TechnologyType)type] + 1
            && a.BuffName1 == (int)type);

            if (vo != null)
            {
                list.Add(vo);
            }
        }
        // Pass two adds the levels already reached, newest first; for a type at level 2 that is
        // level 2, then level 1.
        foreach (var type in Enum.GetValues(typeof(TechnologyType)))
        {
            List<TechnologyValue> reachedLevels = technologyCfg.Where((a) => a.Level < TechnologyComponent.curLevels[(TechnologyType)type] + 1
            && a.BuffName1 == (int)type).ToList();

            reachedLevels.Sort((v1, v2) => v2.Level.CompareTo(v1.Level));

            list.AddRange(reachedLevels);
        }
        // Pass three adds the levels past the next one, in config order, so every next-to-buy row
        // sits at the top of the list.
        foreach (var type in Enum.GetValues(typeof(TechnologyType)))
        {
            var laterLevels = technologyCfg.Where((a) => a.Level > TechnologyComponent.curLevels[(TechnologyType)type] + 1
            && a.BuffName1 == (int)type);

            list.AddRange(laterLevels);
        }
        scrollLoop.InitChilds(list.Count, itemPrefab,
            (i, cell) =>
            {
                TechnologyItemView itemView = cell.GetComponent<TechnologyItemView>();
                itemView.SetData(list[i], OnClickItem);
                itemView.SetSelect(list[i] == currentItem);
            });

        // With nothing selected, it tries the first entry, which is the next level of the first
        // type that has one.
        if (currentItem == null)
        {
            OnClickItem(list[0]);
        }
    }

    void OnCurLevelUpdate()
    {
        foreach (var item in items)
        {
            item.UpdateView();
        }
    }

    void OnClickItem(TechnologyValue value)
    {
        // A locked entry can't be selected, and the previous selection stays.
        if (TechnologyComponent.IsLock(value))
        {
            return;
        }
        currentItem = value;
        UpdateSelect();
        level.text = "LV." + currentItem.Level;
        SpriteConfig.Instance.SetSprite(iconImage, currentItem);
        iconImage.SetNativeSize();
        des.text = currentItem.Buffdesc;
        name_lab.text = currentItem.Name;
        // An owned entry hides the buy button and a buyable one shows its price; any other case
        // leaves the button as it was.
        if (TechnologyComponent.IsOwned(currentItem))
        {
            buyBtn.gameObject.SetActive(false);
        }
        else if (TechnologyComponent.IsCanBuy(currentItem))
        {
            cost.text = currentItem.BuffPrice.NumberToString();
            buyBtn.gameObject.SetActive(true);
        }

    }
    void UpdateSelect()
    {
        foreach (var item in parent.GetChilds<TechnologyItemView>())
        {
            item.SetSelect(item.data == currentItem);
        }
    }
    public void OnClickBuyBtn()
    {
        if (currentItem != null)
        {
            TechnologyComponent.BuyTechnology(currentItem);
        }
        // Runs selection again, so the panel and button show the entry's ownership after the
        // purchase.
        OnClickItem(currentItem);
    }
}
