// Stand-in for Unity's uGUI (UnityEngine.UI), its events (UnityEngine.Events), the EventSystem
// (UnityEngine.EventSystems), scene loading (UnityEngine.SceneManagement) and UnityEngine.U2D.
// Clicks and drags are delivered by the host (Host.cs); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // Persistent listeners are those a layout file binds: a method name, called on the nearest
    // component up the owner's hierarchy that has it, with the owner (a Button, a Toggle) as argument.
    public abstract class UnityEventBase
    {
        internal Component owner;
        readonly List<string> persistent = new List<string>();

        internal void AddPersistentListener(string method) { persistent.Add(method); }
        internal void CopyPersistent(UnityEventBase other) { persistent.AddRange(other.persistent); }

        protected void InvokePersistent()
        {
            foreach (string method in persistent)
            {
                Call(method);
            }
        }

        void Call(string method)
        {
            for (Transform t = owner.transform; t != null; t = t.parent)
            {
                foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    // Unity binds each persistent call to one target object chosen in the
                    // inspector. Here the method is looked up by name on the owner's hierarchy,
                    // and the first match wins.
                    MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1
                        && (x.GetParameters().Length == 0 || x.GetParameters()[0].ParameterType.IsInstanceOfType(owner)));
                    if (m == null) continue;
                    Runtime.Invoke(m, mb, m.GetParameters().Length == 0 ? new object[0] : new object[] { owner });
                    return;
                }
            }
            Debug.LogError("No method " + method + " for " + owner.name);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            InvokePersistent();
            // Each listener runs guarded, so one that throws is logged and the rest still run.
            // Unity's UnityEvent.Invoke lets the exception escape, and the later listeners are
            // skipped.
            foreach (UnityAction call in calls.ToList()) Runtime.Guard(() => call());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> call in calls.ToList()) Runtime.Guard(() => call(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : Behaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current { get { return enabledSystems.Count > 0 ? enabledSystems[0] : null; } }

        void OnEnable() { enabledSystems.Add(this); }
        void OnDisable() { enabledSystems.Remove(this); }

        internal static void Clear() { enabledSystems.Clear(); }

        // The mouse is over UI when it is inside the rectangle of an active Image.
        public bool IsPointerOverGameObject()
        {
            // Only an Image counts here. In uGUI, any Graphic that is a raycast target blocks the
            // pointer, Text included.
            return Runtime.HierarchyOrder().Any(t => t.GetComponent<UI.Image>() is UI.Image i && i.isActiveAndEnabled && i.raycastTarget
                && t is RectTransform rt && Host.ScreenRect(rt).Contains(Input.mousePosition));
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);

        // Only active, enabled handlers get the event.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                // A handler's exception escapes here. Unity's ExecuteEvents logs it instead.
                functor(handler, eventData);
                handled = true;
            }
            return handled;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null) ((RectTransform)transform).sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public Button() { onClick.owner = this; }

        public void OnPointerClick(PointerEventData eventData)
        {
            // No mouse button is checked. uGUI's Button reacts only to the left button.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
    }

    public class Toggle : Behaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool m_isOn = true;

        public Toggle() { onValueChanged.owner = this; }

        void OnEnable() { if (group != null) group.toggles.Add(this); }
        void OnDisable() { if (group != null) group.toggles.Remove(this); }

        // In an active group, a toggle switched on switches the others off, and the last one on
        // stays on unless the group allows none; the event is sent even then, as uGUI does.
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                if (group != null && group.isActiveAndEnabled && isActiveAndEnabled && (m_isOn || (!group.AnyTogglesOn() && !group.allowSwitchOff)))
                {
                    m_isOn = true;
                    foreach (Toggle other in group.toggles.ToList())
                    {
                        if (other != this) other.isOn = false;
                    }
                }
                onValueChanged.Invoke(m_isOn);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // uGUI switches a Toggle only on a left click when it is interactable. Neither is
            // checked here.
            if (isActiveAndEnabled) isOn = !isOn;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string scenesPath = "";
        internal static string active = "";
        internal static string pending;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        // Takes effect at the end of the frame; an unknown scene changes nothing.
        public static void LoadScene(string sceneName)
        {
            Debug.Log("LoadScene " + sceneName);
            if (!File.Exists(Path.Combine(scenesPath, sceneName + ".scene")))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Runtime.DropSceneObjects();
            active = name;
            Layout.Scene(File.ReadAllText(Path.Combine(scenesPath, name + ".scene")));
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
