// Stand-in for the Unity engine (UnityEngine): audio clips as named blank placeholders, and sources that remember what they played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public List<AudioClip> Played = new List<AudioClip>();       // host API: every Play/PlayOneShot, in order
        public List<float> PlayedVolumes = new List<float>();        // host API: the volume of each play (scale * volume)

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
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
    }
}
