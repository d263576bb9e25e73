// Stand-in for the Unity engine's AudioSource and AudioClip (not the engine's code): no sound is made; the volume and
// the clip last passed to PlayOneShot are kept.
using System;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1f;

        // Kept within [0, 1], as in the engine.
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        // For the host and tests: the clip last passed to PlayOneShot.
        public AudioClip lastOneShot => m_LastOneShot;
        [NonSerialized] AudioClip m_LastOneShot;

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { m_LastOneShot = clip; }
    }
}
