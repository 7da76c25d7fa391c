/*
 * Dependency display modes; All is labelled "Always", None "Never", whatever the member names.
 */
using System.ComponentModel;

namespace Morph {
    internal enum ModuleDiagramDependencyMode
    {
        [Description("Always")]
        All,
        [Description("Selected group only")]
        SelectedGroup,
        [Description("Never")]
        None,
    }
    
    
}
