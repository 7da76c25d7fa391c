using System.Windows;
using System.Windows.Controls;

/// <summary>
/// The export dialog's header: one line saying what the dialog asks for.
/// </summary>
internal sealed class ExportHeaderPanel : Border {

    public ExportHeaderPanel() {
        Child = new TextBlock {
            Text = "Choose the format, the file to write and the fields to export.",
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(2d),
        };
    }
}
