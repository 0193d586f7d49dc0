// Stand-in for Unity's media and UI components, kept as plain state the host and tests can read:
// Canvas, CanvasGroup, AudioSource (what played), Animator (triggers and state), ParticleSystem (playing),
// SpriteRenderer; UnityEngine.UI (Graphic, Image, Text, Button with onClick, GridLayoutGroup, Outline) and
// UnityEngine.Events (UnityEvent with the listeners added in code and the calls a prefab wires).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        [NonSerialized] public bool isPlaying;
        /// <summary>Names of the clips played as one-shots, in order.</summary>
        [NonSerialized] public List<string> playedOneShots = new List<string>();

        /// <summary>
        /// Only sets a flag: nothing is heard and isPlaying stays true, unlike Unity, where
        /// isPlaying turns false once a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null && enabled) playedOneShots.Add(clip.name); }

        internal override void OnStateChanged(bool active)
        {
            if (!active) isPlaying = false;
            else if (playOnAwake && !isPlaying) Play();
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public string currentState = "";
        [NonSerialized] public List<string> triggers = new List<string>();

        /// <summary>
        /// Only records the trigger name; no state changes follow, unlike Unity, where a trigger
        /// can move the animator's state machine.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void Play(string stateName) { currentState = stateName; }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] public bool isPlaying;

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            isPlaying = true;
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true)) child.isPlaying = true;
        }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
        /// <summary>
        /// Does nothing here, unlike Unity, which resizes the graphic to its content's native size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public override void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click, as the event system gives it: only on an active, enabled button.</summary>
        public bool Click()
        {
            // This stub has no interactable flag, so only active and enabled state decide; Unity's
            // button also ignores clicks while it is not interactable.
            if (!isActiveAndEnabled) return false;
            onClick.Invoke();
            return true;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Constraint constraint;
        public int constraintCount = 2;
        public Vector2 spacing;
    }

    public class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect { }
    public class Outline : Shadow { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        /// <summary>Calls wired in a prefab or scene: a method of a component, with an optional argument.</summary>
        internal List<(Object target, string method, string argument)> persistentCalls = new List<(Object, string, string)>();
        [NonSerialized] internal List<UnityAction> listeners = new List<UnityAction>();

        public void RemoveAllListeners() { listeners.Clear(); }

        internal void AddPersistentCall(Object target, string method, string argument) { persistentCalls.Add((target, method, argument)); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (var call in persistentCalls.ToArray())
                if (call.target != null) Call(call.target, call.method, call.argument == null ? new string[0] : new[] { call.argument });
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }

        /// <summary>Calls a public or private method by name, converting text arguments to its parameters' types;
        /// the method's own exception comes out as it is.</summary>
        public static object Call(object target, string method, params string[] arguments)
        {
            int count = arguments.Length;
            MethodInfo m = null;
            for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) throw new MissingMethodException(target.GetType().Name, method);
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[count];
            for (int i = 0; i < count; i++) args[i] = Convert(arguments[i], ps[i].ParameterType);
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return int.TryParse(text, out int n) ? Enum.ToObject(type, n) : Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
