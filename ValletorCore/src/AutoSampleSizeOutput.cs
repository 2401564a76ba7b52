/*
 * Holds the outcome of an automatic sample size determination: a success flag, the chosen size, a
 * low and a high mean, an error text and two jagged arrays of chart data. Each value sits behind a
 * plain get/set property with no checks, so nothing keeps the flag consistent with the other
 * values.
 */
namespace Valletor.Core
{
    public class AutoSampleSizeOutput
    {
        #region Members

        /// <summary>
        /// Until a caller sets them, the flag reads false, the size and both means read zero, the
        /// error text is empty and both chart arrays are null, so readers must test the arrays for
        /// null before indexing them.
        /// </summary>
        bool _automaticSampleSizeSucceded = false;
        int _autoSampleSize = 0;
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

        public bool AutomaticSampleSizeSucceded
        {
            get { return _automaticSampleSizeSucceded; }
            set { _automaticSampleSizeSucceded = value; }
        }

        public int AutoSampleSize
        {
            get { return _autoSampleSize; }
            set { _autoSampleSize = value; }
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
