// A plain stand-in for the Unity engine: vectors, rotations and colours; System.Numerics does the maths.
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
    public static explicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
    public static explicit operator Quaternion(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

    /// <summary>
    /// Degrees, turning z about Z, then x about X, then y about Y.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z)
    {
        return (Quaternion)N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180);
    }

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    /// <summary>
    /// Each angle from 0 to 360, with x kept between -90 and 90, so (0, y, 180) comes back for
    /// Euler(0, y, ±180).
    /// </summary>
    public Vector3 eulerAngles
    {
        get
        {
            double sinX = 2.0 * (w * x - y * z), m02 = 2.0 * (x * z + w * y), m22 = 1 - 2.0 * (x * x + y * y);
            double cosX = Math.Sqrt(m02 * m02 + m22 * m22);
            if (cosX < 0.00001)
            {
                // Looking straight up or down: the turn about Z folds into the one about Y.
                return new Vector3(Degrees(Math.Atan2(sinX, cosX)), Degrees(Math.Atan2(2.0 * (w * y - x * z), 1 - 2.0 * (y * y + z * z))), 0);
            }
            return new Vector3(Degrees(Math.Atan2(sinX, cosX)), Degrees(Math.Atan2(m02, m22)), Degrees(Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z))));
        }
    }

    private static float Degrees(double radians) => ((float)(radians * 180 / Math.PI) + 360) % 360;

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        return (Quaternion)N.Quaternion.Lerp(a, b, Math.Clamp(t, 0, 1));
    }

    /// <summary>
    /// The engine's approximate equality: q and -q, the same turn, are not equal.
    /// </summary>
    public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a, b) > 1 - 0.000001f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
    public static Quaternion operator *(Quaternion a, Quaternion b) => (Quaternion)N.Quaternion.Multiply(a, b);
    public static Vector3 operator *(Quaternion q, Vector3 v) => (Vector3)N.Vector3.Transform(v, q);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color green => new Color(0, 1, 0, 1);

    public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}
