using System;
using Valletor.Core;

namespace Valletor.Tests
{
    /// <summary>
    /// Builds the input and the Valletor a caller would: generated measurements from index 1.
    /// </summary>
    internal static class Fixture
    {
        public static DataInput Input(int count, int virtualSamples)
        {
            Random random = new Random(7);
            double[] data = new double[count + 1];
            for (int i = 1; i <= count; i++)
                data[i] = 50 + 20 * (random.NextDouble() - 0.5);
            return new DataInput { Data = data, UpperLimit = virtualSamples };
        }

        /// <summary>
        /// Calculate, Trimming at 5 percent and the automatic sample size, as a caller runs them.
        /// </summary>
        public static AutoSampleSizeOutput Automatic(Valletor.Core.Valletor valletor, DataInput input)
        {
            DataOutput trimmed = valletor.Trimming(input, valletor.Calculate(input), 5);
            return valletor.CalculateAutoSampleSize(input, trimmed);
        }

        public static Valletor.Core.Valletor NewValletor()
        {
            return new Valletor.Core.Valletor { ValletorStatistics = new Statistics() };
        }
    }
}
