using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Morph.CSContracts.Configuration;
using Morph.CSContracts.Localization;

namespace CSViewer
{
    /// <summary>
    /// Tool window showing the document's pre list (one row a field) beside its file hierarchy.
    /// </summary>
    internal sealed class CellProfilerWindow : Window
    {
        private readonly WindowLocationAndSize _locationAndSize;

        private readonly ListView _list = new ListView();

        private readonly TreeView _tree = new TreeView { Width = 180 };

        public CellProfilerWindow(List<Tuple<string, int, int, int>> list, Tuple<string, List<string>> hierarchy, WindowLocationAndSize locationAndSize)
        {
            _locationAndSize = locationAndSize;
            Title = Localizer.Localize("Cell profiler");
            Width = 600;
            Height = 400;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            var view = new GridView();
            var headers = new[] { "Field", "Values", "Empty", "Distinct" };
            for (int i = 0; i < headers.Length; i++)
            {
                view.Columns.Add(new GridViewColumn { Header = Localizer.Localize(headers[i]), DisplayMemberBinding = new Binding("Item" + (i + 1)) });
            }
            _list.View = view;
            var panel = new DockPanel();
            DockPanel.SetDock(_tree, Dock.Left);
            panel.Children.Add(_tree);
            panel.Children.Add(_list);
            Content = panel;
            ConfigurationUtil.ReadWindowLocationAndSize(this, locationAndSize);
            ShowData(list, hierarchy);
        }

        public void ShowData(List<Tuple<string, int, int, int>> list, Tuple<string, List<string>> hierarchy)
        {
            _list.ItemsSource = list;
            _tree.Items.Clear();
            _tree.Items.Add(new TreeViewItem { Header = hierarchy.Item1, ItemsSource = hierarchy.Item2, IsExpanded = true });
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            ConfigurationUtil.SaveWindowLocationAndSize(this, _locationAndSize);
            base.OnClosing(e);
        }
    }
}
