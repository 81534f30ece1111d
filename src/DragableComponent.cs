/*
 * Makes a UI object follow the pointer during a drag and hands it to a drop target on release.
 * OnDrag turns the pointer into a world position and Update lerps the transform toward it while
 * dragging. On end, the first IDropable hit by a raycast that is not this object receives owner.
 * The static currentEventData holds the latest drag event of whichever instance is dragging and is
 * cleared when the drag ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.EventSystems;
using System;



/// <summary>
/// 拖拽
/// </summary>
public class DragableComponent : GameBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Passed to the drop target instead of this object, so a handle can drag on behalf of another
    /// object.
    /// </summary>
    public GameObject owner;

    public bool active = true;

    public float speed = 20;

    /// <summary>
    /// Vector3.zero means no target yet, so a pointer that maps exactly to the world origin does
    /// not move the object.
    /// </summary>
    Vector3 curpos = Vector3.zero;

    public static PointerEventData currentEventData;

    public bool IsDragging { get; private set; }

    public event Action onBeginDrag;

    public event Action onEndDrag;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A second begin during a drag is ignored, and an inactive component never starts one, so
        // OnEndDrag has nothing to finish.
        if (!active || IsDragging)
            return;
        IsDragging = true;
        if (onBeginDrag != null)
            onBeginDrag();
        currentEventData = eventData;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData == null) return;
        currentEventData = eventData;
        try
        {
            // With no pressEventCamera this throws; the error is logged and curpos keeps its last
            // value.
            curpos = eventData.pressEventCamera.ScreenToWorldPoint(eventData.position);
            // z is flattened to 0, so the dragged object is pulled onto the z = 0 plane.
            curpos.z = 0;
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsDragging)
            return;
        IsDragging = false;
        if (onEndDrag != null)
            onEndDrag.Invoke();

        if (eventData != null)
        {
            List<RaycastResult> results = new List<RaycastResult>();
            // Results come back in EventSystem order, and only the first droppable hit other than
            // this object is used.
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
                target.OnDrop(owner, eventData);
            }
        }

        currentEventData = null;
    }

    void Update()
    {
        // speed * deltaTime is the lerp fraction, so the object eases toward the pointer; at speed
        // 20 and 60 fps it covers about a third of the gap per frame.
        if (curpos != Vector3.zero && IsDragging)
            transform.position = Vector3.Lerp(transform.position, curpos, Time.deltaTime * speed);
    }


}
