// A plain stand-in for Unity's UnityEvents and UI components: they keep their values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        // As Instantiate copies an event, a listener on a copied object calls that object's copy.
        internal UnityEventBase Remap(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            // Unlike Unity, where Instantiate does not carry over listeners added with
            // AddListener, this stub copies every such listener and only retargets those whose
            // target object appears in the map.
            copy.calls = calls.Select(d => d.Target is Object o && map.TryGetValue(o, out var c) ? Delegate.CreateDelegate(d.GetType(), c, d.Method) : d).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.Cast<UnityAction>().ToList().ForEach(call => call());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.Cast<UnityAction<T0>>().ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A click reaches onClick only while the button is active and interactable.</summary>
        public bool Click()
        {
            if (!gameObject.activeInHierarchy || !interactable) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class Dropdown : Selectable
    {
        public int value;
    }

    public class GridLayoutGroup : Component
    {
        public Vector2 spacing, cellSize;
    }
}
