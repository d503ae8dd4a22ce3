// Stand-in for the game engine (no registry serves it), written from the scripts' calls:
// the transform hierarchy and the UI's rect transforms.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // Reparenting here keeps world position and rotation but leaves localScale unchanged,
            // so the world scale can change; Unity's parent setter keeps the world scale as well.
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
                if (was && !gameObject.activeInHierarchy) gameObject.Deactivate();
                if (!was && gameObject.activeInHierarchy) gameObject.Activate();
            }
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentTransform) if (t == other) return true;
            return false;
        }

        internal void SetParentRaw(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            parentTransform = value;
            if (value != null) value.children.Add(this);
            else if (!gameObject.destroyed) GameObject.roots.Add(gameObject);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform != null ? parentTransform.TransformPoint(v) : v;
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; }
        }

        public Vector3 position
        {
            get { return parentTransform != null ? parentTransform.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform != null ? parentTransform.rotation * localRotation : localRotation; }
            set { localRotation = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentTransform != null ? parentTransform.children.IndexOf(this) : GameObject.roots.IndexOf(gameObject); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect is always sizeDelta centred on the origin, while in Unity it is offset by the
        /// pivot and equals sizeDelta only when the anchors meet.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public static class RectTransformUtility
    {
        // The canvas is an overlay: its world units are screen pixels.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
