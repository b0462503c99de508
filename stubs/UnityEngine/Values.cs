// Stand-in for Unity's value types and the few Mathf functions the app calls.
namespace UnityEngine
{
    /// <summary>
    /// Equality here is exact, field by field, whereas Unity's == on Vector2 and Vector3 treats
    /// nearly equal vectors as equal.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Rect(float x, float y, float width, float height)
    {
        public Vector2 position => new Vector2(x, y);
        public Vector2 size => new Vector2(width, height);
    }

    public record struct Color(float r, float g, float b, float a);

    public struct Color32
    {
        public byte r, g, b, a;
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;

        public static float Lerp(float a, float b, float t) => a + (b - a) * System.Math.Clamp(t, 0f, 1f);

        public static float Abs(float f) => System.Math.Abs(f);
    }
}
