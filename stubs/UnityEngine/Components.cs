// Stand-in for the Unity engine: time, input, logging, and the components that hold values for
// the scripts (animation, sound, sprites, particles, canvas groups).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public enum KeyCode { Space, RightArrow, LeftArrow, A, D, X }

    /// <summary>Keys and buttons by name, held as the host says; Down and Up are the edges between frames.</summary>
    public static class Input
    {
        static string Name(KeyCode key) { return key.ToString().Replace("Arrow", "").ToLowerInvariant(); }

        public static bool GetKey(string name) { return Engine.current.Contains(name); }
        public static bool GetKeyDown(string name) { return GetKey(name) && !Engine.previous.Contains(name); }
        public static bool GetKeyUp(string name) { return !GetKey(name) && Engine.previous.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
        public static bool GetButton(string buttonName) { return GetKey(buttonName); }
        public static bool GetButtonDown(string buttonName) { return GetKeyDown(buttonName); }
        public static bool GetButtonUp(string buttonName) { return GetKeyUp(buttonName); }

        public static float GetAxisRaw(string axisName)
        {
            bool horizontal = axisName == "Horizontal";
            return (GetKey(horizontal ? "right" : "up") ? 1 : 0) - (GetKey(horizontal ? "left" : "down") ? 1 : 0);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Trace("log " + message); }
        public static void LogWarning(object message) { Engine.Trace("warning " + message); }
        public static void LogError(object message) { Engine.Trace("error " + message); }
    }

    public sealed class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public sealed class Animator : Component
    {
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, float> traced = new Dictionary<string, float>();
        [NonSerialized] internal float normalizedTime;

        public float GetFloat(string name)
        {
            floats.TryGetValue(name, out float value);
            return value;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        /// <summary>Once a frame: the floats whose value changed since the last frame.</summary>
        internal void TraceChanges()
        {
            foreach (KeyValuePair<string, float> pair in floats)
            {
                if (traced.TryGetValue(pair.Key, out float before) && before == pair.Value) continue;
                Engine.Trace("anim " + name + " " + pair.Key + " " + pair.Value.ToString(CultureInfo.InvariantCulture));
                traced[pair.Key] = pair.Value;
            }
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
            Engine.Trace("anim " + name + " play " + stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = normalizedTime }; }
        public bool IsInTransition(int layerIndex) { return false; }
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Engine.Trace("sound " + name + " " + (clip == null ? "none" : clip.name) + " pitch " + pitch.ToString("0.###", CultureInfo.InvariantCulture));
        }
    }

    public sealed class Sprite : Object
    {
    }

    /// <summary>Draws nothing; its bounds are a unit square scaled with the object.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine.UI
{
    public sealed class Slider : Component
    {
        public float value;
        public float maxValue = 1;
    }

    public sealed class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadAsync(Engine.SceneIndex(sceneName), "'" + sceneName + "'"); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.LoadAsync(sceneBuildIndex, "with build index " + sceneBuildIndex); }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Goes straight to its destination at speed; no mesh.</summary>
    public sealed class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool autoBraking = true;
        [NonSerialized] bool hasDestination;
        [NonSerialized] Vector3 target;
        [NonSerialized] internal Vector3 lastMove;

        public Vector3 destination
        {
            get { return hasDestination ? target : transform.position; }
            set { target = value; hasDestination = true; }
        }

        public float remainingDistance { get { return hasDestination ? Vector3.Distance(transform.position, target) : 0; } }
        public Vector3 velocity { get { return lastMove * (1 / Time.deltaTime); } }

        internal void Move()
        {
            Vector3 from = transform.position;
            if (hasDestination) transform.position = Vector3.MoveTowards(from, target, speed * Time.deltaTime);
            lastMove = transform.position - from;
        }
    }
}
