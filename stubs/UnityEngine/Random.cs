// Stand-in for Unity's engine: Random, the game's random numbers (seedable for tests).
namespace UnityEngine
{
    /// <summary>Random numbers from one shared generator; InitState makes the sequence repeatable.</summary>
    public static class Random
    {
        private static System.Random Generator = new System.Random();

        /// <summary>Restarts the sequence from Seed.</summary>
        public static void InitState(int Seed) { Generator = new System.Random(Seed); }

        /// <summary>A number in 0..1, both ends included.</summary>
        public static float value { get { return Generator.Next(0x1000001) / (float)0x1000000; } }

        /// <summary>A number between Min and Max, both included (either may be the larger).</summary>
        public static float Range(float Min, float Max) { return Min + (Max - Min) * value; }

        /// <summary>An int from Min up to Max, Max excluded; Min when they are equal (counts down when Max is smaller).</summary>
        public static int Range(int Min, int Max)
        {
            if (Max > Min) return Min + Generator.Next(Max - Min);
            if (Max < Min) return Min - Generator.Next(Min - Max);
            return Min;
        }
    }
}
