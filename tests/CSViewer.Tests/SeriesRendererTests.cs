/*
 * Tests chart series drawing by rendering into a bitmap 100 pixels high and checking pixel
 * colours. Renderer sets up a SeriesRenderer with a style, a colour and values. Draw clears the
 * bitmap to white and lets each renderer draw its whole series in turn, so later series paint over
 * earlier ones. RedCount counts pure red pixels in a rectangle.
 */
using System.Drawing;
using System.Linq;
using Morph.FSContracts;
using Xunit;

public class SeriesRendererTests
{
    /// <summary>
    /// Compared as ARGB integers because Color equality also compares names, so a colour read back
    /// from GetPixel never equals Color.Red itself.
    /// </summary>
    static readonly int Red = Color.Red.ToArgb(), Blue = Color.Blue.ToArgb();

    static SeriesRenderer Renderer(ChartContext ctx, ChartStyle style, Color color, params decimal?[] values)
    {
        var r = new SeriesRenderer(ctx);
        r.SetSeriesKind(style);
        r.SetBarColor(color);
        r.SetDataSeries(new DataSeries(values));
        return r;
    }

    static Bitmap Draw(int width, decimal min, decimal max, params SeriesRenderer[] renderers)
    {
        var bmp = new Bitmap(width, 100);
        using (var g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            foreach (var r in renderers)
                r.DrawSeries(g, 0, r.GetDataSeries().Count() - 1, min, max);
        }
        return bmp;
    }

