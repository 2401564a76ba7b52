/*
 * Computes the mean and the sample standard deviation of a series, plus their jackknife estimates.
 * Each point is left out in turn and the pseudo-values n·θ − (n − 1)·θ₋ᵢ are formed; their average
 * and spread give a standard deviation estimate and standard errors for the mean and the standard
 * deviation. Statistics keeps these results in fields, next to settable graph limits, Student
 * settings, a trimming percentage, regression coefficients and three StatisticsDetails records.
 * CalculateStatistics overwrites the mean, the standard deviation, the sample count and the three
 * derived values, then raises OnStatisticCalculated when a handler is attached.
 */
using System;
using Valletor.Core.Interfaces;

namespace Valletor.Core
{
    public class IStatistics
    {
        private double _mean;
        private double _standardDeviation;
        private int _sampleNumber;
        private double _valletorStDev;
        private double _valletorStErr;
        private double _valletorStErrSD;
        private double _sloASH;
        private double _sloASL;
        private double _sloBSH;
        private double _sloBSL;
        private double _aD;
        private double _bD;
        private int _virtualSampleNumber;

        private double Mean
        {
            get => this._mean;
            set => this._mean = value;
        }

        private double StandardDeviation
        {
            get => this._standardDeviation;
            set => this._standardDeviation = value;
        }

        private int SampleNumber
        {
            get => this._sampleNumber;
            set => this._sampleNumber = value;
        }

        private double ValletorStDev
        {
            get => this._valletorStDev;
            set => this._valletorStDev = value;
        }

        private double ValletorStErr
        {
            get => this._valletorStErr;
            set => this._valletorStErr = value;
        }

        private double ValletorStErrSD
        {
            get => this._valletorStErrSD;
            set => this._valletorStErrSD = value;
        }

        private double SloASH
        {
            get => this._sloASH;
            set => this._sloASH = value;
        }

        private double SloASL
        {
            get => this._sloASL;
            set => this._sloASL = value;
        }

        private double SloBSH
        {
            get => this._sloBSH;
            set => this._sloBSH = value;
        }

        private double SloBSL
        {
            get => this._sloBSL;
            set => this._sloBSL = value;
        }

        private double AD
        {
            get => this._aD;
            set => this._aD = value;
        }

        private double BD
        {
            get => this._bD;
            set => this._bD = value;
        }

        private int VirtualSampleNumber
        {
            get => this._virtualSampleNumber;
            set => this._virtualSampleNumber = value;
        }

    }

    /// <summary>
    /// Every constructor creates its own JMath helper and three new details records, so a default
    /// instance holds zeros in every numeric result until CalculateStatistics runs or the setters
    /// are used.
    /// </summary>
    public class Statistics : IStatistics
    {
        private double _mean = 0.0;
        private JMath _math = null;
        private double _valletorStDev = 0.0;
        private double _valletorStErr = 0.0;
        private double _valletorStErrSD = 0.0;
        private double _trimmingPercentage = 0.0;
        /// <summary>
        /// The three details records are non-null after construction because every constructor
        /// calls InitializeStatisticsDetails; the public setters can still replace them, null
        /// included.
        /// </summary>
        private StatisticsDetails _automaticDetails = null;
        private StatisticsDetails _manualDetails = null;
        private StatisticsDetails _studentDetails = null;
        private double _maxToGraphAverage = 0.0;
        private double _mintToGrahAverage = 0.0;
        private int _maxToGraphDevStd = 0;
        private int _minToGraphDevStd = 0;
        private int _sampleNumber = 0;
        private double _studentAlpha = 0.0;
        private double _studentMaxAcceptedError = 0.0;
        private double _standardDeviation = 0.0;
        private double _aD;
        private double _bD;
        private double _intAS;
        private double _sloAS;
        private double _intBS;
        private double _sloBS;

        public StatisticsDetails AutomaticDetails
        {
            get => this._automaticDetails;
            set => this._automaticDetails = value;
        }

        public StatisticsDetails ManualDetails
        {
            get => this._manualDetails;
            set => this._manualDetails = value;
        }

