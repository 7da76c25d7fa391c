using System;
using System.Windows;

/// <summary>
/// Shows error messages in a message box. The Showing handlers run before the box opens and the
/// Closed handlers after it closes, so other windows can be disabled meanwhile.
/// </summary>
internal static class ErrorReporter
{
    private static event EventHandler Showing;

    private static event EventHandler Closed;

    public static void AddShowingHandler(EventHandler handler)
    {
        Showing += handler;
    }

    public static void AddClosedHandler(EventHandler handler)
    {
        Closed += handler;
    }

    public static void ShowError(string message)
    {
        WriteError(message, null);
    }

    /// <summary>
    /// The box is owned by the window holding the owner element, when there is one.
    /// </summary>
    public static void WriteError(string message, DependencyObject owner)
    {
        Showing?.Invoke(null, EventArgs.Empty);
        Window window = owner == null ? null : Window.GetWindow(owner);
        if (window != null)
        {
            MessageBox.Show(window, message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else
        {
            MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        Closed?.Invoke(null, EventArgs.Empty);
    }
}
