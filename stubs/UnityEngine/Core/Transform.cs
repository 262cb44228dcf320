// Stand-in for the Unity engine (UnityEngine): Transform (parent, children, local and world placement) and RectTransform (anchors, size, rect).
using System.Collections;
using System.Collections.Generic;
using StubHost;

namespace UnityEngine
{
    public partial class Transform : IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (Transform t = p; t != null; t = t.parentT)
                if (t == this) { Debug.LogError("Cannot set the parent of " + name + " to its own child."); return; }
            Vector3 wp = position, sc = lossyScale;
            Quaternion wr = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
                gameObject.SetPersistent(p.gameObject.persistent);
                SetAsset(gameObject, p.gameObject.asset);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
            }
            Loop.Sync(gameObject);
        }

        // Links to a parent without keeping the world placement and without messages (Instantiate's copy).
        internal void Link(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) { p.children.Add(this); gameObject.SetPersistent(p.gameObject.persistent); }
        }

        internal static void SetAsset(GameObject go, bool value)
        {
            go.asset = value;
            foreach (Transform c in go.transform.children) SetAsset(c.gameObject, value);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lr * Vector3.Scale(ls, p) + lp;
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentT == null ? p : parentT.InverseTransformPoint(p);
            v = Quaternion.Inverse(lr) * (v - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        /// <summary>
        /// On an object flagged blank, blank children are added first until the index exists, for
        /// any index below 64; Unity throws for every index at or past childCount.
        /// </summary>
        public Transform GetChild(int index)
        {
            while (gameObject.blank && index >= children.Count && index < 64) Blanks.NewBlank("Child " + children.Count, this);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public int GetSiblingIndex() { return parentT == null ? Loop.Roots().IndexOf(gameObject) : parentT.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here; in Unity SetSiblingIndex also reorders root
            // objects within the scene.
            if (parentT == null) return;
            List<Transform> l = parentT.children;
            l.Remove(this);
            l.Insert(System.Math.Max(0, System.Math.Min(index, l.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        internal void CopyPlacement(Transform from)
        {
            lp = from.lp; lr = from.lr; ls = from.ls;
            if (this is RectTransform r && from is RectTransform f)
            {
                r.anchorMin = f.anchorMin; r.anchorMax = f.anchorMax; r.pivot = f.pivot; r.sizeDelta = f.sizeDelta;
            }
        }
    }

    // Every GameObject's transform is a RectTransform here, so UI code finds one on any object.
    public partial class RectTransform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public RectTransform() { }

        Rect ParentRect { get { RectTransform p = parentT as RectTransform; return p == null ? Rect.zero : p.rect; } }
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 a = new Vector2(anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x, anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y);
                return pr.min + Vector2.Scale(pr.size, a);
            }
        }

        /// <summary>
        /// Only localPosition is stored here, so resizing the parent or changing anchors or pivot
        /// changes anchoredPosition and leaves the object where it was; Unity keeps
        /// anchoredPosition and moves the object with its anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y) - AnchorReference; }
            set { Vector2 r = AnchorReference + value; localPosition = new Vector3(r.x, r.y, localPosition.z); }
        }
        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(ParentRect.size, anchorMax - anchorMin) + sizeDelta;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }

        /// <summary>
        /// A null array or one with fewer than four elements throws here; Unity logs an error and
        /// returns.
        /// </summary>
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0f);
            corners[1] = new Vector3(r.xMin, r.yMax, 0f);
            corners[2] = new Vector3(r.xMax, r.yMax, 0f);
            corners[3] = new Vector3(r.xMax, r.yMin, 0f);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
    }
}
