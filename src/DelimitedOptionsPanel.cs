using System;
using System.Windows;
using System.Windows.Controls;
using Morph.CSContracts;

/// <summary>
/// The options of a delimited text export: the delimiter (typed or picked, "Tab" for a tab) and
/// whether a header row is written. Start shows the loaded options, Start(Action) checks the
/// input and Stop stores it into the options, then raises Completed.
/// </summary>
internal sealed class DelimitedOptionsPanel : StackPanel, IBusyNotifier {

    #region Constructors

    public DelimitedOptionsPanel() {
        Children.Add(new TextBlock { Text = "Delimiter:", Margin = new Thickness(2d) });
        delimiterBox = new ComboBox {
            IsEditable = true,
            Width = 100d,
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(2d),
            ItemsSource = new[] { ",", ";", "|", TabName },
        };
        Children.Add(delimiterBox);
        headerBox = new CheckBox { Content = "Write a header row", Margin = new Thickness(2d, 6d, 2d, 2d) };
        Children.Add(headerBox);
    }

    #endregion
    #region Methods

    public void LoadOptions(DelimitedExportOptions e) {
        options = e;
        Start();
    }

    public void Start() {
        delimiterBox.Text = options.GetDelimiter() == "\t" ? TabName : options.GetDelimiter();
        headerBox.IsChecked = options.GetHeaderRow();
    }

    public bool Start(Action action) {
        if (!string.IsNullOrEmpty(GetDelimiter())) {
            return true;
        }
        action?.Invoke();
        delimiterBox.Focus();
        ErrorReporter.WriteError("Enter the delimiter.", this);
        return false;
    }

    public void Stop() {
        options.SetDelimiter(GetDelimiter());
        options.SetHeaderRow(headerBox.IsChecked == true);
        completed?.Invoke(this, true);
    }

    public void SubscribeCompleted(ObjectEventHandler<bool> handler) => completed += handler;
    public void UnsubscribeCompleted(ObjectEventHandler<bool> handler) => completed -= handler;

    private string GetDelimiter() => delimiterBox.Text == TabName ? "\t" : delimiterBox.Text;

    #endregion
    #region Fields

    private const string TabName = "Tab";
    private readonly ComboBox delimiterBox;
    private readonly CheckBox headerBox;
    private DelimitedExportOptions options = new DelimitedExportOptions();
    private ObjectEventHandler<bool> completed;

    #endregion
}
