// Stand-in for Unity's UI controls (Selectable, Button, Toggle, ToggleGroup, Slider, InputField, ScrollRect, Scrollbar): only what this project calls.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Hosting;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool _interactable = true;
        public bool interactable { get => _interactable; set => _interactable = value; }
        /// <summary>
        /// Only this object's own flags count here, while Unity's Selectable is also not
        /// interactable under a CanvasGroup that disallows interaction.
        /// </summary>
        internal bool Usable => isActiveAndEnabled && _interactable;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        [SerializeField] private SpriteState _spriteState;

        public ButtonClickedEvent onClick => _onClick;
        public SpriteState spriteState { get => _spriteState; set => _spriteState = value; }

        /// <summary>Invokes onClick when active and interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // The eventData argument is ignored, so a click with any pointer button invokes
            // onClick, whereas Unity's Button reacts only to the left button.
            if (Usable) _onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged => _onValueChanged;

        public ToggleGroup group
        {
            get => _group;
            set
            {
                _group = value;
                if (_isOn && value != null) value.SwitchOthersOff(this);
            }
        }

        /// <summary>A change raises onValueChanged; switching on switches the rest of the group off; the last one on
        /// in a group stays on.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                if (!value && _group != null && !_group.AnyOtherOn(this)) return;
                _isOn = value;
                if (value) _group?.SwitchOthersOff(this);
                _onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // As in Button, the pointer button is not checked here, while Unity's Toggle switches
            // only on a left click.
            if (Usable) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        /// <summary>The toggles of this group that are on (active ones only).</summary>
        public IEnumerable<Toggle> ActiveToggles()
        {
            foreach (Toggle t in Members())
                if (t.isOn) yield return t;
        }

        private List<Toggle> Members()
        {
            var list = new List<Toggle>();
            foreach (GameObject go in Runtime.LiveObjects())
                foreach (Toggle t in go.GetComponents<Toggle>())
                    if (t.group == this && t.isActiveAndEnabled) list.Add(t);
            return list;
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            foreach (Toggle t in Members())
                if (t != toggle && t.isOn) return true;
            return false;
        }

        internal void SwitchOthersOff(Toggle toggle)
        {
            foreach (Toggle t in Members())
                if (t != toggle) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged => _onValueChanged;

        /// <summary>Clamped to 0..1; a change raises onValueChanged.</summary>
        public float value
        {
            get => _value;
            set
            {
                // The range is fixed at 0..1 with no whole-number rounding, while Unity's Slider
                // clamps to its minValue..maxValue and rounds when wholeNumbers is set.
                float v = Mathf.Clamp01(value);
                if (v == _value) return;
                _value = v;
                _onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string _text = "";
        [SerializeField] private OnChangeEvent _onValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged => _onValueChanged;

        /// <summary>A change raises onValueChanged.</summary>
        public string text
        {
            get => _text;
            set
            {
                value = value ?? "";
                if (value == _text) return;
                _text = value;
                _onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private float _verticalNormalizedPosition = 1;
        /// <summary>Clamped to 0..1.</summary>
        public float verticalNormalizedPosition { get => _verticalNormalizedPosition; set => _verticalNormalizedPosition = Mathf.Clamp01(value); }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private float _value;
        [SerializeField] private ScrollEvent _onValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged => _onValueChanged;

        /// <summary>Clamped to 0..1; a change raises onValueChanged.</summary>
        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == _value) return;
                _value = v;
                _onValueChanged.Invoke(v);
            }
        }
    }
}
