// Stand-in for Unity's math types (Unity is not on these machines): vectors, rotations with Euler
// angles in degrees from 0 to 360, colours and a seedable random source.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// In this stub these are writable static fields, while Unity's zero, up, down and forward
        /// are read-only properties; assigning one here changes it for every later caller.
        /// </summary>
        public static Vector3 zero = new Vector3(0, 0, 0);
        public static Vector3 up = new Vector3(0, 1, 0);
        public static Vector3 down = new Vector3(0, -1, 0);
        public static Vector3 forward = new Vector3(0, 0, 1);

        public float magnitude
        {
            get { return (float)System.Math.Sqrt(x * x + y * y + z * z); }
        }

        public Vector3 normalized
        {
            get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// This is also a writable field, unlike Unity's read-only Quaternion.identity property.
        /// </summary>
        public static Quaternion identity = new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double half = angle * Mathf.Deg2Rad / 2;
            float s = (float)System.Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)System.Math.Cos(half));
        }

        /// <summary>
        /// Z, then X, then Y, as Unity turns.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
        }

        public Vector3 eulerAngles
        {
            get
            {
                double pitch = System.Math.Asin(System.Math.Clamp(2 * (w * x - y * z), -1, 1));
                double yaw = System.Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                double roll = System.Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        static float Degrees(double radians)
        {
            float degrees = (float)(radians * Mathf.Rad2Deg) % 360;
            return degrees < 0 ? degrees + 360 : degrees;
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float w = from.magnitude * to.magnitude + Vector3.Dot(from, to);
            if (w < 1e-6f)
            {
                // Opposite directions: half a turn about any axis square to them.
                axis = Vector3.Cross(from, System.Math.Abs(from.x) > 0.5f ? Vector3.up : new Vector3(1, 0, 0));
                w = 0;
            }
            return Normalize(new Quaternion(axis.x, axis.y, axis.z, w));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            return Normalize(new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t));
        }

        static Quaternion Normalize(Quaternion q)
        {
            float length = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)System.Math.PI / 180;
        public const float Rad2Deg = 180 / (float)System.Math.PI;

        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }

        public static float Clamp01(float value)
        {
            return System.Math.Clamp(value, 0, 1);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// These colours are writable fields too, unlike Unity's read-only Color properties.
        /// </summary>
        public static Color white = new Color(1, 1, 1);
        public static Color red = new Color(1, 0, 0);
        public static Color yellow = new Color(1, 0.92f, 0.016f);
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(source.Next() / (double)(int.MaxValue - 1));
        }

        /// <summary>
        /// The maximum left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? source.Next(min, max) : min;
        }

        public static int RandomRange(int min, int max)
        {
            return Range(min, max);
        }
    }
}
