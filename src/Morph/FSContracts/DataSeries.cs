using System.Linq;

namespace Morph.FSContracts {
    /// <summary>
    /// The values of one series by index; null marks a missing value. MinValue and MaxValue skip
    /// missing values and are null when there is none.
    /// </summary>
    internal sealed class DataSeries
    {
        readonly decimal?[] _values;

        public DataSeries(params decimal?[] values)
        {
            _values = values;
        }

        public int Count()              { return _values.Length; }
        public decimal? ValueAt(int i)  { return _values[i]; }
        public decimal? MinValue()      { return _values.Min(); }
        public decimal? MaxValue()      { return _values.Max(); }
    }
}
