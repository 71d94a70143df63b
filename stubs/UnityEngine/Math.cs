// Stand-in for the Unity engine (not the engine): its vector, rotation, matrix and number types, with only
// the members that the game's scripts and the example host use. System.Numerics does the arithmetic.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public void Normalize() {
            float length = MathF.Sqrt(Dot(this, this));
            this = length > 1e-5f ? this / length : zero;
        }
        internal N.Vector3 N => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector4 {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0);
        public static Vector4 operator *(Vector4 a, float d) => new Vector4(a.x * d, a.y * d, a.z * d, a.w * d);
        public static float Dot(Vector4 a, Vector4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
    }

    public struct Quaternion {
        internal N.Quaternion q;
        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
        static N.Quaternion Turn(N.Vector3 axis, float degrees) => N.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180f);
        /// <summary>The engine's Euler order: z, then x, then y, about the world's axes.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { q = Turn(N.Vector3.UnitY, y) * Turn(N.Vector3.UnitX, x) * Turn(N.Vector3.UnitZ, z) };
        /// <summary>
        /// A forward along the y axis gives a zero cross product, so this stub returns NaN values
        /// for it, whereas Unity returns a usable rotation.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward) {
            N.Vector3 z = N.Vector3.Normalize(forward.N), x = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, z)), y = N.Vector3.Cross(z, x);
            var basis = new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1);
            return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix(basis) };
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
        public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.From(N.Vector3.Transform(v.N, a.q));
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", q.X, q.Y, q.Z, q.W);
    }

    /// <summary>
    /// Column-major like the engine's: index = row + 4 x column. It keeps the transpose as a System.Numerics
    /// matrix (row vectors), whose row-major order is the same sequence of sixteen numbers.
    /// </summary>
    public struct Matrix4x4 {
        internal N.Matrix4x4 n;
        public float this[int index] {
            get => n[index / 4, index % 4];
            set => n[index / 4, index % 4] = value;
        }
        public Matrix4x4 inverse { get { N.Matrix4x4.Invert(n, out var inverted); return new Matrix4x4 { n = inverted }; } }
        public Vector3 MultiplyPoint(Vector3 p) {
            var v = N.Vector4.Transform(new N.Vector4(p.N, 1), n);
            return Vector3.From(new N.Vector3(v.X, v.Y, v.Z) / v.W);
        }
        public Vector3 MultiplyVector(Vector3 v) => Vector3.From(N.Vector3.TransformNormal(v.N, n));
        public static Vector4 operator *(Matrix4x4 m, Vector4 v) {
            var r = N.Vector4.Transform(new N.Vector4(v.x, v.y, v.z, v.w), m.n);
            return new Vector4(r.X, r.Y, r.Z, r.W);
        }
        internal static Matrix4x4 Perspective(float fieldOfView, float aspect, float near, float far) {
            float f = 1f / MathF.Tan(fieldOfView * MathF.PI / 360f);
            var m = new Matrix4x4();
            m[0] = f / aspect;
            m[5] = f;
            m[10] = -(far + near) / (far - near);
            m[11] = -1;
            m[14] = -2 * far * near / (far - near);
            return m;
        }
        public override string ToString() {
            var values = new string[16];
            for (int i = 0; i < 16; i++) values[i] = this[i].ToString("0.###", CultureInfo.InvariantCulture);
            return string.Join(" ", values);
        }
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0}, y:{1}, width:{2}, height:{3})", x, y, width, height);
    }

    public struct Bounds {
        public Vector3 center, extents;
    }

    public static class Mathf {
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Round(float f) => MathF.Round(f);
    }

    public static class Random {
        static System.Random generator = new System.Random();
        /// <summary>
        /// A seed gives a different sequence here than in Unity, whose generator is not
        /// System.Random, so seeded runs don't reproduce the engine's numbers.
        /// </summary>
        public static void InitState(int seed) => generator = new System.Random(seed);
        /// <summary>min inclusive, max exclusive; min when the range is empty.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }
}
