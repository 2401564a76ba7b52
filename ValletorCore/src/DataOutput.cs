/*
 * Carries two jagged arrays of doubles, named for means and standard deviations, through get/set
 * properties that store and return the assigned array reference without checking it.
 */
using Valletor.Core.Interfaces;

namespace Valletor.Core
{
    public class DataOutput : IDataOutput
    {
        private double[][] _dataGraphMedie;
        private double[][] _dataGraphDeviazioneStandard;

        public double[][] DataGraphMedie
        {
            get => this._dataGraphMedie;
            set => this._dataGraphMedie = value;
        }

        public double[][] DataGraphDeviazioneStandard
        {
            get => this._dataGraphDeviazioneStandard;
            set => this._dataGraphDeviazioneStandard = value;
        }

    }
}
