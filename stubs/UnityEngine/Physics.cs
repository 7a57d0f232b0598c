// A plain stand-in for the Unity engine: boxes that don't turn, rays, cameras, renderers and sounds.
// Nothing moves under gravity, nothing is drawn and no sound is played.
using N = System.Numerics;

namespace UnityEngine;

public static class Physics
{
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);

    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        hitInfo = default;
        float nearest = float.MaxValue;
        foreach (var box in Engine.Active<Collider>())
        {
            N.Vector3 toMin = ((N.Vector3)box.Min - ray.origin) / ray.direction;
            N.Vector3 toMax = ((N.Vector3)box.Max - ray.origin) / ray.direction;
            N.Vector3 enter = N.Vector3.Min(toMin, toMax), leave = N.Vector3.Max(toMin, toMax);
            float near = Math.Max(Math.Max(enter.X, enter.Y), Math.Max(enter.Z, 0));
            if (near <= Math.Min(Math.Min(leave.X, leave.Y), leave.Z) && near < nearest)
            {
                nearest = near;
                hitInfo.collider = box;
            }
        }
        return hitInfo.collider != null;
    }
}

/// <summary>
/// An axis-aligned box; the rotation is ignored.
/// </summary>
public class Collider : Component
{
    public Vector3 center;
    public Vector3 size = new Vector3(1, 1, 1);
    public bool isTrigger;

    internal Vector3 Min => transform.position + center - size * 0.5f;
    internal Vector3 Max => transform.position + center + size * 0.5f;

    internal bool Overlaps(Collider other)
    {
        var overlap = N.Vector3.Min((N.Vector3)Max - other.Min, (N.Vector3)other.Max - Min);
        return overlap.X > 0 && overlap.Y > 0 && overlap.Z > 0;
    }
}

public class Rigidbody : Component
{
}

public struct Ray
{
    public Vector3 origin, direction;
}

public struct RaycastHit
{
    public Collider collider;
}

public class Camera : Component
{
    /// <summary>
    /// The screen is 800 x 600 pixels, with a vertical field of view of 60 degrees.
    /// </summary>
    public Ray ScreenPointToRay(Vector3 pixel)
    {
        float scale = MathF.Tan(MathF.PI / 6) / 300;
        var look = transform.rotation * new Vector3((pixel.x - 400) * scale, (pixel.y - 300) * scale, 1);
        return new Ray { origin = transform.position, direction = (Vector3)N.Vector3.Normalize(look) };
    }
}

public class Material
{
    public Color color;
}

public class Renderer : Component
{
    public Material material = new Material();
}

public class AudioClip : Object
{
}

public static class AudioSource
{
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
    {
        Console.WriteLine($"sound {clip.name} at {position}");
    }
}
