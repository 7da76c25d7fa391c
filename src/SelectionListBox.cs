using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

/// <summary>
/// ListDropDown's list: one column of texts described by a GridColumnSpec, rows of fixed height.
/// Besides the selected item it keeps the committed index and text, which may name no item; the
/// arrow keys move only the selection, and Return or a mouse release commits it.
/// </summary>
internal sealed class SelectionListBox : ListBox {

    #region Constructors

    public SelectionListBox() {
        SelectionMode = System.Windows.Controls.SelectionMode.Single;
        ItemsSource = items;
        // Each row is as wide as the popup, so a horizontal scroll bar would only hide the last row.
        ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
    }

    #endregion
    #region Items

    public List<GridColumnSpec> GetColumns() => columns;

    public double GetRowHeight() => rowHeight;

    public double GetScrollBarWidth() => SystemParameters.VerticalScrollBarWidth;

    public List<object> GetItems() => items;

    /// <summary>
    /// Fills the list with the new names; for a join the names of the joined side follow, each
    /// name once.
    /// </summary>
    public void SetItems(IEnumerable<string> newNames, IEnumerable<string> lojNames, bool isJoin) {
        var names = isJoin ? newNames.Concat(lojNames).Distinct() : newNames;
        Fill(names.Cast<object>());
    }

    /// <summary>
    /// Fills the list with the items of the source that the selector accepts.
    /// </summary>
    public void SetFilteredItems(IEnumerable itemsSource, Func<object, bool> selector) {
        Fill(itemsSource.Cast<object>().Where(selector));
    }

    public bool HasItems() => items.Count > 0;

    private void Fill(IEnumerable<object> e) {
        items.Clear();
        items.AddRange(e);
        Items.Refresh();
        // The text stays; it selects its item again if the new list has one.
        SetText(text);
    }

    /// <summary>
    /// Each row gets the column's width, alignment and colour and the fixed row height.
    /// </summary>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
        base.PrepareContainerForItemOverride(element, item);
        var row = (ListBoxItem)element;
        var column = columns[0];
        row.Height = rowHeight;
        row.Width = column.GetWidth();
        row.HorizontalContentAlignment = column.GetAlignment() == TextAlignment.Right ? HorizontalAlignment.Right
            : column.GetAlignment() == TextAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
        if (column.GetForeground() != null) {
            row.Foreground = column.GetForeground();
        }
    }

    #endregion
    #region Selection

    public int GetCommittedIndex() => committedIndex;

    public void CommitIndex(int e) {
        SelectIndex(e, true);
        Commit();
    }

    /// <summary>
    /// Selects the row (-1 selects none) and, if asked, scrolls it into view.
    /// </summary>
    public void SelectIndex(int index, bool scrollIntoView) {
        SelectedIndex = index >= 0 && index < items.Count ? index : -1;
        if (scrollIntoView && SelectedItem != null) {
            ScrollIntoView(SelectedItem);
        }
    }

    /// <summary>
    /// The width the column needs for its widest text, at most maxWidth.
    /// </summary>
    public double MeasureColumnWidth(GridColumnSpec column, double maxWidth) {
        var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
        double width = 0d;
        foreach (var item in items) {
            var formatted = new FormattedText(Convert.ToString(item), CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                typeface, FontSize, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            width = Math.Max(width, formatted.WidthIncludingTrailingWhitespace);
        }
        return Math.Min(width + textPadding, maxWidth);
    }

    public string GetText() => text;

    /// <summary>
    /// Keeps the text and selects the first item with that text, ignoring case; none if no item has
    /// it.
    /// </summary>
    public void SetText(string e) {
        text = e ?? string.Empty;
        SelectIndex(items.FindIndex(i => string.Equals(Convert.ToString(i), text, StringComparison.OrdinalIgnoreCase)), true);
        committedIndex = SelectedIndex;
    }

    /// <summary>
    /// The committed item's text; empty when none is committed.
    /// </summary>
    public string GetCommittedValue() => committedIndex < 0 ? string.Empty : Convert.ToString(items[committedIndex]);

    /// <summary>
    /// Drops the keyboard focus from the rows, so no row shows a focus frame when the list opens
    /// again.
    /// </summary>
    public void ClearRowFocus() {
        if (IsKeyboardFocusWithin) {
            System.Windows.Input.Keyboard.ClearFocus();
        }
    }

    /// <summary>
    /// Scrolls back to the first row, or to the selected row when there is one.
    /// </summary>
    public void ResetScrollPosition() {
        if (SelectedItem != null) {
            ScrollIntoView(SelectedItem);
        } else if (items.Count > 0) {
            ScrollIntoView(items[0]);
        }
    }

    protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e) {
        if (e.Key == System.Windows.Input.Key.Return) {
            Commit();
        }
        base.OnKeyUp(e);
    }

    protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e) {
        Commit();
        base.OnMouseUp(e);
    }

    /// <summary>
    /// The selected row becomes the committed one; the text follows it when a row is selected.
    /// </summary>
    private void Commit() {
        committedIndex = SelectedIndex;
        if (SelectedItem != null) {
            text = Convert.ToString(SelectedItem);
        }
    }

    #endregion
    #region Fields

    private const double rowHeight = 18d;
    /// <summary>Room for the row's padding on both sides of the text.</summary>
    private const double textPadding = 10d;

    private readonly List<GridColumnSpec> columns = new List<GridColumnSpec> { new GridColumnSpec() };
    private readonly List<object> items = new List<object>();
    private string text = string.Empty;
    private int committedIndex = -1;

    #endregion
}
