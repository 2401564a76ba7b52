/*
 * Declares an output made of two settable jagged arrays of doubles.
 */
namespace Valletor.Core
{
    public interface IDataOutput
    {
        double[][] DataGraphMedie { get; set; }

        double[][] DataGraphDeviazioneStandard { get; set; }

    }
}
