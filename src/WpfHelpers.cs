/*
 * Independent static helpers for WPF user interfaces that share no state. They cover a
 * drag-distance test and applying a ControlTemplate resource to descendant controls with
 * exclusions. They also refresh an item's control by reflection, snap coordinates to half pixels
 * and read drag or clipboard data without throwing. The rest are a brightness test and multi-line
 * text truncation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Morph.CSContracts.Util;

public static class WpfHelpers
{
    /// <summary>
    /// A null threshold falls back to the system drag distance. Movement that reaches the threshold
    /// on either axis counts: with thresholds of 4, a move from (0,0) to (3,1) gives false, and a
    /// move to (4,0) gives true.
    /// </summary>
    public static bool IsDragBeyondThreshold(Point p1, Point p2, double? minHorizontalDragDistance, double? minVerticalDragDistance)
    {
        if (minHorizontalDragDistance == null)
            minHorizontalDragDistance = SystemParameters.MinimumHorizontalDragDistance;

        if (minVerticalDragDistance == null)
            minVerticalDragDistance = SystemParameters.MinimumVerticalDragDistance;

        return (Math.Abs(p2.X - p1.X) >= minHorizontalDragDistance || Math.Abs(p2.Y - p1.Y) >= minVerticalDragDistance);
    }

    /// <summary>
    /// Every visual descendant of type T whose Name is not excluded gets the template looked up by
    /// key from e. The lookup repeats per control, and FindResource throws if the key cannot be
    /// found.
    /// </summary>
    public static void ApplyTemplateExceptNamed<T>(FrameworkElement e, string templateKey, string[] excludedControlNames) where T : Control
    {
        foreach (var item in WpfUtil.FindVisualChildren<T>(e))
        {
            if (excludedControlNames.Contains(item.Name))
            {
                continue;
            }

            item.Template = (ControlTemplate)e.FindResource(templateKey);
        }
    }

    /// <summary>
    /// Exclusion compares the exact runtime type, so subclasses of an excluded type still receive
    /// the template.
    /// </summary>
    public static void ApplyTemplateExceptTypes<T>(FrameworkElement e, string templateKey,
                                                   Type[] excludedControlTypes) where T : Control
    {
        foreach (var item in WpfUtil.FindVisualChildren<T>(e))
        {
            if (excludedControlTypes.Contains(item.GetType()))
            {
                continue;
            }

            item.Template = (ControlTemplate)e.FindResource(templateKey);
        }
    }

    /// <summary>
    /// Nothing happens when no control is found for the item.
    /// </summary>
    public static void RefreshItemControlByItem(ItemsControl e, object sourceItem, string dataSource)
    {
        var ic = WpfUtil.FindItemControl(e, sourceItem, dataSource, false);

        if (ic != null)
        {
            ReflectionUtil.InvokeInstanceMethod(ic, "UpdateTarget", null);
        }
    }

    public static void RefreshItemControlByIndex(ItemsControl e, int sourceItemIndex, string dataSource)
    {
        var ic = WpfUtil.FindItemControl(e, sourceItemIndex, dataSource, false);
        if (ic != null)
        {
            ReflectionUtil.InvokeInstanceMethod(ic, "UpdateTarget", null);
        }
    }

    public static Rect SnapRectToPixels(Rect r)
    {
        return new Rect(SnapToPixel(r.X), SnapToPixel(r.Y), r.Width, r.Height);
    }

    /// <summary>
    /// Only whole numbers move by half a unit: 10 becomes 10.5, while 10.3 is returned unchanged.
    /// </summary>
    public static double SnapToPixel(double d)
    {
        if (NumberUtil.IsWholeNumber(d))
        {
            return d + 0.5;
        }
        return d;
    }

    /// <summary>
    /// A missing format and any exception, including a failed cast, both yield default(T), so
    /// callers cannot tell absent data from unreadable data.
    /// </summary>
    public static T TryGetData<T>(IDataObject data)
    {
        try
        {
            return data.GetDataPresent(typeof(T)) ? (T)data.GetData(typeof(T)) : default(T);
        }
        catch
        {
            return default(T);
        }
    }

    public static T TryGetDataByFormat<T>(IDataObject data, string format)
    {
        try
        {
            return data.GetDataPresent(format) ? (T)data.GetData(format) : default(T);
        }
        catch
        {
            return default(T);
        }
    }

    /// <summary>
    /// Alpha is ignored, and the threshold is compared against a channel sum whose maximum is 765.
    /// For example, (200,200,149) sums to 549 and counts as dark, while (200,200,150) does not.
    /// </summary>
    public static bool IsDarkColor(Color e)
    {
        return (e.R + e.G + e.B) < 550;
    }

    /// <summary>
    /// Keeps at most the first three lines, each cut to 150 characters with an ellipsis; single-line
    /// text is cut the same way. Null or empty text gives an empty string.
    /// </summary>
    public static string TruncateLines(string text)
    {
        const int MaxCharactersInOneLine = 150;
        if (!string.IsNullOrEmpty(text))
        {
            // These searches only decide whether any line break exists; the split below handles
            // all the separators together.
            var idx = text.IndexOf(Environment.NewLine);
            if (idx == -1)
            {
                idx = text.IndexOf('\n');
            }
            if (idx == -1)
            {
                idx = text.IndexOf('\v');
            }
            if (idx == -1)
            {
                idx = text.IndexOf('\f');
            }
            if (idx == -1)
            {
                idx = text.IndexOf('\r');
            }

            if (idx > -1)
            {
                // Environment.NewLine is listed first so that a two-character line break splits
                // once, rather than leaving an empty line between its halves. Empty lines are
                // kept, lines after the third are dropped without a marker, and the result is
                // rejoined with Environment.NewLine whatever the original separators were.
                var lines = text.Split(new[] { Environment.NewLine, "\n", "\v", "\f", "\r" },
                                       StringSplitOptions.None).Take(3).ToArray();
                for (var i = 0; i <= lines.Length - 1; i++)
                {
                    lines[i] = StringUtil.AbbreviateWithEllipsis(lines[i], MaxCharactersInOneLine);
                }

                return string.Join(Environment.NewLine, lines);
            }
            return StringUtil.AbbreviateWithEllipsis(text, MaxCharactersInOneLine);
        }
        return string.Empty;
    }
}
