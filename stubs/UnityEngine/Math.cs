// Stand-in for the Unity engine (UnityEngine): vectors and quaternions, only what src/ and the
// host call.
using System;
using System.Globalization;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// No == operator here, unlike Unity's Vector3, whose == compares with a small tolerance.
    /// </summary>
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            var _delta = target - current;
            float _distance = _delta.magnitude;
            return _distance <= maxDistanceDelta ? target : current + _delta * (maxDistanceDelta / _distance);
        }

        /// <summary>
        /// Internal here; Unity's Vector3.Cross is public.
        /// </summary>
        internal static Vector3 Cross(Vector3 a, Vector3 b) {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees; turns about z first, then x, then y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z) {
            return Multiply(Multiply(Axis(new Vector3(0, 1, 0), y), Axis(new Vector3(1, 0, 0), x)), Axis(new Vector3(0, 0, 1), z));
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        public static Vector3 operator *(Quaternion rotation, Vector3 point) {
            var _axis = new Vector3(rotation.x, rotation.y, rotation.z);
            var _turn = Vector3.Cross(_axis, point) * 2;
            return point + _turn * rotation.w + Vector3.Cross(_axis, _turn);
        }

        /// <summary>
        /// An internal property here; Unity gives the inverse through the public static method
        /// Quaternion.Inverse.
        /// </summary>
        internal Quaternion inverse => new Quaternion(-x, -y, -z, w);

        private static Quaternion Axis(Vector3 axis, float degrees) {
            double _half = degrees * Math.PI / 360;
            var _sin = axis * (float)Math.Sin(_half);
            return new Quaternion(_sin.x, _sin.y, _sin.z, (float)Math.Cos(_half));
        }

        private static Quaternion Multiply(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static float Degrees(double radians) {
            return (float)((radians * 180 / Math.PI + 360) % 360);
        }
    }
}
