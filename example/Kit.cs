using System;
using System.Reflection;
using Belmera.Common.Audio;
using Belmera.Utils;
using Belmera.Utils.Tags;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Zenritix.UI;

namespace Example
{
    /// <summary>
    /// What a scene file would hold, written as code: objects, components with their serialized fields,
    /// assets, and blank placeholders for art and audio.
    /// </summary>
    public static class Kit
    {
        public static GameObject Obj(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject Ui(string name, Transform parent, float width = 100, float height = 40)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            return go;
        }

        /// <summary>
        /// Adds a component and sets its serialized fields from name/value pairs.
        /// </summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T component = go.AddComponent<T>();
            Set(component, fields);
            return component;
        }

        public static void Set(object target, params object[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
            {
                Host.SetField(target, (string)fields[i], fields[i + 1]);
            }
        }

        public static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            Set(asset, fields);
            return asset;
        }

        /// <summary>
        /// A serializable value of a framework or game class, fields set by name.
        /// </summary>
        public static T Value<T>(params object[] fields) where T : new()
        {
            var value = new T();
            Set(value, fields);
            return value;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var label = Add<Text>(Ui(name, parent));
            label.text = text;
            return label;
        }

        public static Image Image(string name, Transform parent, Sprite sprite = null)
        {
            var image = Add<Image>(Ui(name, parent));
            image.sprite = sprite;
            return image;
        }

        /// <summary>
        /// A value of a private serializable class nested in a game component, as its inspector would set it.
        /// </summary>
        public static object Private(Type owner, string type, params object[] fields)
        {
            object value = Activator.CreateInstance(owner.GetNestedType(type, BindingFlags.NonPublic), true);
            Set(value, fields);
            return value;
        }

        /// <summary>
        /// A window as UI/Window expects it: the component on an object, its content in the inactive _window child
        /// (named panelName, or name + "Window").
        /// </summary>
        public static T Window<T>(string name, Transform parent, out Transform panel, string panelName = null) where T : Window
        {
            GameObject window = Ui(name, parent, 400, 300);
            panel = Ui(panelName ?? name + "Window", window.transform, 400, 300).transform;
            panel.gameObject.SetActive(false);
            return Add<T>(window, "_window", panel.gameObject);
        }

        /// <summary>
        /// A button wired in the scene to onClick.
        /// </summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var button = Add<Button>(Ui(name, parent));
            if (onClick != null)
            {
                Host.AddPersistentListener(button.onClick, onClick);
            }
            return button;
        }

        /// <summary>
        /// A toggle in a group, with a label child, wired in the scene to onChange.
        /// </summary>
        public static Toggle Toggle(string name, Transform parent, ToggleGroup group = null, string label = null, UnityAction<bool> onChange = null)
        {
            var toggle = Add<Toggle>(Ui(name, parent));
            toggle.group = group;
            if (label != null)
            {
                Text(name + "Label", toggle.transform, label);
            }
            if (onChange != null)
            {
                Host.AddPersistentListener(toggle.onValueChanged, onChange);
            }
            return toggle;
        }

        public static Slider Slider(string name, Transform parent, UnityAction<float> onChange)
        {
            var slider = Add<Slider>(Ui(name, parent));
            Host.AddPersistentListener(slider.onValueChanged, onChange);
            return slider;
        }

        public static Sprite Sprite(string name, int width = 64, int height = 64)
        {
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        public static AudioClip Clip(string name)
        {
            return AudioClip.Create(name, 44100, 1, 44100, false);
        }

        public static AudioData Sound(string name, bool loop = false)
        {
            return Asset<AudioData>(name, "_clips", new[] { Clip(name) }, "_loop", loop);
        }

        public static SceneField Scene(string name)
        {
            return Value<SceneField>("_sceneName", name);
        }

        public static TagCollection Tags(params string[] tags)
        {
            return Value<TagCollection>("_tags", tags);
        }
    }
}
