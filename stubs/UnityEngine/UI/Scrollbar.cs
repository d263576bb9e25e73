// Stand-in for the Unity engine's UnityEngine.UI.Scrollbar (not the engine's code): value and step count.
using System;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        float m_Value;
        public int numberOfSteps;

        // With more than one step the engine reports the value snapped to the nearest step.
        public float value
        {
            get
            {
                float val = m_Value;
                if (numberOfSteps > 1)
                    val = (float)Math.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
                return val;
            }
            set { m_Value = value; }
        }
    }
}