    static int RedCount(Bitmap bmp, Rectangle area)
    {
        return Enumerable.Range(area.Left, area.Width)
                         .Sum(x => Enumerable.Range(area.Top, area.Height).Count(y => bmp.GetPixel(x, y).ToArgb() == Red));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Bars_FillBetweenValueAndZeroLine_NoneForZeroOrMissing(bool vertical)
    {
        // Plot 10..90 on both axes, values -4..4: zero line at 50, 10 pixels a unit; slots 16 wide
        // from 12, 32, 52, 72. Horizontal bars grow right; vertical ones mirror that (row 99 - v).
        var ctx = new ChartContext(new Rectangle(10, 10, 80, 80), 1, 20, vertical, LayoutMode.Grouped, true, 0);
        // Values 4 and -4 give full bars on either side of zero; the 0 and the null must draw
        // nothing.
        var r = Renderer(ctx, ChartStyle.Bar, Color.Red, 4, -4, 0, null);
        r.ComputeBounds();
        var bmp = Draw(100, r.GetLowerBound(), r.GetUpperBound(), r);
        bool On(int index, int v) => bmp.GetPixel(vertical ? index : v, vertical ? 99 - v : index).ToArgb() == Red;

        // Value 4 in the slot at 12 fills 50 up to 89 (50 + 4 × 10 − 1); value -4 in the slot at
        // 32 fills 10 up to 49.
        Assert.True(On(12, 50) && On(27, 89) && On(32, 10) && On(47, 49));
        Assert.False(On(11, 70) || On(28, 70) || On(20, 49) || On(20, 90) || On(40, 50) || On(40, 9));
        // Two filled bars of 16 by 40 pixels make 1280 red pixels, so the zero and missing slots
        // add none.
        Assert.Equal(2 * 16 * 40, RedCount(bmp, new Rectangle(0, 0, 100, 100)));
    }

    [Theory]
    [InlineData(true, 3, 8, 0, 8)]
    [InlineData(true, -5, -2, -5, 0)]
    [InlineData(false, 3, 8, 3, 8)]
    public void ComputeBounds_WidensToZeroWhenNegativesAreSupported(bool negatives, int min, int max, int low, int high)
    {
        var ctx = new ChartContext(new Rectangle(0, 0, 10, 10), 1, 2, true, LayoutMode.Grouped, negatives, 0);
        // The null in the middle is skipped when the bounds are found.
        var r = Renderer(ctx, ChartStyle.Bar, Color.Red, max, null, min);
        r.ComputeBounds();
        // With negatives supported, the range widens to take in zero: 3..8 becomes 0..8 and -5..-2
        // becomes -5..0. Without that support it stays 3..8.
        Assert.Equal(new decimal[] { low, high }, new[] { r.GetLowerBound(), r.GetUpperBound() });
    }

    [Theory]
    // Spacing 40 for two series: slots 32 wide from 4 and 44, grouped bars 16, nested inset 8.
    [InlineData(LayoutMode.Grouped, 16, 20, 16)]
    [InlineData(LayoutMode.Overlaid, 32, 4, 32)]
    [InlineData(LayoutMode.Nested, 32, 12, 16)]
    public void TwoBarSeries_SitAndSizeByLayout(object mode, int width0, int x1, int width1)
    {
        var ctx = new ChartContext(new Rectangle(0, 0, 80, 100), 2, 40, true, (LayoutMode)mode, true, 0);
        var first = Renderer(ctx, ChartStyle.Bar, Color.Red, 5, 5);
        var second = Renderer(ctx, ChartStyle.Bar, Color.Blue, 5, 5);
        second.SetColumnIndex(1);
        // Grouped gives bars 16 wide, with the second at 20 (4 + 16). Overlaid gives both bars 32
        // wide at 4. Nested insets the second by 8, to 12, and halves it to 16. Column 1 sits 40
        // further on.
        Assert.Equal(new[] { 4, width0, x1, width1, x1 + 40 },
                     new[] { first.GetColumnX(0, 0), first.GetBarThickness(), second.GetColumnX(0, 0),
                             second.GetBarThickness(), second.GetColumnX(1, 0) });

        // Values 5 of 0..10 fill rows 50..99; the second series is drawn over the first.
        var bmp = Draw(80, 0, 10, first, second);
        // The pattern repeats every 40 pixels, and blue wins where the bars overlap because the
        // second series is drawn last.
        string Expected(int x) => x >= x1 && x < x1 + width1 ? "b" : x >= 4 && x < 4 + width0 ? "r" : ".";
        string Seen(int x) { var c = bmp.GetPixel(x, 75).ToArgb(); return c == Blue ? "b" : c == Red ? "r" : "."; }
        Assert.Equal(string.Concat(Enumerable.Range(0, 80).Select(x => Expected(x % 40))),
                     string.Concat(Enumerable.Range(0, 80).Select(Seen)));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Line_JoinsNeighboursAndBreaksAtMissingValue(bool vertical)
    {
        // Centres 10, 30, .., 90 at value 2 of 0..4 (pixel 50); index 3 stands alone and gets a dot.
        var ctx = new ChartContext(new Rectangle(0, 0, 100, 100), 1, 20, vertical, LayoutMode.Grouped, true, 0);
        // Indices 0 and 1 are joined, index 2 is a gap, index 3 has no neighbour and gets a dot,
        // and index 4 is empty.
        var r = Renderer(ctx, ChartStyle.Line, Color.Red, 2, 2, null, 2, null);
        r.SetBarWidth(1);
        var bmp = Draw(100, 0, 4, r);
        var seen = Enumerable.Range(1, 9).Select(i => (vertical ? bmp.GetPixel(i * 10, 50) : bmp.GetPixel(50, i * 10)).ToArgb());
        // Pixels 10 to 30 are joined, 40 to 60 are blank, 70 is the lone dot, and 80 and 90 stay
        // blank.
        Assert.Equal("rrr...r..", string.Concat(seen.Select(c => c == Red ? "r" : ".")));
    }

    [Theory]
    [InlineData(ChartStyle.Dot, true, "..r....r..")]
    [InlineData(ChartStyle.Step, true, "rrrrrrrrrr")]
    [InlineData(ChartStyle.Dot, false, "..r....r..")]
    [InlineData(ChartStyle.Step, false, "rrrrrrrrrr")]
    public void DotsAndSteps_MarkEachValue(object style, bool vertical, string expected)
    {
        // Centres 10, 30, 50 at value 2 of 0..4 (pixel 50), sampled 8 and 4 pixels either side.
        var ctx = new ChartContext(new Rectangle(0, 0, 100, 100), 1, 20, vertical, LayoutMode.Grouped, true, 0);
        // Only centres 10 and 50 have values; the slot of the null at 30 must stay blank.
        var r = Renderer(ctx, (ChartStyle)style, Color.Red, 2, null, 2);
        r.SetBarWidth(2);
        var bmp = Draw(100, 0, 4, r);
        var seen = from c in new[] { 10, 50 } from d in new[] { -8, -4, 0, 4, 8 }
                   select (vertical ? bmp.GetPixel(c + d, 50) : bmp.GetPixel(50, c + d)).ToArgb() == Red ? "r" : ".";
        // A dot reaches less than 4 pixels from its centre, so only the middle sample is red
        // ("..r.."). A step covers at least 8 pixels on each side.
        Assert.Equal(expected, string.Concat(seen));
        // Nothing red at all in the slot from 20 to 39, which holds the missing value.
        Assert.Equal(0, RedCount(bmp, vertical ? new Rectangle(20, 0, 20, 100) : new Rectangle(0, 20, 100, 20)));
    }
}
