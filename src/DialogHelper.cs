/*
 * Wraps the folder-browser, open-file and save-file dialogs from FileSystemUtil so that a shared
 * static flag reports whether one of them is showing. Each wrapper returns the chosen path
 * unchanged.
 */
using Microsoft.Win32;
using Morph.CSContracts.Util;
using System.Windows;

internal static class DialogHelper
{
    /// <summary>
    /// Shared by every caller in the process, so other code can check it through IsDialogOpen.
    /// </summary>
    static bool isDialogOpen;
    public static bool IsDialogOpen() { return isDialogOpen; }
    public static void SetDialogOpen(bool open) { isDialogOpen = open; }

    public static string ShowFolderBrowserDialog(string description, bool showNewFolderButton, string selectedPath)
    {
        // The flag is raised before the blocking call and lowered after it returns, so it reads
        // true only while the dialog is up.
        SetDialogOpen(true);
        string result = FileSystemUtil.ShowFolderBrowserDialog(description, showNewFolderButton, selectedPath);
        SetDialogOpen(false);
        return result;
    }

    public static string ShowOpenFileDialog(string title, string filter, string initialDirectory, string fileName, bool checkFileExists, Window owner)
    {
        SetDialogOpen(true);
        string result = FileSystemUtil.ShowOpenFileDialog(title, filter, initialDirectory, fileName, checkFileExists, owner);
        SetDialogOpen(false);
        return result;
    }

    public static string ShowSaveFileDialog(string title, string filter, string initialDirectory, string fileName, bool overwritePrompt, Window owner)
    {
        SetDialogOpen(true);
        string result = FileSystemUtil.ShowSaveFileDialog(title, filter, initialDirectory, fileName, overwritePrompt, owner);
        SetDialogOpen(false);
        return result;
    }
}
