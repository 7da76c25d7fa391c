using System;
using System.Windows;

/// <summary>
/// Base of the program's dialogs: errors are shown through ErrorReporter, owned by the dialog.
/// </summary>
internal class DialogWindowBase : Window {

    /// <summary>
    /// A context, when given, is put in front of the exception's message.
    /// </summary>
    protected void ShowError(Exception ex, string context) {
        ErrorReporter.WriteError(string.IsNullOrEmpty(context) ? ex.Message : context + ": " + ex.Message, this);
    }
}
