/*
 * Declares the contract for turning a data input and its statistics into report text.
 */
namespace Valletor.Core.Interfaces
{
    public interface IReportGenerator
    {
        string GetReport(DataInput input, IStatistics statistics);
    }
}
