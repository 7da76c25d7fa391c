/*
 * Lists the files in a folder that match a search held by a FileSelection object, shows them in a
 * grid with name, extension, size and path columns, and opens a file from the row context menu.
 * SetSearcher copies the searcher's text, extension and mode into the controls. Changes to the
 * search text, extension or mode rebuild the list through RefreshFileList. A mode change is
 * written to the searcher at once, while text and extension are written only by CommitSettings.
 * Errors while listing clear the grid and show the message in an error box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CSViewer.FileDefinition;
using Morph.CSContracts.Localization;
using Morph.CSContracts.PluralProvider;
using Morph.CSContracts.Util;

namespace App.Ui
{
    /// <summary>
    /// Interaction logic for FolderFilesView.xaml
    /// </summary>
    internal sealed partial class FolderFilesView : UserControl
    {
        public FolderFilesView()
        {
            InitializeComponent();
            InitializeFileGrid();
        }

        public string FolderPath { set; get; } = string.Empty;

        private void InitializeFileGrid()
        {
            fileGrid.SetItemType(typeof(FileListItem));
            // Rows are keyed by file name, and each column binds to a FileListItem property.
            fileGrid.SetKeyField("FileName");
            fileGrid.GetColumns().Clear();

            fileGrid.AddColumn(Localizer.Localize("FileName"), "FileName", 250, TextAlignment.Left, "Open");
            fileGrid.AddColumn(Localizer.Localize("Extension"), "Extension", 50, TextAlignment.Left, string.Empty);
            fileGrid.AddColumn(Localizer.Localize("FileSize"), "Length", 100, TextAlignment.Right, "FileSize");
            fileGrid.AddColumn(Localizer.Localize("FilePath"), "FilePath", 150, TextAlignment.Left, "Path");
            fileGrid.RowContextMenu = fileContextMenu;
        }

        public FileSelection GetSearcher()
        {
            return _searcher;
        }

        public void SetSearcher(FileSelection value)
        {
            if (_searcher == value)
            {
                return;
            }

            _searcher = value;
            // Filling the controls can raise their change handlers, which refresh the list against
            // the new searcher.
            LoadSearcherSettings();
        }

        private void LoadSearcherSettings()
        {
            SetSearchText(_searcher.GetSearchText());
            SetSelectedExtension(_searcher.GetSearchExtension());
            SetMatchMode(_searcher.GetSearchMode());
            UpdateSearchControlVisibility();
            UpdateModeLabel();
        }

        private void UpdateSearchControlVisibility()
        {
            // The extension picker is shown only in PlainText mode.
            WpfUtil.SetVisibility(GetMatchMode() == MatchMode.PlainText, extensionLabel, extensionCombo);
        }

        private void UpdateModeLabel()
        {
            // The mode's integer value picks the label by position in the array.
            modeLabel.Text = HelperUtil.Choose<string>((int)GetMatchMode(), new string[] { "Name:", "Pattern:", "Expression:" });
        }

        public void RefreshFileList()
        {
            try
            {
                _fileInfoList = new List<FileListItem>();
                // Without a searcher or a non-blank folder path, the grid gets an empty list and
                // the count reads zero.
                if (GetSearcher() != null && FolderPath != null && !string.IsNullOrWhiteSpace(FolderPath))
                {
                    foreach (string path in FileSelection.GetMatchingFiles(FolderPath, SearchText, GetSelectedExtension(), GetMatchMode()))
                    {
                        FileInfo file = new FileInfo(path);
                        _fileInfoList.Add(new FileListItem(file.FullName, file.Length, file.LastWriteTime));
                    }
                }

                fileGrid.SetItems(_fileInfoList);
                countText.Text = string.Format(
                    PluralHelper.GetPlural(PluralRules.GetCurrentRule(), Localizer.Localize("ResultItem"), _fileInfoList.Count), _fileInfoList.Count);
                WpfUtil.SetVisibility(false, errorBox);
            }
            catch (Exception ex)
            {
                // On failure, both the grid and the count are cleared so no stale results remain
                // next to the error.
                fileGrid.SetItems(null);
                fileGrid.RefreshData(false, true);
                countText.Text = string.Empty;
                errorBox.Message = ex.Message;

                WpfUtil.SetVisibility(true, errorBox);
            }
        }

        public string GetExtensionFilter()
        {
            return _supportExtensions;
        }

        public void SetExtensionFilter(string extensions)
        {
            _supportExtensions = extensions;
            // Each semicolon-separated entry becomes one item. For example, "*.csv;*.txt" gives
            // two items after the first, while an empty filter gives a single empty item.
            List<string> pattern = _supportExtensions.Split(';').ToList();
            // The every-file entry is always the first entry and is selected by default, in front
            // of the semicolon-separated extensions.
            pattern.Insert(0, ResourceNames.rn(1749347830));
            extensionCombo.ItemsSource = pattern;
            extensionCombo.SelectedIndex = 0;
        }

        private string SearchText
        {
            get { return searchTextBox.Text; }
        }

        private void SetSearchText(string text)
        {
            searchTextBox.Text = text;
        }

        public string GetSelectedExtension()
        {
            return extensionCombo.SelectedValue.ToString();
        }

        public void SetSelectedExtension(string extension)
        {
            extensionCombo.SelectedValue = extension;
        }

        public MatchMode GetMatchMode()
        {
            return (MatchMode)modeSelector.SelectedMode;
        }

        public void SetMatchMode(MatchMode mode)
        {
            modeSelector.SelectedMode = (int)mode;
        }

        public bool CommitSettings()
        {
            GetSearcher().SetSearchText(searchTextBox.Text);
            GetSearcher().SetSearchExtension(GetSelectedExtension());
            return true;
        }

        private void modeSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode goes to the searcher at once, unlike text and extension, which wait for
            // CommitSettings.
            GetSearcher().SetSearchMode(GetMatchMode());
            UpdateSearchControlVisibility();
            UpdateModeLabel();
            RefreshFileList();
        }

        private void searchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            RefreshFileList();
        }

        private void extensionCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshFileList();
        }

        private void OpenContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var openMenuItem = (MenuItem)LogicalTreeHelper.FindLogicalNode(fileContextMenu, "FileOpenMenu");
            // Open is enabled only when the current row index lies from 0 to Count - 1 inclusive.
            // With three files, indices 0 to 2 qualify. With an empty list, no index does.
            openMenuItem.IsEnabled = NumberUtil.IsBetween<int>(fileGrid.GetCurrentRowIndex(), 0, _fileInfoList.Count - 1, true, true);
        }

        private void FileOpenMenu_Click(object sender, RoutedEventArgs e)
        {
            OpenFile();
        }

        private void OpenFile()
        {
            try
            {
                FileListItem selectedItem = fileGrid.GetCurrentItem() as FileListItem;
                if (selectedItem == null)
                {
                    return;
                }

                // A file removed since the list was built is reported through the catch below
                // rather than being started.
                if (!File.Exists(selectedItem.FilePath))
                {
                    throw new Exception(string.Format(Localizer.Localize("FileNotExist"), selectedItem.FilePath));
                }

                System.Diagnostics.Process.Start(selectedItem.FilePath);
            }
            catch (Exception ex)
            {
                ErrorReporter.ShowError(string.Format(Localizer.Localize("ExecuteFailedAndError"), ex.Message));
            }
        }

        /// <summary>
        /// The menu is looked up in the resources on every access.
        /// </summary>
        private ContextMenu fileContextMenu => (ContextMenu)this.FindResource("fileContextMenu");
        private FileSelection _searcher;
        private string _supportExtensions = string.Empty;
        private List<FileListItem> _fileInfoList = new List<FileListItem>();
    }
}
