using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Morph.CSContracts.Localization;

/// <summary>
/// Small window with a message and a Cancel button that cancels the given token and closes it.
/// </summary>
internal sealed class BusyDialog : Window
{
    private readonly CancellationTokenSource _cancellation;
    private DispatcherTimer _timer;
    private bool _isClosed;
    private bool _closedByCode;

    private event EventHandler ClosedHandlers;

    public BusyDialog(string message, Window owner, CancellationTokenSource cancellation)
    {
        _cancellation = cancellation;
        Owner = owner;
        Title = message;
        WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
        WindowStyle = WindowStyle.ToolWindow;
        ResizeMode = ResizeMode.NoResize;
        SizeToContent = SizeToContent.WidthAndHeight;
        ShowInTaskbar = false;

        var panel = new StackPanel { Margin = new Thickness(15), MinWidth = 250 };
        panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
        panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 14, Margin = new Thickness(0, 10, 0, 10) });
        var cancelButton = new Button
        {
            Content = Localizer.Localize("Cancel"),
            MinWidth = 75,
            IsCancel = true,
            HorizontalAlignment = HorizontalAlignment.Right,
            // Without a token there is nothing to cancel.
            IsEnabled = cancellation != null
        };
        cancelButton.Click += CancelButton_Click;
        panel.Children.Add(cancelButton);
        Content = panel;
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        _cancellation.Cancel();
        CloseDialog();
    }

    /// <summary>
    /// Shows the dialog without blocking; it closes itself after the given milliseconds unless it
    /// was closed before.
    /// </summary>
    public void ShowWithTimeout(int timeout)
    {
        _timer = TimerFactory.CreateTimer(timeout, true, (s, e) => CloseDialog());
        Show();
    }

    /// <summary>
    /// Closing a dialog that is already closed does nothing.
    /// </summary>
    public void CloseDialog()
    {
        _timer?.Stop();
        if (!_isClosed)
        {
            _closedByCode = true;
            Close();
        }
    }

    protected override void OnClosed(EventArgs e)
    {
        _isClosed = true;
        _timer?.Stop();
        // A close by the user (the close box or Alt+F4) cancels the token as Cancel does.
        if (!_closedByCode)
        {
            _cancellation?.Cancel();
        }
        base.OnClosed(e);
        ClosedHandlers?.Invoke(this, e);
    }

    public void AddClosed(EventHandler handler)
    {
        ClosedHandlers += handler;
    }
}
