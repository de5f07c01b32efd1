// Stand-in for TextMesh Pro (TMP_Text, TextMeshProUGUI, TMP_InputField, TMP_Dropdown): they hold their values and raise their events as TMP does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public virtual string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Options, value, the caption text, and the list the host picks from once a click
    /// opened it.</summary>
    public class TMP_Dropdown : Selectable, IPointerClickHandler, IPickable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get => m_Text; set => m_Text = value; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] TMP_Text m_CaptionText;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        bool expanded;

        public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public int value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);

        void Set(int v, bool sendCallback)
        {
            if (v == m_Value || m_Options.Count == 0) return;
            m_Value = Mathf.Clamp(v, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data?.text ?? "";
        }
        public void AddOptions(List<string> list) { m_Options.AddRange(list.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

        void Start() => RefreshShownValue();

        /// <summary>
        /// This stub only marks the dropdown as open and builds no option list; a pick then arrives
        /// through IPickable.Pick. TMP's Show creates the list from the dropdown's template.
        /// </summary>
        public void Show() { if (IsActive() && IsInteractable()) expanded = true; }
        public void Hide() => expanded = false;

        public virtual void OnPointerClick(PointerEventData eventData) => Show();

        bool IPickable.Pick(float v)
        {
            int index = (int)v;
            if (!expanded || index < 0 || index >= m_Options.Count) return false;
            value = index;
            Hide();
            return true;
        }
    }

    public class TMP_InputField : Selectable, IPointerClickHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }
        [SerializeField] SelectionEvent m_OnSelect = new SelectionEvent(), m_OnDeselect = new SelectionEvent();
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }
        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        public bool onFocusSelectAll = true;
        public bool restoreOriginalTextOnEscape = true;
        bool focused, selectAll, canceled;
        string originalText = "";
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool isFocused => focused;
        public string text { get => m_Text; set => SetText(value, true); }

        void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (m_Text == value) return;
            m_Text = value;
            if (m_TextComponent != null) m_TextComponent.text = value;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }

        /// <summary>Gives the field the keyboard (and the selection); its text is selected, so the
        /// first character typed replaces it.</summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable() || focused) return;
            focused = true;
            selectAll = onFocusSelectAll;
            canceled = false;
            originalText = m_Text;
            var system = EventSystem.current;
            if (system != null && !system.alreadySelecting && system.currentSelectedGameObject != gameObject) system.SetSelectedGameObject(gameObject);
        }

        /// <summary>Ends the edit: Escape restores the text it had.</summary>
        public void DeactivateInputField()
        {
            if (!focused) return;
            focused = false;
            if (canceled && restoreOriginalTextOnEscape) text = originalText;
        }

        internal void TypeChar(char c)
        {
            string start = selectAll ? "" : m_Text;
            selectAll = false;
            text = start + c;
        }

        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
        public virtual void OnSelect(BaseEventData eventData) { ActivateInputField(); m_OnSelect.Invoke(m_Text); }
        public virtual void OnDeselect(BaseEventData eventData) { DeactivateInputField(); m_OnDeselect.Invoke(m_Text); }

        // Keys reach the focused field through the selected-object update: Return submits, Escape cancels.
        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            // This stub handles only Return and Escape, and characters come in through TypeChar.
            // TMP's field reads all keyboard events itself, including caret moves and deletions.
            if (!focused) return;
            if (Input.GetKeyDown(KeyCode.Return)) DeactivateInputField();
            else if (Input.GetKeyDown(KeyCode.Escape)) { canceled = true; DeactivateInputField(); }
        }
    }
}
