// Stand-in for the Unity engine: the built-in components the scripts use (Animator, renderers,
// particles, camera, canvas, audio) as plain state. Nothing is drawn or heard: an AudioSource only
// remembers what it played, an Animator only keeps parameters and the state that Play set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public int shortNameHash;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public readonly List<int> triggers = new List<int>();

        // FNV-1a: the same name gives the same hash in every run.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }

        public float GetFloat(int id) { return floats.TryGetValue(id, out var v) ? v : 0f; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public int GetInteger(int id) { return ints.TryGetValue(id, out var v) ? v : 0; }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public void SetTrigger(int id) { triggers.Add(id); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        // There is no controller: the current state of a layer changes only here. A clip lasts 1 s.
        public void Play(string stateName, int layer = -1)
        {
            // Layer -1 always lands on layer 0, and the state shows at once; Unity plays the first
            // state of that name on any layer, and reports it only after its next update.
            states[Math.Max(layer, 0)] = new AnimatorStateInfo { shortNameHash = StringToHash(stateName) };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return states.TryGetValue(layerIndex, out var s) ? s : new AnimatorStateInfo();
        }

        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }

        internal void Advance(float deltaTime)
        {
            if (!enabled) return;
            foreach (var layer in new List<int>(states.Keys))
            {
                var s = states[layer];
                s.normalizedTime += deltaTime;
                states[layer] = s;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleSystemRenderer : Renderer { }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool isPlaying;
        public float time;
        public readonly Dictionary<int, Transform> planes = new Dictionary<int, Transform>();

        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.duration; } set { system.duration = value; } }
        }

        public struct CollisionModule
        {
            internal ParticleSystem system;
            public void SetPlane(int index, Transform transform) { system.planes[index] = transform; }
        }

        public MainModule main { get { return new MainModule { system = this }; } }
        public CollisionModule collision { get { return new CollisionModule { system = this }; } }

        public void Play() { isPlaying = true; }
        /// <summary>
        /// Both arguments are ignored; in Unity StopEmittingAndClear also removes live particles
        /// and withChildren stops child systems.
        /// </summary>
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { isPlaying = false; }
        /// <summary>
        /// Only time is set; Unity's Simulate fast-forwards by t, by default from a restart, and
        /// leaves the system paused.
        /// </summary>
        public void Simulate(float t) { time = t; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip _clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip this source was asked to play, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        // A new clip stops what was playing, as in Unity.
        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (value != _clip) isPlaying = false;
                _clip = value;
            }
        }

        /// <summary>
        /// isPlaying stays true until Stop or a new clip; in Unity it turns false when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}
