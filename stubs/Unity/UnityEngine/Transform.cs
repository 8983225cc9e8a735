// Stand-in for Unity's UnityEngine.Transform: the parent and children of a GameObject and its
// position, kept in world space.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// Unlike Unity, moving a parent leaves its children's positions unchanged.
        /// </summary>
        public Vector3 position { get; set; }

        public int childCount => children.Count;

        internal IEnumerable<Transform> Children => children;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            AttachTo(newParent);
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.SetHierarchyActive(gameObject.activeInHierarchy);
            }
        }

        internal void AttachTo(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal void ResetHierarchy()
        {
            children = new List<Transform>();
            parent = null;
        }
    }
}
