namespace Morph.FSContracts {
    /// <summary>
    /// Display format of the column a series comes from; SeriesRenderer only carries it.
    /// </summary>
    internal sealed class ColumnFormat
    {
    }
}
