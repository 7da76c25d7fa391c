/*
 * Lets the user edit an export request: format, target path, format options and which fields of a
 * dataset to export. ShowExportDialog stores the request and dataset before showing the dialog,
 * because the Loaded handler copies them into the controls through ReInitial. While ReInitial
 * runs, the change handlers are held off by the setting-mode flag. OK validates the inputs, writes
 * the values back into the same request object, and closes with a true result. Window position and
 * size are restored when the dialog is built and saved when it closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Morph.CSContracts;
using Morph.CSContracts.Configuration;
using Morph.CSContracts.Util;
using Morph.FSContracts;

namespace App.Ui
{
    /// <summary>
    /// Interaction logic for ExportDialog.xaml
    /// </summary>
    internal sealed partial class ExportDialog : DialogWindowBase
    {
        public ExportDialog()
        {
            InitializeComponent();

            this.Loaded += ExportDialog_Loaded;

            // NaN gives the field list automatic height.
            fieldList.Height = Double.NaN;

            // OnInitialized has already switched SizeToContent to Manual during
            // InitializeComponent, so the restored size is not replaced by content sizing.
            ReadLocationAndSize();
        }

        public ExportRequest GetExportRequest()
        {
            return _request;
        }

        public void SetExportRequest(ExportRequest request)
        {
            _request = request;
        }

        public IDataset GetDataset()
        {
            return _dataset;
        }

        public void SetDataset(IDataset dataset)
        {
            _dataset = dataset;
        }

        void ExportDialog_Loaded(object sender, RoutedEventArgs e)
        {
            WpfUtil.RemoveWindowMinimizeButton(this);
            WpfUtil.RemoveWindowMaximizeButton(this);

            ReInitial();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.SizeToContent = SizeToContent.Manual;
            this.ResizeMode = ResizeMode.CanResizeWithGrip;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            SaveLocationAndSize();
            base.OnClosing(e);
        }

        private void ReInitial()
        {
            // The flag keeps FileType_Checked, pathBox_TextChanged and allFieldsToggle_Changed
            // from reacting while controls are filled. The Update calls below run once in its
            // place.
            m_inSettingMode = true;

            try
            {
                SetExportFormat(GetExportRequest().GetFormat());
                SetPath(GetExportRequest().GetPath());
                SetAllFields(GetExportRequest().GetAllFields());

                delimitedPanel.LoadOptions(GetExportRequest().GetDelimitedOptions());
                datasetPanel.LoadOptions(GetExportRequest().GetDatasetOptions());

                UpdateFormat();
                InitialFieldSelectTab();
                UpdateControlState();
            }
            catch (Exception ex)
            {
                base.ShowError(ex, null);
            }

            // The flag is cleared after the catch, so an error shown while loading does not leave
            // the handlers disabled.
            m_inSettingMode = false;
        }

        private bool DlgStatus_Save()
        {
            if (!ValidateInputs())
            {
                return false;
            }

            GetExportRequest().SetFormat(GetExportFormat());
            GetExportRequest().SetPath(GetPath());
            GetExportRequest().SetAllFields(IsAllFields());
            // The field list is written only in specific-field mode. In all-fields mode the
            // request keeps whatever fields it held before.
            if (!IsAllFields())
            {
                GetExportRequest().SetFields(GetSelectedFields());
            }

            m_activeOptions.Stop();
            return true;
        }

        public bool ValidateInputs()
        {
            // Checks run in order and stop at the first failure. Path first, then the active
            // options panel, which gets ShowOptionsTab as a callback, then the field selection,
            // which is checked only when specific fields are chosen.
            if (!pathBox.Validate(true, null)) { return false; }
            if (!m_activeOptions.Start(ShowOptionsTab)) { return false; }
            if (!IsAllFields() && !fieldList.Validate(ShowFieldsTab)) { return false; }

            return true;
        }

        private void UpdateFormat()
        {
            WpfUtil.SetVisibility(GetExportFormat() == ExportFormat.DelimitedText, delimitedPanel);
            WpfUtil.SetVisibility(GetExportFormat() == ExportFormat.Dataset, datasetPanel);

            // Any format other than delimited text uses the dataset panel, and this choice decides
            // which panel ValidateInputs and DlgStatus_Save talk to.
            if (GetExportFormat() != ExportFormat.DelimitedText)
            {
                m_activeOptions = datasetPanel;
            }
            else
            {
                m_activeOptions = delimitedPanel;
            }
            m_activeOptions.Start();

            // A new options object of the matching type supplies the file filter and default
            // extension for the path box.
            ExportOptions options;
            if (GetExportFormat() != ExportFormat.DelimitedText)
            {
                options = new DatasetExportOptions();
            }
            else
            {
                options = new DelimitedExportOptions();
            }

            pathBox.SetFilter(options.GetFilter());
            pathBox.SetDefaultExtension(options.GetDefaultExtension());
        }

        private void UpdateControlState()
        {
            WpfUtil.EnableControls(!string.IsNullOrEmpty(GetPath()), browseButton);
            WpfUtil.SetVisibility(!IsAllFields(), fieldList);
        }

        private void ShowOptionsTab()
        {
            optionsTabs.SelectedItem = delimitedTab;
        }

        private void ShowFieldsTab()
        {
            optionsTabs.SelectedItem = fieldsTab;
        }

        private void FileType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_inSettingMode)
            {
                UpdateFormat();
            }
        }

        private void pathBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!m_inSettingMode)
            {
                UpdateControlState();
            }
        }

        private void browseButton_Click(object sender, RoutedEventArgs e)
        {
            ValueSelector.OpenFile(GetPath(), pathBox.GetDefaultExtension());
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DlgStatus_Save())
                {
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                base.ShowError(ex, null);
            }
        }

        private void allFieldsToggle_Changed(object sender, RoutedEventArgs e)
        {
            if (!m_inSettingMode)
            {
                InitialFieldSelectTab();
                UpdateControlState();
            }
        }

        private void m_btnInfo_Click(object sender, RoutedEventArgs e)
        {
            ((Popup)this.FindResource("InfoPopup")).IsOpen = true;
        }

        private string GetPath()
        {
            return pathBox.Text;
        }

        private void SetPath(string path)
        {
            pathBox.Text = path;
        }

        private ExportFormat GetExportFormat()
        {
            // Any state other than the delimited radio being checked counts as Dataset.
            if (!delimitedRadio.IsChecked.Value)
            {
                return ExportFormat.Dataset;
            }

            return ExportFormat.DelimitedText;
        }

        private void SetExportFormat(ExportFormat format)
        {
            if (format == ExportFormat.DelimitedText)
            {
                delimitedRadio.IsChecked = true;
                return;
            }

            datasetRadio.IsChecked = true;
        }

        private bool IsAllFields()
        {
            // The toggle is inverted. Checked means specific fields are chosen, unchecked means
            // all fields.
            return !allFieldsToggle.IsChecked.Value;
        }

        private void SetAllFields(bool allFields)
        {
            allFieldsToggle.IsChecked = !allFields;
        }

        private StringCollection GetSelectedFields()
        {
            return new StringCollection(fieldList.SelectedItems);
        }

        private void InitialFieldSelectTab()
        {
            // The list is cleared first so it is empty when no dataset or request is set.
            // Otherwise it is filled from the dataset's field names, with the request's fields
            // passed in as well.
            fieldList.Clear();
            if (GetDataset() != null && GetExportRequest() != null)
            {
                fieldList.Initialize(GetDataset().FieldNames, GetExportRequest().GetFields(), true);
            }

            WpfUtil.SetVisibility(!IsAllFields(), fieldList);
        }

        private void ReadLocationAndSize()
        {
            ConfigurationUtil.ReadWindowLocationAndSize(this, AppSettings.GetInstance().ExportDialogLocationAndSize);
        }

        private void SaveLocationAndSize()
        {
            ConfigurationUtil.SaveWindowLocationAndSize(this, AppSettings.GetInstance().ExportDialogLocationAndSize);
        }

        public static bool ShowExportDialog(ExportRequest request, IDataset dataset, Window owner)
        {
            ExportDialog exportDlg = new ExportDialog();
            exportDlg.SetExportRequest(request);
            exportDlg.SetDataset(dataset);
            exportDlg.Owner = owner;

            // True only when OK set DialogResult. Closing the window any other way gives false.
            return exportDlg.ShowDialog() == true;
        }

        private ExportRequest _request;
        private IDataset _dataset;
        private IBusyNotifier m_activeOptions;
        private bool m_inSettingMode;
    }
}
