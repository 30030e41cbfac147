// Stand-in for the game engine's audio, video, animator and materials (UnityEngine, .Audio, .Video):
// clocks, states and values only; no sound or picture.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }
        /// <summary>
        /// Always Loaded in this stub; in Unity the state follows the clip's actual loading.
        /// </summary>
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }

        /// <summary>
        /// Here channels and stream are ignored and no sample data is made.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>A playing source's clock runs with real time; at the clip's end it stops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float time;
        public bool playOnAwake;
        [NonSerialized] private bool playing, paused;
        [NonSerialized] private float delay = -1;

        /// <summary>The host's: the clip last played with PlayOneShot.</summary>
        public AudioClip oneShot { get; private set; }

        public bool isPlaying { get { return playing && !paused; } }
        public int timeSamples { get { return clip == null ? 0 : (int)(time * clip.frequency); } }

        public void Play() { playing = true; paused = false; time = 0; delay = -1; }
        public void PlayDelayed(float delay) { this.delay = delay; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void Stop() { playing = false; paused = false; time = 0; delay = -1; }
        public void PlayOneShot(AudioClip clip) { oneShot = clip; }

        private void Awake() { if (playOnAwake) Play(); }

        private void Update()
        {
            if (delay >= 0 && (delay -= Host.FrameTime) < 0) Play();
            if (!isPlaying) return;
            time += Host.FrameTime;
            if (clip != null && time >= clip.length) Stop();
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// One fired flag covers all events, so after each Play only the first event that comes due
        /// is sent; Unity sends every event on the clip.
        /// </summary>
        [NonSerialized] private readonly List<(string state, float time, string method)> events = new List<(string, float, string)>();
        [NonSerialized] private float stateTime;
        [NonSerialized] private bool fired;
        [NonSerialized] private string state;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var b) && b; }
        public void Play(string stateName) { state = stateName; stateTime = 0; fired = false; }

        /// <summary>The host's: a clip event that sends method once the state has played that long.</summary>
        public void AddEvent(string state, float time, string method) { events.Add((state, time, method)); }

        private void Update()
        {
            stateTime += Time.deltaTime * speed;
            foreach (var e in events)
            {
                if (!fired && e.state == state && stateTime >= e.time)
                {
                    fired = true;
                    gameObject.SendMessage(e.method);
                }
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        /// <summary>The host's: a blank material.</summary>
        public Material(string name) { this.name = name; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { return floats.TryGetValue(id, out var v) ? v : 0; }
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            // IDs here count up from 1 in the order names are first asked for; Unity hands out its
            // own values.
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    /// <summary>
    /// Empty here; Unity's block has setters and getters for shader values.
    /// </summary>
    public class MaterialPropertyBlock { }
}

namespace UnityEngine.Audio
{
    /// <summary>Holds the parameters it exposes.</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>The host's: a mixer exposing these parameters, each at 0.</summary>
        public AudioMixer(params string[] exposed) { foreach (var p in exposed) parameters[p] = 0; }

        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name)) return false;
            parameters[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; private set; }
        /// <summary>The host's: a blank clip of that length in seconds.</summary>
        public VideoClip(double length) { this.length = length; }
    }

    /// <summary>Plays on awake; fires loopPointReached each time the clip's end is reached.</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public VideoClip clip;
        public bool isLooping;
        public float playbackSpeed = 1f;
        public double time;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; time = 0; }

        private void Awake() { Play(); }

        private void Update()
        {
            if (!isPlaying || clip == null) return;
            time += Host.FrameTime * playbackSpeed;
            while (isPlaying && time >= clip.length)
            {
                loopPointReached?.Invoke(this);
                if (!isPlaying) break;
                if (isLooping) time -= clip.length;
                else Stop();
            }
        }
    }
}
