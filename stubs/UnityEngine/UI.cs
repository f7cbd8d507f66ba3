// Stand-in for the Unity engine's UI: Canvas, the UI graphics (Image, Text, Outline), Button,
// ScrollRect with its drag events, CanvasScaler, the EventSystem with its selected object and
// pointer handlers, and UnityEvent with persistent calls (copied with their object, as a scene
// or prefab keeps them) and listeners added at run time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        // What the editor stores when a method is picked for the event.
        public void AddPersistentCall(Object target, string methodName, object argument = null) =>
            calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        public void AddListener(UnityAction call) => (listeners ??= new List<UnityAction>()).Add(call);
        public void RemoveListener(UnityAction call) => listeners?.Remove(call);
        public void Invoke()
        {
            foreach (var c in calls.ToArray())
            {
                if (!c.target) continue;
                var m = c.target.GetType().GetMethod(c.methodName, BindingFlags.Instance | BindingFlags.Public, null,
                    c.argument == null ? Type.EmptyTypes : new[] { c.argument.GetType() }, null);
                try { m.Invoke(c.target, c.argument == null ? null : new[] { c.argument }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            if (listeners != null)
                foreach (var l in listeners.ToArray())
                {
                    try { l(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public class EventSystem : Behaviour
    {
        static EventSystem _current;
        /// <summary>
        /// Creates an EventSystem on a new object when none is set or the set one is destroyed,
        /// unlike Unity, where current is simply null then.
        /// </summary>
        public static EventSystem current { get => _current ? _current : (_current = new GameObject("EventSystem").AddComponent<EventSystem>()); set => _current = value; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void OnEnable() => _current = this;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class Text : Graphic { public string text = ""; }
    public class Outline : Behaviour { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        [SerializeField] Image _image;
        /// <summary>
        /// Falls back to an Image on the same object, unlike Unity, where image is the target
        /// graphic cast to Image and gives null when that is not set.
        /// </summary>
        public Image image { get => _image ? _image : (_image = GetComponent<Image>()); set => _image = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class CanvasScaler : Behaviour { public float matchWidthOrHeight; }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            // Moves the content only sideways by the raw pointer delta, with no bounds, elasticity
            // or inertia, and ignores vertical dragging, unlike Unity's ScrollRect.
            if (horizontal && content) content.anchoredPosition += new Vector2(eventData.delta.x, 0);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
