// Stand-in for Unity's Transform and RectTransform. A plain stand-in: a child's offset is scaled by
// its parents but not turned by their rotation, and rotations add up as Euler angles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Vector3 _localEulerAngles;
        Vector3 _localScale = new Vector3(1, 1, 1);

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Vector3 localEulerAngles { get { return _localEulerAngles; } set { _localEulerAngles = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentT == null ? new Vector3(1, 1, 1) : parentT.lossyScale;
                return new Vector3(p.x * _localScale.x, p.y * _localScale.y, p.z * _localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentT == null) return _localPosition;
                Vector3 s = parentT.lossyScale;
                return parentT.position + new Vector3(s.x * _localPosition.x, s.y * _localPosition.y, s.z * _localPosition.z);
            }
            set
            {
                if (parentT == null) { _localPosition = value; return; }
                Vector3 s = parentT.lossyScale, d = Vector3.Sub(value, parentT.position);
                _localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 eulerAngles
        {
            get { return parentT == null ? _localEulerAngles : parentT.eulerAngles + _localEulerAngles; }
            set { _localEulerAngles = parentT == null ? value : Vector3.Sub(value, parentT.eulerAngles); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }

        // Keeps the world position, rotation and scale, as Unity does.
        public void SetParent(Transform p)
        {
            Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
            _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            position = pos;
            eulerAngles = euler;
        }

        public Transform root { get { return parentT == null ? this : parentT.root; } }

        internal bool IsChildOf(Transform t)
        {
            for (Transform p = parentT; p != null; p = p.parentT) if (p == t) return true;
            return false;
        }

        public int childCount { get { return children.Count; } }
        public int GetChildCount() { return children.Count; }
        public Transform GetChild(int index) { return children[index]; }

        // Direct children only, inactive ones too.
        public Transform FindChild(string n) { return Find(n); }
        /// <summary>
        /// Matches only a direct child's exact name, whereas Unity's Find also takes a path such as
        /// "a/b" through grandchildren.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform c in children) if (!c.destroyed && c.go.name == n) return c;
            return null;
        }

        /// <summary>
        /// Moves along world axes in this stub, while Unity's Translate(x, y, z) moves along the
        /// object's own rotated axes by default.
        /// </summary>
        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
