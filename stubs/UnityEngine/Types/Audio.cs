// Stand-in for the Unity engine (UnityEngine): audio and particle components that hold their settings (no sound, no particles drawn).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        public AudioClip clip;
        public float volume = 1f, time;
        public bool mute;
        /// <summary>The last clip handed to PlayOneShot, with its volume scale.</summary>
        public AudioClip lastOneShot;
        public float lastOneShotVolume;
        public void Play() { playing = clip != null; paused = false; time = 0; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; lastOneShotVolume = volumeScale; }
        public void Stop() { playing = paused = false; time = 0; }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        bool playing, paused;
        public float time;
        public int particleCount;
        public bool isPlaying => playing && !paused;
        public bool isStopped => !playing && !paused;
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; paused = false; Each(withChildren, p => { p.playing = true; p.paused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior b)
        {
            Each(withChildren, p => { p.playing = p.paused = false; if (b == ParticleSystemStopBehavior.StopEmittingAndClear) p.particleCount = 0; });
        }
        /// <summary>Moves the system's clock on by t seconds (restart sets it to t), leaving it paused as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, p => { p.time = restart ? t : p.time + t; p.playing = true; p.paused = true; });
        }
        void Each(bool withChildren, System.Action<ParticleSystem> f)
        {
            if (!withChildren) { f(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) f(p);
        }
    }
}
