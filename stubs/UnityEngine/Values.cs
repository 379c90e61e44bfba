// Stand-in for the Unity engine: vectors, rotations about z, curves and the other values the game uses.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return a + (b - a) * Mathf.Clamp(t, 0f, 1f);
        }
    }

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

        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    /// <summary>A rotation kept as its Euler angles: the game only turns about z.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            // The axis times the angle is stored as Euler angles, which matches Unity's rotation
            // only for a unit axis along x, y or z.
            return new Quaternion { eulerAngles = axis * angle };
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Straight lines between keys, flat past the ends.</summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe from = keys[i - 1], to = keys[i];
                    return from.value + (to.value - from.value) * (time - from.time) / (to.time - from.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;

        public static float Abs(float f) => System.Math.Abs(f);
        public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
        public static int RoundToInt(float f) => (int)System.Math.Round(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>Both ends can come.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * random.Next(0x1000001) / 0x1000000;
        }

        /// <summary>The max never comes.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
