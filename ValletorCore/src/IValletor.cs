/*
 * Internal contract: a Statistics property, an IntX count from a data length, and Calculate and
 * Trimming steps that produce a DataOutput.
 */
using Oyster.Math;

namespace Valletor.Core
{
    internal interface IValletor
    {
        Statistics ValletorStatistics { get; set; }

        IntX GetMaximunVirtualSampleNumber(int dataLength);

        DataOutput Calculate(DataInput input);

        DataOutput Trimming(DataInput input, DataOutput output, int percentage);
    }
}
