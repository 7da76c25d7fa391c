using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

/// <summary>
/// List of field names, each with a check box; SelectedItems gives the checked names in list
/// order.
/// </summary>
internal sealed class FieldListBox : ListBox {

    public void Clear() {
        Items.Clear();
    }

    /// <summary>
    /// Lists the names with those in checkedNames checked; with checkAllIfNone every name is
    /// checked when checkedNames is empty.
    /// </summary>
    public void Initialize(IEnumerable<string> names, IEnumerable<string> checkedNames, bool checkAllIfNone) {
        bool checkAll = checkAllIfNone && !checkedNames.Any();
        foreach (string name in names) {
            // The name is shown in a TextBlock, so an underscore in it is not taken as an access key.
            Items.Add(new CheckBox { Content = new TextBlock { Text = name }, Tag = name, IsChecked = checkAll || checkedNames.Contains(name) });
        }
    }

    public new List<string> SelectedItems => Items.OfType<CheckBox>().Where(x => x.IsChecked == true).Select(x => (string)x.Tag).ToList();

    /// <summary>
    /// At least one field must be checked.
    /// </summary>
    public bool Validate(Action onFail) {
        if (SelectedItems.Count > 0) {
            return true;
        }
        onFail?.Invoke();
        Focus();
        ErrorReporter.WriteError("Check at least one field to export.", this);
        return false;
    }
}
