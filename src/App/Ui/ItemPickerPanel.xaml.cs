using Morph.CSContracts.ExtensionMethods;
using Morph.CSContracts.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace App.Ui
{
    /// <summary>
    /// User control for a check box list.
    /// </summary>
    internal sealed partial class ItemPickerPanel : UserControl
    {
        #region Instance Data

        /// <summary>
        /// Each entry holds the display name, the name with the fallback applied for an empty
        /// string, and an optional caller value that is null when set from plain strings.
        /// </summary>
        private List<Tuple<string, string, object>> items = new List<Tuple<string, string, object>>();
        private string itemValueIfEmpty = String.Empty;

        #endregion // Instance Data

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ItemPickerPanel class.
        /// </summary>
        public ItemPickerPanel()
        {            
            InitializeComponent();
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Bind data to the check box list control.
        /// </summary>
        /// <param name="items">Control items.</param>
        /// <param name="checkAll">if set to <c>true</c> check all.</param>
        public void SetItems(IEnumerable<string> items, bool checkAll)
        {
            // Existing entries are dropped, so each call replaces the whole list instead of adding
            // to it.
            this.items.Clear();

            // binding just set the items to the string values
            foreach (var item in items)
                this.items.Add(new Tuple<string, string, object>(item, GetItemValueAfterEmptyCheck(item), null));

            // The filter is reset, so any earlier search text no longer applies to the new
            // entries.
            FilterItems(String.Empty, checkAll);
            RefreshButtonEnablements();
        }

        /// <summary>
        /// Bind data to the check box list control.
        /// </summary>
        /// <param name="items">Control items.</param>
        /// <param name="checkAll">if set to <c>true</c> check all.</param>
        public void SetItems(IEnumerable<Tuple<string, object>> items, bool checkAll)
        {
            // The string overload of SetItems follows the same rules; here the second tuple value
            // is kept as the entry's value.
            this.items.Clear();

            // binding the actual item values as part of the tuple
            foreach (var item in items)
                this.items.Add(new Tuple<string, string, object>(item.Item1, GetItemValueAfterEmptyCheck(item.Item1), item.Item2));

            FilterItems(String.Empty, checkAll);
            RefreshButtonEnablements();
        }

        /// <summary>
        /// Handles the SelectionChanged event of the listBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshButtonEnablements();
        }

        /// <summary>
        /// Removes the selected items.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            var idxBeforeRemoving = listBox.SelectedIndex;

            // collect the items into a list, before removing from underlying collection, since
            //   removing fires of SelectionChanged events that affect the collection
            List<Tuple<string, string, object>> removals = listBox.SelectedItems.Cast<Tuple<string, string, object>>().ToList();
            // Each selected entry is taken out of both the backing list and the shown list,
            // because FilterItems rebuilds the shown list from the backing list and would
            // otherwise bring removed entries back.
            for (int i = removals.Count-1; i >= 0; i--)
            {
                items.Remove(removals[i]);
                listBox.Items.Remove(removals[i]);
            }

            // Removal can leave the old index past the end, so it is clamped to the last remaining
            // entry. With 5 entries, index 4 selected and 2 removed, it becomes 2; with none left
            // it becomes -1, which clears the selection.
            listBox.SelectedIndex = idxBeforeRemoving <= listBox.Items.Count - 1 ? idxBeforeRemoving : listBox.Items.Count -1;

            // The event fires after the entries are gone and the selection is reset, so handlers
            // see the updated list.
            OnItemsRemoved(EventArgs.Empty);
        }

        /// <summary>
        /// Refresh whether controls are enabled because the bound item states may have changed.
        /// </summary>
        private void RefreshButtonEnablements()
        {
            // The remove button is usable only while at least one entry is selected.
            removeButton.IsEnabled = listBox.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Get the names of the bound items.
        /// </summary>
        /// <returns>Names of the items.</returns>
        public List<string> GetEntryNames()
        {
            if (items != null)
                return items.Select(x => x.Item1).ToList();
            else
                return new List<string>();
        }

        /// <summary>
        /// Get the values of the bound items.
        /// </summary>
        /// <returns>Values of the items.</returns>
        public List<object> GetEntryTags()
        {
            if (items != null)
                return items.Select(x => x.Item3).ToList();
            else
                return new List<object>();
        }

        /// <summary>
        /// Gets a number for each bound item.
        /// </summary>
        /// <returns>Numbers of the items.</returns>
        public List<int> GetEntryCodes()
        {
            // The codes are positions in the backing list, not stable ids, so they shift after a
            // removal or a new SetItems call.
            if (items != null)
                return items.Select((x, idx) => idx).ToList();
            else
                return new List<int>();
        }

        /// <summary>
        /// Ensures there is at least one item to act on.
        /// </summary>
        /// <param name="itemsRepresented">Things represented by the list.</param>
        /// <param name="ifEmptyAct">Call back for when no items exist.</param>
        /// <returns>True iff finding something to act on.</returns>
        public bool ValidateNotEmpty(string itemsRepresented, System.Action ifEmptyAct)
        {
            // An empty list runs the callback, moves focus to the list and reports an error, in
            // that order, then returns false.
            if (CollectionUtil.IsListNullOrEmpty(GetEntryNames()))
            {
                ifEmptyAct?.Invoke();
                FocusList();
                ErrorReporter.WriteError("There are no " + itemsRepresented + " defined yet.", this);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the items in the list if they are specifically set.
        /// </summary>
        public void ClearItemsSource()
        {
            listBox.ItemsSource = null;
        }

        /// <summary>
        /// Sets the focus to the check box list, so the user can use the keyboard on it.
        /// </summary>
        public void FocusList()
        {
            listBox.Focus();
        }

        /// <summary>
        /// Gets or sets the brush of the list.
        /// </summary>
        public Brush ItemsBrush
        {
            get => listBox.GetBorderColor();
            set => listBox.SetBorderColor(value);
        }

        /// <summary>
        /// Gets the text of the remove button.
        /// </summary>
        /// <returns>The button text.</returns>
        public string GetText()
        {
            return removeButton.Text;
        }

        /// <summary>
        /// Sets the text of the remove button.
        /// </summary>
        public void SetText(string text)
        {
            removeButton.Text = text;
        }

        /// <summary>
        /// Gets the text to use for the given item's value if its value is an empty string.
        /// </summary>
        /// <returns>The fallback text.</returns>
        public string GetFallbackValue()
        {
            return itemValueIfEmpty;
        }

        /// <summary>
        /// Sets the text to use for the given item's value if its value is an empty string.
        /// </summary>
        public void SetFallbackValue(string fallbackValue)
        {
            itemValueIfEmpty = fallbackValue;
        }

        /// <summary>
        /// Get the item value after empty check.
        /// </summary>
        /// <returns>Item value.</returns>
        private string GetItemValueAfterEmptyCheck(string item)
        {
            // The fallback is used only for an exact empty string with a non-empty fallback, so a
            // null name passes through unchanged. Set the fallback before SetItems, because the
            // value is fixed when each entry is built.
            if (item == String.Empty && !string.IsNullOrEmpty(GetFallbackValue()))
                return GetFallbackValue();
            else
                return item;
        }

        /// <summary>
        /// Visually selects all the items (if control is support multiple selection).
        /// </summary>
        public void SelectAllItems()
        {
            listBox.SelectAll();
        }

        /// <summary>
        /// Unselects the all.
        /// </summary>
        public void DeselectAllItems()
        {
            listBox.UnselectAll();
        }

        /// <summary>
        /// Sorts the items in the items control.
        /// </summary>
        /// <param name="sorted">if set to <c>true</c> is sorted.</param>
        public void SortItems(bool sorted)
        {
            if (sorted)
                WpfUtil.SortItemsControl(listBox, "Item1", ListSortDirection.Ascending);
            else
                WpfUtil.SortItemsControl(listBox, "Item1", null);
        }

        /// <summary>
        /// Bind data to the check box list control.
        /// </summary>
        /// <param name="searchString">Queries to select specific options in the control.</param>
        /// <param name="checkAll">if set to <c>true</c> check all.</param>
        public void FilterItems(string searchString, bool checkAll)
        {
            // query for the given string search
            List<Tuple<string, string, object>> queried = new List<Tuple<string, string, object>>();
            if (!string.IsNullOrEmpty(searchString))
            {
                // Only names are matched; the fallback text and the caller value are ignored. An
                // empty or null search string shows every entry.
                queried = items.Where(x => x.Item1.ContainsText(searchString)).ToList();
            }
            else
                queried = items;

            // The list is filled through Items, which only works while ItemsSource is null.
            listBox.Items.Clear();
            foreach (var item in queried)
                listBox.Items.Add(item);

            // The checkAll flag also decides sorting: true sorts ascending by name, false passes
            // no direction.
            SortItems(checkAll);
        }

        #endregion // Methods

        #region Events

        /// <summary>
        /// Events for when the user wants to remove items from the bound collection.
        /// </summary>
        public event EventHandler ItemsRemoved;

        /// <summary>
        /// Fires the ItemsRemoved Event.
        /// </summary>
        protected void OnItemsRemoved(EventArgs e)
        {
            ItemsRemoved?.Invoke(this, e);
        }

        #endregion // Events
    }
}
