// Stand-in for the Unity engine's Random (not the engine's code): Range over a seedable generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        // For the host and tests: makes the sequence repeatable.
        public static void InitState(int seed) { generator = new System.Random(seed); }

        // The maximum is excluded; min is returned when max <= min.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);

        // Both ends are included.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (generator.Next(0x1000001) / (float)0x1000000);
    }
}
