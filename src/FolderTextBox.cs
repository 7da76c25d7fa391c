using System.Windows;
using System.Windows.Controls;

/// <summary>
/// The search text box of a folder search.
/// </summary>
internal sealed class FolderTextBox : TextBox {

    public FolderTextBox() {
        VerticalContentAlignment = VerticalAlignment.Center;
    }
}
