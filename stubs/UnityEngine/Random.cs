// Stand-in for UnityEngine.Random, from a fixed seed so that a run is repeatable.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random source = new System.Random(12345);

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }

        /// <summary>
        /// The upper end excluded; an empty range gives min.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }
    }
}
