/*
 * Keeps exactly count children of a layout grid active and passes each active child, with its
 * index, to a setter callback. Existing children are reused first, new ones are spawned from a
 * prefab, and any surplus children are hidden.
 */
using Kit;

using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View : UIBehaviour
{
    /// <summary>
    /// Returns at once on an empty grid, because with no prefab given the other overload takes
    /// child 0 as its template.
    /// </summary>
    public void UpdateGrid(Transform grid, int count, Action<int, GameObject> setter)
    {
        if (grid.childCount == 0)
            return;
        UpdateGrid(grid, null, count, setter);
    }

    /// <summary>
    /// A zero or negative count returns at once and leaves every child as it was. Example: with 3
    /// children and count 5, the first loop fills indexes 0 to 2 and the second spawns indexes 3
    /// and 4. With 3 children and count 2, child 2 is hidden.
    /// </summary>
    public void UpdateGrid(Transform grid, GameObject prefab, int count, Action<int, GameObject> setter)
    {
        if (count <= 0)
            return;

        if (prefab == null && grid.childCount > 0)
            prefab = grid.GetChild(0).gameObject;

        int i = 0;
        // Both bounds end this loop, and i carries on into the spawn or hide loop that follows.
        for (; i < grid.childCount && i < count; i++)
        {
            var item = grid.GetChild(i);
            setter.Invoke(i, item.gameObject);
            item.gameObject.SetActive(true);
        }

        if (count > grid.childCount)
        {
            for (; i < count; i++)
            {
                var item = Spawn(prefab, grid);
                setter.Invoke(i, item.gameObject);
                item.gameObject.SetActive(true);
            }
        }
        else if (grid.childCount > count)
        {
            for (; i < grid.childCount; i++)
            {
                var item = grid.GetChild(i);
                item.gameObject.SetActive(false);
            }
        }
    }
}
