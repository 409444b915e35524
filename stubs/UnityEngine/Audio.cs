// Stands in for UnityEngine.AudioSource and AudioClip: no sound, only state. A clip lasts its length
// (placeholder clips: 1 s) of unscaled time; a looping source plays until stopped.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            this.name = name;
        }

        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        float level = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;
        [NonSerialized] double startedAt;
        [NonSerialized] double pausedAt;
        [NonSerialized] double oneShotEnd;

        /// <summary>Clamped to 0..1, as Unity does.</summary>
        public float volume
        {
            get { return level; }
            set { level = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get
            {
                bool main = playing && !paused && clip != null && (loop || Time.real - startedAt < clip.length - Engine.Epsilon);
                return main || Time.real < oneShotEnd - Engine.Epsilon;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.real;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotEnd = 0;
        }

        public void Pause()
        {
            if (playing && !paused)
            {
                paused = true;
                pausedAt = Time.real;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                startedAt += Time.real - pausedAt;
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                oneShotEnd = Math.Max(oneShotEnd, Time.real + oneShot.length);
            }
        }
    }
}
