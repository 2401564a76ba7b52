/*
 * Runs the whole Valletor pipeline from the command line. It reads a measurement file and loads
 * the first column into a DataInput. It then calls CalculateStatistics, Calculate, Trimming, the
 * automatic and manual sample-size methods and, when the automatic one succeeds, CalculateStudent,
 * printing each result before writing the text report and a PNG means chart. One Statistics object
 * is attached to the Valletor and also handed to the report and the chart, so the figures the
 * Valletor methods leave on it are read back later. Calculate must run before Trimming, and
 * Trimming's output feeds both sample-size methods.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using Valletor.Core;
using Valletor.Core.ValletorExceptions;
using Valletor.Drawing;

namespace Example
{
    /// <summary>
    /// A caller's whole use of both libraries: read the measurements, run every job in a user's
    /// order, print the results and the report, and draw the means chart.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Without a data file the program prints its usage and exits with 1.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Example DATAFILE [virtualSamples=50] [trimmingPercent=5] [manualSampleSize=5] [studentMaxError=5] [alpha=0.05] [chartFile=means.png]");
                return 1;
            }
            // Options are positional, so reaching a later one means giving every earlier one too;
            // a value that does not parse throws and ends the run.
            int virtualSamples = args.Length > 1 ? int.Parse(args[1]) : 50;
            int trimmingPercent = args.Length > 2 ? int.Parse(args[2]) : 5;
            int manualSampleSize = args.Length > 3 ? int.Parse(args[3]) : 5;
            // The invariant culture reads the decimal point the same way on any locale, so 0.05
            // means one twentieth whatever the machine's settings.
            double studentMaxError = args.Length > 4 ? double.Parse(args[4], CultureInfo.InvariantCulture) : 5;
            double alpha = args.Length > 5 ? double.Parse(args[5], CultureInfo.InvariantCulture) : 0.05;
            string chartFile = args.Length > 6 ? args[6] : "means.png";

            // Only the first number of each line is used below.
            double[][] rows = JMath.ReadMatrixFromFile(args[0]);
            // Index 0 stays 0 and holds no measurement: a file of 3 lines gives data of length 4,
            // with the values at indexes 1 to 3.
            double[] data = new double[rows.Length + 1];
            for (int i = 0; i < rows.Length; i++)
                data[i + 1] = rows[i][0];
            DataInput input = new DataInput { Data = data, InputFileName = args[0], UpperLimit = virtualSamples };

            Valletor.Core.Valletor valletor = new Valletor.Core.Valletor();
            Statistics statistics = new Statistics();
            valletor.ValletorStatistics = statistics;

            statistics.CalculateStatistics(input);
            Console.WriteLine("Mean {0:N5}, standard deviation {1:N5}, jackknife standard deviation {2:N5}, jackknife standard error {3:N5}",
                statistics.Mean, statistics.StandardDeviation, statistics.ValletorStDev, statistics.ValletorStErr);
            // The count is a big integer and can exceed what 64 bits hold.
            Console.WriteLine("Possible virtual samples: {0}", valletor.GetMaximunVirtualSampleNumber(input.DataLenght));

            DataOutput charts = valletor.Calculate(input);
            // A percentage above 10 throws ArgumentOutOfRangeException here, and nothing catches
            // it.
            DataOutput trimmed = valletor.Trimming(input, charts, trimmingPercent);
            // Recorded on the shared statistics, which GetReport is given.
            statistics.TrimmingPercentage = trimmingPercent;

            AutoSampleSizeOutput automatic = valletor.CalculateAutoSampleSize(input, trimmed);
            if (automatic.AutomaticSampleSizeSucceded)
                Console.WriteLine("Automatic sample size: {0} (spread {1:N2}% to {2:N2}%)", automatic.AutoSampleSize, automatic.LowMean, automatic.HighMean);
            else
                Console.WriteLine("Automatic sample size: {0}", automatic.ErrorDescription);

            // The method takes the size minus one twice, so the default of 5 passes 4 and 4.
            ManualSampleSizeOutput manual = valletor.CalculateManualSampleSize(input, trimmed.DataGraphMedie, trimmed.DataGraphDeviazioneStandard, manualSampleSize - 1, manualSampleSize - 1);
            if (manual.ManualSampleSizeSucceded)
                Console.WriteLine("Manual sample size: {0} (spread {1:N2}% to {2:N2}%)", manual.ManualSampleSize, manual.LowMean, manual.HighMean);
            else
                Console.WriteLine("Manual sample size: {0}", manual.ErrorDescription);

            // CalculateStudent needs the automatic output, so it runs only after that procedure
            // succeeds; a refused request prints the exception message instead.
            if (automatic.AutomaticSampleSizeSucceded)
            {
                try
                {
                    valletor.CalculateStudent(input, automatic, statistics.StandardDeviation, studentMaxError, alpha);
                    // The size is read from the shared statistics, not from the returned output.
                    Console.WriteLine("Student-t sample size: {0}", statistics.StudentDetails.SampleSize);
                }
                catch (StudentException ex)
                {
                    Console.WriteLine("Student-t sample size: {0}", ex.Message);
                }
            }

            Console.WriteLine();
            Console.WriteLine(new ReportGenerator().GetReport(input, statistics));

            // Falls back to the trimmed means when the automatic output carries none.
            double[][] meansChart = automatic.MeansCharData ?? trimmed.DataGraphMedie;
            // The chart's value range comes from the bounds that Calculate left on the shared
            // statistics.
            Chart chart = new Chart
            {
                Width = 800,
                Height = 500,
                ChartTitle = "Means by sample size",
                Data = meansChart,
                Rows = input.DataLenght - 2,
                Columns = meansChart[0].Length,
                MaxValue = statistics.MaxToGraphAverage,
                MinValue = statistics.MintToGrahAverage,
                ChartFont = new Font("DejaVu Sans", 7)
            };
            // Draw produces ChartImage, so it must run before the image is saved.
            chart.Draw();
            chart.ChartImage.Save(chartFile, ImageFormat.Png);
            Console.WriteLine();
            Console.WriteLine("Means chart written to {0}", chartFile);
            return 0;
        }
    }
}
