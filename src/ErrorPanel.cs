using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

/// <summary>
/// A strip showing one error message in red; a message too long for it shows in full as tool tip.
/// </summary>
internal sealed class ErrorPanel : Border {

    public ErrorPanel() {
        Background = Brushes.MistyRose;
        Child = text;
    }

    public string Message {
        get => text.Text;
        set {
            text.Text = value;
            ToolTip = value;
        }
    }

    private readonly TextBlock text = new TextBlock {
        Foreground = Brushes.DarkRed,
        TextTrimming = TextTrimming.CharacterEllipsis,
        VerticalAlignment = VerticalAlignment.Center,
        Margin = new Thickness(10d, 0d, 3d, 0d),
    };
}
