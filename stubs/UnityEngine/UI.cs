// Stand-in for the Unity engine's UI, events and pointer interfaces (not Unity's code): plain
// components that keep what they are told; a cross-fade moves the alpha over its duration.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        [NonSerialized] float alpha = 1, fadeFrom, fadeTo = 1, fadeStart, fadeTime;
        [NonSerialized] bool fadeReal;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
        /// <summary>The alpha a cross-fade has reached (the canvas renderer's alpha in the engine).</summary>
        public float crossFadeAlpha
        {
            get
            {
                if (fadeTime <= 0) return alpha;
                float t = ((fadeReal ? Time.realtimeSinceStartup : Time.time) - fadeStart) / fadeTime;
                return Mathf.Lerp(fadeFrom, fadeTo, t);
            }
        }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = crossFadeAlpha; fadeTo = Mathf.Clamp01(alpha); fadeReal = ignoreTimeScale;
            fadeStart = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; fadeTime = duration;
            if (duration <= 0) this.alpha = fadeTo;
        }
    }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic
    {
        public Sprite sprite;
        float _fill = 1;
        public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
    }

    public class Outline : MonoBehaviour { }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        public bool isOn { get { return _isOn; } set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1;
        float _value;
        /// <summary>
        /// Stores the raw value and clamps on each read, unlike Unity, which clamps when the value
        /// is set and raises onValueChanged.
        /// </summary>
        public float value { get { return Math.Max(minValue, Math.Min(maxValue, _value)); } set { _value = value; } }
    }

    public class InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}
