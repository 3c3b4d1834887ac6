// Stands in for Unity's UnityEngine.Transform: where a GameObject stands, how it is turned and scaled, and its parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        // the child keeps where it stands in the world
        public void SetParent(Transform newParent)
        {
            var stands = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = stands;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // a parent moves its children; it does not turn or scale them here
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 localPosition { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        // a parent does not turn its children here, so the local rotation is the rotation
        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }
    }
}
