/*
 * Carries the two chart data sets of a Student-t sample size determination as jagged double
 * arrays, both null until assigned; unlike the automatic and manual outputs it has no success
 * flag, size, means or error text.
 */
namespace Valletor.Core
{
    public class StudentSampleSizeOutput
    {
        #region Members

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

        #endregion
    }
}
