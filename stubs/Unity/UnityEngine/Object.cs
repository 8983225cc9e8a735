// Stand-in for Unity's UnityEngine.Object: the base of what a scene holds, with Instantiate,
// Destroy and FindObjectOfType done on the stand-in's own scene lists.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object x, Object y) => ReferenceEquals(Alive(x), Alive(y));

        public static bool operator !=(Object x, Object y) => !(x == y);

        /// <summary>
        /// Reference equality only: a destroyed object does not Equals null here, unlike Unity,
        /// where Equals treats it as null just as == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        private static Object Alive(Object obj)
        {
            return obj is null || obj.destroyed || (obj is Component component && component.gameObject.destroyed) ? null : obj;
        }

        /// <summary>
        /// Clones the GameObject tree of original with its components. References that point inside
        /// the original tree are pointed at their copies, as Unity does.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            // Other Object kinds fail this cast here, while Unity also clones a Material or
            // ScriptableObject.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.CloneTree(copies);
            copy.name = source.name + "(Clone)";
            foreach (var component in copies.Values.OfType<Component>())
            {
                foreach (var field in FieldsOf(component.GetType()))
                {
                    if (field.GetValue(component) is Object target && copies.TryGetValue(target, out var mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                }
            }

            GameObject.all.Add(copy);
            copy.Register();
            if (copy.activeInHierarchy)
            {
                copy.SetHierarchyActive(true);
            }

            return (T)copies[original];
        }

        /// <summary>
        /// Destruction happens at once here, while Unity defers it to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.DestroyTree();
            }
            else if (obj is Component component)
            {
                component.gameObject.RemoveComponent(component);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.Components).OfType<T>().FirstOrDefault();
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        internal static IEnumerable<System.Reflection.FieldInfo> FieldsOf(System.Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        public override string ToString() => name;
    }
}
