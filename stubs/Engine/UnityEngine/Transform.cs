// Stands in for Unity's UnityEngine.Transform: the parent/child tree with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal Transform()
        {
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform a = parent; a != null; a = a.parentT)
            {
                if (ReferenceEquals(a, this))
                {
                    return;
                }
            }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Detach();
            if (parent != null)
            {
                Attach(parent);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = parent == null ? ws : Div(ws, parent.lossyScale);
            }
            if (!go.isAsset)
            {
                go.RefreshTree();
            }
        }

        internal void Attach(Transform parent)
        {
            parentT = parent;
            parent.children.Add(this);
        }

        internal void Detach()
        {
            parentT?.children.Remove(this);
            parentT = null;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A direct child by name, or a path of names such as "Box/Sever"; inactive ones too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            // Iterates a copy of the children, so children added or removed during the loop don't
            // affect it, while Unity's enumerator reads the live children by index.
            return children.ToArray().GetEnumerator();
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (q - lp), ls);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            lr = lr * Quaternion.AngleAxis(angle, axis);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}
