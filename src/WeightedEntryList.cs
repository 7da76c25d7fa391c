/*
 * A collection of grid column specs; AddEntry builds each spec from a column name, title and edit
 * width.
 */
using System.Collections.ObjectModel;

internal sealed class WeightedEntryList : Collection<GridColumnSpec> {

    public WeightedEntryList() {
    }

    public void AddEntry(string columnName, string title, int editWidth) {
        Add(new GridColumnSpec(columnName, title, editWidth));
    }
}
