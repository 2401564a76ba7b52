/*
 * Exercises Valletor.Core end to end on small data. It covers file reading, the big-integer count
 * of virtual samples, the sample and jackknife statistics, the means chart from Calculate,
 * Trimming, the automatic, manual and Student-t sample sizes, the text report and JMath's printing
 * and random helpers. Most tests build 12 or 30 generated measurements through Fixture, whose Data
 * leaves index 0 unused, and a Valletor that owns a fresh Statistics. Results are then read both
 * from the returned outputs and from that shared Statistics. In the charts, row r holds sample
 * size r + 2.
 */
using System;
using System.IO;
using System.Linq;
using Valletor.Core;
using Valletor.Core.ValletorExceptions;
using Xunit;

namespace Valletor.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ReadMatrixFromFileReturnsOneRowALine()
        {
            // A fresh GUID name keeps repeated or parallel runs from sharing the file, and the
            // finally block removes it even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllLines(file, new[] { "1 2.5 3", "4 5 -6" });
            try
            {
                double[][] matrix = JMath.ReadMatrixFromFile(file);
                // Each line becomes one row, split on spaces, with the decimal and the negative
                // value read as written.
                Assert.Equal(new[] { 1, 2.5, 3 }, matrix[0]);
                Assert.Equal(new[] { 4, 5, -6.0 }, matrix[1]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MaximumVirtualSampleNumberIsExactBeyondSixtyFourBits()
        {
            // With 100 measurements the count has 30 digits, beyond the 20 digits of the largest
            // 64-bit unsigned value, so only an exact big-integer result can match.
            Assert.Equal("100891344545564193334812497256", new Valletor.Core.Valletor().GetMaximunVirtualSampleNumber(100).ToString());
        }

        [Fact]
        public void CalculateStatisticsGivesSampleAndJackknifeFigures()
        {
            // Index 0 is not a measurement. The eight values 2, 4, 4, 4, 5, 5, 7, 9 sum to 40,
            // giving mean 5, and their squared deviations sum to 32, giving the sample standard
            // deviation √(32 / 7) ≈ 2.13809.
            DataInput input = new DataInput { Data = new double[] { 0, 2, 4, 4, 4, 5, 5, 7, 9 } };
            Statistics statistics = new Statistics();
            bool raised = false;
            // The handler records whether the jackknife figures are already set when the event
            // fires, so it proves the event comes after them.
            statistics.OnStatisticCalculated += () => raised = statistics.ValletorStErr > 0;
            statistics.CalculateStatistics(input);

            Assert.True(raised);
            // Nine slots less the unused index 0.
            Assert.Equal(8, statistics.SampleNumber);
            Assert.Equal(5, statistics.Mean, 5);
            Assert.Equal(2.13809, statistics.StandardDeviation, 5);
            // For the mean, the jackknife standard error equals s / √n: 2.13809 / √8 ≈ 0.75593.
            Assert.Equal(statistics.StandardDeviation / System.Math.Sqrt(8), statistics.ValletorStErr, 10);
            Assert.Equal(0.75593, statistics.ValletorStErr, 5);
            Assert.Equal(2.25204, statistics.ValletorStDev, 5);
        }

        [Fact]
        public void CalculateChartsRowRAsSizeRPlusTwo()
        {
            // Twelve measurements drawn with seed 7, and twenty virtual samples.
            DataInput input = Fixture.Input(12, 20);
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            DataOutput output = valletor.Calculate(input);

            double[] values = input.Data.Skip(1).ToArray();
            // Row 0 is sample size 2, so each of its twenty columns must be the average of two
            // measurements with different values.
            for (int column = 0; column < input.UpperLimit; column++)
            {
                double mean = output.DataGraphMedie[0][column];
                Assert.Contains(values, a => values.Any(b => a != b && System.Math.Abs((a + b) / 2 - mean) < 1e-9));
            }
            // No row has every column equal to the mean of all twelve values, so no row draws the
            // whole sample.
            double allValuesMean = values.Average();
            Assert.DoesNotContain(output.DataGraphMedie, row => row.Take(input.UpperLimit).All(m => System.Math.Abs(m - allValuesMean) < 1e-9));
            // Calculate leaves the chart bounds on the Statistics attached to the Valletor.
            Assert.True(valletor.ValletorStatistics.MaxToGraphAverage > valletor.ValletorStatistics.MintToGrahAverage);

            // An input without Data is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => valletor.Calculate(new DataInput { UpperLimit = 20 }));

            // Three values have six orders, fewer than the ten virtual samples asked for.
            DataInput few = Fixture.Input(3, 10);
            // The run goes on a background thread, so that if Calculate does not return, the test
            // fails after 20 seconds instead of hanging, and the thread does not keep the process
            // alive.
            System.Threading.Thread calculation = new System.Threading.Thread(() => valletor.Calculate(few)) { IsBackground = true };
            calculation.Start();
            Assert.True(calculation.Join(TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void TrimmingReplacesExtremesAndRejectsAPercentageAboveTen()
        {
            DataInput input = Fixture.Input(30, 50);
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            DataOutput output = valletor.Calculate(input);
            // Five percent on fifty virtual samples lowers the highest mean in row 0.
            DataOutput trimmed = valletor.Trimming(input, output, 5);
            Assert.True(trimmed.DataGraphMedie[0].Max() < output.DataGraphMedie[0].Max());
            // Percentages above ten are refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => valletor.Trimming(input, output, 11));

            // Columns 0 to 9 hold the ten virtual samples; column 10 is not filled.
            double[][] row = { new double[] { 1, 5, 5, 5, 5, 5, 5, 5, 5, 9, 0 } };
            // Ten percent of ten samples means the 1 and the 9 at the ends are both replaced,
            // leaving every trimmed column at 5, while column 10, at UpperLimit, stays 0.
            DataOutput small = valletor.Trimming(new DataInput { DataLenght = 1, UpperLimit = 10 }, new DataOutput { DataGraphMedie = row, DataGraphDeviazioneStandard = row }, 10);
            Assert.Equal(new double[] { 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 0 }, small.DataGraphMedie[0]);

            // The extremes are searched from the start index, even when a larger or smaller value lies before it.
            Assert.Equal(2, valletor.Math.FindMinValuePosition(new double[] { 1, 5, 3, 4 }, 1));
            Assert.Equal(2, valletor.Math.FindMaxValuePosition(new double[] { 9, 5, 7, 4 }, 1));
        }

        [Fact]
        public void AutomaticSampleSizeAgreesWithItsDetails()
        {
            DataInput input = Fixture.Input(30, 50);
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            AutoSampleSizeOutput automatic = Fixture.Automatic(valletor, input);

            // The error description becomes the failure message if the procedure does not succeed.
            Assert.True(automatic.AutomaticSampleSizeSucceded, automatic.ErrorDescription);
            Assert.Equal(valletor.ValletorStatistics.AutomaticDetails.SampleSize, automatic.AutoSampleSize);
            Assert.True(automatic.LowMean < automatic.HighMean);
            // Row AutoSampleSize − 2 holds that size, and its first UpperLimit columns, 0 to 49,
            // give the maximum and mean standard deviation stored in AutomaticDetails.
            double[] sizeRow = automatic.StandardDeviationCharData[automatic.AutoSampleSize - 2];
            Assert.Equal(sizeRow.Take(input.UpperLimit).Max(), valletor.ValletorStatistics.AutomaticDetails.StandardDeviationMax);
            Assert.Equal(sizeRow.Take(input.UpperLimit).Average(), valletor.ValletorStatistics.AutomaticDetails.StandardDeviationAverage, 10);
        }

        [Fact]
        public void AutomaticSampleSizeFailsWhenTheFitOnlyWorsens()
        {
            DataInput input = Fixture.Input(12, 20);
            // Means that rise for two rows and then settle: each longer left line fits worse.
            double[][] settling = JMath.InitializeMatrix(input.DataLenght, input.UpperLimit + 1);
            for (int r = 0; r < settling.Length; r++)
                for (int j = 0; j < settling[r].Length; j++)
                    settling[r][j] = System.Math.Min(r, 3) + 1;
            DataOutput output = new DataOutput { DataGraphMedie = settling, DataGraphDeviazioneStandard = settling };

            // The matrix goes straight to CalculateAutoSampleSize, without Calculate or Trimming.
            AutoSampleSizeOutput automatic = Fixture.NewValletor().CalculateAutoSampleSize(input, output);
            Assert.False(automatic.AutomaticSampleSizeSucceded);
            Assert.Equal("The automatic procedure cannot succed", automatic.ErrorDescription);
        }

        [Fact]
        public void ManualSampleSizeReportsTheChosenSizeOrAnError()
        {
            DataInput input = Fixture.Input(30, 50);
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            DataOutput output = valletor.Calculate(input);

            // Passing 4 and 4 selects sample size 5, one more than the arguments.
            ManualSampleSizeOutput manual = valletor.CalculateManualSampleSize(input, output.DataGraphMedie, output.DataGraphDeviazioneStandard, 4, 4);
            Assert.True(manual.ManualSampleSizeSucceded);
            Assert.Equal(5, manual.ManualSampleSize);
            Assert.Equal(5, valletor.ValletorStatistics.ManualDetails.SampleSize);
            Assert.True(manual.LowMean < manual.HighMean);
            // Unlike the automatic details, the manual averages skip column 0: with 50 virtual
            // samples they cover columns 1 to 49 of row 3.
            double[] sizeRow = output.DataGraphMedie[5 - 2];
            Assert.Equal(sizeRow.Skip(1).Take(input.UpperLimit - 1).Average(), valletor.ValletorStatistics.ManualDetails.MeanAverage, 10);
            double[] deviationRow = output.DataGraphDeviazioneStandard[5 - 2];
            Assert.Equal(deviationRow.Skip(1).Take(input.UpperLimit - 1).Average(), valletor.ValletorStatistics.ManualDetails.StandardDeviationAverage, 10);

            // Arguments of 40 ask for far more than the 30 measurements, and the procedure reports
            // failure with a description instead of throwing.
            ManualSampleSizeOutput outside = valletor.CalculateManualSampleSize(input, output.DataGraphMedie, output.DataGraphDeviazioneStandard, 40, 40);
            Assert.False(outside.ManualSampleSizeSucceded);
            Assert.NotEqual("", outside.ErrorDescription);
        }

        [Fact]
        public void StudentSampleSizeIsTheSmallestWithinTheAcceptedError()
        {
            DataInput input = Fixture.Input(30, 50);
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            AutoSampleSizeOutput automatic = Fixture.Automatic(valletor, input);

            // A standard deviation of 10, an accepted error of 5 and alpha 0.05 give sample size
            // 18.
            StudentSampleSizeOutput student = valletor.CalculateStudent(input, automatic, 10, 5, 0.05);
            Assert.Equal(18, valletor.ValletorStatistics.StudentDetails.SampleSize);
            // As with the automatic size, row 18 − 2 = 16 supplies the maximum and mean standard
            // deviation held in StudentDetails.
            double[] sizeRow = automatic.StandardDeviationCharData[18 - 2];
            Assert.Equal(sizeRow.Take(input.UpperLimit).Max(), valletor.ValletorStatistics.StudentDetails.StandardDeviationMax);
            Assert.Equal(sizeRow.Take(input.UpperLimit).Average(), valletor.ValletorStatistics.StudentDetails.StandardDeviationAverage, 10);
            // Column UpperLimit + 20, here 70, lies beyond the virtual samples, yet it is filled
            // in row 16 of the returned means chart.
            Assert.NotEqual(0, student.MeansCharData[18 - 2][input.UpperLimit + 20]);
            Assert.NotNull(student.MeansCharData);
            // The Student table gives 2.11 for 18 at alpha 0.05.
            Assert.Equal(2.11, Student.GetStudent().GetTStudentValue(18, 0.05));
        }

        [Fact]
        public void StudentSampleSizeRejectsWhatItCannotAnswer()
        {
            DataInput input = Fixture.Input(30, 50);
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            // With a null automatic output, each bad request still raises StudentException: a
            // negative standard deviation, a zero error, an error of 3.7 whose message ends with
            // (29), and an error of 0.1.
            Assert.Throws<StudentException>(() => valletor.CalculateStudent(input, null, -1, 5, 0.05));
            Assert.Throws<StudentException>(() => valletor.CalculateStudent(input, null, 10, 0, 0.05));
            StudentException beyond = Assert.Throws<StudentException>(() => valletor.CalculateStudent(input, null, 10, 3.7, 0.05));
            Assert.EndsWith("(29)", beyond.Message);
            Assert.Throws<StudentException>(() => valletor.CalculateStudent(input, null, 10, 0.1, 0.05));
        }

        [Fact]
        public void ReportHoldsEverySectionOfAFullRun()
        {
            DataInput input = Fixture.Input(30, 50);
            // The report echoes this name in its first section.
            input.InputFileName = "measures.txt";
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            Statistics statistics = valletor.ValletorStatistics;
            // This is the full order a caller runs: statistics, trimming percentage, Calculate
            // with 5 percent Trimming and the automatic size, then manual and Student-t, all
            // leaving results on the one Statistics.
            statistics.CalculateStatistics(input);
            statistics.TrimmingPercentage = 5;
            AutoSampleSizeOutput automatic = Fixture.Automatic(valletor, input);
            // Here the manual size reads the automatic output's charts rather than Calculate's.
            valletor.CalculateManualSampleSize(input, automatic.MeansCharData, automatic.StandardDeviationCharData, 4, 4);
            valletor.CalculateStudent(input, automatic, 10, 5, 0.05);

            string report = new ReportGenerator().GetReport(input, statistics);
            foreach (string heading in new[] { "Name of the opened file: measures.txt", "SAMPLING UNITS:", "SAMPLE STATISTICS", "JACKKNIFE STATISTICS",
                "CONFIGURATION", "RESULTS:", "Means chart", "Student-t sample size determination", "Manual sample size determination" })
                Assert.Contains(heading, report);
            Assert.Contains(string.Format("mean: {0:N5}", statistics.Mean), report);
            Assert.Contains(string.Format("Automatic sample size: {0} ", automatic.AutoSampleSize), report);
            Assert.Contains(string.Format("Up-left line: y = {0:N5} + {1:N5} * x", statistics.IntAS, statistics.SloAS), report);
            Assert.Contains("Student-t sample size: 18", report);
            Assert.Contains("Manual sample size: 5 ", report);
            // The report's last character is an asterisk.
            Assert.EndsWith("*", report);

            // A bare IStatistics with no run recorded produces an empty report.
            Assert.Equal("", new ReportGenerator().GetReport(input, new IStatistics()));
        }

        [Fact]
        public void PrintVectorAndMatrixWriteTheValuesBetweenTwoRules()
        {
            // Console.Out is swapped for a StringWriter and restored in finally, so later tests
            // write to the real console even if printing throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                JMath.PrintVector(new[] { 1.5, 2.25 });
                JMath.PrintMatrix(new[] { new[] { 3.0, 4.0 } }, 1, 2);
            }
            finally
            {
                Console.SetOut(console);
            }
            // Rules are 25 dashes ending in \n, and vector values are printed in N2, one per \n
            // line. The matrix prints N5 values, each followed by a space, and ends its row with
            // Environment.NewLine, so the two line endings differ on Windows.
            string rule = "-------------------------\n";
            Assert.Equal(rule + string.Format("{0:N2}\n{1:N2}\n", 1.5, 2.25) + rule
                + rule + string.Format("{0:N5} {1:N5} ", 3.0, 4.0) + Environment.NewLine + rule, output.ToString());
        }

        [Fact]
        public void RandomizeFillsWholeNumbersBelowTheLimit()
        {
            double[] data = new double[500];
            // A limit of 7 must give whole numbers from 0 to 6 across the 500 draws, with 7
            // excluded and 6 occurring at least once.
            new JMath().Randomize(data, 7);
            Assert.All(data, value => Assert.True(value >= 0 && value <= 6 && value == System.Math.Floor(value)));
            Assert.Contains(6.0, data);
        }
    }
}
