/*
 * A WPF user control that edits a FileSelection, either as one typed path or as a list of files
 * chosen through a picker dialog. SetSettings attaches the selection, and ApplySettings copies the
 * filter, the default extension and the single path into the input box, then refreshes the summary
 * and which controls are shown. Typing writes the path back into the selection and raises
 * ValueChanged, and every UpdateControls call also raises Committed. Validate, ShowPicker, the
 * input handler and the name getters read the selection with no null check, so SetSettings must
 * come first. OpenFile is a static helper that starts a file and shows any failure as an error
 * instead of throwing.
 */
namespace App.Ui
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Threading;

    internal sealed partial class ValueSelector : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Shared by every handler; it stays null until SetSettings, and ApplySettings returns
        /// early while it is null.
        /// </summary>
        private FileSelection selection;

        /// <summary>
        /// Backing delegate for ValueChanged; the custom accessors below update it with
        /// compare-exchange loops.
        /// </summary>
        private System.EventHandler valueChanged;

        private System.EventHandler committed;

        /// <summary>
        /// Used as the input box filter, while secondaryText becomes its default extension; these
        /// setters only store, so the values take effect only when ApplySettings runs after a new
        /// selection is set.
        /// </summary>
        private string primaryText = string.Empty;

        private string secondaryText = string.Empty;

        /// <summary>
        /// Passed to PickerDialog.PickFiles when the picker opens.
        /// </summary>
        private string filePath = string.Empty;

        public ValueSelector()
        {
            this.InitializeComponent();
        }

        public string GetPrimaryText()
        {
            return this.primaryText;
        }

        public void SetPrimaryText(string value)
        {
            this.primaryText = value;
        }

        public string GetSecondaryText()
        {
            return this.secondaryText;
        }

        public void SetSecondaryText(string value)
        {
            this.secondaryText = value;
        }

        public string GetFilePath()
        {
            return this.filePath;
        }

        public void SetFilePath(string value)
        {
            this.filePath = value;
        }

        /// <summary>
        /// The filter and extension are set before the path is loaded, and UpdateSummary and
        /// UpdateControls then read the selection's mode.
        /// </summary>
        private void ApplySettings()
        {
            if (this.selection == null)
            {
                return;
            }
            this.InputBox.SetFilter(this.GetPrimaryText());
            this.InputBox.SetDefaultExtension(this.GetSecondaryText());
            this.SetInputText(this.selection.GetSingleFilePath());
            this.UpdateSummary();
            this.UpdateControls();
        }

        /// <summary>
        /// Single mode shows the label, input box and browse button, and every other mode shows the
        /// list panel instead; browse is enabled only while the input text is non-empty.
        /// </summary>
        private void UpdateControls()
        {
            Morph.CSContracts.Util.WpfUtil.SetVisibility(this.IsSingleMode(), new System.Windows.UIElement[] {
                        this.Label,
                        this.InputBox,
                        this.BrowseButton});
            Morph.CSContracts.Util.WpfUtil.SetVisibility(!this.IsSingleMode(), new System.Windows.UIElement[] {
                        this.ListPanel});
            Morph.CSContracts.Util.WpfUtil.EnableControls(!string.IsNullOrEmpty(this.GetInputText()), new System.Windows.UIElement[] {
                        this.BrowseButton});
            // Raising Committed here means each settings application and each text change notifies
            // Committed listeners.
            this.RaiseCommitted();
        }

        public bool Validate()
        {
            // Modes other than Single and MultipleSelect, and a non-empty multiple list, pass.
            switch (this.selection.GetSelectionMode())
            {
                case global::SelectionMode.Single:
                    return TextBoxValidator.Validate(this.InputBox, Morph.CSContracts.Localization.Localizer.Localize(ResourceNames.rn(1749347588)), false, null);
                case global::SelectionMode.MultipleSelect:
                    if (this.selection.IsMultipleEmpty())
                    {
                        this.ItemList.Focus();
                        ErrorReporter.WriteError(Morph.CSContracts.Localization.Localizer.Localize(ResourceNames.rn(1749347604)), this);
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// The selection is updated before UpdateControls and ValueChanged, so listeners of both
        /// events see the new path.
        /// </summary>
        private void OnInputTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs args)
        {
            this.selection.SetSingleFilePath(this.GetInputText());
            this.UpdateControls();
            this.OnValueChanged(EventArgs.Empty);
        }

        private void OnBrowseButtonClick(object sender, System.Windows.RoutedEventArgs args)
        {
            OpenFile(this.GetInputText(), this.InputBox.GetDefaultExtension());
        }

        private void OnPickButtonClick(object sender, System.Windows.RoutedEventArgs args)
        {
            this.ShowPicker();
        }

        public FileSelection GetSettings()
        {
            return this.selection;
        }

        public void SetSettings(FileSelection value)
        {
            // Passing the same instance again skips ApplySettings, so text settings changed
            // afterwards are not reapplied.
            if (object.ReferenceEquals(this.selection, value))
            {
                return;
            }
            this.selection = value;
            this.ApplySettings();
        }

        private bool IsSingleMode()
        {
            return this.selection.GetSelectionMode() == global::SelectionMode.Single;
        }

        private string GetInputText()
        {
            return this.InputBox.Text;
        }

        private void SetInputText(string value)
        {
            this.InputBox.Text = value;
        }

        public void ShowPicker()
        {
            try
            {
                // The summary is refreshed and ValueChanged raised only when PickFiles returns
                // true; any exception is shown as a message rather than propagated.
                if (PickerDialog.PickFiles(this.selection, this.GetFilePath(), System.Windows.Window.GetWindow(this)))
                {
                    this.UpdateSummary();
                    this.OnValueChanged(EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorReporter.ShowError(ex.Message);
            }
        }

        public string GetDisplayName()
        {
            return this.selection.GetPrimaryPath();
        }

        public string GetDescription()
        {
            return this.selection.SafeGetPrimaryPath();
        }

        /// <summary>
        /// In MultipleSelect mode the summary shows a quantity string built from the file count,
        /// for example QuantityString(3, …) for three files, or a fixed resource when the list is
        /// null or empty; other modes clear it.
        /// </summary>
        private void UpdateSummary()
        {
            if (this.selection.GetSelectionMode() == global::SelectionMode.MultipleSelect)
            {
                this.SummaryText.Text = !Morph.CSContracts.Util.CollectionUtil.IsListNullOrEmpty(this.selection.GetFileNames())
                    ? Morph.CSContracts.Util.ContractsUtil.QuantityString(this.selection.GetFileNames().Count, ResourceNames.rn(1749347653))
                    : ResourceNames.rn(1749347645);
                return;
            }
            this.SummaryText.Text = string.Empty;
        }

        public event EventHandler ValueChanged
        {
            add
            {
                // Lock-free add: build the combined delegate from the current value and store it
                // only if the field still holds that value; if another thread changed it in
                // between, CompareExchange returns the newer value and the loop retries with it.
                EventHandler previous;
                EventHandler current = this.valueChanged;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref this.valueChanged, (EventHandler)Delegate.Combine(previous, value), previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler previous;
                EventHandler current = this.valueChanged;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref this.valueChanged, (EventHandler)Delegate.Remove(previous, value), previous);
                }
                while (current != previous);
            }
        }

        public event EventHandler Committed
        {
            add
            {
                EventHandler previous;
                EventHandler current = this.committed;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref this.committed, (EventHandler)Delegate.Combine(previous, value), previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler previous;
                EventHandler current = this.committed;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref this.committed, (EventHandler)Delegate.Remove(previous, value), previous);
                }
                while (current != previous);
            }
        }

        protected void OnValueChanged(EventArgs e)
        {
            // With no subscribers the field is null and nothing is invoked.
            this.valueChanged?.Invoke(this, e);
        }

        protected void OnCommitted(EventArgs e)
        {
            this.committed?.Invoke(this, e);
        }

        protected void RaiseCommitted()
        {
            this.OnCommitted(EventArgs.Empty);
        }

        /// <summary>
        /// The extension is appended as given only when the path has none, so "report" with ".txt"
        /// becomes "report.txt" while "report.csv" is left as it is.
        /// </summary>
        public static void OpenFile(string path, string extension)
        {
            try
            {
                if (!string.IsNullOrEmpty(extension) && string.IsNullOrEmpty(Path.GetExtension(path)))
                {
                    path += extension;
                }
                if (!File.Exists(path))
                {
                    // Thrown for a missing file and caught below, so callers never see it; the
                    // user gets the wrapped localized message.
                    throw new Exception(string.Format(Morph.CSContracts.Localization.Localizer.Localize(ResourceNames.rn(1749347664)), path));
                }
                _ = Process.Start(path);
            }
            catch (Exception ex)
            {
                ErrorReporter.ShowError(string.Format(Morph.CSContracts.Localization.Localizer.Localize(ResourceNames.rn(1749347702)), ex.Message));
            }
        }
    }
}
