// Stand-in for the Unity engine's Rigidbody2D and Collider2D (not the engine's code): values are stored, nothing is simulated.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [SerializeField] float m_GravityScale = 1f;
        [NonSerialized] Vector2 m_Velocity;

        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }

        // The force is added to the velocity as it is (no mass, no time step).
        public void AddForce(Vector2 force) { m_Velocity += force; }
    }

    public class Collider2D : Behaviour { }
}
