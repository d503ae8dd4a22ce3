// Stand-in for the game engine (no registry serves it), written from the scripts' calls:
// particles, sound, renderers, materials, cameras, lights and animation clips. Nothing is drawn
// or heard: sounds are written to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        internal float duration = 5;
        internal bool loop = true;
        internal bool playOnAwake = true;
        internal float startLifetime = 1;
        public Color startColor = Color.white;
        public float startSpeed = 5;
        bool playing;
        double started, aliveUntil;
        internal int emitted;

        internal override void Enable() { if (playOnAwake) Play(); }
        public bool isPlaying { get { return playing && (loop || Time.exactTime < started + duration); } }
        public bool IsAlive() { return isPlaying || Time.exactTime < aliveUntil; }
        public void Play() { playing = true; started = Time.exactTime; }
        public void Stop()
        {
            if (isPlaying) aliveUntil = Time.exactTime + startLifetime;
            playing = false;
        }
        public void Emit(int count) { emitted += count; aliveUntil = Time.exactTime + startLifetime; }
    }

    public class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public void Play() { if (clip) Console.WriteLine("sound: " + clip.name); }
        public void PlayOneShot(AudioClip c) { if (c) Console.WriteLine("sound: " + c.name); }
    }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Material() { }
        internal Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }
        public void SetColor(string property, Color color) { colors[property] = color; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
    }

    // A renderer with no mesh: the art is a blank placeholder.
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        bool own;
        public Material material
        {
            get
            {
                // The copy keeps the source's name; Unity's instanced material gets " (Instance)"
                // added to its name.
                if (!own) { sharedMaterial = new Material(sharedMaterial); own = true; }
                return sharedMaterial;
            }
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        internal float fieldOfView = 60;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;

        public static Camera[] allCameras
        {
            get { return GameObject.Active().SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float depth = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            float focal = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(Screen.width / 2f + local.x * focal / depth, Screen.height / 2f + local.y * focal / depth, local.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class AnimationState
    {
        public float time;
        public float length;
        public bool enabled;
    }

    // Clips hold no curves here: playing and sampling only keep each clip's time.
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        internal void Add(string clip, float length) { states[clip] = new AnimationState { length = length }; }
        /// <summary>
        /// An unknown clip name throws KeyNotFoundException here, where Unity's indexer returns
        /// null.
        /// </summary>
        public AnimationState this[string clip] { get { return states[clip]; } }
        public void Play(string clip) { states[clip].enabled = true; }
        public void Sample() { }
    }
}
