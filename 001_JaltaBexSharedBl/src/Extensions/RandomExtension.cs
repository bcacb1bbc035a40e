/*
 * Random helpers for ranges, percent chances and weighted index picks. A per-thread Random
 * instance, seeded from one shared generator, serves the selection methods. The weighted methods
 * share one validator that rejects null, empty or negative weight lines before any draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaBex.Shared.Bl.Extensions
{
    public static class RandomExtension
    {
        /// <summary>
        /// One instance per thread, because System.Random is not thread-safe.
        /// </summary>
        [ThreadStatic]
        private static Random _Rng;

        /// <summary>
        /// Used only to hand out seeds to the per-thread instances, under a lock.
        /// </summary>
        private static readonly Random _GlobalRng = new Random();

        public static double NextDouble(this Random r, double min, double max)
        {
            // Gives a value in [min, max). For min 10, max 20 and a draw of 0.25, the result is
            // 12.5.
            return min + (r.NextDouble() * (max - min));
        }

        public static double NextDouble(this Random r, double max)
        {
            return r.NextDouble() * max;
        }

        public static T GetOne<T>(this Random r, IEnumerable<T> values)
        {
            var count = values.Count();
            var rand = Rng.Next(0, count);
            return values.ElementAt(rand);
        }

        public static bool CheckChanse(this Random r, double percent)
        {
            // The draw lies in [0, 100), so any percent of 100 or more always returns true.
            var chance = r.NextDouble(100);
            return chance <= percent;
        }

        #region check
        /// <summary>
        /// Сумма должна быть 100 
        /// </summary>        
        public static int GetRandomOneOfLineByPercent(this Random r, int[] line)
        {
            var sumBase = GetSumLineForRandom(line);
            // The weights must sum to exactly 100. For example, [30, 70] passes and [30, 60]
            // throws.
            if (sumBase != 100)
                throw new ArgumentException(String.Format("Sum of line should be a 100. Actual-{0}", sumBase));

            return GetRandomOneOfLineByWeight(Rng, line);
        }

        public static int GetRandomOneOfLineByWeight(this Random r, int[] line)
        {
            var sumBase = GetSumLineForRandom(line);
            int curVal = 0;
            // The draw falls between 1 and the sum inclusive. Each index wins when the running
            // total first reaches it. For [20, 30, 50]: draws 1–20 give 0, 21–50 give 1 and 51–100
            // give 2. Zero weights are never chosen.
            int rand = Rng.Next(1, sumBase + 1);

            for (int i = 0; i < line.Length; i++)
            {
                curVal += line[i];
                if (curVal >= rand)
                    return i;
            }
            // This is reached only when every weight is zero: the draw is then 1 while the running
            // total stays 0.
            throw new OperationCanceledException();
        }

        private static int GetSumLineForRandom(int[] line)
        {
            if (line == null)
                throw new ArgumentNullException("line");

            if (!line.Any())
                throw new ArgumentException("Empty line", "line");

            var sumBase = 0;
            for (int i = 0; i < line.Length; i++)
            {
                // Negative weights are rejected, and the message lists the whole line to help
                // diagnose bad data.
                if (line[i] < 0)
                    throw new ArgumentException(string.Format("Negative value passed on index [{0}], line=[{1}] ", i,
                        string.Join(",", line.Select(x => x.ToString()).ToArray())), "line");

                sumBase += line[i];
            }
            return sumBase;
        }

        #endregion

        public static Random Rng
        {
            get
            {
                // The seed is created lazily on first use in each thread. Taking it from the
                // locked global generator keeps threads from sharing a seed.
                if (_Rng == null)
                {
                    int seed;
                    lock (_GlobalRng)
                    {
                        seed = _GlobalRng.Next();
                    }
                    _Rng = new Random(seed);
                }

                return _Rng;
            }
        }
    }

}
