// Stand-in for UnityEngine.EventSystems: EventSystem (selection, pointer-over), the handler interfaces, event data and ExecuteEvents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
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
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, and this stub has no used flag, Use() or
        /// selectedObject, which Unity's BaseEventData has.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public Vector2 screenPosition;
        /// <summary>
        /// Only the game object is checked here; Unity's RaycastResult also requires a raycaster
        /// module to be valid, and this struct has no module.
        /// </summary>
        public bool isValid => gameObject != null;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        GameObject press;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get => press; set { if (press == value) return; lastPress = press; press = value; } }
        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public Camera pressEventCamera => Pointer.CameraOf(pointerPressRaycast.gameObject);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>Calls the handler on every active and enabled component of target that has it.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception ex) { Engine.Fail(ex, h as Object, typeof(T).Name); }
            }
            return handlers.Length > 0;
        }

        /// <summary>Sends the event to the nearest object from root upwards that handles it; returns that object.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            Execute(handler, eventData, functor);
            return handler;
        }

        static T[] Handlers<T>(GameObject go) => go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => go != null && Handlers<T>(go).Length > 0;

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current => systems.FirstOrDefault(s => s != null);

        [SerializeField] GameObject m_FirstSelected;
        GameObject selected;
        bool activated;
        /// <summary>The host's pointer (the input module's pointer data in Unity).</summary>
        internal PointerEventData pointer;

        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting { get; private set; }

        protected virtual void OnEnable() { pointer = pointer ?? new PointerEventData(this); systems.Add(this); }
        protected virtual void OnDisable() => systems.Remove(this);

        public void SetSelectedGameObject(GameObject go) => SetSelectedGameObject(go, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject go, BaseEventData eventData)
        {
            if (alreadySelecting) { Debug.LogError("Attempting to select " + go + " while already selecting an object."); return; }
            alreadySelecting = true;
            try
            {
                if (go == selected) return;
                ExecuteEvents.Execute<IDeselectHandler>(selected, eventData, (h, d) => h.OnDeselect(d));
                selected = go;
                ExecuteEvents.Execute<ISelectHandler>(selected, eventData, (h, d) => h.OnSelect(d));
            }
            finally { alreadySelecting = false; }
        }

        /// <summary>True while the host's pointer is over an object.</summary>
        public bool IsPointerOverGameObject() => pointer != null && pointer.pointerEnter != null;

        // What the input module does each frame: first selection, the update event to the selected
        // object, and the pointer leaving an object that was hidden or when the mouse moved elsewhere.
        protected virtual void Update()
        {
            if (current != this) return;
            if (!activated) { activated = true; SetSelectedGameObject(selected != null ? selected : m_FirstSelected); }
            ExecuteEvents.Execute<IUpdateSelectedHandler>(selected, new BaseEventData(this), (h, d) => h.OnUpdateSelected(d));
            GameObject over = pointer.pointerEnter;
            if (over != null && (!Pointer.Hittable(over) || (Vector2)Input.mousePosition != pointer.position))
                Pointer.MoveTo(null, Input.mousePosition);
            // The mouse wheel scrolls the object under the pointer.
            else if (over != null && Input.mouseScrollDelta != Vector2.zero)
            {
                pointer.scrollDelta = Input.mouseScrollDelta;
                ExecuteEvents.ExecuteHierarchy<IScrollHandler>(over, pointer, (h, d) => h.OnScroll((PointerEventData)d));
                pointer.scrollDelta = Vector2.zero;
            }
        }
    }
}
