/*
 * Catalog filter modes, from all items to one kind, each carrying a display label.
 */
using System.ComponentModel;

namespace Morph {
    internal enum CatalogViewMode
    {
        [Description("All items")]
        All,
        [Description("Datasets")]
        Datasets,
        [Description("Files")]
        Files,
        [Description("URLs")]
        Urls,
        [Description("Workflows")]
        Workflows,
    }
}
