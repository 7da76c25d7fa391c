using Morph.CSContracts.Analysis;
using Morph.FSContracts;

namespace Morph.Analysis
{
    /// <summary>
    /// Loaded data shown in one tab: its title, the dataset and the order of its columns.
    /// </summary>
    internal sealed class AnalysisObject
    {
        public string Name { get; set; }

        public Dataset Dataset { get; set; }

        /// <summary>
        /// The columns in display order; null shows the dataset's fields in their own order.
        /// </summary>
        public ColumnSettings ColumnSettings { get; set; }
    }
}
