// Stand-in for the Unity engine's UI (UnityEngine.UI, with UIVertex, ICanvasRaycastFilter and
// RectTransformUtility from UnityEngine). The components hold their values; Button and Toggle take
// clicks from the touch device (EventSystem.cs); toggles in a group switch each other off; a Slider
// clamps its value. Nothing is drawn: a Graphic builds its mesh (a quad of its rect, passed through
// the mesh effects on its object) once per frame after it is enabled, and CrossFadeAlpha has no
// drawn alpha to fade. There is no layout engine: a layout group only holds its spacing, and
// LayoutUtility estimates a Text's preferred size from its characters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector4 uv1;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        /// <summary>The rect is sizeDelta × lossyScale around the RectTransform's world position.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            var p = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            var c = rect.position;
            var s = rect.lossyScale;
            float halfWidth = Math.Abs(rect.sizeDelta.x * s.x) / 2, halfHeight = Math.Abs(rect.sizeDelta.y * s.y) / 2;
            return p.x >= c.x - halfWidth && p.x <= c.x + halfWidth && p.y >= c.y - halfHeight && p.y <= c.y + halfHeight;
        }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();

        public void Clear() { vertices.Clear(); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }
        internal void AddVert(UIVertex vertex) { vertices.Add(vertex); }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        static readonly Material defaultGraphicMaterial = new Material { name = "Default UI Material" };
        static readonly List<Graphic> dirtyGraphics = new List<Graphic>();

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        static Graphic()
        {
            EnginePlayer.Ticked += (scaled, unscaled) => RebuildDirty();
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        /// <summary>Fades the drawn alpha (not color); nothing is drawn here.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetVerticesDirty();
        }

        internal void SetVerticesDirty()
        {
            if (!dirtyGraphics.Contains(this)) dirtyGraphics.Add(this);
        }

        /// <summary>A quad of the rect: bottom-left, top-left, top-right, bottom-right.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = rectTransform.rect;
            vh.Clear();
            vh.AddVert(new UIVertex { position = new Vector3(r.x, r.y, 0) });
            vh.AddVert(new UIVertex { position = new Vector3(r.x, r.y + r.height, 0) });
            vh.AddVert(new UIVertex { position = new Vector3(r.x + r.width, r.y + r.height, 0) });
            vh.AddVert(new UIVertex { position = new Vector3(r.x + r.width, r.y, 0) });
        }

        /// <summary>The canvas update: the mesh of every graphic enabled since the last frame, then its mesh effects.</summary>
        static void RebuildDirty()
        {
            var batch = dirtyGraphics.ToArray();
            dirtyGraphics.Clear();
            foreach (var g in batch)
            {
                if (!g || !g.m_Enabled || !g.gameObject.IsLive) continue;
                try
                {
                    var vh = new VertexHelper();
                    g.OnPopulateMesh(vh);
                    foreach (var c in g.gameObject.components.ToArray())
                        if (c is BaseMeshEffect effect && !c.destroyed) effect.ModifyMesh(vh);
                }
                catch (Exception e) { EnginePlayer.Report(e); }
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value; } }

        /// <summary>
        /// An estimate of the text's size without its rich-text tags: half the font size per ASCII
        /// character and the full font size per other character (CJK), one font size per line.
        /// </summary>
        internal float PreferredSize(int axis)
        {
            var lines = Regex.Replace(m_Text ?? "", "<[^>]*>", "").Split('\n');
            if (axis == 1) return lines.Length * m_FontSize;
            return lines.Max(line => line.Sum(ch => ch < 128 ? 0.5f : 1f)) * m_FontSize;
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>The rect takes the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public abstract class BaseMeshEffect : UnityEngine.EventSystems.UIBehaviour
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            var graphic = GetComponent<Graphic>();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;

        public ToggleGroup group { get { return m_Group; } set { SetToggleGroup(value, true); } }

        /// <summary>
        /// A new value fires onValueChanged. In a group, turning on turns the others off first; the
        /// last toggle on stays on.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
                {
                    if (m_IsOn || !m_Group.AnyTogglesOn())
                    {
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null) m_Group.toggles.Remove(this);
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && IsActive() && !newGroup.toggles.Contains(this)) newGroup.toggles.Add(this);
            if (newGroup != null && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UnityEngine.EventSystems.UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in toggles.ToArray())
                if (t != toggle) t.isOn = false;
        }

        internal bool AnyTogglesOn()
        {
            return toggles.Exists(t => t.isOn);
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0;
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); } }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;

            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } }
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public List<OptionData> options { get { return m_Options; } }

        /// <summary>One of the options' indices; with no options it stays as it is.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
            }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] protected string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class HorizontalOrVerticalLayoutGroup : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] protected float m_Spacing = 0;

        public float spacing { get { return m_Spacing; } }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public static class LayoutUtility
    {
        /// <summary>The preferred size of the rect's Text on the axis (0 horizontal, 1 vertical); 0 without one.</summary>
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            var text = rect.GetComponent<Text>();
            return text != null && text.isActiveAndEnabled ? text.PreferredSize(axis) : 0;
        }
    }

    public class GraphicRaycaster : UnityEngine.EventSystems.UIBehaviour
    {
    }
}
