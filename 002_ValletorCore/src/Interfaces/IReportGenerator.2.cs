namespace Valletor.Core.Interfaces
{
    interface IReportGenerator
    {
        /// <summary>
        /// Builds a text report from the input data and the computed statistics.
        /// </summary>
        string GetReport(DataInput input, IStatistics statistics);
    }
}
