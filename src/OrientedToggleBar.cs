using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

/// <summary>
/// Two toggle buttons in a row or a column. A click on either raises Activated, a drop on the bar
/// raises Dropped and the Delete key raises Deleted. The bar is dimmed until it is selected.
/// </summary>
internal sealed class OrientedToggleBar : StackPanel
{
    private readonly ToggleButton _first;
    private readonly ToggleButton _second;

    private event EventHandler Activated;
    private event EventHandler Dropped;
    private event EventHandler Deleted;

    public OrientedToggleBar()
    {
        AllowDrop = true;
        // A transparent background lets the gaps between the buttons take drops as well.
        Background = Brushes.Transparent;
        _first = CreateToggle();
        _second = CreateToggle();
        ClearToggle();
    }

    private ToggleButton CreateToggle()
    {
        var toggle = new ToggleButton { Width = 20, Height = 18, Margin = new Thickness(2, 0, 2, 0) };
        toggle.Click += Toggle_Click;
        Children.Add(toggle);
        return toggle;
    }

    private void Toggle_Click(object sender, RoutedEventArgs e)
    {
        Activated?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnDrop(DragEventArgs e)
    {
        base.OnDrop(e);
        Dropped?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.Key == Key.Delete)
        {
            e.Handled = true;
            Deleted?.Invoke(this, EventArgs.Empty);
        }
    }

    public void SetOrientation(Orientation orientation)
    {
        Orientation = orientation;
    }

    public void SetToggleState(bool first, bool second)
    {
        _first.IsChecked = first;
        _second.IsChecked = second;
    }

    public void SelectToggle()
    {
        Opacity = 1;
    }

    public void ClearToggle()
    {
        Opacity = 0.5;
    }

    public void AddActivated(EventHandler handler)
    {
        Activated += handler;
    }

    public void AddDropped(EventHandler handler)
    {
        Dropped += handler;
    }

    public void AddDeleted(EventHandler handler)
    {
        Deleted += handler;
    }
}
