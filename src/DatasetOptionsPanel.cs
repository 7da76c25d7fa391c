using System;
using System.Windows;
using System.Windows.Controls;
using Morph.CSContracts;

/// <summary>
/// The options of a dataset export: whether the file is written with indented lines. Start
/// shows the loaded options, Start(Action) checks them (a check box is always valid) and Stop
/// stores them into the options, then raises Completed.
/// </summary>
internal sealed class DatasetOptionsPanel : StackPanel, IBusyNotifier {

    #region Constructors

    public DatasetOptionsPanel() {
        indentedBox = new CheckBox { Content = "Indent the lines of the file", Margin = new Thickness(2d) };
        Children.Add(indentedBox);
    }

    #endregion
    #region Methods

    public void LoadOptions(DatasetExportOptions e) {
        options = e;
        Start();
    }

    public void Start() {
        indentedBox.IsChecked = options.GetIndented();
    }

    public bool Start(Action action) {
        return true;
    }

    public void Stop() {
        options.SetIndented(indentedBox.IsChecked == true);
        completed?.Invoke(this, true);
    }

    public void SubscribeCompleted(ObjectEventHandler<bool> handler) => completed += handler;
    public void UnsubscribeCompleted(ObjectEventHandler<bool> handler) => completed -= handler;

    #endregion
    #region Fields

    private readonly CheckBox indentedBox;
    private DatasetExportOptions options = new DatasetExportOptions();
    private ObjectEventHandler<bool> completed;

    #endregion
}
