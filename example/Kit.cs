using Belmera.Common.Audio;
using Belmera.Utils;
using Belmera.Utils.Tags;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Hosting;
using UnityEngine.UI;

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
        /// A button wired in the scene to onClick, with a label child.
        /// </summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = null)
        {
            var button = Add<Button>(Ui(name, parent));
            if (onClick != null)
            {
                Host.AddPersistentListener(button.onClick, onClick);
            }
            if (label != null)
            {
                Text(name + "Label", button.transform, label);
            }
            return button;
        }

        public static Toggle Toggle(string name, Transform parent, ToggleGroup group = null, string label = null)
        {
            var toggle = Add<Toggle>(Ui(name, parent));
            toggle.group = group;
            if (label != null)
            {
                Text(name + "Label", toggle.transform, label);
            }
            return toggle;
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
