using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using App.Ui;

/// <summary>
/// Builds timers and the small elements that code-built views are made of.
/// </summary>
internal static class TimerFactory
{
    public static DispatcherTimer CreateTimer(int milliseconds, bool start, EventHandler tick)
    {
        var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
        timer.Tick += tick;
        if (start)
        {
            timer.Start();
        }
        return timer;
    }

    public static StackPanel CreatePanel(Orientation orientation, Brush background, object toolTip)
    {
        return new StackPanel { Orientation = orientation, Background = background, ToolTip = toolTip };
    }

    public static Image CreateImage(ImageSource source, double width, double height, Thickness margin,
        HorizontalAlignment horizontal, VerticalAlignment vertical, object toolTip)
    {
        return new Image { Source = source, Width = width, Height = height, Margin = margin,
            HorizontalAlignment = horizontal, VerticalAlignment = vertical, ToolTip = toolTip };
    }

    public static TextBlock CreateTextBlock(string text, Thickness margin, HorizontalAlignment horizontal,
        VerticalAlignment vertical, bool bold, bool trim, bool wrap, object toolTip)
    {
        return new TextBlock { Text = text, Margin = margin, HorizontalAlignment = horizontal, VerticalAlignment = vertical,
            FontWeight = bold ? FontWeights.Bold : FontWeights.Normal,
            TextTrimming = trim ? TextTrimming.CharacterEllipsis : TextTrimming.None,
            TextWrapping = wrap ? TextWrapping.Wrap : TextWrapping.NoWrap, ToolTip = toolTip };
    }

    /// <summary>
    /// A null width lets the box size to its container.
    /// </summary>
    public static TextBox CreateTextBox(string text, double? width, double height, Thickness margin,
        HorizontalAlignment horizontal, VerticalAlignment vertical, object toolTip, bool isReadOnly)
    {
        return new TextBox { Text = text, Width = width ?? double.NaN, Height = height, Margin = margin,
            HorizontalAlignment = horizontal, VerticalAlignment = vertical, ToolTip = toolTip, IsReadOnly = isReadOnly };
    }

    public static DragCheckBox Create(string text, bool isChecked, Thickness margin, object toolTip,
        HorizontalAlignment horizontal, VerticalAlignment vertical, RoutedEventHandler checkedHandler, RoutedEventHandler uncheckedHandler)
    {
        var checkBox = new DragCheckBox { Content = text, IsChecked = isChecked, Margin = margin, ToolTip = toolTip,
            HorizontalAlignment = horizontal, VerticalAlignment = vertical };
        checkBox.Checked += checkedHandler;
        checkBox.Unchecked += uncheckedHandler;
        return checkBox;
    }
}
