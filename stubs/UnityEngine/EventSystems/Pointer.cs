// The host's pointer (no Unity counterpart): hands pointer events to the objects under it as Unity's input module does.
using System;
using InputButton = UnityEngine.EventSystems.PointerEventData.InputButton;

namespace UnityEngine.EventSystems
{
    /// <summary>The host moves, presses, drags, scrolls, picks and types with these; the events go
    /// through the active EventSystem in Unity's order. A target that is inactive or under a
    /// CanvasGroup that blocks no raycasts counts as nothing under the pointer.</summary>
    public static class Pointer
    {
        static PointerEventData Data => (EventSystem.current ?? throw new InvalidOperationException("no active EventSystem: UI pointer events need one")).pointer;

        /// <summary>Moves the pointer onto target's centre (null: off every object): exit to the old
        /// objects, enter to the new, and a drag event while dragging.</summary>
        public static void MoveTo(GameObject target) => MoveTo(target, ScreenPointOf(target));
        public static void MoveTo(GameObject target, Vector2 screenPosition)
        {
            var d = Data;
            if (!Hittable(target)) target = null;
            d.delta = screenPosition - d.position;
            d.position = screenPosition;
            Input.SetMousePosition(screenPosition);
            d.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = screenPosition };
            EnterExit(d, target);
            if (d.dragging) ExecuteEvents.Execute<IDragHandler>(d.pointerDrag, d, (h, e) => h.OnDrag((PointerEventData)e));
        }

        /// <summary>Moves onto target and presses; true if an object took the press.</summary>
        public static bool Down(GameObject target, InputButton button = InputButton.Left)
        {
            MoveTo(target);
            Press(Data, button);
            return Data.pointerPress != null;
        }
        /// <summary>Releases over the object under the pointer: up, then click (same object) or drop
        /// (while dragging), then end drag; true if a click or drop was handled.</summary>
        public static bool Up() => Release(Data);

        public static bool Click(GameObject target, InputButton button = InputButton.Left)
        {
            Down(target, button);
            return Up();
        }

        /// <summary>Presses on target and starts dragging it; false if nothing there drags (or the
        /// handler cancelled by clearing pointerDrag).</summary>
        public static bool BeginDrag(GameObject target, InputButton button = InputButton.Left)
        {
            Down(target, button);
            var d = Data;
            if (d.pointerDrag == null) return false;
            ExecuteEvents.Execute<IBeginDragHandler>(d.pointerDrag, d, (h, e) => h.OnBeginDrag((PointerEventData)e));
            d.dragging = true;
            if (d.pointerPress != d.pointerDrag)
            {
                ExecuteEvents.Execute<IPointerUpHandler>(d.pointerPress, d, (h, e) => h.OnPointerUp((PointerEventData)e));
                d.eligibleForClick = false;
                d.pointerPress = null;
                d.rawPointerPress = null;
            }
            ExecuteEvents.Execute<IDragHandler>(d.pointerDrag, d, (h, e) => h.OnDrag((PointerEventData)e));
            return d.pointerDrag != null;
        }
        public static bool DragAndDrop(GameObject from, GameObject to, InputButton button = InputButton.Left)
        {
            BeginDrag(from, button);
            MoveTo(to);
            return Up();
        }

        /// <summary>Clicks a TMP_Dropdown (on target or above it) and picks entry
        /// (int)value, or sets a Slider's value; false if the control is missing or not interactable.</summary>
        public static bool Pick(GameObject target, float value)
        {
            var control = target == null ? null : target.GetComponentInParent<IPickable>();
            if (control == null) return false;
            Click(((Component)control).gameObject);
            return control.Pick(value);
        }

        /// <summary>Clicks a TMP_InputField (on target or above it) and types text, one character at
        /// a time (a field that just got focus has its text selected, so typing replaces it). The
        /// Return key (Input) then submits, Escape cancels, clicking elsewhere ends the edit.</summary>
        public static bool Type(GameObject target, string text)
        {
            var field = target == null ? null : target.GetComponentInParent<TMPro.TMP_InputField>();
            if (field == null) return false;
            Click(field.gameObject);
            if (!field.isFocused) return false;
            foreach (char c in text) field.TypeChar(c);
            return true;
        }

