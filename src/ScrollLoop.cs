using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scroll list that builds its cells from a prefab and reuses them on every rebuild: cell i sits
/// at i * spacing along the scroll axis of content, cells beyond the count are hidden, and the
/// setter fills each shown cell.
/// </summary>
public class ScrollLoop : MonoBehaviour
{
    public RectTransform content;
    public float spacing = 200;
    public bool horizontal = true;

    readonly List<GameObject> childs = new List<GameObject>();
    Action<int, GameObject> setter;
    int count;

    public void InitChilds(int count, GameObject prefab, Action<int, GameObject> setter)
    {
        this.count = count;
        this.setter = setter;
        while (childs.Count < count)
        {
            var go = Instantiate(prefab, content);
            go.transform.localPosition = horizontal
                ? new Vector3(childs.Count * spacing, 0, 0)
                : new Vector3(0, -childs.Count * spacing, 0);
            childs.Add(go);
        }
        for (int i = 0; i < childs.Count; i++)
        {
            childs[i].SetActive(i < count);
        }
        UpdateChilds();
    }

    /// <summary>
    /// Runs the setter again on every shown cell.
    /// </summary>
    public void UpdateChilds()
    {
        for (int i = 0; i < count; i++)
        {
            setter(i, childs[i]);
        }
    }

    /// <summary>
    /// Scrolls content so that cell index sits at its origin, the middle of the view.
    /// </summary>
    public void SetMiddleIndex(int index)
    {
        var pos = content.anchoredPosition;
        if (horizontal)
        {
            pos.x = -index * spacing;
        }
        else
        {
            pos.y = index * spacing;
        }
        content.anchoredPosition = pos;
    }
}
