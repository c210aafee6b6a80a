using System;

namespace garvoVo.BaseLogic.Tools
{
    /// <summary>
    /// Deterministic random generator (Knuth's subtractive method, as the CoreCLR Random):
    /// the same seed gives the same numbers on every platform and runtime.
    /// </summary>
    [Serializable]
    public class CoreClrRandom
    {
        private const int MBIG = int.MaxValue;
        private const int MSEED = 161803398;

        private readonly int[] seedArray = new int[56];
        private int inext;
        private int inextp;

        public CoreClrRandom(int seed)
        {
            int subtraction = seed == int.MinValue ? int.MaxValue : Math.Abs(seed);
            int mj = MSEED - subtraction;
            seedArray[55] = mj;
            int mk = 1;
            for (int i = 1; i < 55; i++)
            {
                int ii = (21 * i) % 55;
                seedArray[ii] = mk;
                mk = mj - mk;
                if (mk < 0)
                {
                    mk += MBIG;
                }
                mj = seedArray[ii];
            }
            for (int k = 1; k < 5; k++)
            {
                for (int i = 1; i < 56; i++)
                {
                    seedArray[i] -= seedArray[1 + (i + 30) % 55];
                    if (seedArray[i] < 0)
                    {
                        seedArray[i] += MBIG;
                    }
                }
            }
            inext = 0;
            inextp = 21;
        }

        private int InternalSample()
        {
            if (++inext >= 56)
            {
                inext = 1;
            }
            if (++inextp >= 56)
            {
                inextp = 1;
            }
            int retVal = seedArray[inext] - seedArray[inextp];
            if (retVal == MBIG)
            {
                retVal--;
            }
            if (retVal < 0)
            {
                retVal += MBIG;
            }
            seedArray[inext] = retVal;
            return retVal;
        }

        public double NextDouble()
        {
            return InternalSample() * (1.0 / MBIG);
        }

        /// <summary>A number from 0 to maxValue - 1 (0 when maxValue is 0), as System.Random's.</summary>
        public int Next(int maxValue)
        {
            if (maxValue < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxValue));
            }
            return (int)(NextDouble() * maxValue);
        }
    }
}
