using System;
using System.Windows.Controls;

/// <summary>
/// Choice of a MatchMode; SelectedMode is the mode's number. Nothing is chosen until the owner
/// sets SelectedMode, so SelectedIndexChanged is not raised while the owner is still being built.
/// </summary>
internal sealed class ModeSelector : ComboBox {

    public ModeSelector() {
        // In the order of the MatchMode values.
        ItemsSource = new[] { "Plain text", "Wildcard", "Regular expression" };
    }

    public int SelectedMode {
        get => SelectedIndex;
        set => SelectedIndex = value;
    }

    public event EventHandler SelectedIndexChanged;

    protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
        base.OnSelectionChanged(e);
        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
    }
}
