// Stand-ins for Unity's built-in components: renderers and text meshes (they keep what they show,
// nothing is drawn), the camera, particle systems, legacy animation (clips with lengths, played
// in game time) and audio (silent clips whose playback time runs while playing; a one-shot runs for
// its clip's length).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        internal override bool isEnabled { get { return enabled; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>
        /// The first enabled camera tagged "MainCamera" in the loaded scenes.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllSceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// An orthographic projection onto the screen, in pixels from the bottom left.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // This stub always projects orthographically from the camera's position, ignoring its
            // rotation and fieldOfView, whereas Unity uses the camera's real projection,
            // perspective included; for example, with orthographicSize 5 and the camera at the
            // origin, a point at y 5 lands at Screen.height.
            Vector3 c = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            float x = ((position.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width;
            float y = ((position.y - c.y) / orthographicSize + 1f) / 2f * Screen.height;
            return new Vector3(x, y, position.z - c.z);
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop = true;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float elapsed;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration { get { return system.duration; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return playing; } }

        internal override void InternalAwake()
        {
            if (playOnAwake) Play();
        }

        public void Play()
        {
            playing = true;
            elapsed = 0;
        }

        public void Stop()
        {
            playing = false;
        }

        internal override bool ticks { get { return true; } }

        internal override void Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (!playing) return;
            elapsed += deltaTime;
            if (!loop && elapsed >= duration) playing = false;
        }
    }

    public class AnimationState
    {
        internal readonly AnimationClip clip;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
        public float time { get; set; }
    }

    /// <summary>
    /// Legacy animation: named clips with lengths. A played clip runs for its length in game
    /// time (looping clips keep going), then the next queued one starts.
    /// </summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public List<string> loopingClips = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> states;
        [NonSerialized] AnimationState current;
        [NonSerialized] readonly Queue<string> queued = new Queue<string>();

        /// <summary>
        /// The newName argument is ignored here, so the clip is found only by its own name, unlike
        /// Unity, where AddClip makes the clip playable under newName.
        /// </summary>
        public void AddClip(AnimationClip newClip, string newName)
        {
            clips.Add(newClip);
            if (clip == null) clip = newClip;
            states = null;
        }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in clips) states[c.name] = new AnimationState(c);
                    if (clip != null && !states.ContainsKey(clip.name)) states[clip.name] = new AnimationState(clip);
                }
                return states;
            }
        }

        public AnimationState this[string name]
        {
            get { return States.TryGetValue(name, out AnimationState s) ? s : null; }
        }

        public bool isPlaying { get { return current != null; } }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            queued.Clear();
            current = s;
            current.time = 0;
            return true;
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            if (current == null) Play(animation);
            else queued.Enqueue(animation);
            return this[animation];
        }

        public void Stop()
        {
            queued.Clear();
            if (current != null) current.time = 0;
            current = null;
        }

        internal override bool ticks { get { return true; } }

        internal override void Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (current == null || !enabled) return;
            current.time += deltaTime;
            if (current.time < current.length) return;
            if (loopingClips.Contains(current.name))
            {
                current.time = current.length > 0 ? current.time % current.length : 0;
                return;
            }
            current.time = 0;
            current = null;
            if (queued.Count > 0) Play(queued.Dequeue());
        }
    }

    /// <summary>
    /// Plays silent clips: while playing, time runs with the frames at the pitch (pitch 0 holds
    /// it) and playback stops at the clip's end unless it loops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] float position;

        /// <summary>
        /// The one-shots playing, each with its time left.
        /// </summary>
        [NonSerialized] internal readonly List<(AudioClip clip, float left)> oneShots = new List<(AudioClip clip, float left)>();

        public bool isPlaying { get { return playing; } }

        public float time
        {
            get { return position; }
            set { position = clip == null ? 0 : Math.Max(0, Math.Min(value, clip.length)); }
        }

        internal override void InternalEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        internal override void InternalDisable()
        {
            playing = false;
            oneShots.Clear();
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            position = 0;
            oneShots.Clear();
        }

        /// <summary>
        /// A one-shot sound plays over the source, for its clip's length, without changing the
        /// source's state; clips are silent.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) oneShots.Add((oneShot, oneShot.length));
        }

        internal override bool ticks { get { return true; } }

        internal override void Tick(float deltaTime, float unscaledDeltaTime)
        {
            for (int i = oneShots.Count - 1; i >= 0; i--)
            {
                oneShots[i] = (oneShots[i].clip, oneShots[i].left - unscaledDeltaTime * pitch);
                if (oneShots[i].left <= 0) oneShots.RemoveAt(i);
            }
            if (!playing || clip == null || !enabled) return;
            position += unscaledDeltaTime * pitch;
            if (position < clip.length) return;
            if (loop && clip.length > 0)
            {
                position %= clip.length;
            }
            else
            {
                playing = false;
                position = 0;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        /// <summary>
        /// Every clip is silent, so the spectrum is all zeros.
        /// </summary>
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            // The channel and window arguments are ignored here and any array length is accepted,
            // whereas Unity requires a power-of-two length from 64 to 8192.
            Array.Clear(samples, 0, samples.Length);
        }
    }

    public enum FFTWindow { Rectangular }
}
