using System.Windows;
using System.Windows.Controls;

/// <summary>
/// The extension choice of a folder search; its items are the extensions as text.
/// </summary>
internal sealed class FolderComboBox : ComboBox {

    public FolderComboBox() {
        VerticalContentAlignment = VerticalAlignment.Center;
    }
}
