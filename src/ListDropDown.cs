/*
 * A drop-down whose popup holds a selection list box supplied by CreateContent; the selected index
 * it reports is the list's committed index. Return or a mouse release on the list closes the popup
 * and raises SelectionChanged, and Escape only closes it. When the popup closes, the list goes
 * back to the committed index, clears its row focus and resets its scroll position. The popup's
 * height and width are recomputed whenever items are set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

internal sealed class ListDropDown : ComboItemBase {

    #region Constructors

    public ListDropDown() {
    }

    protected override void OnChecked(RoutedEventArgs e) {
        base.OnChecked(e);
        // GetSelectedIndex reads the committed index, so this commits the same index again.
        listBox.CommitIndex(GetSelectedIndex());
    }

    #endregion
    #region ListBox

    protected override UIElement CreateContent() {
        // Not focusable and without a border. Key and mouse releases on the list drive the choice.
        listBox = new SelectionListBox() {
            Focusable = false,
            BorderThickness = new Thickness(0d),
        };
        listBox.KeyUp += On_KeyUp;
        listBox.MouseUp += On_MouseUp;
        return listBox;
    }

    protected override void OnPopupClosed(EventArgs e) {
        // A row moved to without Return or a click is dropped, because the list returns to the
        // committed index before the base handling runs.
        listBox.SelectIndex(listBox.GetCommittedIndex(), true);
        listBox.ClearRowFocus();
        listBox.ResetScrollPosition();
        base.OnPopupClosed(e);
    }
    #endregion
    #region Event Handlers

    /// <summary>
    /// KeyUp on ListBox
    /// </summary>

    private void On_KeyUp(object? sender, KeyEventArgs e) {
        // Only Return and Escape are marked handled; other keys pass on.
        if (e.Key == Key.Return) {
            OnReturnPressed();
            e.Handled = true;
        } else if (e.Key == Key.Escape) {
            ClosePopup();
            e.Handled = true;
        }
    }

    /// <summary>
    /// A release of any mouse button over the list counts as a choice.
    /// </summary>
    private void On_MouseUp(object? sender, MouseButtonEventArgs e) {
        OnReturnPressed();
        e.Handled = true;
    }

    private void OnReturnPressed() {
        // The popup is closed before listeners hear of the change.
        ClosePopup();
        OnSelectionChanged(EventArgs.Empty);
    }
    #endregion
    #region Publics

    public void SetItems(IEnumerable<string> newNames, IEnumerable<string> lojNames, bool isJoin) {
        // Height is recomputed first, then width, after every change of items.
        listBox.SetItems(newNames, lojNames, isJoin);
        SetPopupHeight();
        UpdateWidth();
    }

    public void SetFilteredItems(IEnumerable itemsSource, Func<object,bool> selector) {
        listBox.SetFilteredItems(itemsSource, selector);
        SetPopupHeight();
        UpdateWidth();
    }

    private void SetPopupHeight() {
        double popupHeight;
        if (listBox.HasItems()) {
            if (listBox.GetItems().Count<=maxVisibleRows) {
                // Up to 20 rows the popup fits them all; past that it shows 20 and scrolls. With
                // row height 18, 5 items give 5*18+4 = 94 and 30 items give 20*18+4 = 364. An
                // empty list gets 50.
                popupHeight = (listBox.GetItems().Count * listBox.GetRowHeight()) + lbBarHeightByLbRowHeight;
            } else {
                popupHeight = (maxVisibleRows*listBox.GetRowHeight())+ lbBarHeightByLbRowHeight;
            }
        } else {
            popupHeight = defaultPopupHeight;
        }
        popup.Height = popupHeight;
    }
 
    public void UpdateWidth() {
        // Room for a scroll bar is added only above 20 items, the same point at which
        // SetPopupHeight stops growing.
        double popupWidth = listBox.GetItems()!=null && (listBox.GetItems().Count > maxVisibleRows) ? listBox.GetScrollBarWidth() : 0d;
        // The first column is measured against its content, with 200 passed as the limit.
        double newWidth = listBox.MeasureColumnWidth(listBox.GetColumns()[0], maxColumnWidth);
        double deltaWidth = newWidth + popupWidth;
        // Container must be at least popupMinWidth wide
        if (deltaWidth < popupMinWidth) {
            // Example: the column needs 60 and a 17-wide scroll bar is present, so 77 < 80; the
            // column is widened to 63 and the popup set to 80.
            listBox.GetColumns()[0].SetWidth(popupMinWidth - popupWidth);
            deltaWidth = popupMinWidth;
        } else {
            listBox.GetColumns()[0].SetWidth(newWidth);
        }
        popup.Width = deltaWidth;
    }

    public int GetSelectedIndex() => listBox.GetCommittedIndex();

    public void SetSelectedIndex(int e) {
        // Commits directly and does not call OnSelectionChanged.
        listBox.CommitIndex(e);
    }

    public string GetSelectedValue() => listBox.GetCommittedValue();

    public string GetSelectedText() => listBox.GetText();

    public void SetSelectedText(string e) {
        listBox.SetText(e);
    }

    public void AddSelectionChanged(EventHandler e) => SelectionChanged += e;

    public void RemoveSelectionChanged(EventHandler e) => SelectionChanged -= e;

    protected void OnSelectionChanged(EventArgs e) => SelectionChanged?.Invoke(this, e);

    #endregion
    #region Private Fields

    private const int maxVisibleRows = 20;
    private const double lbBarHeightByLbRowHeight = 4d;
    private const double defaultPopupHeight = 50d;
    private const double popupMinWidth = 80d;
    private const double maxColumnWidth = 200d;

    private SelectionListBox listBox;
    private EventHandler? SelectionChanged;
    #endregion
}
