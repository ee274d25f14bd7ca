// Stand-in for Unity (not Unity): Transform, a parent/child hierarchy with local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentValue; set => SetParent(value, true); }
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>
        /// A plain product of the local scales; under a rotated parent with uneven scale, Unity's
        /// lossyScale can differ from this.
        /// </summary>
        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            // Normalised as Unity does when a rotation is applied (a zero quaternion gives identity).
            set => localRotation = parentValue == null ? Unit(value) : Quaternion.Inverse(parentValue.rotation) * Unit(value);
        }
        static Quaternion Unit(Quaternion q) => System.Math.Abs(Quaternion.Dot(q, q) - 1) < 1e-5f ? q : q.Normalized();

        public Vector3 up { get => rotation * Vector3.up; set => rotation = FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float angle = Mathf.Atan2(axis.magnitude, Vector3.Dot(from, to)) * Mathf.Rad2Deg;
            return axis.sqrMagnitude < 1e-10f ? (Vector3.Dot(from, to) > 0 ? Quaternion.identity : Quaternion.AngleAxis(180, Vector3.forward)) : Quaternion.AngleAxis(angle, axis);
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (wasActive && newParent != null && !newParent.gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (!wasActive && gameObject.activeInHierarchy) Engine.Activate(gameObject);
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.SetParent(null, true);
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentValue) if (t == other) return true;
            return false;
        }

        /// <summary>A child by name, or by path ("A/B"); inactive children included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
    }

    public enum Space { World, Self }
}
