/*
 * Declares one summary record: a sample size plus the average, maximum and minimum of both the
 * mean and the standard deviation.
 */
namespace Valletor.Core
{
    public interface IStatisticsDetails
    {
        int SampleSize { get; set; }

        double MeanAverage { get; set; }

        double MeanMax { get; set; }

        double MeanMin { get; set; }

        double StandardDeviationAverage { get; set; }

        double StandardDeviationMax { get; set; }

        double StandardDeviationMin { get; set; }
    }
}
