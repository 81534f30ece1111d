// Stand-in for the Unity engine's event system (UnityEngine.EventSystems) and its touch input.
// EventSystem.Tap and EventSystem.Drag are the touch device that the start and the tests use: the
// finger goes down on an object's screen point (its world position through Camera.main) and the
// pointer events go, as in Unity, to the nearest live handler up the parent chain (live: enabled,
// on an active object in the scene; an object that is not live takes no touch).
// RaycastAll answers, topmost first, the live objects under a screen point: UI objects with an
// enabled Graphic whose raycastTarget is set, whose rect holds the point and whose
// ICanvasRaycastFilters (on it and its parents) let it through; world objects with an enabled
// SpriteRenderer whose sprite (100 pixels a unit) holds the point, standing in for their colliders;
// and, at the finger's point, the object the device put the finger on. Topmost is the higher
// sorting layer, then the higher sorting order (of the canvas, or the sprite renderer), then the
// later drawn (later in hierarchy order).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        /// <summary>In screen pixels.</summary>
        public Vector2 position { get; set; }

        /// <summary>The camera of the press: the main camera.</summary>
        public Camera pressEventCamera { get; internal set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers { get { return m_Delegates; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            foreach (var entry in m_Delegates.ToArray())
                if (entry.eventID == EventTriggerType.PointerClick && entry.callback != null) entry.callback.Invoke(eventData);
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static GameObject finger;          // the object the touch device's finger is on, while it is down
        static Vector2 fingerPosition;

        /// <summary>The first enabled EventSystem.</summary>
        public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var cam = Camera.main;
            var hits = new List<(GameObject go, int layer, int order, int index)>();
            int index = 0;
            foreach (var t in EnginePlayer.Find<Transform>())
            {
                var go = t.gameObject;
                index++;
                if (!go.IsLive || !IsHit(go, eventData.position, cam)) continue;
                var (layer, order) = Sorting(go);
                hits.Add((go, layer, order, index));
            }
            foreach (var hit in hits.OrderByDescending(h => h.layer).ThenByDescending(h => h.order).ThenByDescending(h => h.index))
                raycastResults.Add(new RaycastResult { gameObject = hit.go });
        }

        static bool IsHit(GameObject go, Vector2 point, Camera cam)
        {
            if (go == finger && point == fingerPosition) return true;
            var graphic = go.GetComponent<Graphic>();
            if (graphic != null && graphic.m_Enabled && graphic.raycastTarget)
                return RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, point, cam) && PassesFilters(go, point, cam);
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled && sprite.sprite != null)
            {
                var p = cam.ScreenToWorldPoint(point);
                var c = go.transform.position;
                var s = go.transform.lossyScale;
                var size = sprite.sprite.rect.size / 100;
                return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
            }
            return false;
        }

        /// <summary>Every ICanvasRaycastFilter on the object and its parents, up to a canvas that overrides sorting.</summary>
        static bool PassesFilters(GameObject go, Vector2 point, Camera cam)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (c is Canvas canvas && canvas.overrideSorting) stop = true;
                    if (c is ICanvasRaycastFilter filter && !filter.IsRaycastLocationValid(point, cam)) return false;
                }
                if (stop) break;
            }
            return true;
        }

        /// <summary>A UI object sorts by its canvas (the nearest that overrides sorting, else the outermost); a world object by its sprite renderer.</summary>
        static (int, int) Sorting(GameObject go)
        {
            if (go.transform is RectTransform)
            {
                Canvas found = null;
                for (var t = go.transform; t != null; t = t.parent)
                {
                    var canvas = t.GetComponent<Canvas>();
                    if (canvas == null) continue;
                    found = canvas;
                    if (canvas.overrideSorting) break;
                }
                return found != null ? (found.sortingLayerID, found.sortingOrder) : (0, 0);
            }
            var renderer = go.GetComponent<SpriteRenderer>();
            return renderer != null ? (renderer.sortingLayerID, renderer.sortingOrder) : (0, 0);
        }

        // ---- the touch device ----

        /// <summary>
        /// Taps the object: the finger goes down on its screen point and comes up again there, within
        /// the same frame. Pointer enter goes to the object and its parents, down and up to the
        /// nearest down handler, the click to the nearest click handler (a Button fires onClick when
        /// active and interactable), then pointer exit. True when a click handler took the click.
        /// </summary>
        public static bool Tap(GameObject target)
        {
            bool clicked = false;
            EnginePlayer.WithContext(() =>
            {
                var data = Touch(target);
                Input.Press(data.position);
                ExecuteChain<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
                var press = HandlerObject<IPointerDownHandler>(target);
                Execute<IPointerDownHandler>(press, h => h.OnPointerDown(data));
                Input.Release(data.position);
                Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
                clicked = Execute<IPointerClickHandler>(HandlerObject<IPointerClickHandler>(target), h => h.OnPointerClick(data));
                ExecuteChain<IPointerExitHandler>(target, h => h.OnPointerExit(data));
                finger = null;
            });
            return clicked;
        }

        /// <summary>
        /// Drags one object onto another over two frames. The finger goes down on `from` (enter,
        /// down); a frame runs; the finger moves to `to`'s screen point: the nearest drag handler
        /// of `from` gets begin-drag and drag (and the pressed object its pointer up); a frame
        /// runs with the finger held over `to`; the finger comes up: end-drag, then pointer exit.
        /// While the finger is on `to`, RaycastAll at its point answers `to` with whatever else is
        /// under it. True when a drag handler took the drag.
        /// </summary>
        public static bool Drag(GameObject from, GameObject to)
        {
            PointerEventData data = null;
            GameObject press = null, drag = null;
            EnginePlayer.WithContext(() =>
            {
                data = Touch(from);
                Input.Press(data.position);
                ExecuteChain<IPointerEnterHandler>(from, h => h.OnPointerEnter(data));
                press = HandlerObject<IPointerDownHandler>(from);
                Execute<IPointerDownHandler>(press, h => h.OnPointerDown(data));
                drag = HandlerObject<IDragHandler>(from);
            });
            EnginePlayer.Step();
            EnginePlayer.WithContext(() =>
            {
                ExecuteChain<IPointerExitHandler>(from, h => h.OnPointerExit(data));
                finger = to;
                data.position = fingerPosition = ScreenPoint(to);
                Input.Move(data.position);
                ExecuteChain<IPointerEnterHandler>(to, h => h.OnPointerEnter(data));
                if (drag == null) return;
                Execute<IBeginDragHandler>(drag, h => h.OnBeginDrag(data));
                if (press != drag)
                {
                    Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
                    press = null;
                }
                Execute<IDragHandler>(drag, h => h.OnDrag(data));
            });
            EnginePlayer.Step();
            EnginePlayer.WithContext(() =>
            {
                Input.Release(data.position);
                Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
                Execute<IEndDragHandler>(drag, h => h.OnEndDrag(data));
                ExecuteChain<IPointerExitHandler>(to, h => h.OnPointerExit(data));
                finger = null;
            });
            return drag != null;
        }

        static PointerEventData Touch(GameObject target)
        {
            if (current == null) throw new InvalidOperationException("No EventSystem is enabled in the scene to take the touch.");
            finger = target;
            fingerPosition = ScreenPoint(target);
            return new PointerEventData(current) { position = fingerPosition, pressEventCamera = Camera.main };
        }

        static Vector2 ScreenPoint(GameObject go)
        {
            return Camera.main.WorldToScreenPoint(go.transform.position);
        }

        /// <summary>The live, enabled components of the object that handle T.</summary>
        static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var list = new List<T>();
            if (ReferenceEquals(go, null) || !go.IsLive) return list;
            foreach (var c in go.components.ToArray())
                if (c is T handler && !c.destroyed && (!(c is Behaviour b) || b.m_Enabled)) list.Add(handler);
            return list;
        }

        /// <summary>The nearest object up the parent chain, self first, with a live handler of T; none for an object that is not live.</summary>
        static GameObject HandlerObject<T>(GameObject go) where T : IEventSystemHandler
        {
            if (!go.IsLive) return null;
            for (var t = go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        /// <summary>Calls every handler of T on the object; an exception is logged, as Unity does.</summary>
        static bool Execute<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(go);
            foreach (var h in handlers)
            {
                try { call(h); }
                catch (Exception e) { EnginePlayer.Report(e); }
            }
            return handlers.Count > 0;
        }

        static void ExecuteChain<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            var chain = new List<GameObject>();
            if (!go.IsLive) return;
            for (var t = go.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (var g in chain) Execute(g, call);
        }
    }
}
