using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace Morph.CSContracts.Util {
    internal static class FileSystemUtil {
        /// <summary>
        /// The file name of the path; empty on a bad path.
        /// </summary>
        public static string SafeGetFileName(string path) {
            try {
                return Path.GetFileName(path) ?? string.Empty;
            } catch {
                return string.Empty;
            }
        }

        /// <summary>
        /// The chosen folder, empty when cancelled.
        /// </summary>
        public static string ShowFolderBrowserDialog(string description, bool showNewFolderButton, string selectedPath) {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog {
                Description = description,
                ShowNewFolderButton = showNewFolderButton,
                SelectedPath = selectedPath
            }) {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : string.Empty;
            }
        }

        /// <summary>
        /// The chosen file, empty when cancelled. The owner is a Window (object keeps WPF out of the
        /// signature, so the class loads where WPF does not exist).
        /// </summary>
        public static string ShowOpenFileDialog(string title, string filter, string initialDirectory, string fileName, bool checkFileExists, object owner) {
            var dialog = new OpenFileDialog { Title = title, Filter = filter, InitialDirectory = initialDirectory, FileName = fileName, CheckFileExists = checkFileExists };
            return dialog.ShowDialog((Window)owner) == true ? dialog.FileName : string.Empty;
        }

        public static string ShowSaveFileDialog(string title, string filter, string initialDirectory, string fileName, bool overwritePrompt, object owner) {
            var dialog = new SaveFileDialog { Title = title, Filter = filter, InitialDirectory = initialDirectory, FileName = fileName, OverwritePrompt = overwritePrompt };
            return dialog.ShowDialog((Window)owner) == true ? dialog.FileName : string.Empty;
        }
    }
}
