// Stand-in for the Unity engine's rendering, animation and audio pieces. Nothing is drawn or
// heard: each piece keeps what it is told so that it can be read back. Renderer.material hands
// out a "name (Instance)" copy; a ParticleSystem plays for its duration; an Animator records its
// triggers and calls its animation events when their time comes; an AudioSource records what it
// plays in AudioSource.played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader carrying the given name, unlike Unity, where Find gives null
        /// for a name it has no shader for.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color; shader = source.shader;
            foreach (var t in source.textures) textures[t.Key] = t.Value;
        }
        public void SetTexture(string propertyName, Texture value) => textures[propertyName] = value;
        public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out var t) ? t : null;
    }

    public class MeshFilter : Component { public Mesh mesh; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool instanced;
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = false; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient;
        public bool emitting = true;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop, playOnAwake = true;
        [NonSerialized] public bool isPlaying;
        [NonSerialized] double startTime;
        public void Play() { isPlaying = true; startTime = Time.timeExact; }
        public void Stop(bool withChildren = true)
        {
            foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) ps.isPlaying = false;
        }
        /// <summary>
        /// Counts a system as alive while it is playing and either loops or is still within its
        /// duration since Play, unlike Unity, where IsAlive also stays true while emitted particles
        /// are still living.
        /// </summary>
        public bool IsAlive(bool withChildren = true)
        {
            foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
                if (ps.isPlaying && (ps.loop || Time.timeExact - ps.startTime < ps.duration)) return true;
            return false;
        }
        // The engine starts a system that plays on awake each time its object becomes active.
        void OnEnable() { if (playOnAwake) Play(); }
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class Animator : Behaviour
    {
        public List<AnimationEvent> events = new List<AnimationEvent>();
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] float played;
        /// <summary>
        /// Only records the trigger name in triggers, unlike Unity, where a trigger drives the
        /// controller's state machine.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        void OnEnable() => played = 0;
        void Update()
        {
            float before = played;
            played += Time.deltaTime;
            foreach (var e in events)
                if (e.time > before - 1e-6f && e.time <= played)
                    foreach (var b in go.components.ToArray())
                        if (b is Behaviour && !b.destroyed) EngineRuntime.Send(b, e.functionName);
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// A static record with no Unity counterpart; every AudioSource adds to it, and it keeps
        /// growing until someone clears it.
        /// </summary>
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;
        public void Play() => Record(clip);
        public void PlayOneShot(AudioClip c) => Record(c);
        void Record(AudioClip c)
        {
            if (isActiveAndEnabled && c != null) played.Add(c.name);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var g in EngineRuntime.AllObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        public float aspect => (float)Screen.width / Screen.height;
    }
}
