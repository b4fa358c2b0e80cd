// Stand-in for Unity's Transform and RectTransform: a plain parent/child TRS hierarchy, only what this project calls.
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] internal Vector3 lp;
        [SerializeField] internal Quaternion lr = Quaternion.identity;
        [SerializeField] internal Vector3 ls = Vector3.one;
        internal Transform parentT;
        internal List<Transform> kids = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.ToWorld(lp);
            set => lp = parentT == null ? value : parentT.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public void SetAsLastSibling()
        {
            // A root transform is left where it is here, whereas Unity moves a root object to the
            // end of its scene's root order.
            if (parentT == null) return;
            parentT.kids.Remove(this);
            parentT.kids.Add(this);
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>false keeps the local values; true keeps the world values and recomputes the local ones.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentT) return;
            for (Transform p = parent; p != null; p = p.parentT)
                if (p == this) return;
            Vector3 pos = position, scale = LossyScale();
            Quaternion rot = rotation;
            parentT?.kids.Remove(this);
            parentT = parent;
            if (parent != null)
            {
                parent.kids.Add(this);
                Runtime.SetScene(go, parent.go.scene);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.LossyScale();
                ls = new Vector3(Div(scale.x, ps.x, ls.x), Div(scale.y, ps.y, ls.y), Div(scale.z, ps.z, ls.z));
            }
            Runtime.Refresh(go);
        }

        internal Vector3 ToWorld(Vector3 p)
        {
            Vector3 q = lp + lr * new Vector3(ls.x * p.x, ls.y * p.y, ls.z * p.z);
            return parentT == null ? q : parentT.ToWorld(q);
        }

        internal Vector3 ToLocal(Vector3 w)
        {
            Vector3 q = Quaternion.Inverse(lr) * ((parentT == null ? w : parentT.ToLocal(w)) - lp);
            return new Vector3(Div(q.x, ls.x, 0), Div(q.y, ls.y, 0), Div(q.z, ls.z, 0));
        }

        private Vector3 LossyScale()
        {
            Vector3 p = parentT == null ? Vector3.one : parentT.LossyScale();
            return new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z);
        }

        private static float Div(float a, float b, float fallback) => b == 0 ? fallback : a / b;

        /// <summary>Replaces this transform by a RectTransform with the same values, place and children.</summary>
        internal void BecomeRect()
        {
            var rt = new RectTransform { go = go, lp = lp, lr = lr, ls = ls, parentT = parentT, kids = kids };
            foreach (Transform k in kids) k.parentT = rt;
            if (parentT != null) parentT.kids[parentT.kids.IndexOf(this)] = rt;
            go.comps[go.comps.IndexOf(this)] = rt;
            go.tr = rt;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        [SerializeField] private Vector2 _sizeDelta = new Vector2(100, 100);

        internal RectTransform() { }

        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }

        /// <summary>In local space, around the centred pivot (anchors are taken as centred, so the size is sizeDelta).</summary>
        public Rect rect => new Rect(-_sizeDelta.x / 2, -_sizeDelta.y / 2, _sizeDelta.x, _sizeDelta.y);

        /// <summary>With centred anchors this is the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(lp.x, lp.y);
            set => lp = new Vector3(value.x, value.y, lp.z);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) _sizeDelta.x = size;
            else _sizeDelta.y = size;
        }
    }
}
