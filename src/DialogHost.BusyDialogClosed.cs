using System;

internal static partial class DialogHost
{
    /// <summary>
    /// Forgets the busy dialog once it has closed, whether by CloseBusyDialog, its Cancel button or
    /// its timeout. The close notifications stay with CloseBusyDialog, which the caller runs when
    /// its work ends.
    /// </summary>
    private static void OnBusyDialogClosed(object sender, EventArgs e)
    {
        if (sender == _busyDialog)
        {
            _busyDialog = null;
        }
    }
}
