using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Morph.Analysis;

namespace Morph.CSContracts.Analysis
{
    /// <summary>
    /// Shows an analysis object's dataset in a read-only grid, one column a field in the order of
    /// the object's column settings; entries naming no field of the dataset are skipped.
    /// </summary>
    internal class AnalysisObjectControlBase : UserControl
    {
        private readonly AnalysisObject _analysisObject;

        public AnalysisObjectControlBase(AnalysisObject analysisObject)
        {
            _analysisObject = analysisObject;
            var grid = new DataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = true,
                CanUserAddRows = false,
                ItemsSource = analysisObject.Dataset.Rows
            };
            var fieldNames = analysisObject.Dataset.FieldNames.ToList();
            var names = analysisObject.ColumnSettings?.Select(c => c.Name) ?? fieldNames;
            foreach (var name in names)
            {
                int index = fieldNames.IndexOf(name);
                if (index >= 0)
                {
                    // Each row is the array of the field values, so a column binds to its index.
                    grid.Columns.Add(new DataGridTextColumn { Header = new TextBlock { Text = name }, Binding = new Binding("[" + index + "]") });
                }
            }
            Content = grid;
        }

        public AnalysisObject GetAnalysisObject()
        {
            return _analysisObject;
        }
    }
}
