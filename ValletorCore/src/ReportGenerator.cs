/*
 * Builds a plain-text report from a data input and a statistics object in fixed sections: a header
 * with the current date, time and input file name, the sampling units, sample and jackknife
 * statistics, configuration, and then the automatic, Student-t and manual sample size results.
 * GetReport computes nothing itself; it reads values from the Statistics object and its three
 * detail objects and formats them. Lines end either with CRLF written into the format strings or
 * with Environment.NewLine from AppendLine.
 */
using System;
using Valletor.Core.Interfaces;
using System.Text;

namespace Valletor.Core
{
    public class ReportGenerator: IReportGenerator
    {

        #region Public Methods

        /// <summary>
        /// Returns the report text, or an empty string when statistics is not exactly a Statistics.
        /// Any exception raised while building, including one from a null input or a null
        /// statistics, stops the report early, and its message is appended to the text built so
        /// far, so the caller gets text rather than an exception.
        /// </summary>
        public string GetReport(DataInput input, IStatistics statistics)
        {
            StringBuilder report = new StringBuilder(500);

            try
            {
                // GetType().Equals compares the exact runtime type, so a subclass of Statistics or
                // any other IStatistics implementation skips the whole body and yields an empty
                // string.
                if (statistics.GetType().Equals(typeof(Statistics)))
                {
                    Statistics s = (Statistics)statistics;

                    report.AppendLine("************************************************************************************************************************************************************");
                    report.AppendLine("Date: " + DateTime.Now.ToString("dd/MM/yyyy"));
                    report.AppendLine("Time: " + DateTime.Now.ToString("HH:mm:ss"));

                    report.AppendLine("Name of the opened file: " + input.InputFileName);
                    report.AppendLine("************************************************************************************************************************************************************");

                    report.AppendLine("");
                    report.AppendLine("SAMPLING UNITS:");

                    // Starts at index 1, so Data[0] is never listed: with Data of length 4, only
                    // Data[1] to Data[3] are printed, and a length of 0 or 1 prints no units.
                    for (int index = 1; index < input.Data.Length; index++)
                    {
                        // N5 gives five decimals with the current culture's group separator, e.g.
                        // 1234.5 prints as 1,234.50000 under an en-US culture.
                        report.AppendFormat("{0:N5}\r\n", input.Data[index]);
                    }

                    report.AppendLine("");


                    report.AppendLine("SAMPLE STATISTICS");
                    report.AppendFormat("mean: {0:N5}\r\n", s.Mean);
                    report.AppendFormat("standard deviation: {0:N5}\r\n", s.StandardDeviation);
                    // N2 prints the count with two decimals, e.g. 12 appears as 12.00.
                    report.AppendFormat("number: {0:N2}\r\n", s.SampleNumber);

                    report.AppendLine("");
                    report.AppendLine("JACKKNIFE STATISTICS");
                    report.AppendFormat("standard deviation: {0:N5}\r\n", s.ValletorStDev);
                    report.AppendFormat("standard error: {0:N5}\r\n", s.ValletorStErr);

                    report.AppendLine("");
                    report.AppendLine("CONFIGURATION");

                    report.AppendLine("Virtual samples number: " + input.UpperLimit.ToString());
                    // AppendFormat adds no line break here; the following AppendLine with an empty
                    // string ends this line.
                    report.AppendFormat("Trimming: {0:N5}", s.TrimmingPercentage);
                    report.AppendLine("");
                    report.AppendLine("************************************************************************************************************************************************************");

                    report.AppendLine("RESULTS:");
                    report.AppendLine("************************************************************************************************************************************************************");

                    report.AppendFormat("Automatic sample size: {0} \r\n", s.AutomaticDetails.SampleSize);

                    report.AppendLine("");
                    report.AppendLine("Means chart");
                    // Each line is written as constant plus coefficient times x: the first
                    // argument fills the constant term and the second the x coefficient, while the
                    // two right lines print only a constant.
                    report.AppendFormat("Up-left line: y = {0:N5} + {1:N5} * x \r\n", s.IntAS, s.SloAS);
                    report.AppendFormat("Down-left line: y = {0:N5} + {1:N5} * x \r\n", s.IntBS, s.SloBS);
                    report.AppendFormat("Up-right line: y = {0:N5} \r\n", s.AD);
                    report.AppendFormat("Down-right line: y = {0:N5} \r\n", s.BD);

                    report.AppendLine("");
                    // The 0.###E+0 format prints one leading digit, up to three decimals with
                    // trailing zeros dropped, and a signed exponent, e.g. 12345.678 becomes
                    // 1.235E+4 and 0.00123 becomes 1.23E-3.
                    report.AppendFormat("Average mean: {0}\r\n", s.AutomaticDetails.MeanAverage.ToString("0.###E+0"));
                    report.AppendFormat("Maximum mean: {0}\r\n", s.AutomaticDetails.MeanMax.ToString("0.###E+0"));
                    report.AppendFormat("Minimum mean: {0}\r\n", s.AutomaticDetails.MeanMin.ToString("0.###E+0"));

                    report.AppendFormat("Average standard deviation: {0}\r\n", s.AutomaticDetails.StandardDeviationAverage.ToString("0.###E+0"));
                    report.AppendFormat("Maximum standard deviation: {0}\r\n", s.AutomaticDetails.StandardDeviationMax.ToString("0.###E+0"));
                    report.AppendFormat("Minimum standard deviation: {0}\r\n", s.AutomaticDetails.StandardDeviationMin.ToString("0.###E+0"));

                    report.AppendLine("************************************************************************************************************************************************************");
                    report.AppendLine("Student-t sample size determination");
                    report.AppendLine("");

                    // N0 rounds to a whole number with group separators, e.g. 1500 prints as 1,500
                    // under an en-US culture.
                    report.AppendFormat("Student-t sample size: {0}\r\n", s.StudentDetails.SampleSize.ToString("N0"));
                    report.AppendFormat("Alpha: {0:N2}\r\n", s.StudentAlpha);
                    report.AppendFormat("Maximum accepted error: {0}\r\n", s.StudentMaxAcceptedError.ToString("0.###E+0"));

                    report.AppendFormat("Average mean: {0}\r\n", s.StudentDetails.MeanAverage.ToString("0.###E+0"));
                    report.AppendFormat("Maximum mean: {0}\r\n", s.StudentDetails.MeanMax.ToString("0.###E+0"));
                    report.AppendFormat("Minimum mean: {0}\r\n", s.StudentDetails.MeanMin.ToString("0.###E+0"));

                    report.AppendFormat("Average standard deviation: {0}\r\n", s.StudentDetails.StandardDeviationAverage.ToString("0.###E+0"));
                    report.AppendFormat("Maximum standard deviation: {0}\r\n", s.StudentDetails.StandardDeviationMax.ToString("0.###E+0"));
                    report.AppendFormat("Minimum standard deviation: {0}\r\n", s.StudentDetails.StandardDeviationMin.ToString("0.###E+0"));


                    report.AppendLine("************************************************************************************************************************************************************");

                    report.AppendLine("Manual sample size determination");
                    report.AppendLine("");

                    report.AppendFormat("Manual sample size: {0} \r\n", s.ManualDetails.SampleSize.ToString("N0"));

                    report.AppendLine("");
                    report.AppendFormat("Average mean: {0}\r\n", s.ManualDetails.MeanAverage.ToString("0.###E+0"));
                    report.AppendFormat("Maximum mean: {0}\r\n", s.ManualDetails.MeanMax.ToString("0.###E+0"));
                    report.AppendFormat("Minimum mean: {0}\r\n", s.ManualDetails.MeanMin.ToString("0.###E+0"));

                    report.AppendFormat("Average standard deviation: {0}\r\n", s.ManualDetails.StandardDeviationAverage.ToString("0.###E+0"));
                    report.AppendFormat("Maximum standard deviation: {0}\r\n", s.ManualDetails.StandardDeviationMax.ToString("0.###E+0"));
                    report.AppendFormat("Minimum standard deviation: {0}\r\n", s.ManualDetails.StandardDeviationMin.ToString("0.###E+0"));

                    // AppendFormat is used instead of AppendLine, so the report ends on this star
                    // line with no trailing line break.
                    report.AppendFormat("************************************************************************************************************************************************************");
                }
            }
            catch (Exception ex)
            {
                // The message follows whatever sections were already appended, with no separator
                // or line break before it, so a failed report shows its partial text and then the
                // error.
                report.Append(ex.Message);
            }

            return report.ToString();
        }

        #endregion
    }
}
