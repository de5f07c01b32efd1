// Stand-in for TextMesh Pro (TMP_Text, TextMeshProUGUI, TMP_InputField, TMP_Dropdown): they hold their values and raise their events as TMP does.
using System;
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

    public class TMP_Dropdown : DropdownBase<TMP_Text>
    {
        protected override void ShowCaption(TMP_Text caption, string text) => caption.text = text;
    }

    public class TMP_InputField : Selectable, IPointerClickHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }
        [SerializeField] SelectionEvent m_OnSelect = new SelectionEvent(), m_OnDeselect = new SelectionEvent();
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }
        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] SubmitEvent m_OnSubmit = new SubmitEvent();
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

        /// <summary>Ends the edit: Escape restores the text it had; onEndEdit gets the text.</summary>
        public void DeactivateInputField()
        {
            if (!focused) return;
            focused = false;
            if (canceled && restoreOriginalTextOnEscape) text = originalText;
            m_OnEndEdit.Invoke(m_Text);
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
            if (!focused) return;
            if (Input.GetKeyDown(KeyCode.Return)) { m_OnSubmit.Invoke(m_Text); DeactivateInputField(); }
            else if (Input.GetKeyDown(KeyCode.Escape)) { canceled = true; DeactivateInputField(); }
        }
    }
}
