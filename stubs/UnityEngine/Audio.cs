// Stand-in for the Unity engine's AudioSource and AudioClip (not the engine's code): playing state is kept, no sound is made.
using System;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [NonSerialized] bool m_Playing;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }

        // Kept within [0, 1], as in the engine.
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        public bool isPlaying => m_Playing;

        // For the host and tests: the clip last passed to PlayOneShot.
        public AudioClip lastOneShot => m_LastOneShot;
        [NonSerialized] AudioClip m_LastOneShot;

        public void Play() { m_Playing = m_Clip != null; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { m_LastOneShot = clip; }
    }
}
