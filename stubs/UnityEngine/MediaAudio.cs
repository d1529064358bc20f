// Stand-in for the Unity engine (UnityEngine): audio clips as named blank placeholders, and sources that remember what they played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip(name);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        bool playing, stopped;
        public List<AudioClip> Played = new List<AudioClip>();       // host API: every Play/PlayOneShot, in order
        public List<float> PlayedVolumes = new List<float>();        // host API: the volume of each play (scale * volume)

        // A clip set on a source with playOnAwake counts as playing from the start, until Stop (clips have no length here).
        public bool isPlaying => isActiveAndEnabled && clip != null && (playing || playOnAwake && !stopped);

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            playing = true;
            stopped = false;
            Played.Add(clip);
            PlayedVolumes.Add(volume);
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!isActiveAndEnabled || clip == null) return;
            Played.Add(clip);
            PlayedVolumes.Add(volumeScale * volume);
        }

        public void Stop() { playing = false; stopped = true; }
    }
}
