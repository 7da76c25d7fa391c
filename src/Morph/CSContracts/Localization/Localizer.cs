using System.Collections.Generic;

namespace Morph.CSContracts.Localization {
    /// <summary>
    /// Gives the English text for a key the code uses; an unknown key is its own text.
    /// </summary>
    internal static class Localizer {
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string> {
            { "FileName", "File name" },
            { "FileSize", "Size" },
            { "FilePath", "Folder" },
            { "ResultItem", "{0} file found|{0} files found" },
            { "FileNotExist", "The file \"{0}\" does not exist." },
            { "ExecuteFailedAndError", "The file could not be opened: {0}" },
            { "QuickStartTutorial", "CSViewer reads comma-delimited data files with a header row.\n" +
                "The data source, the view, the columns and the export settings can be kept in a settings file.\n" +
                "The View menu opens the dataset search and the cell profiler.\n" +
                "To start:\n" +
                "Choose how the data is picked: one file, files of a folder, or a folder search.\n" +
                "Choose the file or the files.\n" +
                "Click Load: the data opens in a tab, which its header menu renames.\n" +
                "File > Export chooses the format, the path and the fields of an export." }
        };

        public static string Localize(string key) => key != null && Texts.TryGetValue(key, out string text) ? text : key;

        /// <summary>
        /// The source is the object asking; every source shares the one table.
        /// </summary>
        public static string Localize(object source, string key) => Localize(key);
    }
}
