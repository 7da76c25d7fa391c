/*
 * Keeps one shared busy dialog and the hooks that run around it in static fields. ShowBusyDialog
 * closes any dialog still tracked, calls Open on the owner window if it implements IViewLifecycle,
 * runs the before-show hook and then shows a new BusyDialog. CloseBusyDialog reverses those steps
 * in the same order and then clears the tracked dialog. The owner window and both hooks need to be
 * set before a show or close for them to take part.
 */
using System;
using System.Threading;
using System.Windows;
using App.Ui;

internal static partial class DialogHost
{
    private static Window _ownerWindow;
    private static Action _beforeShow;
    private static Action _afterClose;
    private static BusyDialog _busyDialog;

    public static Window GetOwnerWindow()
    {
        return _ownerWindow;
    }

    public static void SetOwnerWindow(Window window)
    {
        _ownerWindow = window;
    }

    public static Action GetBeforeShow()
    {
        return _beforeShow;
    }

    public static void SetBeforeShow(Action action)
    {
        _beforeShow = action;
    }

    public static Action GetAfterClose()
    {
        return _afterClose;
    }

    public static void SetAfterClose(Action action)
    {
        _afterClose = action;
    }

    public static void ShowBusyDialog(string message, CancellationTokenSource cancellation, Window owner, int timeout)
    {
        // Closes a dialog that is still tracked so that _busyDialog only ever refers to the newest
        // one.
        if (_busyDialog != null)
        {
            _busyDialog.CloseDialog();
        }
        IViewLifecycle view = GetOwnerWindow() as IViewLifecycle;
        if (view != null)
        {
            view.Open();
        }
        GetBeforeShow()?.Invoke();
        // A null owner falls back to the window set through SetOwnerWindow, which may itself be
        // null.
        if (owner == null)
        {
            owner = GetOwnerWindow();
        }
        _busyDialog = new BusyDialog(message, owner, cancellation);
        _busyDialog.AddClosed(OnBusyDialogClosed);
        // Any positive timeout goes to ShowWithTimeout and returns there; zero or a negative value
        // takes the ShowDialog path.
        if (timeout > 0)
        {
            _busyDialog.ShowWithTimeout(timeout);
            return;
        }
        _busyDialog.ShowDialog();
    }

    public static void CloseBusyDialog()
    {
        IViewLifecycle view = GetOwnerWindow() as IViewLifecycle;
        if (view != null)
        {
            view.Close();
        }
        GetAfterClose()?.Invoke();
        if (_busyDialog != null)
        {
            _busyDialog.CloseDialog();
        }
        // The field is cleared even when no dialog was open, so IsBusyDialogOpen reports false
        // after any close.
        _busyDialog = null;
    }

    public static bool IsBusyDialogOpen()
    {
        return _busyDialog != null;
    }
}
