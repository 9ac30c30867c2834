// Stand-in for the engine's video playback: VideoPlayer counts time through its clip (real time) and
// raises loopPointReached when the clip's length has passed. Nothing is shown.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        /// <summary>
        /// Unity's VideoClip has no public constructor; this stub builds one from a name, a length
        /// and a frame rate.
        /// </summary>
        public VideoClip(string name, double length, double frameRate = 30) { this.name = name; this.length = length; this.frameRate = frameRate; }
        public double length { get; }
        public double frameRate { get; }
        public ulong frameCount => (ulong)System.Math.Round(length * frameRate);
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        VideoClip videoClip;
        bool playing;

        public double time;
        public VideoClip clip { get => videoClip; set { videoClip = value; playing = false; time = 0; } }
        public bool isPlaying => playing && isActiveAndEnabled;
        public double length => videoClip == null ? 0 : videoClip.length;
        public ulong frameCount => videoClip == null ? 0 : videoClip.frameCount;
        public long frame
        {
            get => videoClip == null ? -1 : (long)(time * videoClip.frameRate);
            set { if (videoClip != null) time = value / videoClip.frameRate; }
        }

        /// <summary>
        /// Play starts at once here, whereas Unity's VideoPlayer first prepares an unprepared clip
        /// asynchronously.
        /// </summary>
        public void Play()
        {
            if (videoClip == null || !isActiveAndEnabled) return;
            if (time >= videoClip.length) time = 0;
            playing = true;
        }
        public void Pause() => playing = false;
        public void Stop() { playing = false; time = 0; }

        protected internal override void EngineUpdate()
        {
            if (!playing || videoClip == null) return;
            time += Time.unscaledDeltaTime;
            if (time < videoClip.length) return;
            time = videoClip.length; playing = false;
            loopPointReached?.Invoke(this);
        }

        protected internal override void OnCloned() { loopPointReached = null; playing = false; time = 0; }
    }
}
