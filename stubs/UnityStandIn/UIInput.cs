// Stand-in for UnityEngine.UI's InputField and Dropdown (not Unity's code).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class InputField : Selectable, IPointerClickHandler, IUpdateSelectedHandler, ISubmitHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        public Text textComponent;
        public int characterLimit;
        public bool readOnly;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        /// <summary>Setting the caret collapses the selection there.</summary>
        public int caretPosition { get => selectionFocusPosition; set => selectionAnchorPosition = selectionFocusPosition = value; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public bool isFocused { get; private set; }

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        void SetText(string value, bool notify)
        {
            value ??= "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = value;
            selectionAnchorPosition = Math.Min(selectionAnchorPosition, value.Length);
            selectionFocusPosition = Math.Min(selectionFocusPosition, value.Length);
            if (notify) onValueChanged.Invoke(value);
        }

        bool activateNextUpdate;

        /// <summary>The field takes the focus at the frame's LateUpdate, selecting all its text.</summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            activateNextUpdate = true;
        }

        void LateUpdate()
        {
            if (!activateNextUpdate) return;
            activateNextUpdate = false;
            if (!IsActive() || !IsInteractable()) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
            isFocused = true;
            selectionAnchorPosition = 0;
            selectionFocusPosition = m_Text.Length;
        }

        /// <summary>The caret to the end of the text; with shift the selection's anchor stays.</summary>
        public void MoveTextEnd(bool shift)
        {
            if (shift) selectionFocusPosition = m_Text.Length; else caretPosition = m_Text.Length;
        }

        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
        public override void OnSelect(BaseEventData eventData) => isFocused = IsInteractable();
        public override void OnDeselect(BaseEventData eventData) => DeactivateInputField();
        /// <summary>
        /// Keyboard events are not read here, unlike Unity's InputField, which handles key presses
        /// in OnUpdateSelected; typed text reaches the field only through Host.Type.
        /// </summary>
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        public virtual void OnSubmit(BaseEventData eventData) => DeactivateInputField();

        /// <summary>The host's typing reaches the focused field: characters go in at the caret, replacing a selection.</summary>
        internal void Type(string typed)
        {
            if (!isFocused || readOnly) return;
            foreach (char ch in typed)
            {
                int start = Math.Min(selectionAnchorPosition, selectionFocusPosition), end = Math.Max(selectionAnchorPosition, selectionFocusPosition);
                if (end <= start || end > m_Text.Length) { start = end = Math.Min(caretPosition, m_Text.Length); }
                string next = ch == '\b' ? (start == end ? (start > 0 ? m_Text.Remove(start - 1, 1) : m_Text) : m_Text.Remove(start, end - start))
                    : m_Text.Substring(0, start) + ch + m_Text.Substring(end);
                if (characterLimit > 0 && next.Length > characterLimit) continue;
                int caret = ch == '\b' ? (start == end ? Math.Max(0, start - 1) : start) : start + 1;
                SetText(next, true);
                caretPosition = selectionAnchorPosition = selectionFocusPosition = Math.Min(caret, m_Text.Length);
            }
        }
    }

    public partial class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] int m_Value;
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                if (options.Count > 0) value = Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == value) return;
                m_Value = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void AddOptions(List<string> texts) { foreach (string t in texts) options.Add(new OptionData(t)); RefreshShownValue(); }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = options.Count > m_Value && m_Value >= 0 ? options[m_Value].text : "";
        }

        /// <summary>
        /// Clicking does nothing in this stub, unlike Unity's Dropdown, which opens its list of
        /// options on click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Types into the focused InputField; '\b' deletes.</summary>
        public static void Type(string text)
        {
            GameObject selected = EventSystems.EventSystem.current.currentSelectedGameObject;
            selected?.GetComponent<UI.InputField>()?.Type(text);
        }
    }
}
