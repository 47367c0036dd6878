// Stand-in for UnityEngine's audio: AudioClip (a name and a length), AudioSource (keeps clip, loop, volume and
// a play time that Engine.Step advances), AudioListener, AudioReverbZone, AudioLowPassFilter. Nothing is heard.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        // A blank clip of lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioBehaviour : Behaviour { }

    public class AudioSource : AudioBehaviour
    {
        private AudioClip audioClip;
        public bool loop;
        public float volume = 1f, pitch = 1f;
        // Seconds into the clip; it may be set before Play.
        public float time;
        [NonSerialized] private bool playing;
        [NonSerialized] private float delay;

        // Another clip stops the source and rewinds it.
        public AudioClip clip
        {
            get => audioClip;
            set
            {
                if (ReferenceEquals(value, audioClip))
                    return;
                audioClip = value;
                playing = false;
                time = delay = 0;
            }
        }

        public bool isPlaying => playing;

        // Restarts when already playing, else plays on from time (so after Pause it resumes).
        public void Play()
        {
            if (clip == null)
                return;
            if (playing)
                time = 0;
            playing = true;
            delay = 0;
        }

        // Starts after delay samples at 44.1 kHz.
        public void Play(ulong delay)
        {
            Play();
            this.delay = delay / 44100f;
        }

        public void Pause() => playing = false;


        public void Stop()
        {
            playing = false;
            time = delay = 0;
        }

        // A clip that ends stops with time 0 unless it loops.
        internal void Tick(float dt)
        {
            if (!playing)
                return;
            if (clip == null)
            {
                Stop();
                return;
            }
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                    return;
                dt = -delay;
                delay = 0;
            }
            time += dt * Math.Abs(pitch);
            float length = clip.length;
            if (time < length)
                return;
            if (!loop)
                Stop();
            else
                time = length > 0 ? time % length : 0;
        }
    }

    public class AudioListener : AudioBehaviour
    {
        // The global volume.
        public static float volume { get; set; } = 1f;
    }

    public class AudioReverbZone : Behaviour { }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f;
    }
}
