using System.Reflection;
using NordeNex;
using UnityEngine;
using UnityEngine.UI;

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
        Engine.AddScene("loader", Loader);
        Engine.AddScene("chibi", Chibi);
        Engine.AddScene("sidescroller", Sidescroller);
        Engine.AddScene("jetman", Jetman);
        Engine.AddScene("topdown", Topdown);
        Engine.AddScene("world", World);
        Engine.AddScene("concert", Concert);
    }

    static void Loader()
    {
        GameObject loader = Make("BrirotraLoader", 0, 0);
        Make("LoadingScreenLogo", 0, 0, 0, loader).AddComponent<Image>();
        BrirotraLoader brirotra = loader.AddComponent<BrirotraLoader>();
        brirotra.loadingScreenCanvasGroup = loader.AddComponent<CanvasGroup>();
        brirotra.fillImage = Make("FillImage", 0, -1, 0, loader).AddComponent<Image>();
        brirotra.logoSprites = new Sprite[11];
        for (int i = 0; i < brirotra.logoSprites.Length; i++) brirotra.logoSprites[i] = new Sprite { name = "logo" + i };
    }

    static void Concert()
    {
        MasonInputObject();
        ConcertControl_Script concert = Fill(Make("ConcertControl", 0, 0).AddComponent<ConcertControl_Script>());
        concert.dropletNPC_1.SetActive(false);
        concert.dropletNPC_2.SetActive(false);
        concert.dropletNPC_3.SetActive(false);
        concert.dropletNPC_4.SetActive(false);
        Make("RandomText", 0, 0).AddComponent<Concert_Random_Text_Script>().specialNouns = new string[0];
    }

    public static MasonInput MasonInputObject()
    {
        GameObject input = Make("MasonInput", 0, 0);
        input.tag = "MasonInputGO_Tag";
        return input.AddComponent<MasonInput>();
    }

    /// <summary>
    /// Gives each empty public field of the script a placeholder named after the field: a blank
    /// AudioClip or Sprite, or an object of its own for a GameObject, Animator or AudioSource.
    /// </summary>
    public static T Fill<T>(T script) where T : Component
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(script) != null) continue;
            if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip { name = field.Name });
            if (field.FieldType == typeof(Sprite)) field.SetValue(script, new Sprite { name = field.Name });
            if (field.FieldType == typeof(GameObject)) field.SetValue(script, Make(field.Name, 0, 0));
            if (field.FieldType == typeof(Animator)) field.SetValue(script, Make(field.Name, 0, 0).AddComponent<Animator>());
            if (field.FieldType == typeof(AudioSource)) field.SetValue(script, Make(field.Name, 0, 0).AddComponent<AudioSource>());
        }
        return script;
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
