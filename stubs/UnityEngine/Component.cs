// Stand-in for Unity's Component, Behaviour and Transform. Positions, rotations and scales compose
// through parents; rotation is kept as Euler angles and turns points about z only (2D scenes).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public override string name { get => owner.name; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Called by the engine each time the object becomes active in a live scene.</summary>
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            // Only the position is kept; rotation and scale stay local, whereas Unity also keeps
            // the world rotation and, as far as it can, the world scale.
            set
            {
                // As in Unity, the world position stays when the parent changes.
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : Quaternion.Euler(parent.rotation.eulerAngles + localRotation.eulerAngles);
            set => localRotation = parent == null ? value : Quaternion.Euler(value.eulerAngles - parent.rotation.eulerAngles);
        }

        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// On a root object parent is null and this throws, whereas Unity returns the object's
        /// index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parent.children.IndexOf(this);

        Vector3 TransformPoint(Vector3 local) => position + rotation * Vector3.Scale(lossyScale, local);

        Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 unrotated = Quaternion.Euler(-rotation.eulerAngles) * (world - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(unrotated.x, scale.x), Divide(unrotated.y, scale.y), Divide(unrotated.z, scale.z));
        }

        static float Divide(float value, float scale) => value / scale;
    }
}
