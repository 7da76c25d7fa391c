using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Morph.CSContracts.Configuration;
using Morph.CSContracts.ExtensionMethods;
using Morph.CSContracts.Localization;
using Morph.CSContracts.Util;

namespace CSViewer
{
    /// <summary>
    /// Tool window listing the cells of the loaded data that hold a search text, ignoring case.
    /// </summary>
    internal sealed class SearchDatasetWindow : Window
    {
        private readonly WindowLocationAndSize _locationAndSize;

        private readonly TextBox _searchBox = new TextBox();

        private readonly ListBox _outputPanel = new ListBox();

        private AnalysisDocument? _document;

        public SearchDatasetWindow(WindowLocationAndSize locationAndSize)
        {
            _locationAndSize = locationAndSize;
            Title = Localizer.Localize("Search dataset");
            Width = 400;
            Height = 400;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            var searchButton = new Button { Content = Localizer.Localize("Search"), IsDefault = true, MinWidth = 75, Margin = new Thickness(5, 0, 0, 0) };
            searchButton.Click += SearchButton_Click;
            var searchBar = new DockPanel { Margin = new Thickness(5) };
            DockPanel.SetDock(searchButton, Dock.Right);
            searchBar.Children.Add(searchButton);
            searchBar.Children.Add(_searchBox);
            var panel = new DockPanel();
            DockPanel.SetDock(searchBar, Dock.Top);
            panel.Children.Add(searchBar);
            panel.Children.Add(_outputPanel);
            Content = panel;
            HideOutputPanel();
            ConfigurationUtil.ReadWindowLocationAndSize(this, locationAndSize);
        }

        public void Update(AnalysisDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// Empties and hides the results, which do not fit data loaded since the search.
        /// </summary>
        public void HideOutputPanel()
        {
            _outputPanel.Items.Clear();
            WpfUtil.SetVisibility(false, _outputPanel);
        }

        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            HideOutputPanel();
            var dataset = _document?.GetSettings().GetDataset();
            if (dataset == null || _searchBox.Text.Length == 0)
            {
                return;
            }
            // One line a matching cell: its row number, field and value.
            for (int row = 0; row < dataset.Rows.Count; row++)
            {
                for (int i = 0; i < dataset.Width; i++)
                {
                    if (dataset.Rows[row][i].ContainsText(_searchBox.Text))
                    {
                        _outputPanel.Items.Add(string.Format("{0}, {1}: {2}", row + 1, dataset.Fields[i].Name, dataset.Rows[row][i]));
                    }
                }
            }
            WpfUtil.SetVisibility(true, _outputPanel);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            ConfigurationUtil.SaveWindowLocationAndSize(this, _locationAndSize);
            base.OnClosing(e);
        }
    }
}
