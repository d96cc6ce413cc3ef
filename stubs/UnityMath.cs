// Stand-in for the Unity engine's vector and rotation types (4.x API), not the engine: only the
// members that the game's scripts and the stand-in call.
using System;
using System.Globalization;

namespace UnityEngine {

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
    public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
    public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
    public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

    public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    public static Vector3 Cross(Vector3 a, Vector3 b) {
        return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Max(0f, Math.Min(1f, t)); }

    public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

public struct Vector2 {
    public float x, y;
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
        return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                              a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                              a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                              a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }
    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
        double half = angle * Math.PI / 360.0;
        Vector3 a = axis / axis.magnitude * (float)Math.Sin(half);
        return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
    }

    public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
        float lengths = from.magnitude * to.magnitude, w = lengths + Vector3.Dot(from, to);
        // Opposite directions: half a turn about any axis square to from.
        Vector3 axis = w > 1e-6f * lengths ? Vector3.Cross(from, to)
            : Vector3.Cross(from, Math.Abs(from.x) < 0.9f * from.magnitude ? new Vector3(1f, 0f, 0f) : Vector3.up);
        return Normalize(new Quaternion(axis.x, axis.y, axis.z, Math.Max(w, 0f)));
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
        t = Math.Max(0f, Math.Min(1f, t));
        float cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = cos < 0f ? -1f : 1f;
        double angle = Math.Acos(Math.Min(1f, cos * sign)), sin = Math.Sin(angle);
        float wa = sin < 1e-5 ? 1f - t : (float)(Math.Sin((1f - t) * angle) / sin);
        float wb = (sin < 1e-5 ? t : (float)(Math.Sin(t * angle) / sin)) * sign;
        return Normalize(new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w));
    }

    static Quaternion Normalize(Quaternion q) {
        float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
    }
}
}
