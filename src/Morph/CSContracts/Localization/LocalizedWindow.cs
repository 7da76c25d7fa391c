using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Morph.CSContracts.Util;

namespace Morph.CSContracts.Localization
{
    /// <summary>
    /// Window showing the localized text of a pane, one paragraph a line of the text: the lines
    /// from the start row on are numbered steps, those before it an introduction. Optional columns
    /// follow as a table, each a localized header over a localized text. Below, BottomGrid holds a
    /// Close button in its first row; subclasses add rows of their own.
    /// </summary>
    internal class LocalizedWindow : Window
    {
        private readonly StackPanel _pane;
        private readonly ScrollViewer _scrollViewer;
        private string _paneName;
        private int _startRow;
        private List<Tuple<int, string, string>> _columns;

        public LocalizedWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            _pane = new StackPanel { Margin = new Thickness(10) };
            _scrollViewer = new ScrollViewer { Content = _pane, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            BottomGrid = new Grid();
            WpfUtil.AddGridColumns(BottomGrid, new GridLength(1, GridUnitType.Star), GridLength.Auto);
            WpfUtil.AddGridRow(BottomGrid, GridLength.Auto, null);
            var closeButton = new Button { Content = GetText("Close"), MinWidth = 75, Margin = new Thickness(10), IsCancel = true };
            closeButton.Click += (s, e) => Close();
            WpfUtil.AddToGrid(closeButton, BottomGrid, 1, 0, 1, 2);

            var dock = new DockPanel();
            DockPanel.SetDock(BottomGrid, Dock.Bottom);
            dock.Children.Add(BottomGrid);
            dock.Children.Add(_scrollViewer);
            Content = dock;
        }

        public Grid BottomGrid { get; }

        public string GetText(string key)
        {
            return Localizer.Localize(this, key);
        }

        public void SetPaneName(string paneName)
        {
            _paneName = paneName;
            ShowPane();
        }

        public void SetStartRow(int startRow)
        {
            _startRow = startRow;
            ShowPane();
        }

        public void SetContentWidth(double width)
        {
            _scrollViewer.Width = width;
        }

        public void SetContentHeight(double height)
        {
            _scrollViewer.Height = height;
        }

        /// <summary>
        /// Each column is its width, the key of its header and the key of its text; null shows none.
        /// </summary>
        public void SetColumns(List<Tuple<int, string, string>> columns)
        {
            _columns = columns;
            ShowPane();
        }

        public void SetResizable(bool resizable)
        {
            ResizeMode = resizable ? ResizeMode.CanResize : ResizeMode.NoResize;
        }

        private void ShowPane()
        {
            _pane.Children.Clear();
            if (string.IsNullOrEmpty(_paneName))
            {
                return;
            }
            var lines = GetText(_paneName).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                var text = i < _startRow ? lines[i] : (i - _startRow + 1) + ". " + lines[i];
                _pane.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 6) });
            }
            if (_columns == null)
            {
                return;
            }
            var table = new Grid();
            foreach (var column in _columns)
            {
                table.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(column.Item1) });
                var cell = new StackPanel { Margin = new Thickness(0, 0, 10, 0) };
                cell.Children.Add(new TextBlock { Text = GetText(column.Item2), FontWeight = FontWeights.Bold });
                cell.Children.Add(new TextBlock { Text = GetText(column.Item3), TextWrapping = TextWrapping.Wrap });
                Grid.SetColumn(cell, table.ColumnDefinitions.Count - 1);
                table.Children.Add(cell);
            }
            _pane.Children.Add(table);
        }
    }
}
