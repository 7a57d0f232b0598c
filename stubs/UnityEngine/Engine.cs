// A plain stand-in for the Unity engine: the scene, its objects and components, and the frame.
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The host's side of the engine: it registers a builder for each level, loads one and runs
/// frames.
/// </summary>
public static class Engine
{
    public static readonly List<GameObject> scene = new();
    public static readonly Dictionary<int, Action> levels = new();
    public static bool quit;
    internal static int? nextLevel;
    private static HashSet<(Collider, Collider)> touching = new();

    internal static IEnumerable<T> Active<T>()
    {
        // Only each object's own flag counts here; in Unity an object under an inactive parent is
        // inactive too, and its scripts and colliders are skipped.
        return scene.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>());
    }

    public static void Load(int level)
    {
        scene.Clear();
        touching.Clear();
        Application.loadedLevel = level;
        levels[level]();
    }

    public static void Frame()
    {
        // Every frame lasts a fixed sixtieth of a second times timeScale, where Unity measures the
        // real length of each frame.
        Time.deltaTime = Time.timeScale / 60;
        foreach (var behaviour in Active<MonoBehaviour>().Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        var colliders = Active<Collider>().ToList();
        var now = new HashSet<(Collider, Collider)>();
        foreach (var a in colliders)
        {
            foreach (var b in colliders)
            {
                // Trigger pairs need no Rigidbody here; Unity sends trigger messages only when at
                // least one of the two objects has one.
                if (a != b && (a.isTrigger || b.isTrigger) && a.Overlaps(b))
                {
                    now.Add((a, b));
                }
            }
        }
        // Each pair stands twice, once either way round, so both objects hear of it.
        foreach (var (a, b) in now.Except(touching))
        {
            Tell(a, "OnTriggerEnter", b);
        }
        foreach (var (a, b) in touching.Except(now))
        {
            Tell(a, "OnTriggerExit", b);
        }
        touching = now;
        foreach (var behaviour in Active<MonoBehaviour>())
        {
            behaviour.Send("Update");
        }
        Input.EndFrame();
        if (nextLevel is int level)
        {
            nextLevel = null;
            Load(level);
        }
    }

    private static void Tell(Collider to, string message, Collider other)
    {
        foreach (var behaviour in to.gameObject.GetComponents<MonoBehaviour>())
        {
            behaviour.Send(message, other);
        }
    }
}

public class Object
{
    public string name;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    private readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T[] GetComponents<T>()
    {
        return components.OfType<T>().ToArray();
    }

    public T GetComponent<T>()
    {
        return GetComponents<T>().FirstOrDefault();
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
        return Engine.scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    /// <summary>
    /// Calls the script's method of that name, private or not, as the engine does.
    /// </summary>
    internal void Send(string message, params object[] args)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

/// <summary>
/// Position and rotation are in world space; a child does not follow its parent.
/// </summary>
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    private readonly List<Transform> children = new();

    public Vector3 forward => rotation * Vector3.forward;

    public void Rotate(Vector3 eulers)
    {
        rotation = rotation * Quaternion.Euler(eulers);
    }

    public void SetParent(Transform parent)
    {
        parent.children.Add(this);
    }

    public Transform GetChild(int index)
    {
        return children[index];
    }
}

public static class Application
{
    public static int loadedLevel;

    public static void Quit()
    {
        Engine.quit = true;
    }

    /// <summary>
    /// Loads at the end of the frame.
    /// </summary>
    public static void LoadLevel(int index)
    {
        Engine.nextLevel = index;
    }
}

public static class Time
{
    public static float deltaTime;
    public static float timeScale = 1;
}

public enum CursorLockMode
{
    None,
    Locked
}

public static class Cursor
{
    public static bool visible = true;
    public static CursorLockMode lockState;
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}
