/*
 * A plain record holding one set of summary values: a sample size, and the average, maximum and
 * minimum of the mean and of the standard deviation. Every field starts at zero and is exposed
 * through get/set properties that accept any value without checks.
 */
using Valletor.Core.Interfaces;

namespace Valletor.Core
{
    public class StatisticsDetails : IStatisticsDetails
    {
        private int _sampleSize = 0;
        private double _meanAverage = 0.0;
        private double _meanMax = 0.0;
        private double _meanMin = 0.0;
        private double _standardDeviationAverage = 0.0;
        private double _standardDeviationMax = 0.0;
        private double _standardDeviationMin = 0.0;

        public int SampleSize
        {
            get => this._sampleSize;
            set => this._sampleSize = value;
        }

        public double MeanAverage
        {
            get => this._meanAverage;
            set => this._meanAverage = value;
        }

        public double MeanMax
        {
            get => this._meanMax;
            set => this._meanMax = value;
        }

        public double MeanMin
        {
            get => this._meanMin;
            set => this._meanMin = value;
        }

        public double StandardDeviationAverage
        {
            get => this._standardDeviationAverage;
            set => this._standardDeviationAverage = value;
        }

        public double StandardDeviationMax
        {
            get => this._standardDeviationMax;
            set => this._standardDeviationMax = value;
        }

        public double StandardDeviationMin
        {
            get => this._standardDeviationMin;
            set => this._standardDeviationMin = value;
        }

        /// <summary>
        /// Leaves all values at their zero initializers; Statistics creates three of these per
        /// instance, for its automatic, manual and Student records.
        /// </summary>
        public StatisticsDetails()
        {
        }
    }
}
