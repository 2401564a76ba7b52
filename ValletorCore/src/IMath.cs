/*
 * Declares numeric helpers: factorial and binomial as IntX, a sum of squares from a start index,
 * an average, minimum and maximum values and their positions, and a void Randomize over an array
 * with a long upper limit.
 */
using Oyster.Math;

namespace Valletor.Core
{
    public interface IMath
    {
        /// <summary>
        /// <i>Calcola la funzione fattoriale</i>
        /// </summary>
        IntX Factorial(IntX number);
        IntX Binomial(int n, int k);
        double SquareSum(double[] data, int startIndex);
        double Average(double[] data);
        double FindMaxValue(double[] data);
        double FindMinValue(double[] data, bool excludeValue, double valueToExclude);
        int FindMaxValuePosition(double[] data, int startIndex);
        int FindMinValuePosition(double[] data, int startIndex);
        void Randomize(double[] data, long upperLimit);
    }
}
