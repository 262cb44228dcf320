// Stand-in for the Unity engine (UnityEngine): audio and particle components that hold their settings (no sound, no particles drawn).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public int samples, channels = 1, frequency = 44100;
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake = true;
        /// <summary>The last clip handed to PlayOneShot, with its volume scale.</summary>
        public AudioClip lastOneShot;
        public float lastOneShotVolume;
        public bool isPlaying => playing && !paused;
        public void Play() { playing = clip != null; paused = false; time = 0; }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; lastOneShotVolume = volumeScale; }
        public void Stop() { playing = paused = false; time = 0; }
        public void Pause() { paused = playing; }
        public void UnPause() { paused = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        bool playing, paused;
        public float time;
        public int particleCount;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing && !paused;
        public bool isEmitting => isPlaying;
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) => isPlaying || particleCount > 0;
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; paused = false; Each(withChildren, p => { p.playing = true; p.paused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior b)
        {
            Each(withChildren, p => { p.playing = p.paused = false; if (b == ParticleSystemStopBehavior.StopEmittingAndClear) p.particleCount = 0; });
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { Each(withChildren, p => p.paused = p.playing); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { Each(withChildren, p => p.particleCount = 0); }
        public void Emit(int count) { particleCount += count; }
        /// <summary>Moves the system's clock on by t seconds (restart sets it to t), leaving it paused as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, p => { p.time = restart ? t : p.time + t; p.playing = true; p.paused = true; });
        }
        public void Simulate(float t) { Simulate(t, true, true); }
        void Each(bool withChildren, System.Action<ParticleSystem> f)
        {
            if (!withChildren) { f(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) f(p);
        }
    }
}
