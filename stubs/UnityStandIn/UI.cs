// Stand-in for UnityEngine.UI and the canvas components (not Unity's code). No rendering: controls keep their
// state, answer the host's pointer events and typing, and fire their UnityEvents.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public partial class Canvas : Behaviour
    {
        /// <summary>
        /// Empty here; Unity brings every canvas's layout and geometry up to date at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public partial class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        /// <summary>False when an enabled group above the object, up to one that ignores its parents, has the flag off.</summary>
        internal static bool Allows(Transform from, Func<CanvasGroup, bool> flag)
        {
            for (Transform t = from; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !flag(g)) return false;
                    if (g.enabled && g.ignoreParentGroups) return true;
                }
            }
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public partial class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public Material material { get; set; }
        public virtual void SetVerticesDirty() { }
    }

    public partial class MaskableGraphic : Graphic
    {
    }

    /// <summary>
    /// LowerRight is not defined here; Unity's TextAnchor has nine values.
    /// </summary>
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter }
    public enum HorizontalWrapMode { Wrap, Overflow }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public float lineSpacing = 1;

        public virtual string text
        {
            get => m_Text;
            set
            {
                if (m_Text == (value ?? "")) return;
                m_Text = value ?? "";
                SetVerticesDirty();
            }
        }

        /// <summary>No font metrics: each character is taken as half the font size wide, each line as one size high.</summary>
        public float preferredWidth => WidthOf(m_Text, fontSize);

        /// <summary>The width rule: half the font size a character, on the longest line.</summary>
        internal static float WidthOf(string s, int size) => (s ?? "").Split('\n').Max(l => l.Length) * CharWidth(size);
        internal static float CharWidth(int size) => size * 0.5f;
        public float preferredHeight => (m_Text ?? "").Split('\n').Length * fontSize * lineSpacing;
    }

    public partial class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public float fillAmount = 1;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public partial class RawImage : MaskableGraphic
    {
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite selectedSprite;
        public Sprite disabledSprite;
    }

    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] bool m_Interactable = true;
        public Graphic targetGraphic;
        public SpriteState spriteState;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        /// <summary>Interactable, and no CanvasGroup above it turns interaction off.</summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable && CanvasGroup.Allows(transform, g => g.interactable);
        }

        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        void Press()
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Press();
        }

        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            // Shows the check graphic by switching it on or off; Unity keeps it enabled and fades
            // its alpha to 1 or 0.
            if (graphic != null) graphic.enabled = value;
            if (notify) onValueChanged.Invoke(value);
        }

        /// <summary>
        /// Any pointer button flips the toggle here; Unity reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public partial class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value { get => m_Value; set => Set(value, true); }
        public float normalizedValue
        {
            get => Mathf.Approximately(minValue, maxValue) ? 0 : Mathf.InverseLerp(minValue, maxValue, m_Value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }

        void Set(float v, bool notify)
        {
            v = Mathf.Clamp(v, minValue, maxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }

        /// <summary>The pointer's x across the slider's rect sets the value.</summary>
        void FromPointer(PointerEventData eventData)
        {
            if (!IsInteractable()) return;
            RectTransform rt = transform as RectTransform;
            if (rt == null) return;
            // The screen position is taken as a world point with no camera, only left-to-right is
            // read, and any button counts; Unity maps the point through the event camera onto the
            // fill or handle area and honors the slider's direction.
            Vector3 local = rt.InverseTransformPoint(eventData.position);
            Rect r = rt.rect;
            normalizedValue = r.width == 0 ? 0 : Mathf.Clamp01((local.x - r.xMin) / r.width);
        }

        public override void OnPointerDown(PointerEventData eventData) => FromPointer(eventData);
        public void OnDrag(PointerEventData eventData) => FromPointer(eventData);
        public void OnInitializePotentialDrag(PointerEventData eventData) { }
    }

    public partial class Scrollbar : Selectable
    {
        public float value;
    }

    public partial class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1;
    }

    public partial class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;

        /// <summary>Sizes the active children to the cell and places them from the upper left, left to right,
        /// wrapping at the group's width.</summary>
        internal void SetLayout()
        {
            Rect r = ((RectTransform)transform).rect;
            // Only left and right padding are read, and cells always fill rows from the upper
            // left; Unity's grid also has top and bottom padding, a start corner, a start axis,
            // constraints and child alignment.
            int columns = Math.Max(1, Mathf.FloorToInt((r.width - padding.left - padding.right + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
            int i = 0;
            foreach (RectTransform child in transform.Children().OfType<RectTransform>().Where(c => c.gameObject.activeSelf))
            {
                child.sizeDelta = cellSize;
                float x = r.xMin + padding.left + i % columns * (cellSize.x + spacing.x) + cellSize.x * child.pivot.x;
                float y = r.y + r.height - i / columns * (cellSize.y + spacing.y) - cellSize.y * (1 - child.pivot.y);
                child.localPosition = new Vector3(x, y, child.localPosition.z);
                i++;
            }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty here; Unity recalculates the layout under the root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right;
        public RectOffset() { }
    }
}
