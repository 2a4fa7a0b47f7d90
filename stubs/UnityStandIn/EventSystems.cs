// Stand-in for UnityEngine.EventSystems (not Unity's code). The host names the object under the pointer (no
// graphic raycasting); events go to the handler components on it and bubble to its parents as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is dropped, and selectedObject below goes through
        /// EventSystem.current, unlike Unity, where BaseEventData keeps and uses the system it was
        /// made with.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject
        {
            get => EventSystem.current?.currentSelectedGameObject;
            set => EventSystem.current?.SetSelectedGameObject(value);
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left is named, unlike Unity's Left, Right and Middle; Host.PointerDown casts other
        /// button numbers to unnamed values of this enum.
        /// </summary>
        public enum InputButton { Left }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
    }

    public static class ExecuteEvents
    {
        /// <summary>Calls the handlers of type T on the object itself; true when one was there.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData data, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            bool any = false;
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                try
                {
                    functor(handler, data);
                }
                catch (Exception ex)
                {
                    Host.Report(ex);
                }
            }
            return any;
        }

        /// <summary>The first object, from the target up through its parents, that handles T.</summary>
        public static GameObject GetEventHandler<T>(GameObject target) where T : IEventSystemHandler
        {
            for (Transform t = target?.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject target, BaseEventData data, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(target);
            Execute(handler, data, functor);
            return handler;
        }

        public static Action<IPointerEnterHandler, BaseEventData> pointerEnterHandler => (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static Action<IPointerExitHandler, BaseEventData> pointerExitHandler => (h, d) => h.OnPointerExit((PointerEventData)d);
        public static Action<IPointerDownHandler, BaseEventData> pointerDownHandler => (h, d) => h.OnPointerDown((PointerEventData)d);
        public static Action<IPointerUpHandler, BaseEventData> pointerUpHandler => (h, d) => h.OnPointerUp((PointerEventData)d);
        public static Action<IPointerClickHandler, BaseEventData> pointerClickHandler => (h, d) => h.OnPointerClick((PointerEventData)d);
        public static Action<IBeginDragHandler, BaseEventData> beginDragHandler => (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static Action<IDragHandler, BaseEventData> dragHandler => (h, d) => h.OnDrag((PointerEventData)d);
        public static Action<IEndDragHandler, BaseEventData> endDragHandler => (h, d) => h.OnEndDrag((PointerEventData)d);
        public static Action<IDropHandler, BaseEventData> dropHandler => (h, d) => h.OnDrop((PointerEventData)d);
        public static Action<ISelectHandler, BaseEventData> selectHandler => (h, d) => h.OnSelect(d);
        public static Action<IDeselectHandler, BaseEventData> deselectHandler => (h, d) => h.OnDeselect(d);
        public static Action<IUpdateSelectedHandler, BaseEventData> updateSelectedHandler => (h, d) => h.OnUpdateSelected(d);
    }

    public partial class EventSystem : UIBehaviour
    {
        static EventSystem standIn;
        GameObject selected;

        /// <summary>The scene's EventSystem, or a hidden one of the stand-in's own when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                // When no EventSystem exists, one is made here and kept across scene loads, unlike
                // Unity, where current is then null.
                if (standIn == null)
                {
                    standIn = new GameObject("EventSystem").AddComponent<EventSystem>();
                    DontDestroyOnLoad(standIn.gameObject);
                }
                return standIn;
            }
            set => standIn = value;
        }

        void Awake()
        {
            standIn = this;
        }

        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject go) => SetSelectedGameObject(go, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject go, BaseEventData data)
        {
            // A call made while a selection is in progress returns quietly here, where Unity also
            // logs an error.
            if (go == selected || alreadySelecting) return;
            alreadySelecting = true;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.deselectHandler);
            selected = go;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }

        /// <summary>The host's object under the pointer and its parents.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> results)
        {
            // Every ancestor of the host's object is listed, with distance and world position left
            // at zero, unlike Unity, which lists only what its raycasters hit, sorted.
            for (Transform t = Host.PointerOver?.transform; t != null; t = t.parent)
            {
                results.Add(new RaycastResult { gameObject = t.gameObject, screenPosition = eventData.position });
            }
        }

        void Update()
        {
            if (selected != null && selected.activeInHierarchy) ExecuteEvents.Execute(selected, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.EventSystems;

    public static partial class Host
    {
        static PointerEventData pointer;
        static readonly List<GameObject> entered = new List<GameObject>();

        /// <summary>The object the host says is under the pointer.</summary>
        public static GameObject PointerOver { get; private set; }

        static PointerEventData Pointer(GameObject over, Vector2 position)
        {
            pointer ??= new PointerEventData(EventSystem.current);
            pointer.delta = position - pointer.position;
            pointer.position = position;
            pointer.pointerCurrentRaycast = new RaycastResult { gameObject = over, screenPosition = position };
            Input.mousePosition = position;
            return pointer;
        }

        /// <summary>The pointer moves over an object: exit for the objects it left, enter for the new ones.</summary>
        public static void PointerEnter(GameObject target, Vector2 position = default)
        {
            PointerEventData data = Pointer(target, position);
            var now = new List<GameObject>();
            for (Transform t = target?.transform; t != null; t = t.parent) now.Add(t.gameObject);
            foreach (GameObject left in entered.Where(g => !now.Contains(g)).ToList())
            {
                entered.Remove(left);
                ExecuteEvents.Execute(left, data, ExecuteEvents.pointerExitHandler);
            }
            PointerOver = target;
            data.pointerEnter = target;
            foreach (GameObject g in now.Where(g => !entered.Contains(g)).Reverse().ToList())
            {
                entered.Add(g);
                ExecuteEvents.Execute(g, data, ExecuteEvents.pointerEnterHandler);
            }
            data.hovered = entered.ToList();
        }

        /// <summary>The pointer leaves every object.</summary>
        public static void PointerExit(Vector2 position = default) => PointerEnter(null, position);

        /// <summary>A press on the object (entered first): it reaches the first IPointerDownHandler up the hierarchy.
        /// Under a CanvasGroup that blocks no raycasts the object is not hit, and the press reaches nothing.</summary>
        public static void PointerDown(GameObject target, Vector2 position = default, int button = 0)
        {
            if (!CanvasGroup.Allows(target?.transform, g => g.blocksRaycasts)) target = null;
            if (PointerOver != target) PointerEnter(target, position);
            PointerEventData data = Pointer(target, position);
            data.button = (PointerEventData.InputButton)button;
            data.pressPosition = position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            data.eligibleForClick = true;
            data.rawPointerPress = target;
            data.dragging = false;
            Input.SetMouseButton(button, true);
            // No initialize-potential-drag event is sent on the press, unlike Unity's input
            // modules, which send it to the drag handler before any drag begins.
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            data.pointerPress = pressed ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            GameObject selectable = ExecuteEvents.GetEventHandler<ISelectHandler>(target);
            // The selectable handler up the hierarchy is selected here, whereas Unity's input
            // module only clears a selection that differs and leaves selecting to the pressed
            // object.
            if (selectable != EventSystem.current.currentSelectedGameObject) EventSystem.current.SetSelectedGameObject(selectable, data);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
        }

        /// <summary>The release over the object: up to the pressed object, a drop and end of drag, and a click when
        /// the release is over the pressed object.</summary>
        public static void PointerUp(GameObject target, Vector2 position = default, int button = 0)
        {
            if (PointerOver != target) PointerEnter(target, position);
            PointerEventData data = Pointer(target, position);
            Input.SetMouseButton(button, false);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick && !data.dragging)
            {
                // The count is always one, unlike Unity, which counts presses that follow each
                // other quickly.
                data.clickCount = 1;
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            if (data.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dropHandler);
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.dragging = false;
            data.pointerDrag = null;
        }

        /// <summary>Press and release on the same object.</summary>
        public static void Click(GameObject target, int button = 0)
        {
            Vector2 at = target != null && target.transform != null ? (Vector2)target.transform.position : Vector2.zero;
            PointerDown(target, at, button);
            PointerUp(target, at, button);
        }

        /// <summary>A drag from the pressed object: begin drag, then drag events as the pointer moves to the position.</summary>
        public static void DragTo(Vector2 position, GameObject over = null)
        {
            PointerEventData data = Pointer(over ?? PointerOver, position);
            if (data.pointerDrag == null) return;
            // The drag begins on the first move, with no drag threshold as in Unity's EventSystem.
            if (!data.dragging)
            {
                data.dragging = true;
                data.eligibleForClick = false;
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
            }
            if (over != null && over != PointerOver) PointerEnter(over, position);
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        /// <summary>The whole gesture: press the item, drag it to the target's position, release over the target.</summary>
        public static void DragAndDrop(GameObject item, GameObject target)
        {
            Vector2 to = target != null ? (Vector2)target.transform.position : Vector2.zero;
            PointerDown(item, item.transform.position);
            DragTo(to, target);
            PointerUp(target, to);
        }
    }
}