        internal static bool Hittable(GameObject g)
        {
            // Only UI is hit: the scenes have no PhysicsRaycaster, so world objects get no pointer events.
            if (g == null || !g.activeInHierarchy || g.GetComponentInParent<Canvas>() == null) return false;
            return CanvasGroup.AllowAbove(g.transform, group => group.blocksRaycasts);
        }

        /// <summary>The camera that sees g: none for a screen-space overlay canvas.</summary>
        internal static Camera CameraOf(GameObject g)
        {
            // Canvases draw over the screen (Screen Space - Overlay): no camera.
            if (g == null || g.transform is RectTransform || g.GetComponentInParent<Canvas>() != null) return null;
            return Camera.main;
        }

        static Vector2 ScreenPointOf(GameObject g)
        {
            if (g == null) return Data.position;
            Vector3 w = g.transform is RectTransform rt ? rt.TransformPoint(rt.rect.center) : g.transform.position;
            Camera cam = CameraOf(g);
            return cam != null ? (Vector2)cam.WorldToScreenPoint(w) : (Vector2)w;
        }

        static void Press(PointerEventData d, InputButton button)
        {
            GameObject over = d.pointerCurrentRaycast.gameObject;
            d.button = button;
            d.eligibleForClick = true;
            d.delta = Vector2.zero;
            d.dragging = false;
            d.pressPosition = d.position;
            d.pointerPressRaycast = d.pointerCurrentRaycast;
            var system = EventSystem.current;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != system.currentSelectedGameObject) system.SetSelectedGameObject(null, d);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(over, d, (h, e) => h.OnPointerDown((PointerEventData)e));
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            float time = Time.unscaledTime;
            d.clickCount = pressed == d.lastPress && time - d.clickTime < 0.3f ? d.clickCount + 1 : 1;
            d.pointerPress = pressed;
            d.rawPointerPress = over;
            d.clickTime = time;
            d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
        }

        static bool Release(PointerEventData d)
        {
            GameObject over = d.pointerCurrentRaycast.gameObject;
            ExecuteEvents.Execute<IPointerUpHandler>(d.pointerPress, d, (h, e) => h.OnPointerUp((PointerEventData)e));
            bool handled = false;
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (d.pointerPress == clickHandler && d.eligibleForClick)
                handled = ExecuteEvents.Execute<IPointerClickHandler>(d.pointerPress, d, (h, e) => h.OnPointerClick((PointerEventData)e));
            else if (d.pointerDrag != null && d.dragging)
                handled = ExecuteEvents.ExecuteHierarchy<IDropHandler>(over, d, (h, e) => h.OnDrop((PointerEventData)e)) != null;
            d.eligibleForClick = false;
            d.pointerPress = null;
            d.rawPointerPress = null;
            if (d.pointerDrag != null && d.dragging) ExecuteEvents.Execute<IEndDragHandler>(d.pointerDrag, d, (h, e) => h.OnEndDrag((PointerEventData)e));
            d.dragging = false;
            d.pointerDrag = null;
            return handled;
        }

        // Unity's HandlePointerExitAndEnter: exit up the old chain and enter up the new one, each
        // stopping at the root the two share.
        static void EnterExit(PointerEventData d, GameObject target)
        {
            if (target == null || d.pointerEnter == null)
            {
                foreach (var g in d.hovered.ToArray()) ExecuteEvents.Execute<IPointerExitHandler>(g, d, (h, e) => h.OnPointerExit((PointerEventData)e));
                d.hovered.Clear();
                if (target == null) { d.pointerEnter = null; return; }
            }
            if (d.pointerEnter == target) return;
            GameObject common = null;
            if (d.pointerEnter != null)
                for (Transform a = d.pointerEnter.transform; a != null && common == null; a = a.parent)
                    if (target.transform.IsChildOf(a)) common = a.gameObject;
            if (d.pointerEnter != null)
                for (Transform t = d.pointerEnter.transform; t != null && t.gameObject != common; t = t.parent)
                {
                    ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, d, (h, e) => h.OnPointerExit((PointerEventData)e));
                    d.hovered.Remove(t.gameObject);
                }
            d.pointerEnter = target;
            for (Transform t = target.transform; t != null && t.gameObject != common; t = t.parent)
            {
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, d, (h, e) => h.OnPointerEnter((PointerEventData)e));
                d.hovered.Add(t.gameObject);
            }
        }
    }

    /// <summary>A control the host picks a value on: TMP_Dropdown, Slider.</summary>
    internal interface IPickable
    {
        bool Pick(float value);
    }
}
