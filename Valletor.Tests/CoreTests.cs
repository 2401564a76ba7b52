using System;
using System.IO;
using Valletor.Core;
using Xunit;

namespace Valletor.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ReadMatrixFromFileReturnsOneRowALine()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllLines(file, new[] { "1 2.5 3", "4 5 -6" });
            try
            {
                double[][] matrix = JMath.ReadMatrixFromFile(file);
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
            Assert.Equal("100891344545564193334812497256", new Valletor.Core.Valletor().GetMaximunVirtualSampleNumber(100).ToString());
        }

        [Fact]
        public void TrimmingRejectsAPercentageAboveTen()
        {
            DataInput input = Fixture.Input(30, 50);
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            DataOutput output = valletor.Calculate(input);
            Assert.Throws<ArgumentOutOfRangeException>(() => valletor.Trimming(input, output, 11));
        }

        [Fact]
        public void ManualSampleSizeReportsTheChosenSizeOrAnError()
        {
            DataInput input = Fixture.Input(30, 50);
            Valletor.Core.Valletor valletor = Fixture.NewValletor();
            DataOutput output = valletor.Calculate(input);

            ManualSampleSizeOutput manual = valletor.CalculateManualSampleSize(input, output.DataGraphMedie, output.DataGraphDeviazioneStandard, 4, 4);
            Assert.True(manual.ManualSampleSizeSucceded);
            Assert.Equal(5, manual.ManualSampleSize);
            Assert.Equal(5, valletor.ValletorStatistics.ManualDetails.SampleSize);
            Assert.True(manual.LowMean < manual.HighMean);

            ManualSampleSizeOutput outside = valletor.CalculateManualSampleSize(input, output.DataGraphMedie, output.DataGraphDeviazioneStandard, 40, 40);
            Assert.False(outside.ManualSampleSizeSucceded);
            Assert.NotEqual("", outside.ErrorDescription);
        }

        [Fact]
        public void RandomizeFillsWholeNumbersBelowTheLimit()
        {
            double[] data = new double[500];
            new JMath().Randomize(data, 7);
            Assert.All(data, value => Assert.True(value >= 0 && value <= 6 && value == System.Math.Floor(value)));
            Assert.Contains(6.0, data);
        }
    }
}
