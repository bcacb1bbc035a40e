// Stand-in for Unity's engine type UnityEngine.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // Seeds the generator, so what follows repeats (a test that deals random pieces).
        public static void InitState(int seed) { lock (rng) rng = new System.Random(seed); }

        static float Value() { lock (rng) return (float)rng.NextDouble(); }

        // Both ends may be returned.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * Value();

        // The upper end is never returned unless it equals the lower one.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (rng) return rng.Next(minInclusive, maxExclusive);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Value() * 2f - 1f, Value() * 2f - 1f, Value() * 2f - 1f);
                    if (v.magnitude <= 1f) return v;
                }
            }
        }
    }
}
