// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): graphics that draw nothing,
// buttons with scene-wired and runtime listeners, sliders, input fields and the canvas raycast.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        // Listeners the scene wires (Unity's persistent listeners): a target and a method name.
        internal List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => (map.TryGetValue(p.target, out var t) ? t : p.target, p.method, p.argument)).ToList();
            return copy;
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (var (target, method, argument) in persistent.ToArray())
            {
                if (!target) continue;
                var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).First(x => x.Name == method
                    && (argument == null || x.GetParameters().Length == 0 || x.GetParameters()[0].ParameterType.IsInstanceOfType(argument)));
                Engine.Run(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : argument != null ? new[] { argument } : args));
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var l in listeners.ToArray()) Engine.Run(() => l());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg) => InvokePersistent(new object[] { arg });
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Always null in this stub, while Unity returns the active EventSystem.
        /// </summary>
        public static EventSystem current => null;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue, maxValue = 1;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    /// <summary>Finds the active Graphics under its canvas whose rectangle holds the pointer, topmost first.</summary>
    public class GraphicRaycaster : MonoBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(eventData.position);
            var hits = new List<GameObject>();
            Collect(transform, world, hits);
            hits.Reverse();
            resultAppendList.AddRange(hits.Select(g => new RaycastResult { gameObject = g }));
        }

        static void Collect(Transform t, Vector3 world, List<GameObject> hits)
        {
            if (!t.gameObject.activeSelf) return;
            if (t is RectTransform r && t.GetComponent<Graphic>() is not null)
            {
                Vector3 p = t.position, s = t.lossyScale;
                // The rectangle is centred on the position, so unlike Unity the pivot plays no
                // part in the hit test.
                if (Mathf.Abs(world.x - p.x) <= r.sizeDelta.x * Mathf.Abs(s.x) / 2 && Mathf.Abs(world.y - p.y) <= r.sizeDelta.y * Mathf.Abs(s.y) / 2)
                    hits.Add(t.gameObject);
            }
            foreach (Transform c in t) Collect(c, world, hits);
        }
    }
}
