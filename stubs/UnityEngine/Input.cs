// A plain stand-in for the Unity engine: the keyboard and mouse, as the host sets them.
namespace UnityEngine;

public enum KeyCode
{
    W,
    S,
    E,
    Q,
    R,
    Alpha1,
    Alpha2,
    Escape
}

public static class Input
{
    public static readonly HashSet<KeyCode> held = new();
    public static readonly Dictionary<string, float> axes = new();
    public static bool mouseHeld;
    public static Vector3 mousePosition;
    private static HashSet<KeyCode> heldBefore = new();
    private static bool mouseHeldBefore;

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
    /// <summary>
    /// Only button 0 ever reports a release here; Unity answers for the other mouse buttons too.
    /// </summary>
    public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && mouseHeldBefore;
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

    internal static void EndFrame()
    {
        heldBefore = new HashSet<KeyCode>(held);
        mouseHeldBefore = mouseHeld;
        axes.Clear();
    }
}
