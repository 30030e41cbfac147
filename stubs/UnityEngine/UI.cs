// Stand-in for the game engine's UI (UnityEngine.UI, .EventSystems, .Events, CanvasGroup): texts,
// images, sliders, buttons, selection and events. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T>
    {
        private readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void Invoke(T arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        private float min, max = 1, current;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }

        /// <summary>Clamped to minValue..maxValue; a change invokes onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>
        /// No check for a missing EventSystem here, unlike Unity's Select, which returns without
        /// selecting when there is none.
        /// </summary>
        public void Select() { EventSystems.EventSystem.current.SetSelectedGameObject(gameObject); }

        /// <summary>It and every CanvasGroup above it are interactable.</summary>
        internal bool Clickable()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.gameObject.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
            }
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        private void Awake() { current = this; }

        /// <summary>A Submit press clicks the selected button.</summary>
        private void Update()
        {
            var b = currentSelectedGameObject == null ? null : currentSelectedGameObject.GetComponent<Button>();
            // Only Submit on the selected button clicks in this stub; Unity's Button is also
            // clicked by pointer events.
            if (Input.GetButtonDown("Submit") && b != null && b.Clickable()) b.onClick.Invoke();
        }
    }
}
