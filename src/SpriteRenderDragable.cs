/*
 * Drags a sprite object with the pointer and hands it to a drop target on release. During the drag
 * a SortingGroup, added if missing, moves it to the "drag" layer at order 100 to draw above other
 * sprites. The group's old settings are saved on begin and restored on end, or an added group is
 * removed. Update lerps toward the pointer's world position at the start z, and on end the first
 * IDropable hit other than this object gets this GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;
using System;

public class SpriteRenderDragable : GameBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool active = true;

    public float speed = 20;

    Vector3 curpos = Vector3.zero;

    public bool IsDragging { get; private set; }

    public event Action onBeginDrag;

    public event Action onEndDrag;
    Vector3 startPos;
    UnityEngine.Rendering.SortingGroup sg;
    /// <summary>
    /// Records whether the group was added here, so the end of the drag removes it instead of
    /// keeping it.
    /// </summary>
    bool sgAdded;
    string sgLayerName;
    int sgOrder;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!active || IsDragging)
            return;
        startPos = transform.position;
        IsDragging = true;
        sg = GetComponent<UnityEngine.Rendering.SortingGroup>();
        sgAdded = sg == null;
        if(sgAdded)
        {
            sg = gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
        }
        sgLayerName = sg.sortingLayerName;
        sgOrder = sg.sortingOrder;
        sg.sortingLayerName = "drag";
        sg.sortingOrder = 100;

        if (onBeginDrag != null)
            onBeginDrag.Invoke();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!active) return;
        curpos = GetWorldPos(eventData);
    }

    Vector3 GetWorldPos(PointerEventData eventData)
    {
        // Without an event camera the raw screen position is used as the world position.
        if (eventData.pressEventCamera)
            return eventData.pressEventCamera.ScreenToWorldPoint(eventData.position);
        else
            return eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsDragging)
            return;
        curpos = GetWorldPos(eventData);
        IsDragging = false;

        if (sgAdded)
        {
            // Destroy is deferred to the end of the frame, so the group's drag sorting lasts until
            // then.
            Destroy(sg);
        }
        else
        {
            sg.sortingLayerName = sgLayerName;
            sg.sortingOrder = sgOrder;
        }

        if (onEndDrag != null)
            onEndDrag.Invoke();
        // onEndDrag fires and sorting is restored even when inactive; only the drop is skipped.
        if (!active)
            return;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        IDropable target = null;
        for (int i = 0; i < results.Count; i++)
        {
            GameObject hitObj = results[i].gameObject;
            if (hitObj == this.gameObject)
                continue;

            IDropable dropable = hitObj.GetComponent<IDropable>();
            if (dropable == null)
                continue;
            target = dropable;
            break;
        }

        if (target != null)
        {
            target.OnDrop(gameObject, eventData);
        }

    }

    void Update()
    {
        if (curpos != Vector3.zero && IsDragging && active)
        {
            // Holding the start z keeps the sprite at its depth, since ScreenToWorldPoint gives
            // the camera's z.
            curpos.z = startPos.z;
            transform.position = Vector3.Lerp(transform.position, curpos, Time.deltaTime * speed);
        }
    }

    

}
