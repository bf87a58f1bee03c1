// Stand-in for Unity's UnityEngine.Transform (engine not available here): a tree of children in order; world position = parent's position + parent's rotation * local position (scale left out); world rotation = parent's * local.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform above;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return above == null ? localPosition : above.position + above.rotation * localPosition; }
            set { localPosition = above == null ? value : Inverse(above.rotation) * (value - above.position); }
        }

        // Angles read back in 0..360, as Unity gives them.
        public Vector3 localEulerAngles
        {
            get { return Degrees(euler); }
            set { euler = value; }
        }

        public Vector3 eulerAngles
        {
            get { return above == null ? Degrees(euler) : rotation.eulerAngles; }
            set { euler = above == null ? value : (Inverse(above.rotation) * Quaternion.Euler(value)).eulerAngles; }
        }

        static Vector3 Degrees(Vector3 a)
        {
            return new Vector3((a.x % 360 + 360) % 360, (a.y % 360 + 360) % 360, (a.z % 360 + 360) % 360);
        }

        public Quaternion rotation
        {
            get { return above == null ? localRotation : above.rotation * localRotation; }
            set { localRotation = above == null ? value : Inverse(above.rotation) * value; }
        }

        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(euler); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position += relativeTo == null ? translation : relativeTo.TransformDirection(translation);
        }

        // The axis's parts are added to the angles.
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            // Rotate adds the axis scaled by the angle straight to the stored Euler angles and
            // ignores relativeTo; Unity instead turns the transform by that angle about the axis,
            // in self or world space.
            euler += axis * angle;
        }

        // Turns forward (z) toward the target: yaw about y, pitch about x.
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI;
            double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
            eulerAngles = new Vector3((float)pitch, (float)yaw, 0);
        }

        public Transform parent
        {
            get { return above; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (above != null) above.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            above = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.asset) Engine.roots.Add(gameObject);
            // Only position and rotation are restored here, while localScale stays the same;
            // Unity, when the world position stays, also changes localScale to keep the world
            // scale.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was != gameObject.activeInHierarchy) gameObject.SyncTree();
        }

        public int childCount { get { return children.Count; } }

        // A placeholder makes the missing children, named by their index.
        public Transform GetChild(int index)
        {
            while (gameObject.placeholder && children.Count <= index) Child(children.Count.ToString());
            return children[index];
        }

        // Inactive children too; a placeholder makes the missing ones.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c.name == part);
                if (next == null && t.gameObject.placeholder) next = t.Child(part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal Transform Child(string n)
        {
            GameObject g = new GameObject(n, gameObject.asset) { placeholder = true };
            g.transform.SetParent(this, false);
            return g.transform;
        }

        public void SetAsLastSibling()
        {
            List<Transform> list = above != null ? above.children : null;
            if (list != null)
            {
                list.Remove(this);
                list.Add(this);
            }
            else if (Engine.roots.Remove(gameObject))
            {
                Engine.roots.Add(gameObject);
            }
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            euler = t.euler;
            localScale = t.localScale;
        }
    }
}
