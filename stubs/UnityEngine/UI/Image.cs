// Stand-in for the Unity engine's UnityEngine.UI.Image (not the engine's code): keeps the sprite and fill amount; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;

        float m_FillAmount = 1;
        // The engine clamps the fill amount to 0..1.
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0f, 1f); } }

        // Resizing to the sprite's pixel size has no visible effect here.
        public void SetNativeSize() { }
    }
}
