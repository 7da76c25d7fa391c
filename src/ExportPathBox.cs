using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

/// <summary>
/// Text box for a file path, with the file filter and default extension (with its dot) of the
/// files it takes. A double-click picks the file in a file dialog.
/// </summary>
internal sealed class ExportPathBox : TextBox {

    #region Properties

    public string GetFilter() => filter;
    public void SetFilter(string e) => filter = e;

    public string GetDefaultExtension() => defaultExtension;
    public void SetDefaultExtension(string e) => defaultExtension = e;

    #endregion
    #region Methods

    /// <summary>
    /// The path must be given and lie in a folder that exists. When addExtension is set, a path
    /// without an extension gets the default one.
    /// </summary>
    public bool Validate(bool addExtension, Action onFail) {
        if (!TextBoxValidator.Validate(this, "Enter the path of the file.", false, onFail)) {
            return false;
        }
        try {
            string folder = Path.GetDirectoryName(Path.GetFullPath(Text));
            if (!Directory.Exists(folder)) {
                throw new DirectoryNotFoundException("The folder " + folder + " does not exist.");
            }
        } catch (Exception ex) {
            onFail?.Invoke();
            Focus();
            ErrorReporter.WriteError(ex.Message, this);
            return false;
        }
        if (addExtension && string.IsNullOrEmpty(Path.GetExtension(Text))) {
            Text += GetDefaultExtension();
        }
        return true;
    }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e) {
        base.OnMouseDoubleClick(e);
        string folder = string.Empty;
        try {
            folder = Path.GetDirectoryName(Text);
        } catch (ArgumentException) {
            // A blank or malformed path opens the dialog in its own start folder.
        }
        string path = DialogHelper.ShowOpenFileDialog(null, GetFilter(), folder, Morph.CSContracts.Util.FileSystemUtil.SafeGetFileName(Text), false, Window.GetWindow(this));
        if (!string.IsNullOrEmpty(path)) {
            Text = path;
        }
    }

    #endregion
    #region Fields

    private string filter = string.Empty;
    private string defaultExtension = string.Empty;

    #endregion
}
