using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

/// <summary>
/// Read-only grid of items of one type. A column's format shows its value as a file size
/// ("FileSize") or as the folder of a path ("Path"); other formats show the value as it is. The
/// row whose key field matches stays current when the items are replaced.
/// </summary>
internal sealed class FileListGrid : DataGrid, IValueConverter {

    #region Constructors

    public FileListGrid() {
        AutoGenerateColumns = false;
        IsReadOnly = true;
        SelectionMode = DataGridSelectionMode.Single;
        HeadersVisibility = DataGridHeadersVisibility.Column;
    }

    #endregion
    #region Columns

    public void SetItemType(Type e) => itemType = e;
    public void SetKeyField(string e) => keyField = e;

    public ObservableCollection<DataGridColumn> GetColumns() => Columns;

    public void AddColumn(string header, string path, double width, TextAlignment alignment, string format) {
        var style = new Style(typeof(TextBlock));
        style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, alignment));
        Columns.Add(new DataGridTextColumn {
            Header = header,
            Width = width,
            ElementStyle = style,
            Binding = new Binding(path) { Converter = this, ConverterParameter = format },
        });
    }

    /// <summary>
    /// The menu each row shows on a right-click (which also makes that row current).
    /// </summary>
    public ContextMenu RowContextMenu {
        get => rowContextMenu;
        set {
            rowContextMenu = value;
            RowStyle = new Style(typeof(DataGridRow)) { Setters = { new Setter(ContextMenuProperty, value) } };
        }
    }

    #endregion
    #region Items

    public void SetItems(IEnumerable items) {
        object key = GetKey(SelectedItem);
        ItemsSource = items;
        SelectKey(key);
    }

    /// <summary>
    /// Refreshes the shown values when refreshItems is set; the current row stays when
    /// keepCurrent is set, else none is current.
    /// </summary>
    public void RefreshData(bool keepCurrent, bool refreshItems) {
        object key = keepCurrent ? GetKey(SelectedItem) : null;
        if (refreshItems) {
            Items.Refresh();
        }
        SelectKey(key);
    }

    public int GetCurrentRowIndex() => SelectedIndex;

    public object GetCurrentItem() => SelectedItem;

    private object GetKey(object item) => item == null ? null : itemType.GetProperty(keyField).GetValue(item);

    private void SelectKey(object key) {
        SelectedItem = key == null ? null : Items.Cast<object>().FirstOrDefault(x => key.Equals(GetKey(x)));
    }

    #endregion
    #region IValueConverter

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        switch (parameter as string) {
            case "FileSize":
                // Whole kilobytes, rounded up, as file lists usually show them.
                return string.Format(culture, "{0:N0} KB", Math.Ceiling(System.Convert.ToDouble(value) / 1024d));
            case "Path":
                return Path.GetDirectoryName((string)value);
            default:
                return value;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotSupportedException();
    }

    #endregion
    #region Fields

    private Type itemType;
    private string keyField;
    private ContextMenu rowContextMenu;

    #endregion
}
