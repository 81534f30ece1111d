/*
 * Lists every shop level as a vertical grid of ShopLevelUpItem rows and scrolls the grid to the
 * current level when shown. RefreshView sizes the grid to the level count and hands each row its
 * level. OnShow works out the scroll offset from the first row's height plus the layout spacing.
 * It caps that offset near the end of the list.
 */
using Dorrimex.MVC;
using Dorrimex.Widget;
using GameConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopLevelUpView02 : UIWindow
{
    public Transform grid;

    float target_y;

    float max_y;

    int maxLevel;

    [Inject]
    StoreComponent StoreComponent { get;  set; }

    public override void RefreshView()
    {
        base.RefreshView();

        // Levels above the current one are gathered first and the rest appended. The OrderBy below
        // then re-sorts everything by Level, so the final list runs in ascending level order.
        List<ShopLevelData> shopLevelDatas = StoreComponent.GetAllShopLevelInfo().FindAll((a) =>
        {
            return a.Level > StoreComponent.CurShopLevel;
        });

        shopLevelDatas.AddRange(StoreComponent.GetAllShopLevelInfo().FindAll((a) =>
        {
            return a.Level <= StoreComponent.CurShopLevel;
        }));

         shopLevelDatas= shopLevelDatas.OrderBy((a) => a.Level).ToList();

        // The grid gets one child per level, and each child is bound to the matching level by
        // index.
        grid.UpdateChild(shopLevelDatas.Count, (i, t) =>
        {
            t.GetComponent<ShopLevelUpItem>().SetLevel(shopLevelDatas[i].Level);
        });

    }

    public override void OnShow()
    {
        base.OnShow();

        maxLevel = GetConfig<GameConfig.StoreLevelInfoCfg>().Count;
        // Offset equals rows passed times row pitch. With a 200 row height, 20 spacing and current
        // level 3, target_y is 3 × 220 = 660.
        target_y = StoreComponent.CurShopLevel  * (grid.GetChild(0).GetComponent<RectTransform>().sizeDelta.y + grid.GetComponent<VerticalLayoutGroup>().spacing);
        max_y = maxLevel * (grid.GetChild(0).GetComponent<RectTransform>().sizeDelta.y + grid.GetComponent<VerticalLayoutGroup>().spacing);

        // Near the end of the list, the offset becomes the full content height minus the height of
        // the grid's grandparent. This stops the scroll from going past the last row.
        if (StoreComponent.CurShopLevel < maxLevel - 1)
        {
            SetRectTransform.SetIndex(grid, grid.GetComponent<RectTransform>().anchoredPosition.x, target_y);
        }
        else
        {
            SetRectTransform.SetIndex(grid, grid.GetComponent<RectTransform>().anchoredPosition.x, max_y - grid.parent.parent.GetComponent<RectTransform>().sizeDelta.y);
        }
    }
}

/// <summary>
/// Sets a transform's RectTransform anchoredPosition to the given x and y.
/// </summary>
public static class SetRectTransform
{
    public static void SetIndex( Transform target, float x, float y)
    {
        target.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

    }

}
