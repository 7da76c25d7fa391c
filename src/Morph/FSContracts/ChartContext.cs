using System.Drawing;

namespace Morph.FSContracts {
    /// <summary>
    /// What a chart gives its series renderers: orientation, bar layout, index spacing and scroll
    /// offset in pixels, and the layout computed from the plot rectangle, series count and spacing.
    /// </summary>
    internal sealed class ChartContext
    {
        readonly ChartLayout _layout;
        readonly bool _vertical;
        readonly LayoutMode _barLayout;
        readonly double _spacing;
        readonly int _scrollOffset;

        public ChartContext(Rectangle plotRect, int seriesCount, double barSpacing, bool vertical,
                            LayoutMode barLayout, bool supportsNegativeValues, int scrollOffset)
        {
            _layout = new ChartLayout(plotRect, seriesCount, barSpacing, supportsNegativeValues);
            _vertical = vertical;
            _barLayout = barLayout;
            _spacing = barSpacing;
            _scrollOffset = scrollOffset;
        }

        public ChartLayout Layout()     { return _layout; }
        public bool IsVertical()        { return _vertical; }
        public LayoutMode BarLayout()   { return _barLayout; }
        public int ScrollOffset()       { return _scrollOffset; }
        public double BarSpacing()      { return _spacing; }
    }
}
