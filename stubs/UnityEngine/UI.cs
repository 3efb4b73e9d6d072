// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: components that
// hold their values (Image, Text, CanvasScaler, ScrollRect) and fire their events (Button, Toggle,
// pointer down/up). A listener wired in a prefab file calls a method by name on its object or a
// parent, as an inspector-wired event does. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        protected readonly List<Action<object, object>> calls = new List<Action<object, object>>();

        /// <summary>Wires a method by name, found on the object or its parents, as the inspector does.</summary>
        internal void AddCall(GameObject owner, string method)
        {
            calls.Add((arg, sender) =>
            {
                for (Transform t = owner.transform; t != null; t = t.parent)
                    foreach (var c in t.gameObject.components)
                    {
                        var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                        if (m == null) continue;
                        var ps = m.GetParameters();
                        try { m.Invoke(c, ps.Length == 0 ? null : new[] { ps[0].ParameterType.IsInstanceOfType(sender) ? sender : arg }); }
                        catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
                        return;
                    }
                throw new InvalidOperationException("No method " + method + " above " + owner.name);
            });
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() { foreach (var call in calls.ToList()) call(null, null); }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        internal object sender;
        public void Invoke(T value) { foreach (var call in calls.ToList()) call(value, sender); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
    }

    public class EventSystem : UIBehaviour { }
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
    }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    /// <summary>What a finger on the screen does to an object: the host and tests call these.</summary>
    public static class Pointer
    {
        static T Handler<T>(GameObject target) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T h) return h;
            return null;
        }

        public static bool Down(GameObject target, Vector2 position = default) => Send<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData(null) { position = position }));
        public static bool Up(GameObject target, Vector2 position = default) => Send<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData(null) { position = position }));

        static bool Send<T>(GameObject target, Action<T> send) where T : class
        {
            Engine.RunStarts();
            var h = Handler<T>(target);
            if (h == null) return false;
            try { send(h); } catch (Exception e) { Engine.Report(e); }
            return true;
        }

        /// <summary>A tap on a button or toggle: true if something took it.</summary>
        public static bool Click(GameObject target)
        {
            // Input is handled in a frame's Update, so what came up since the last frame has started.
            Engine.RunStarts();
            if (!target.activeInHierarchy) return false;
            if (target.GetComponent<UI.Selectable>() is UI.Selectable s && s.enabled && s.interactable)
            {
                s.Press();
                return true;
            }
            bool down = Down(target);
            return Up(target) || down;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
        /// <summary>
        /// Every Sprite rect in these stubs is 100 by 100, so this always sets a 100 by 100 size,
        /// where Unity follows the sprite's own pixel size.
        /// </summary>
        public void SetNativeSize() { if (sprite) transform.sizeDelta = sprite.rect.size; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        /// <summary>
        /// An estimate of half the font size per character, not measured from the font as in Unity:
        /// "Play" at size 14 gives 4 * 14 * 0.5 = 28.
        /// </summary>
        public float preferredWidth => (text ?? "").Length * fontSize * 0.5f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        internal virtual void Press() { }
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
        internal override void Press() => onClick.Invoke();
    }

    public class ToggleGroup : UIBehaviour { }

    public class Toggle : Selectable
    {
        public Events.UnityEvent<bool> onValueChanged { get; } = new Events.UnityEvent<bool>();
        public ToggleGroup group { get; set; }
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (value && group != null)
                    foreach (var other in group.transform.root.gameObject.GetComponentsInChildren<Toggle>(true).Where(t => t != this && t.group == group && t.isOn))
                        other.isOn = false;
                onValueChanged.sender = this;
                onValueChanged.Invoke(value);
                onValueChanged.sender = null;
            }
        }

        internal override void Press()
        {
            if (on && group != null) return;
            isOn = !on;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;

        /// <summary>0..1 along each axis: 1 is the top (vertical) and 0 the left (horizontal).</summary>
        public Vector2 normalizedPosition
        {
            // Worked from the rect sizes and content.anchoredPosition alone, not from the content
            // and view bounds that Unity's ScrollRect uses.
            get
            {
                Vector2 hidden = content.rect.size - transform.rect.size;
                return new Vector2(hidden.x <= 0 ? 0 : -content.anchoredPosition.x / hidden.x, hidden.y <= 0 ? 1 : 1 - content.anchoredPosition.y / hidden.y);
            }
            set
            {
                Vector2 hidden = content.rect.size - transform.rect.size;
                content.anchoredPosition = new Vector2(hidden.x <= 0 ? 0 : -value.x * hidden.x, hidden.y <= 0 ? 0 : (1 - value.y) * hidden.y);
            }
        }
    }

    /// <summary>
    /// Only holds these values and scales nothing, unlike Unity's CanvasScaler, which sizes the
    /// canvas from them.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
        public float matchWidthOrHeight { get; set; }
    }
}
