// Stand-in for Unity's GameObject: only what this project calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool isActiveSelf = true;
        internal int scene;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene = Runtime.CurrentScene;
            bool rect = false;
            foreach (Type t in components) rect |= NeedsRect(t);
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            comps.Add(tr);
            Runtime.objects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => tr;
        public bool activeSelf => isActiveSelf;
        public bool activeInHierarchy => !destroyed && isActiveSelf && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        [Obsolete]
        public bool active => activeInHierarchy;

        public void SetActive(bool value)
        {
            if (isActiveSelf == value) return;
            isActiveSelf = value;
            Runtime.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = AddSilently(type);
            if (!(c is Transform)) Runtime.Refresh(this);
            return c;
        }

        /// <summary>Adds without lifecycle messages (scene building, Instantiate).</summary>
        internal Component AddSilently(Type type)
        {
            if (NeedsRect(type) && !(tr is RectTransform)) tr.BecomeRect();
            // Asking for a Transform returns the existing one here, whereas Unity refuses to add a
            // second Transform and returns null.
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            return c;
        }

        internal static bool NeedsRect(Type t) =>
            t == typeof(RectTransform) || typeof(UIBehaviour).IsAssignableFrom(t) || typeof(Canvas).IsAssignableFrom(t);

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Self first, then depth first; active objects only unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject go in Runtime.Subtree(this))
                if (includeInactive || go.activeInHierarchy)
                    foreach (Component c in go.comps)
                        if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Self first, then the ancestors; active objects only.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentT)
            {
                if (!t.go.activeInHierarchy) continue;
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }
}
