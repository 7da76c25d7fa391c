using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App.Ui;
using Morph.CSContracts.Analysis;
using Morph.CSContracts.Localization;

namespace CSViewer
{
    /// <summary>
    /// Shows the document's file selection and the data loaded from it, and owns the tool windows
    /// and the busy dialog.
    /// </summary>
    internal sealed partial class MainWindow : Window, IViewLifecycle
    {
        private const string SettingsFilter = "Settings (*.xml)|*.xml|All files (*.*)|*.*";

        private readonly WindowManager _windowManager = new WindowManager();

        private bool _loading;

        public MainWindow()
        {
            InitializeComponent();
            DialogHost.SetOwnerWindow(this);
            _windowManager.SetMainWindowAndConfiguration(this, AppSettings.GetInstance());
            selector.SetPrimaryText("Text files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*");
            selector.SetSecondaryText(".csv");
            modeBox.ItemsSource = Enum.GetValues(typeof(SelectionMode));
            ShowSelection();
            Loaded += MainWindow_Loaded;
        }

        public AnalysisDocument Document { get; } = new AnalysisDocument();

        void IViewLifecycle.Open()
        {
            Cursor = Cursors.Wait;
        }

        void IViewLifecycle.Close()
        {
            Cursor = null;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (AppSettings.GetInstance().ShowQuickTutorial)
            {
                SettingsWindow.OpenQuickTutorial(this);
            }
        }

        protected override void OnStateChanged(EventArgs e)
        {
            // The tool windows leave with the minimised main window and come back with it.
            if (WindowState == WindowState.Minimized)
            {
                _windowManager.HideWindows();
            }
            else
            {
                _windowManager.ShowWindows();
            }
            base.OnStateChanged(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            _windowManager.CloseWindows();
            base.OnClosing(e);
        }

        private void ShowSelection()
        {
            // A changed mode applies the selection through ModeBox_SelectionChanged; the same mode
            // leaves it to SetSettings.
            modeBox.SelectedItem = Document.GetFileSelection().GetSelectionMode();
            selector.SetSettings(Document.GetFileSelection());
        }

        private void ModeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selection = Document.GetFileSelection();
            selection.SetSelectionMode((SelectionMode)modeBox.SelectedItem);
            // The selector applies only another object, so it is cleared before it gets the same
            // selection back in its new mode.
            selector.SetSettings(null);
            selector.SetSettings(selection);
        }

        private void Load_Click(object sender, RoutedEventArgs e)
        {
            if (selector.Validate())
            {
                LoadData();
            }
        }

        /// <summary>
        /// Reads the data on a worker thread while the modal busy dialog is up; the dialog closes
        /// when the reading ends, and its Cancel button stops the reading.
        /// </summary>
        private async void LoadData()
        {
            if (_loading)
            {
                return;
            }
            _loading = true;
            var cancellation = new CancellationTokenSource();
            var reading = Task.Run(() => Document.Load(cancellation.Token));
            _ = reading.ContinueWith(t => DialogHost.CloseBusyDialog(), TaskScheduler.FromCurrentSynchronizationContext());
            DialogHost.ShowBusyDialog(Localizer.Localize("Loading data..."), cancellation, this, 0);
            try
            {
                await reading;
                ShowAnalysis();
                _windowManager.RefreshProfilerData();
                _windowManager.RefreshSearchWindow();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                ErrorReporter.ShowError(ex.Message);
            }
            finally
            {
                _loading = false;
            }
        }

        private void ShowAnalysis()
        {
            var analysisObject = Document.GetAnalysisObject();
            var menu = new ContextMenu();
            var tab = new AnalysisTab(analysisObject, new AnalysisObjectControlBase(analysisObject), menu);
            var rename = new MenuItem { Header = "_Rename" };
            rename.Click += delegate { tab.StartEditing(); };
            menu.Items.Add(rename);
            tab.Renaming += (sender, e) => e.Cancel = e.NewValue.Length == 0;
            tab.Renamed += Tab_Renamed;
            tabs.Items.Clear();
            tabs.Items.Add(tab);
            tabs.SelectedItem = tab;
        }

        private void Tab_Renamed(object sender, EventArgs e)
        {
            var tab = (AnalysisTab)sender;
            tab.GetAnalysisObject().Name = tab.Title;
        }

        private void OpenSettings_Click(object sender, RoutedEventArgs e)
        {
            var path = DialogHelper.ShowOpenFileDialog(Localizer.Localize("Open settings"), SettingsFilter, string.Empty, string.Empty, true, this);
            if (path.Length == 0)
            {
                return;
            }
            try
            {
                Document.Open(path);
            }
            catch (Exception ex)
            {
                ErrorReporter.ShowError(ex.Message);
                return;
            }
            tabs.Items.Clear();
            ShowSelection();
            _windowManager.RefreshProfilerData();
            _windowManager.RefreshSearchWindow();
            if (!Document.GetFileSelection().IsEmpty())
            {
                LoadData();
            }
        }

        private void SaveSettings_Click(object sender, RoutedEventArgs e)
        {
            var path = DialogHelper.ShowSaveFileDialog(Localizer.Localize("Save settings"), SettingsFilter, string.Empty, Document.GetSettings().GetFilePath(), true, this);
            if (path.Length == 0)
            {
                return;
            }
            try
            {
                Document.Save(path);
            }
            catch (Exception ex)
            {
                ErrorReporter.ShowError(ex.Message);
            }
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            ExportDialog.ShowExportDialog(Document.GetSettings().GetItemSettings(), Document.GetSettings().GetDataset(), this);
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SearchDataset_Click(object sender, RoutedEventArgs e)
        {
            _windowManager.ShowSearchWindow();
        }

        private void CellProfiler_Click(object sender, RoutedEventArgs e)
        {
            _windowManager.ShowProfilerWindow();
        }

        private void QuickTutorial_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow.OpenQuickTutorial(this);
        }

        private void Subscribe_Click(object sender, RoutedEventArgs e)
        {
            new SubscribeDialog { Owner = this }.ShowDialog();
        }
    }
}
