/*
 * Top-level application modes, each with a Description label for display.
 */
using System.ComponentModel;

namespace Morph {
    internal enum AppMode
    {
        [Description("Workflow editor")]
        WorkflowEditor,
        [Description("Data catalog")]
        Catalog,
        [Description("File browser")]
        FileBrowser,
    }
}
