using System;
using System.Windows.Controls;

internal static class TextBoxValidator {

    /// <summary>
    /// A blank box fails unless blanks are allowed: the callback runs, the box takes the focus
    /// and the message is shown, in that order.
    /// </summary>
    public static bool Validate(TextBox box, string message, bool allowEmpty, Action onFail) {
        if (allowEmpty || !string.IsNullOrWhiteSpace(box.Text)) {
            return true;
        }
        onFail?.Invoke();
        box.Focus();
        ErrorReporter.WriteError(message, box);
        return false;
    }
}
