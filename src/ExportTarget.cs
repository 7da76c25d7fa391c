/*
 * Export destinations reusing ExportFormat's names and numbers, plus Clipboard at 2.
 */
using System.ComponentModel;

internal enum ExportTarget {
    [Description("Delimited text file")]
    DelimitedText = 0,
    [Description("Dataset (.dset)")]
    Dataset = 1,
    [Description("Clipboard")]
    Clipboard = 2,
}
