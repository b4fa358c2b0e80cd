// The stand-in's host part: plays Unity's role for the example host and the tests (scenes, frames, assets, input, screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.Hosting
{
    public static class Host
    {
        // ---- settings

        /// <summary>Debug.isDebugBuild.</summary>
        public static bool DebugBuild { get; set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>Application.streamingAssetsPath.</summary>
        public static string StreamingAssetsPath { get; } =
            Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>Application.productName.</summary>
        public static string ProductName => "Zenritix";

        // ---- scenes and loop

        /// <summary>Each frame, after the coroutines, with the scaled delta time (DOTween ticks here).</summary>
        public static event Action<float> Updating;
        /// <summary>Raised by Reset, after every object is gone.</summary>
        public static event Action Resetting;

        internal static void RaiseUpdating(float deltaTime) => Updating?.Invoke(deltaTime);

        /// <summary>A scene is the code that builds it: objects made while it runs get no message until it returns,
        /// then Awake and OnEnable for every active object.</summary>
        public static void RegisterScene(string name, Action build) => Runtime.scenes[name] = build;

        /// <summary>One frame: scene load, Start, Update, coroutines, Updating, OnGUI, deferred Destroy.</summary>
        public static void Frame(float deltaTime = 0.02f) => Runtime.Frame(deltaTime);

        /// <summary>Runs frames until that much unscaled time has passed (the last frame may be shorter).</summary>
        public static void Wait(float seconds, float step = 0.02f)
        {
            for (float left = seconds; left > 1e-5f; left -= step)
                Frame(Math.Min(step, left));
        }

        /// <summary>The application ends: OnApplicationQuit to every live component, then every object is destroyed.</summary>
        public static void Quit()
        {
            foreach (GameObject g in Runtime.LiveObjects())
                foreach (Component c in g.comps.ToArray())
                    Runtime.Send(c, "OnApplicationQuit");
            Reset();
        }

        /// <summary>Destroys every object (prefabs too), forgets the loaded scene, time back to 0, clears the
        /// cursor, screen, GUI presses and quit flag, then raises Resetting.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            QuitRequested = false;
            Resetting?.Invoke();
        }

        // ---- assets and serialized fields

        /// <summary>go becomes an asset: out of any scene, never awakened or updated, found by nothing.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            Runtime.SetScene(go, Runtime.AssetScene);
            go.tr.SetParent(null, false);
            return go;
        }

        /// <summary>Writes a field (private ones of base types too); numbers, enums and collections are converted.</summary>
        public static void SetField(object target, string field, object value)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, all);
                if (f == null) continue;
                f.SetValue(target, Convert(value, f.FieldType));
                return;
            }
            throw new ArgumentException(target.GetType().Name + " has no field '" + field + "'.");
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            if (type.IsPrimitive) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (value is IEnumerable items)
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (object o in items) list.Add(Convert(o, item));
                if (!type.IsArray) return list;
                Array a = Array.CreateInstance(item, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            return value;
        }

        /// <summary>A listener wired "in the scene": Instantiate rebinds it to the clone's counterpart of its target.</summary>
        public static void AddPersistentListener(UnityEvent e, UnityAction call) => e.persistent.Add(call);
        public static void AddPersistentListener<T>(UnityEvent<T> e, UnityAction<T> call) => e.persistent.Add(call);

        // ---- player input

        /// <summary>OnPointerClick on the nearest object from go upward that has an active handler.</summary>
        public static void Click(GameObject go)
        {
            for (Transform t = go.tr; t != null; t = t.parentT)
            {
                List<IPointerClickHandler> handlers = Handlers<IPointerClickHandler>(t.go);
                if (handlers.Count == 0) continue;
                foreach (IPointerClickHandler h in handlers) h.OnPointerClick(new PointerEventData());
                return;
            }
        }

        /// <summary>OnPointerEnter on go and its ancestors.</summary>
        public static void Hover(GameObject go)
        {
            for (Transform t = go.tr; t != null; t = t.parentT)
                foreach (IPointerEnterHandler h in Handlers<IPointerEnterHandler>(t.go)) h.OnPointerEnter(new PointerEventData());
        }

        /// <summary>OnPointerExit on go and its ancestors.</summary>
        public static void Leave(GameObject go)
        {
            for (Transform t = go.tr; t != null; t = t.parentT)
                foreach (IPointerExitHandler h in Handlers<IPointerExitHandler>(t.go)) h.OnPointerExit(new PointerEventData());
        }

        private static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (!go.activeInHierarchy) return list;
            foreach (Component c in go.comps)
                if (c is T h && (!(c is Behaviour b) || b.enabled)) list.Add(h);
            return list;
        }

        public static void MouseEnter(GameObject go) => SendAll(go, "OnMouseEnter");
        public static void MouseExit(GameObject go) => SendAll(go, "OnMouseExit");
        public static void MouseDown(GameObject go) => SendAll(go, "OnMouseDown");
        public static void TriggerEnter(GameObject go, Collider other) => SendAll(go, "OnTriggerEnter", other);
        public static void TriggerExit(GameObject go, Collider other) => SendAll(go, "OnTriggerExit", other);

        private static void SendAll(GameObject go, string message, params object[] args)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.comps.ToArray()) Runtime.Send(c, message, args);
        }

        /// <summary>Sets the InputField's text (onValueChanged).</summary>
        public static void Type(GameObject go, string text)
        {
            InputField field = go.GetComponent<InputField>() ?? throw new InvalidOperationException("'" + go.name + "' has no InputField.");
            if (field.Usable) field.text = text;
        }

        /// <summary>Moves the Slider's or Scrollbar's handle to value, as a drag would (onValueChanged).</summary>
        public static void Slide(GameObject go, float value)
        {
            Selectable control = (Selectable)go.GetComponent<Slider>() ?? go.GetComponent<Scrollbar>()
                ?? throw new InvalidOperationException("'" + go.name + "' has no Slider or Scrollbar.");
            if (!control.Usable) return;
            if (control is Slider slider) slider.value = value;
            else ((Scrollbar)control).value = value;
        }

        /// <summary>During the next OnGUI pass, GUILayout.Button(label) returns true once.</summary>
        public static void PressGuiButton(string label) => Runtime.guiNext.Add(label);

        // ---- looking

        /// <summary>An active object of the loaded scene or DontDestroyOnLoad, by name or by path "Root/Child".</summary>
        public static GameObject Find(string nameOrPath)
        {
            string[] parts = nameOrPath.Split('/');
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.tr;
                int i = parts.Length - 1;
                while (i > 0 && t.parentT != null && t.parentT.go.name == parts[i - 1])
                {
                    t = t.parentT;
                    i--;
                }
                if (i == 0 && t.parentT == null) return go;
            }
            throw new InvalidOperationException("No active GameObject '" + nameOrPath + "'.");
        }

        /// <summary>The screen as text: scene and time, fullscreen, cursor, playing audio, then one line per active
        /// object that shows something, indented by depth.</summary>
        public static string PrintScreen()
        {
            var sb = new StringBuilder();
            var audio = new List<string>();
            var lines = new StringBuilder();
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                var parts = new List<string>();
                foreach (Component c in go.comps)
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    string part = Describe(c);
                    if (part != null) parts.Add(part);
                    if (c is AudioSource a && a.isPlaying) audio.Add(a.clip.name + (a.loop ? " (loop)" : ""));
                }
                if (parts.Count == 0) continue;
                int depth = 0;
                for (Transform t = go.tr.parentT; t != null; t = t.parentT) depth++;
                lines.Append(' ', 2 * depth).Append(go.name).Append(": ").Append(string.Join(" | ", parts)).Append('\n');
            }
            sb.Append("[").Append(Runtime.sceneName).Append("] t=").Append(Num(Time.time)).Append("s")
              .Append(Screen.fullScreen ? " fullscreen" : " windowed")
              .Append(" cursor=").Append(Cursor.texture != null ? Cursor.texture.name : "system").Append('\n');
            if (audio.Count > 0) sb.Append("audio: ").Append(string.Join(", ", audio)).Append('\n');
            return sb.Append(lines).ToString();
        }

        private static string Describe(Component c)
        {
            string off = c is Selectable s && !s.interactable ? " (disabled)" : "";
            switch (c)
            {
                case Text t:
                    return "\"" + t.text.Replace("\n", "\\n") + "\"";
                case Image i:
                    Sprite sp = i.sprite;
                    string name = sp == null ? "-" : sp.name != "" ? sp.name : sp.texture != null && sp.texture.name != "" ? sp.texture.name : "(unnamed)";
                    return "image " + name + (i.fillAmount != 1 ? " fill " + Num(i.fillAmount) : "") + (i.color.a != 1 ? " alpha " + Num(i.color.a) : "");
                case Button _:
                    return "button" + off;
                case Toggle tg:
                    return "toggle " + (tg.isOn ? "on" : "off") + off;
                case InputField f:
                    return "input \"" + f.text + "\"" + off;
                case Slider sl:
                    return "slider " + Num(sl.value) + off;
                case Scrollbar sb:
                    return "scrollbar " + Num(sb.value) + off;
                case Animator an:
                    return an.State == "" ? null : "animation " + an.State;
                case Collider _:
                    Vector3 p = c.transform.position;
                    return "at (" + Num(p.x) + ", " + Num(p.y) + ", " + Num(p.z) + ")";
                default:
                    return null;
            }
        }

        private static string Num(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
