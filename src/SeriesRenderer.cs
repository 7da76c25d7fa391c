/*
 * Draws one data series onto a System.Drawing Graphics as bars, a line, dots or steps, either
 * vertically or horizontally. The caller sets the series kind, colour, bar width, data and column
 * index, while the chart context passed to the constructor supplies the plot rectangle, bar layout
 * mode, spacing and scroll offset. ComputeBounds derives the series' value range, and DrawSeries
 * dispatches first on kind and then on orientation. Each drawing routine maps every index to a
 * position along the category axis and every value to a pixel along the value axis through
 * CoordinateMapper. Each routine creates and disposes its own brush or pen, and the smoothed
 * routines set smoothing back to None when they finish.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Morph.FSContracts;

internal sealed class SeriesRenderer
{
    string _name = string.Empty;
    public string Name { get { return _name; } set { _name = value; } }

    ChartStyle _kind;
    public ChartStyle GetSeriesKind()              { return _kind; }
    public void SetSeriesKind(ChartStyle e)        { _kind = e; }

    Color _color;
    public Color GetBarColor()                     { return _color; }
    public void SetBarColor(Color e)               { _color = e; }

    /// <summary>
    /// Caps the pen width for lines and steps, and caps the dot diameter at twice this value plus
    /// one.
    /// </summary>
    int _barWidth;
    public int GetBarWidth()                       { return _barWidth; }
    public void SetBarWidth(int e)                 { _barWidth = e; }

    DataSeries _data;
    public DataSeries GetDataSeries()              { return _data; }
    public void SetDataSeries(DataSeries e)        { _data = e; }

    ChartContext _context;
    public ChartContext GetChartContext()          { return _context; }
    /// <summary>
    /// Private, so the context is fixed by the constructor for the renderer's lifetime.
    /// </summary>
    void SetChartContext(ChartContext e)           { _context = e; }

    object _tag;
    public object GetTag()                         { return _tag; }
    public void SetTag(object e)                   { _tag = e; }

    ColumnFormat _format;
    public ColumnFormat GetColumnFormat()          { return _format; }
    public void SetColumnFormat(ColumnFormat e)    { _format = e; }

    /// <summary>
    /// Position of this series within a shared slot; it drives the grouped and nested offsets in
    /// OffsetForColumn and the nested shrink in GetBarThickness.
    /// </summary>
    int _columnIndex;
    public int GetColumnIndex()                    { return _columnIndex; }
    public void SetColumnIndex(int e)              { _columnIndex = e; }

    /// <summary>
    /// Written only by ComputeBounds; both stay zero until it runs.
    /// </summary>
    decimal _lowerBound;
    decimal _upperBound;

    public decimal GetLowerBound()                 { return _lowerBound; }
    public decimal GetUpperBound()                 { return _upperBound; }

    /// <summary>
    /// The data series is not set here, yet ComputeBounds and every drawing routine read it, so
    /// SetDataSeries is expected to come first.
    /// </summary>
    public SeriesRenderer(ChartContext e)
    {
        SetChartContext(e);
        SetBarColor(Color.SteelBlue);
    }

    /// <summary>
    /// If the series reports no minimum or no maximum, both bounds become 0. When the layout
    /// supports negative values, the range is stretched to include zero: min 5 and max 20 give
    /// 0..20, while min -3 and max 8 stay -3..8. Otherwise the raw minimum and maximum are used.
    /// </summary>
    public void ComputeBounds()
    {
        if (!GetDataSeries().MaxValue().HasValue || !GetDataSeries().MinValue().HasValue)
        {
            _lowerBound = 0;
            _upperBound = 0;
            return;
        }

        _lowerBound = GetChartContext().Layout().SupportsNegativeValues()
                          ? Math.Min(0, GetDataSeries().MinValue().Value)
                          : GetDataSeries().MinValue().Value;
        _upperBound = GetChartContext().Layout().SupportsNegativeValues()
                          ? Math.Max(0, GetDataSeries().MaxValue().Value)
                          : GetDataSeries().MaxValue().Value;

        // Exchanges the bounds if the lower one ends up above the upper one, so callers can rely
        // on lower <= upper.
        if (_lowerBound > _upperBound)
            Morph.CSContracts.Util.HelperUtil.Swap(ref _lowerBound, ref _upperBound);
    }

    /// <summary>
    /// firstVisible and lastVisible form an inclusive index range. minVal and maxVal are the
    /// value-axis range handed to the mapper, not this renderer's own bounds. A kind other than the
    /// four tested here draws nothing.
    /// </summary>
    public void DrawSeries(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        if (GetSeriesKind() == ChartStyle.Bar)
        {
            this.DrawBars(graph, firstVisible, lastVisible, minVal, maxVal);
        }
        else if (GetSeriesKind() == ChartStyle.Line)
        {
            this.DrawLine(graph, firstVisible, lastVisible, minVal, maxVal);
        }
        else if (GetSeriesKind() == ChartStyle.Dot)
        {
            this.DrawDots(graph, firstVisible, lastVisible, minVal, maxVal);
        }
        else if (GetSeriesKind() == ChartStyle.Step)
        {
            this.DrawSteps(graph, firstVisible, lastVisible, minVal, maxVal);
        }
    }

    void DrawBars(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        if (GetChartContext().IsVertical())
        {
            this.DrawVerticalBars(graph, firstVisible, lastVisible, minVal, maxVal);
            return;
        }

        this.DrawHorizontalBars(graph, firstVisible, lastVisible, minVal, maxVal);
    }

    void DrawVerticalBars(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        // With negative support, bars grow from zero, so negative values extend to the other side
        // of the baseline; without it, they grow from minVal, the far end of the axis.
        var baseValue = GetChartContext().Layout().SupportsNegativeValues() ? decimal.Zero : minVal;
        var baseRect = GetChartContext().Layout().PlotRect();
        var baseY = (int)CoordinateMapper.MapValueToY(baseValue, minVal, maxVal, baseRect.Top, baseRect.Height);

        var aBrush = new SolidBrush(GetBarColor());

        for (int i = firstVisible; i <= lastVisible; i++)
        {
            var value = GetDataSeries().ValueAt(i);

            // Missing values and zeros are skipped, since a zero would only be a flat sliver on
            // the baseline.
            if (!value.HasValue || value.Value == 0)
                continue;

            var xcoord = GetColumnX(i, firstVisible);
            var thickness = GetBarThickness();
            var plotRect = GetChartContext().Layout().PlotRect();
            var ycoord = (int)CoordinateMapper.MapValueToY(value.Value, minVal, maxVal, plotRect.Top,
                                                           plotRect.Height);

            // The bar spans from the value's y to the baseline y; for a negative value, ycoord
            // lies on the other side of baseY from a positive one.
            graph.FillRectangle(aBrush, RectangleUtil.FromEdges(xcoord, ycoord, xcoord + thickness, baseY));
        }

        aBrush.Dispose();
    }

    void DrawHorizontalBars(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        var baseValue = GetChartContext().Layout().SupportsNegativeValues() ? decimal.Zero : minVal;
        var baseRect = GetChartContext().Layout().PlotRect();
        // Mirrors DrawVerticalBars with the axes swapped: the baseline is an x coordinate, bars
        // run from baseX to the value's x, and thickness runs along y.
        var baseX = (int)CoordinateMapper.MapValueToX(baseValue, minVal, maxVal, baseRect.Left, baseRect.Width);

        var aBrush = new SolidBrush(GetBarColor());

        for (int i = firstVisible; i <= lastVisible; i++)
        {
            var value = GetDataSeries().ValueAt(i);

            if (!value.HasValue || value.Value == 0)
                continue;

            var pos = GetColumnY(i, firstVisible);
            var thickness = GetBarThickness();
            var plotRect = GetChartContext().Layout().PlotRect();
            var xcoord = (int)CoordinateMapper.MapValueToX(value.Value, minVal, maxVal, plotRect.Left,
                                                           plotRect.Width);

            graph.FillRectangle(aBrush, RectangleUtil.FromEdges(baseX, pos, xcoord, pos + thickness));
        }

        aBrush.Dispose();
    }

    /// <summary>
    /// Grouped bars use the group width and overlaid bars fill the whole slot. Any other mode
    /// narrows the slot by the inset on both sides for each column index, with a floor of 1. For
    /// example, slot 20 and inset 3 give 20 - 2*3*2 = 8 for column 2, while column 4 gives -4,
    /// which is clamped to 1.
    /// </summary>
    public int GetBarThickness()
    {
        var layout = GetChartContext().Layout();

        if (GetChartContext().BarLayout() == LayoutMode.Grouped)
            return layout.GroupedBarWidth();

        if (GetChartContext().BarLayout() == LayoutMode.Overlaid)
            return layout.SlotWidth();

        int thickness = layout.SlotWidth() - GetColumnIndex() * layout.NestedBarInset() * 2;
        if (thickness < 1) thickness = 1;
        return thickness;
    }

    /// <summary>
    /// The slot centre, shifted by the scroll offset, minus half the slot width gives the slot's
    /// left edge; OffsetForColumn then moves this series' bar within that slot.
    /// </summary>
    public int GetColumnX(int index, int firstVisible)
    {
        var layout = GetChartContext().Layout();
        int pos = (int)CoordinateMapper.MapIndexToPosition(index, firstVisible,
                                                           layout.PlotRect().Left + GetChartContext().ScrollOffset(),
                                                           GetChartContext().BarSpacing())
                  - layout.SlotWidth() / 2;

        return OffsetForColumn(pos);
    }

    /// <summary>
    /// Same as GetColumnX, but along the vertical axis, returning the slot's top edge.
    /// </summary>
    public int GetColumnY(int index, int firstVisible)
    {
        var layout = GetChartContext().Layout();
        int pos = (int)CoordinateMapper.MapIndexToPosition(index, firstVisible,
                                                           layout.PlotRect().Top + GetChartContext().ScrollOffset(),
                                                           GetChartContext().BarSpacing())
                  - layout.SlotWidth() / 2;

        return OffsetForColumn(pos);
    }

    /// <summary>
    /// Grouped bars sit side by side, with column k starting k group widths into the slot. Nested
    /// bars move in by one inset per column, which matches the two-sided shrink in GetBarThickness
    /// and keeps them centred, clamped at the slot centre. For example, pos 100, slot 20 and inset
    /// 3 give 106 for column 2, but column 4 would reach 112 and is clamped to 110. Other modes
    /// leave pos unchanged.
    /// </summary>
    int OffsetForColumn(int pos)
    {
        var layout = GetChartContext().Layout();

        if (GetChartContext().BarLayout() == LayoutMode.Grouped)
        {
            pos += layout.GroupedBarWidth() * GetColumnIndex();
        }
        else if (GetChartContext().BarLayout() == LayoutMode.Nested)
        {
            int center = pos + layout.SlotWidth() / 2;
            pos += GetColumnIndex() * layout.NestedBarInset();
            if (pos > center) pos = center;
        }

        return pos;
    }

    void DrawLine(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        if (GetChartContext().IsVertical())
            this.DrawVerticalLine(graph, firstVisible, lastVisible, minVal, maxVal);
        else this.DrawHorizontalLine(graph, firstVisible, lastVisible, minVal, maxVal);
    }

    /// <summary>
    /// The pen width is the smaller of half the spacing and the bar width, with a floor of 1.
    /// Isolated points get radius 2 at width 1, and a radius equal to the width otherwise. For
    /// example, spacing 10 and bar width 3 give lineWidth 5, so diameter 3 and radius 3.
    /// </summary>
    void DrawVerticalLine(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        int lineWidth = (int)(GetChartContext().BarSpacing() / 2.0);
        int diameter = lineWidth < GetBarWidth() ? lineWidth : GetBarWidth();
        if (diameter < 1) diameter = 1;
        int pointRadius = (diameter == 1 ? 2 : diameter);

        if (diameter > 1)
        {
            // Anti-aliasing is switched on only for thicker pens, and the end of the method sets
            // the mode to None rather than to whatever it was before.
            graph.SmoothingMode = SmoothingMode.AntiAlias;
        }

        var aPen = new Pen(GetBarColor(), diameter){StartCap = LineCap.Round, EndCap = LineCap.Round};
        var aBrush = new SolidBrush(GetBarColor());

        int? oldPos = null;
        int? oldY = null;
        bool nextHasValue = false;

        // firstIndex keeps the mapping anchored to the original first visible index. The loop
        // range then widens by one on each side, within the series, so segments reach neighbours
        // just off screen instead of stopping at the edge.
        int firstIndex = firstVisible;
        if (firstVisible > 0) firstVisible--;
        if (lastVisible < GetDataSeries().Count() - 1) lastVisible++;

        for (int i = firstVisible; i <= lastVisible; i++)
        {
            var value = GetDataSeries().ValueAt(i);

            // A missing value clears the previous point, so no segment bridges the gap.
            if (!value.HasValue)
            {
                oldPos = null;
                oldY = null;
                continue;
            }

            if (i < GetDataSeries().Count() - 1)
            {
                nextHasValue = GetDataSeries().ValueAt(i + 1).HasValue;
            }

            var plotRect = GetChartContext().Layout().PlotRect();
            var pos = (int)CoordinateMapper.MapIndexToPosition(i, firstIndex,
                                                               plotRect.Left + GetChartContext().ScrollOffset(),
                                                               GetChartContext().BarSpacing());
            var ypos = (int)CoordinateMapper.MapValueToY(value.Value, minVal, maxVal, plotRect.Top, plotRect.Height);

            // A point with a previous neighbour is joined to it. A point with no previous
            // neighbour and no value after it is isolated, so it is drawn as a filled circle to
            // stay visible. A point that starts a run draws nothing itself, because the next
            // segment covers it.
            if (i > 0 && oldPos.HasValue && oldY.HasValue)
            {
                graph.DrawLine(aPen, new Point(oldPos.Value, oldY.Value), new Point(pos, ypos));
            }
            else if (!nextHasValue)
            {
                graph.FillEllipse(aBrush, RectangleUtil.FromEdges(pos - pointRadius, ypos - pointRadius,
                                                                  pos + pointRadius, ypos + pointRadius));
            }

            oldPos = pos;
            oldY = ypos;
        }

        if (diameter > 1)
        {
            graph.SmoothingMode = SmoothingMode.None;
        }

        aBrush.Dispose();
        aPen.Dispose();
    }

    /// <summary>
    /// Mirrors DrawVerticalLine with the axes swapped: indices advance down from the plot top, and
    /// values map along x.
    /// </summary>
    void DrawHorizontalLine(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        int lineWidth = (int)(GetChartContext().BarSpacing() / 2.0);
        int diameter = lineWidth < GetBarWidth() ? lineWidth : GetBarWidth();
        if (diameter < 1) diameter = 1;
        int pointRadius = (diameter == 1 ? 2 : diameter);

        if (diameter > 1)
        {
            graph.SmoothingMode = SmoothingMode.AntiAlias;
        }

        var aPen = new Pen(GetBarColor(), diameter){StartCap = LineCap.Round, EndCap = LineCap.Round};
        var aBrush = new SolidBrush(GetBarColor());

        int? oldPos = null;
        int? oldX = null;
        bool nextHasValue = false;

        int firstIndex = firstVisible;
        if (firstVisible > 0) firstVisible--;
        if (lastVisible < GetDataSeries().Count() - 1) lastVisible++;

        for (int i = firstVisible; i <= lastVisible; i++)
        {
            var value = GetDataSeries().ValueAt(i);

            if (!value.HasValue)
            {
                oldPos = null;
                oldX = null;
                continue;
            }

            if (i < GetDataSeries().Count() - 1)
            {
                nextHasValue = GetDataSeries().ValueAt(i + 1).HasValue;
            }

            var plotRect = GetChartContext().Layout().PlotRect();
            var pos = (int)CoordinateMapper.MapIndexToPosition(i, firstIndex,
                                                               plotRect.Top + GetChartContext().ScrollOffset(),
                                                               GetChartContext().BarSpacing());
            var xpos = (int)CoordinateMapper.MapValueToX(value.Value, minVal, maxVal, plotRect.Left, plotRect.Width);

            if (i > 0 && oldPos.HasValue && oldX.HasValue)
            {
                graph.DrawLine(aPen, new Point(oldX.Value, oldPos.Value), new Point(xpos, pos));
            }
            else if (!nextHasValue)
            {
                graph.FillEllipse(aBrush, RectangleUtil.FromEdges(xpos - pointRadius, pos - pointRadius,
                                                                  xpos + pointRadius, pos + pointRadius));
            }

            oldPos = pos;
            oldX = xpos;
        }

        if (diameter > 1)
        {
            graph.SmoothingMode = SmoothingMode.None;
        }

        aBrush.Dispose();
        aPen.Dispose();
    }

    void DrawDots(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        if (GetChartContext().IsVertical())
            this.DrawVerticalDots(graph, firstVisible, lastVisible, minVal, maxVal);
        else this.DrawHorizontalDots(graph, firstVisible, lastVisible, minVal, maxVal);
    }

    /// <summary>
    /// The range is not widened here, unlike the line routines, because dots are independent and
    /// have no segments crossing the edges. For example, spacing 12 and bar width 4 give lineWidth
    /// 6 and a cap of 9, so the diameter is 6.
    /// </summary>
    void DrawVerticalDots(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        var lineWidth = (int)(GetChartContext().BarSpacing() / 2.0);
        // Dots are capped at a diameter of twice the bar width plus one; the ellipse below is
        // drawn with radius diameter / 2, so dots shrink with the spacing below that cap.
        var maxDiameter = GetBarWidth() * 2 + 1;
        var diameter = lineWidth < maxDiameter ? lineWidth : maxDiameter;
        if (diameter < 1) diameter = 1;

        if (diameter > 1)
        {
            graph.SmoothingMode = SmoothingMode.AntiAlias;
        }

        var aBrush = new SolidBrush(GetBarColor());

        for (int i = firstVisible; i <= lastVisible; i++)
        {
            var value = GetDataSeries().ValueAt(i);

            if (!value.HasValue)
                continue;

            var plotRect = GetChartContext().Layout().PlotRect();
            var pos = (int)CoordinateMapper.MapIndexToPosition(i, firstVisible,
                                                               plotRect.Left + GetChartContext().ScrollOffset(),
                                                               GetChartContext().BarSpacing());
            var ypos = (int)CoordinateMapper.MapValueToY(value.Value, minVal, maxVal, plotRect.Top, plotRect.Height);

            // A one-pixel dot is filled as a 1x1 rectangle, since diameter / 2 would be 0 and give
            // edges with no extent.
            if (diameter == 1)
                graph.FillRectangle(aBrush, pos, ypos, 1, 1);
            else
            {
                graph.FillEllipse(aBrush,
                                  RectangleUtil.FromEdges(pos - diameter / 2, ypos - diameter / 2,
                                                          pos + diameter / 2, ypos + diameter / 2));
            }
        }

        if (diameter > 1)
        {
            graph.SmoothingMode = SmoothingMode.None;
        }

        aBrush.Dispose();
    }

    /// <summary>
    /// Mirrors DrawVerticalDots with index positions along y and values along x.
    /// </summary>
    void DrawHorizontalDots(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        var lineWidth = (int)(GetChartContext().BarSpacing() / 2.0);
        var maxDiameter = GetBarWidth() * 2 + 1;
        var diameter = lineWidth < maxDiameter ? lineWidth : maxDiameter;
        if (diameter < 1) diameter = 1;

        if (diameter > 1)
        {
            graph.SmoothingMode = SmoothingMode.AntiAlias;
        }

        var aBrush = new SolidBrush(GetBarColor());

        for (int i = firstVisible; i <= lastVisible; i++)
        {
            var value = GetDataSeries().ValueAt(i);

            if (!value.HasValue)
                continue;

            var plotRect = GetChartContext().Layout().PlotRect();
            var pos = (int)CoordinateMapper.MapIndexToPosition(i, firstVisible,
                                                               plotRect.Top + GetChartContext().ScrollOffset(),
                                                               GetChartContext().BarSpacing());
            var xpos = (int)CoordinateMapper.MapValueToX(value.Value, minVal, maxVal, plotRect.Left, plotRect.Width);

            if (diameter == 1)
                graph.FillRectangle(aBrush, xpos, pos, 1, 1);
            else
            {
                graph.FillEllipse(aBrush,
                                  RectangleUtil.FromEdges(xpos - diameter / 2, pos - diameter / 2,
                                                          xpos + diameter / 2, pos + diameter / 2));
            }
        }

        if (diameter > 1)
        {
            graph.SmoothingMode = SmoothingMode.None;
        }

        aBrush.Dispose();
    }

    void DrawSteps(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        if (GetChartContext().IsVertical())
        {
            this.DrawVerticalSteps(graph, firstVisible, lastVisible, minVal, maxVal);
            return;
        }

        this.DrawHorizontalSteps(graph, firstVisible, lastVisible, minVal, maxVal);
    }

    /// <summary>
    /// Each value is drawn as a flat segment one spacing wide, centred on its index position at the
    /// value's height. The pen width follows the same rule as the line routines, with no
    /// anti-aliasing.
    /// </summary>
    void DrawVerticalSteps(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        int lineWidth = (int)(GetChartContext().BarSpacing() / 2.0);
        int diameter = lineWidth < GetBarWidth() ? lineWidth : GetBarWidth();
        if (diameter < 1) diameter = 1;

        var aBrush = new SolidBrush(GetBarColor());
        var aPen = new Pen(GetBarColor(), diameter);

        for (var i = firstVisible; i <= lastVisible; i++)
        {
            var value = GetDataSeries().ValueAt(i);

            if (!value.HasValue)
                continue;

            var plotRect = GetChartContext().Layout().PlotRect();
            var pos = (int)CoordinateMapper.MapIndexToPosition(i, firstVisible,
                                                               plotRect.Left + GetChartContext().ScrollOffset(),
                                                               GetChartContext().BarSpacing());
            var ypos = (int)CoordinateMapper.MapValueToY(value.Value, minVal, maxVal, plotRect.Top, plotRect.Height);

            // The cast applies to BarSpacing before the integer halving: spacing 9.7 gives 9 / 2 =
            // 4, so the step runs from pos-4 to pos+4. Any spacing below 2 gives a half-width of
            // 0, so the step collapses to one pixel.
            var stepStart = pos - (int)GetChartContext().BarSpacing() / 2;
            var stepEnd = pos + (int)GetChartContext().BarSpacing() / 2;

            if (stepStart == stepEnd)
                graph.FillRectangle(aBrush, pos, ypos, 1, 1);
            else
                graph.DrawLine(aPen, new Point(stepStart, ypos), new Point(stepEnd, ypos));
        }

        aBrush.Dispose();
        aPen.Dispose();
    }

    /// <summary>
    /// Mirrors DrawVerticalSteps with the axes swapped: each step is a vertical segment at the
    /// value's x, spanning one spacing around the index position.
    /// </summary>
    void DrawHorizontalSteps(Graphics graph, int firstVisible, int lastVisible, decimal minVal, decimal maxVal)
    {
        int lineWidth = (int)(GetChartContext().BarSpacing() / 2.0);
        int diameter = lineWidth < GetBarWidth() ? lineWidth : GetBarWidth();
        if (diameter < 1) diameter = 1;

        var aBrush = new SolidBrush(GetBarColor());
        var aPen = new Pen(GetBarColor(), diameter);

        for (var i = firstVisible; i <= lastVisible; i++)
        {
            var value = GetDataSeries().ValueAt(i);

            if (!value.HasValue)
                continue;

            var plotRect = GetChartContext().Layout().PlotRect();
            var pos = (int)CoordinateMapper.MapIndexToPosition(i, firstVisible,
                                                               plotRect.Top + GetChartContext().ScrollOffset(),
                                                               GetChartContext().BarSpacing());
            var xpos = (int)CoordinateMapper.MapValueToX(value.Value, minVal, maxVal, plotRect.Left, plotRect.Width);

            var stepStart = pos - (int)GetChartContext().BarSpacing() / 2;
            var stepEnd = pos + (int)GetChartContext().BarSpacing() / 2;

            if (stepStart == stepEnd)
                graph.FillRectangle(aBrush, xpos, pos, 1, 1);
            else
                graph.DrawLine(aPen, new Point(xpos, stepStart), new Point(xpos, stepEnd));
        }

        aBrush.Dispose();
        aPen.Dispose();
    }
}
