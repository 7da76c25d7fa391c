/*
 * Export file formats with explicit numbers and Description labels for display.
 */
using System.ComponentModel;

internal enum ExportFormat {
    [Description("Delimited text file")]
    DelimitedText = 0,
    [Description("Dataset (.dset)")]
    Dataset = 1,
}
