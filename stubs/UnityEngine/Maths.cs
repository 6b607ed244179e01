// Stand-in for the Unity engine: vectors, rotations, colours and layer masks, with the maths handed on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        /// <summary>
        /// A zero vector normalizes to NaN components here, unlike Unity, which returns a zero
        /// vector.
        /// </summary>
        public Vector3 normalized => N.Vector3.Normalize(this);

        public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a, b);
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
        public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        const float Deg2Rad = System.MathF.PI / 180;
        N.Quaternion value;

        // Degrees, applied z, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { value = N.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad) };

        // The rotation that turns Vector3.forward to forward, keeping up above.
        public static Quaternion LookRotation(Vector3 forward) =>
            new Quaternion { value = N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -(N.Vector3)forward, N.Vector3.UnitY)) };

        /// <summary>
        /// t is not clamped here, unlike Unity, which clamps it to the range 0 to 1.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion { value = N.Quaternion.Lerp(a.value, b.value, t) };

        public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.value);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static int FloorToInt(float f) => (int)System.MathF.Floor(f);
        public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
        public static float Min(float a, float b) => System.MathF.Min(a, b);
    }
}
