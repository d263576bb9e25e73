// Stand-in for the Unity engine's Mathf (not the engine's code): only the members the game's scripts use.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) => Math.Abs(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        // Halves round to even, as in the engine.
        public static int RoundToInt(float f) => (int)Math.Round(f);

        // t is clamped to [0, 1] as in the engine.
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        // For the stand-ins (the scripts use neither).
        internal static int Clamp(int value, int min, int max) => value < min ? min : (value > max ? max : value);
        internal static float Clamp01(float value) => value < 0f ? 0f : (value > 1f ? 1f : value);
    }
}
