// Stand-in for the engine's audio: AudioSource keeps its settings, the clip it plays and the one-shots
// it was asked for, and counts playback time (real time, as audio ignores timeScale). Nothing is heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, panStereo;
        public bool loop;
        public float time;
        bool playing, paused;
        List<float> oneShotsLeft = new List<float>();

        // Every clip passed to PlayOneShot, in order, for hosts and tests to read.
        public List<AudioClip> oneShots = new List<AudioClip>();
        public AudioClip lastOneShot => oneShots.LastOrDefault();
        public float lastOneShotVolume { get; private set; }

        public bool isPlaying => Live() && !paused && (playing || oneShotsLeft.Count > 0);

        public void Play()
        {
            if (!Live()) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            time = 0f; paused = false; playing = clip != null;
        }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (!Live()) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            oneShots.Add(clip); lastOneShotVolume = volumeScale;
            oneShotsLeft.Add(clip.length);
        }
        public void Stop() { playing = paused = false; time = 0f; oneShotsLeft.Clear(); }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;

        // A disabled source or one on an inactive object stops, as in the engine.
        bool Live()
        {
            if (isActiveAndEnabled) return true;
            playing = false; oneShotsLeft.Clear();
            return false;
        }

        protected internal override void EngineUpdate()
        {
            if (paused) return;
            float dt = Time.unscaledDeltaTime;
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
                if ((oneShotsLeft[i] -= dt) <= 0f) oneShotsLeft.RemoveAt(i);
            if (!playing || clip == null) { playing = false; return; }
            time += dt;
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else { playing = false; time = 0f; }
        }

        // A copy made by Instantiate keeps the settings and clip but is silent, with no one-shots of its own.
        protected internal override void OnCloned()
        {
            oneShots = new List<AudioClip>(); oneShotsLeft = new List<float>();
            playing = paused = false; time = lastOneShotVolume = 0f;
        }
    }
}
