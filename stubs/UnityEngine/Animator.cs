// Stand-in for the Unity engine's Animator and AnimatorStateInfo (not the engine's code): no controller and no
// transitions; Play switches the current state, whose normalized time grows by Time.deltaTime * speed / length each frame.
// As in the engine, Play takes effect at the animator's own update, which comes after the scripts' Update (LateUpdate here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        readonly float m_NormalizedTime;

        internal AnimatorStateInfo(string name, float normalizedTime) { m_Name = name; m_NormalizedTime = normalizedTime; }

        public float normalizedTime => m_NormalizedTime;
        public bool IsName(string name) => name == m_Name;
    }

    public class Animator : Behaviour
    {
        [SerializeField] float m_Speed = 1f;
        // State lengths in seconds set by the host (SetStateLength); a state not listed lasts 1 second.
        [SerializeField] List<string> m_StateNames = new List<string>();
        [SerializeField] List<float> m_StateLengths = new List<float>();

        // Run-time state: a copy made by Instantiate starts afresh.
        [NonSerialized] string m_State = "";
        [NonSerialized] float m_Time;
        [NonSerialized] string m_PendingState;
        [NonSerialized] float m_PendingTime;
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public float speed { get => m_Speed; set => m_Speed = value; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        // Without a normalizedTime, playing the state that is already playing does not restart it (as in the engine).
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_PendingState = stateName;
            m_PendingTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_State, m_Time);

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public void SetTrigger(string name) { m_Parameters[name] = true; }
        public bool GetBool(string name) => m_Parameters.TryGetValue(name, out object v) && v is bool b && b;
        public int GetInteger(string name) => m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0;

        // For the host: the length in seconds of a state (default 1).
        public void SetStateLength(string state, float seconds)
        {
            int i = m_StateNames.IndexOf(state);
            if (i < 0) { m_StateNames.Add(state); m_StateLengths.Add(seconds); }
            else m_StateLengths[i] = seconds;
        }

        void LateUpdate() => Update(Time.deltaTime);

        // Applies a pending Play and advances the state by deltaTime, as the engine's own update does.
        public void Update(float deltaTime)
        {
            if (m_PendingState != null)
            {
                if (!float.IsNegativeInfinity(m_PendingTime)) m_Time = m_PendingTime;
                else if (m_PendingState != m_State) m_Time = 0f;
                m_State = m_PendingState;
                m_PendingState = null;
            }
            int i = m_StateNames.IndexOf(m_State);
            float length = i < 0 ? 1f : m_StateLengths[i];
            m_Time += deltaTime * m_Speed / length;
        }
    }
}
