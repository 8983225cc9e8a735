// Stand-in for Unity's UnityEngine.Component: a part of a GameObject.
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Searches this object and then its children depth first, inactive ones included.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.Components.OfType<T>()
                .Concat(transform.Children.SelectMany(child => child.GetComponentsInChildren<T>()))
                .ToArray();
        }
    }
}
