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
            // The grid columns are set up once here; the "FileName" key field must match a
            // property of FileListItem.
            LoadFileDefWrapper();
        }

        public string FolderPath { set; get; } = string.Empty;

        private void LoadFileDefWrapper()
        {
            fileGrid.SetItemType(typeof(FileListItem));
            fileGrid.SetKeyField("FileName");
            fileGrid.GetColumns().Clear();

            fileGrid.AddColumn(Localizer.Localize("FileName"), "FileName", 250, TextAlignment.Left, "Open");
            fileGrid.AddColumn(Localizer.Localize("Extension"), "Extension", 50, TextAlignment.Left, string.Empty);
            fileGrid.AddColumn(Localizer.Localize("FileSize"), "Length", 100, TextAlignment.Right, "FileSize");
            fileGrid.AddColumn(Localizer.Localize("FilePath"), "FilePath", 150, TextAlignment.Left, "Path");
            fileGrid.RowContextMenu = igContextMenu;
        }

        public FileSelection GetSearcher()
        {
            return _searcher;
        }

        public void SetSearcher(FileSelection value)
        {
            // Setting the same searcher again skips reloading the controls from it.
            if (_searcher == value)
            {
                return;
            }

            _searcher = value;
            InitialFileDefWithFileDef();
        }

        /// <summary>
        /// The controls are filled from the searcher; their change events can start list refreshes
        /// while this runs.
        /// </summary>
        private void InitialFileDefWithFileDef()
        {
            SetFileName(_searcher.GetSearchText());
            SetSelectedFolder(_searcher.GetSearchExtension());
            SetViewMode(_searcher.GetSearchMode());
            UpdateSearchControlVisibility();
            UpdateModeLabel();
        }

        private void UpdateSearchControlVisibility()
        {
            // The extension label and combo only appear in plain-text mode.
            WpfUtil.SetVisibility(GetViewMode() == MatchMode.PlainText, folderLabel, folderCombo);
        }

        private void UpdateModeLabel()
        {
            // The labels are picked by the numeric value of the mode, so their order must follow
            // the MatchMode values.
            modeLabel.Text = HelperUtil.Choose<string>((int)GetViewMode(), new string[] { "Name:", "Pattern:", "Expression:" });
        }

        public void RefreshFileList()
        {
            try
            {
                // A new list is built on each refresh, so a failed search leaves an empty list
                // rather than old results.
                _fileInfoList = new List<FileListItem>();
                // With no searcher or a blank folder, the grid shows an empty list and a count of
                // zero.
                if (GetSearcher() != null && FolderPath != null && !string.IsNullOrWhiteSpace(FolderPath))
                {
                    foreach (string i in FileSelection.GetMatchingFiles(FolderPath, FindFileName, GetSelectedFolder(), GetViewMode()))
                    {
                        FileInfo file = new FileInfo(i);
                        _fileInfoList.Add(new FileListItem(file.FullName, file.Length, file.LastWriteTime));
                    }
                }

                fileGrid.SetItems(_fileInfoList);
                countText.Text = string.Format(
                    PluralHelper.GetPlural(PluralRules.GetCurrentRule(), Localizer.Localize("ResultItem"), _fileInfoList.Count), _fileInfoList.Count);
                WpfUtil.SetVisibility(false, errorBox);
            }
            catch (Exception ee)
            {
                fileGrid.SetItems(null);
                fileGrid.RefreshData(false, true);
                countText.Text = string.Empty;
                errorBox.Message = ee.Message;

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
            List<string> pattern = _supportExtensions.Split(';').ToList();
            // The every-file entry is always the first entry and is selected by default, in front
            // of the semicolon-separated extensions.
            pattern.Insert(0, ResourceNames.rn(1749347830));
            folderCombo.ItemsSource = pattern;
            folderCombo.SelectedIndex = 0;
        }

        private string FindFileName
        {
            get { return folderBox.Text; }
        }

        private void SetFileName(string fileName)
        {
            folderBox.Text = fileName;
        }

        public string GetSelectedFolder()
        {
            // This throws when nothing is selected in the combo.
            return folderCombo.SelectedValue.ToString();
        }

        public void SetSelectedFolder(string extension)
        {
            folderCombo.SelectedValue = extension;
        }

        public MatchMode GetViewMode()
        {
            return (MatchMode)modeSelector.SelectedMode;
        }

        public void SetViewMode(MatchMode mode)
        {
            modeSelector.SelectedMode = (int)mode;
        }

        /// <summary>
        /// Only the text and the extension are written back; the mode is already written to the
        /// searcher whenever the selector changes.
        /// </summary>
        public bool CommitSettings()
        {
            GetSearcher().SetSearchText(folderBox.Text);
            GetSearcher().SetSearchExtension(GetSelectedFolder());
            return true;
        }

        private void modeSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The searcher must be set before the mode changes, or this fails on a null searcher.
            GetSearcher().SetSearchMode(GetViewMode());
            UpdateSearchControlVisibility();
            UpdateModeLabel();
            RefreshFileList();
        }

        private void folderBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            RefreshFileList();
        }

        private void folderCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshFileList();
        }

        private void OpenContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var openMenuItem = (MenuItem)LogicalTreeHelper.FindLogicalNode(igContextMenu, "FileOpenMenu");
            // Opening is only enabled when the current row index is from 0 to Count - 1; with an
            // empty list no index passes.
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

                // The file can be gone after the list was built, so existence is checked again
                // before it is started.
                if (!File.Exists(selectedItem.FilePath))
                {
                    throw new Exception(string.Format(Localizer.Localize("FileNotExist"), selectedItem.FilePath));
                }

                // The path is started by the shell, which opens it with the program tied to its
                // type.
                System.Diagnostics.Process.Start(selectedItem.FilePath);
            }
            catch (Exception ee)
            {
                ErrorReporter.ShowError(string.Format(Localizer.Localize("ExecuteFailedAndError"), ee.Message));
            }
        }

        private ContextMenu igContextMenu => (ContextMenu)this.FindResource("igContextMenu");
        private FileSelection _searcher;
        private string _supportExtensions = string.Empty;
        private List<FileListItem> _fileInfoList = new List<FileListItem>();
    }
}