        public StatisticsDetails StudentDetails
        {
            get => this._studentDetails;
            set => this._studentDetails = value;
        }

        public double TrimmingPercentage
        {
            get => this._trimmingPercentage;
            set => this._trimmingPercentage = value;
        }

        public double MaxToGraphAverage
        {
            get => this._maxToGraphAverage;
            set => this._maxToGraphAverage = value;
        }

        public double MintToGrahAverage
        {
            get => this._mintToGrahAverage;
            set => this._mintToGrahAverage = value;
        }

        public int MaxToGraphDevStd
        {
            get => this._maxToGraphDevStd;
            set => this._maxToGraphDevStd = value;
        }

        public int MinToGraphDevStd
        {
            get => this._minToGraphDevStd;
            set => this._minToGraphDevStd = value;
        }

        public double StudentAlpha
        {
            get => this._studentAlpha;
            set => this._studentAlpha = value;
        }

        public double StudentMaxAcceptedError
        {
            get => this._studentMaxAcceptedError;
            set => this._studentMaxAcceptedError = value;
        }

        public double Mean
        {
            get => this._mean;
            set => this._mean = value;
        }

        public double StandardDeviation
        {
            get => this._standardDeviation;
            set => this._standardDeviation = value;
        }

        public int SampleNumber
        {
            get => this._sampleNumber;
            set => this._sampleNumber = value;
        }

        public double ValletorStDev
        {
            get => this._valletorStDev;
            set => this._valletorStDev = value;
        }

        public double ValletorStErr
        {
            get => this._valletorStErr;
            set => this._valletorStErr = value;
        }

        public double ValletorStErrSD
        {
            get => this._valletorStErrSD;
            set => this._valletorStErrSD = value;
        }

        public double IntAS
        {
            get => this._intAS;
            set => this._intAS = value;
        }

        public double SloAS
        {
            get => this._sloAS;
            set => this._sloAS = value;
        }

        public double IntBS
        {
            get => this._intBS;
            set => this._intBS = value;
        }

        public double SloBS
        {
            get => this._sloBS;
            set => this._sloBS = value;
        }

        public double AD
        {
            get => this._aD;
            set => this._aD = value;
        }

        public double BD
        {
            get => this._bD;
            set => this._bD = value;
        }

        /// <summary>
        /// Carries no arguments; handlers read the freshly written results from the Statistics
        /// instance itself.
        /// </summary>
        public event StatisticsCalculatedDelegate OnStatisticCalculated;

        public Statistics()
        {
            this._math = new JMath();
            this.InitializeStatisticsDetails();
        }

        /// <summary>
        /// Presets the basic results without computing anything; ValletorStDev, ValletorStErr and
        /// ValletorStErrSD stay at 0 until they are set or recomputed.
        /// </summary>
        public Statistics(double mean, double standardDeviation, int sampleNumber)
        {
            this._math = new JMath();
            this.InitializeStatisticsDetails();
            this._mean = mean;
            this._standardDeviation = standardDeviation;
            this._sampleNumber = sampleNumber;
        }

        public Statistics(
          double mean,
          double standardDeviation,
          int sampleNumber,
          double ValletorStDev,
          double ValletorStErr,
          double ValletorStErrSD)
        {
            this._math = new JMath();
            this.InitializeStatisticsDetails();
            this._mean = mean;
            this._standardDeviation = standardDeviation;
            this._sampleNumber = sampleNumber;
            this._valletorStDev = ValletorStDev;
            this._valletorStErr = ValletorStErr;
            this._valletorStErrSD = ValletorStErrSD;
        }

        /// <summary>
        /// Public, so calling it again swaps in three zeroed records and discards whatever the
        /// previous ones held.
        /// </summary>
        public void InitializeStatisticsDetails()
        {
            this._manualDetails = new StatisticsDetails();
            this._studentDetails = new StatisticsDetails();
            this._automaticDetails = new StatisticsDetails();
        }

