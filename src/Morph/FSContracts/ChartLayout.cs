using System.Drawing;

namespace Morph.FSContracts {
    /// <summary>
    /// Bar geometry of one chart: each index gets a slot of four fifths of the spacing (at least 1
    /// pixel); grouped bars split the slot between the series, nested bars shrink by the inset on
    /// each side per series so the innermost one keeps a share of the slot.
    /// </summary>
    internal sealed class ChartLayout
    {
        readonly Rectangle _plotRect;
        readonly int _seriesCount;
        readonly int _slotWidth;
        readonly bool _negatives;

        public ChartLayout(Rectangle plotRect, int seriesCount, double spacing, bool supportsNegativeValues)
        {
            _plotRect = plotRect;
            _seriesCount = seriesCount;
            _slotWidth = System.Math.Max(1, (int)(spacing * 4 / 5));
            _negatives = supportsNegativeValues;
        }

        public bool SupportsNegativeValues()    { return _negatives; }
        public Rectangle PlotRect()             { return _plotRect; }
        public int SlotWidth()                  { return _slotWidth; }
        public int GroupedBarWidth()            { return System.Math.Max(1, _slotWidth / _seriesCount); }
        public int NestedBarInset()             { return _slotWidth / (2 * _seriesCount); }
    }
}
