/*
 * Declares an input made of a data array, its length and an upper limit.
 */
namespace Valletor.Core
{
    public interface IDataInput
    {
        int DataLenght { get; set; }

        double[] Data { get; set; }

        int UpperLimit { get; set; }
    }
}
