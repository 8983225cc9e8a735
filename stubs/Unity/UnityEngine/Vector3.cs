// Stand-in for Unity's UnityEngine.Vector3, compared as Unity does within a small distance.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public void Set(float newX, float newY, float newZ)
        {
            x = newX;
            y = newY;
            z = newZ;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static bool operator ==(Vector3 lhs, Vector3 rhs)
        {
            var d = lhs - rhs;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 lhs, Vector3 rhs) => !(lhs == rhs);

        public override bool Equals(object other) => other is Vector3 v && this == v;

        public override int GetHashCode() => HashCode.Combine(x, y, z);

        /// <summary>
        /// Prints full float digits, while Unity rounds each part to a fixed number of decimals.
        /// </summary>
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }
}
