/*
 * Holds the outcome of a manual sample size determination: a success flag, the manual size, a low
 * and a high mean, an error text and two jagged arrays of chart data. Every value is a plain
 * get/set property with no validation, so the flag and the other values are only as consistent as
 * the code that fills them.
 */
namespace Valletor.Core
{
    public class ManualSampleSizeOutput
    {
        #region Members

        /// <summary>
        /// Defaults apply until assignment: false for the flag, zero for the size and means, an
        /// empty error text and null for both chart arrays, which must therefore be checked for
        /// null before use.
        /// </summary>
        bool _manualSampleSizeSucceded=false;
        int _manualSampleSize = 0;
        double _lowMean = 0;
        double _highMean = 0;
        string _errorDescription = "";
        double[][] _meansChartData = null;
        double[][] _standardDeviationCharData = null;

        #endregion

        #region Accessors

        public double[][] StandardDeviationCharData
        {
            get { return _standardDeviationCharData; }
            set { _standardDeviationCharData = value; }
        }

        public double[][] MeansCharData
        {
            get { return _meansChartData; }
            set { _meansChartData = value; }
        }

        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        public bool ManualSampleSizeSucceded
        {
            get { return _manualSampleSizeSucceded; }
            set { _manualSampleSizeSucceded = value; }
        }

        public int ManualSampleSize
        {
            get { return _manualSampleSize; }
            set { _manualSampleSize = value; }
        }

        public double LowMean
        {
            get { return _lowMean; }
            set { _lowMean = value; }
        }

        public double HighMean
        {
            get { return _highMean; }
            set { _highMean = value; }
        }

        #endregion
    }
}