        /// <summary>
        /// Reads the series from input.Data at indices 1 through DataLenght, so Data needs at least
        /// DataLenght + 1 elements and element 0 is ignored. The leave-one-out standard deviations
        /// divide by n − 2, so fewer than 3 points yield NaN for the standard-deviation results.
        /// With 0 points, allocating an array of length −1 throws OverflowException.
        /// </summary>
        public void CalculateStatistics(DataInput input)
        {
            int sampleNumber = input.DataLenght;
            double[] subsample = new double[input.DataLenght - 1];
            double[] pseudoMeans = new double[input.DataLenght];
            double[] pseudoStDevs = new double[input.DataLenght];
            // Row i is the series with element i removed, in the original order; for 2, 4, 6, row
            // 0 is 4, 6 and row 1 is 2, 6.
            double[][] leaveOneOut = JMath.InitializeMatrix(input.DataLenght, input.DataLenght - 1);
            double[] data = new double[input.DataLenght];
            for (int i = 0; i < input.DataLenght; ++i)
                data[i] = input.Data[i + 1];
            // Sample standard deviation (divides by n - 1), like each leave-one-out S_i below;
            // SquareSum returns the sum of squared deviations.
            double standardDeviation = System.Math.Sqrt(this._math.SquareSum(data, 0) / (input.DataLenght - 1));
            double mean = this._math.Average(data);
            for (int i = 0; i < input.DataLenght; ++i)
            {
                int j = 0;
                for (int k = 0; k < input.DataLenght; ++k)
                {
                    if (k != i)
                    {
                        leaveOneOut[i][j] = data[k];
                        ++j;
                    }
                }
            }
            // Copies row i into the reused subsample buffer, then forms both pseudo-values. Worked
            // example with 2, 4, 6: n = 3, mean 4, S = 2. Leaving out 2 gives a mean of 5 and S =
            // √2 ≈ 1.414, so pseudoStDev = 3·2 − 2·1.414 ≈ 3.172.
            for (int i = 0; i < input.DataLenght; ++i)
            {
                for (int j = 0; j <= input.DataLenght - 2; ++j)
                    subsample[j] = leaveOneOut[i][j];
                pseudoStDevs[i] = sampleNumber * standardDeviation - (sampleNumber - 1) * System.Math.Pow(this._math.SquareSum(subsample, 0) / (subsample.Length - 1), 0.5);
                // Pseudo-values of the mean reproduce the data points themselves: in the example,
                // 3·4 − 2·5 = 2, then 4 and 6. For this reason ValletorStErr below equals S/√n.
                pseudoMeans[i] = sampleNumber * mean - (sampleNumber - 1) * this._math.Average(subsample);
            }
            this._mean = mean;
            this._standardDeviation = standardDeviation;
            this._sampleNumber = sampleNumber;
            // The jackknife standard deviation is the plain average of the
            // pseudo-standard-deviations; in the example, (3.172 + 0.343 + 3.172) / 3 ≈ 2.229.
            this._valletorStDev = this._math.Average(pseudoStDevs);
            // Standard error of the mean's pseudo-values, √(sum of squared deviations / (n(n −
            // 1))); in the example √(8 / 6) ≈ 1.155, which is 2/√3.
            this._valletorStErr = System.Math.Pow(this._math.SquareSum(pseudoMeans, 0) / (sampleNumber * (sampleNumber - 1)), 0.5);
            // Same formula on the pseudo-standard-deviations: in the example their deviations from
            // 2.229 square to about 5.335 in total, and √(5.335 / 6) ≈ 0.943.
            this._valletorStErrSD = System.Math.Pow(this._math.SquareSum(pseudoStDevs, 0) / (sampleNumber * (sampleNumber - 1)), 0.5);
            // The null check lets the method run with no subscribers; the event fires only after
            // every result field has been assigned.
            if (this.OnStatisticCalculated == null)
                return;
            this.OnStatisticCalculated();
        }

        /// <summary>
        /// Parameterless callback type used by OnStatisticCalculated.
        /// </summary>
        public delegate void StatisticsCalculatedDelegate();
    }
}
