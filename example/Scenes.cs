using UnityEngine;

/// <summary>
/// The host's part: builds each scene in code, as the scene files would hold it, and registers
/// them in build order.
/// </summary>
public static partial class Scenes
{
    /// <summary>The layer of ground and walls, the one the ground checks look at.</summary>
    public const int Ground = 8;

    public static void Register()
    {
    }

    public static GameObject Make(string name, float x, float y, float z = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A solid 2D box on the ground layer, centred at x, y.</summary>
    public static GameObject Box2D(string name, float x, float y, float width, float height)
    {
        GameObject box = Make(name, x, y);
        box.layer = Ground;
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    /// <summary>A solid 3D box on the ground layer, centred at x, y, z.</summary>
    public static GameObject Box3D(string name, float x, float y, float z, Vector3 size)
    {
        GameObject box = Make(name, x, y, z);
        box.layer = Ground;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }
}
