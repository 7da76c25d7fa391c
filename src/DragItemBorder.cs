/*
 * A bordered row with an optional icon, a stretching text label and a toggle bar, laid out in a
 * three-column grid. The row tracks a selection flag. When the row becomes selected, it highlights
 * the grid, selects the toggle and raises SelectionChanged. A left press followed by movement past
 * the drag threshold becomes a single DragMoved event. Activated, Dropped and Deleted from the
 * toggle bar are raised again with this border as the sender. All events are private and are
 * reached only through the Add and Remove methods.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Morph.CSContracts.Util;

internal sealed class DragItemBorder : Border
{
    private Grid _grid;
    private System.Windows.Controls.Image _icon;
    private TextBlock _label;
    private OrientedToggleBar _toggleBar;
    private bool _isSelected;
    private System.Windows.Point? _dragStart;

    private event MouseEventHandler DragMoved;
    private event EventHandler SelectionChanged;
    private event EventHandler Activated;
    private event EventHandler Dropped;
    private event EventHandler Deleted;

    public DragItemBorder()
    {
        // Drops are allowed on the border, the grid, the icon and the label, so each part of the
        // row accepts a drag.
        AllowDrop = true;
        Background = (Brush)FindResource("FontAwesome");
        BorderThickness = new Thickness(1);
        CornerRadius = new CornerRadius(2);
        BorderBrush = (Brush)FindResource("BorderBrush");
        _grid = new Grid { AllowDrop = true };
        // The icon column sizes to its content, the label takes the remaining width, and the
        // toggle bar gets a fixed 58 pixels.
        WpfUtil.AddGridColumns(_grid, new GridLength[] { GridLength.Auto, new GridLength(1, GridUnitType.Star), new GridLength(58) });
        Child = _grid;
        _icon = TimerFactory.CreateImage(null, 16, 16, new Thickness(5, 5, 0, 5), HorizontalAlignment.Left, VerticalAlignment.Center, null);
        _icon.AllowDrop = true;
        WpfUtil.AddToGrid(_icon, _grid, 0, 0, 1, 1);
        _label = TimerFactory.CreateTextBlock(string.Empty, new Thickness(5), HorizontalAlignment.Stretch, VerticalAlignment.Center, false, true, false, null);
        _label.AllowDrop = true;
        WpfUtil.AddToGrid(_label, _grid, 1, 0, 1, 1);
        _toggleBar = new OrientedToggleBar();
        _toggleBar.SetOrientation(Orientation.Horizontal);
        _toggleBar.Margin = new Thickness(5);
        // Preview events tunnel through the toggle bar before it handles the input, so clicking or
        // tabbing into the toggle bar still selects this row.
        _toggleBar.PreviewMouseDown += ToggleBar_PreviewMouseDown;
        _toggleBar.PreviewGotKeyboardFocus += ToggleBar_PreviewGotKeyboardFocus;
        _toggleBar.AddActivated(ToggleBar_Activated);
        _toggleBar.AddDropped(ToggleBar_Dropped);
        _toggleBar.AddDeleted(ToggleBar_Deleted);
        WpfUtil.AddToGrid(_toggleBar, _grid, 2, 0, 1, 1);
        // Runs the Image setter so that the empty icon starts hidden.
        Image = null;
    }

    private void ToggleBar_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        SetSelected(true);
    }

    private void ToggleBar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        SetSelected(true);
    }

    private void ToggleBar_Activated(object sender, EventArgs e)
    {
        OnActivated(e);
    }

    private void ToggleBar_Dropped(object sender, EventArgs e)
    {
        OnDropped(e);
    }

    private void ToggleBar_Deleted(object sender, EventArgs e)
    {
        OnDeleted(e);
    }

    public ImageSource Image
    {
        get
        {
            return _icon.Source;
        }
        set
        {
            _icon.Source = value;
            // The icon is visible only while it has a source; setting null hides it again.
            WpfUtil.SetVisibility(_icon.Source != null, new UIElement[] { _icon });
        }
    }

    public object GetIconToolTip()
    {
        return _icon.ToolTip;
    }

    public void SetIconToolTip(object toolTip)
    {
        _icon.ToolTip = toolTip;
    }

    public string GetLabelText()
    {
        return _label.Text;
    }

    public void SetLabelText(string text)
    {
        _label.Text = text;
    }

    public Brush GetLabelBrush()
    {
        return _label.Foreground;
    }

    public void SetLabelBrush(Brush brush)
    {
        _label.Foreground = brush;
    }

    public FontStyle GetLabelFontStyle()
    {
        return _label.FontStyle;
    }

    public void SetLabelFontStyle(FontStyle fontStyle)
    {
        _label.FontStyle = fontStyle;
    }

    public void SetToggleState(bool first, bool second)
    {
        _toggleBar.SetToggleState(first, second);
    }

    public void SelectToggle()
    {
        _toggleBar.SelectToggle();
    }

    public void ClearToggle()
    {
        _toggleBar.ClearToggle();
    }

    public bool IsSelected()
    {
        return _isSelected;
    }

    public void SetSelected(bool selected)
    {
        // Repeated calls with the current value return here, so listeners never see a second
        // SelectionChanged for the same state.
        if (_isSelected == selected)
        {
            return;
        }
        _isSelected = selected;
        _grid.Background = _isSelected ? (Brush)FindResource("IconMouseOverColor") : (Brush)FindResource("FontAwesome");
        // Deselecting only restores the background. It neither clears the toggle nor raises
        // SelectionChanged, so listeners hear only of rows that become selected.
        if (_isSelected)
        {
            SelectToggle();
            OnSelectionChanged(EventArgs.Empty);
        }
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
        base.OnMouseDown(e);
        SetSelected(true);
        // Any button selects the row, but only a left press records a point from which a drag can
        // start.
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            _dragStart = e.GetPosition(this);
        }
        // Marking the press handled stops it from bubbling on to the containing elements.
        e.Handled = true;
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
        // Releasing the button drops any pending drag start, so a later move without a new press
        // starts nothing.
        _dragStart = null;
        base.OnMouseUp(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed && _dragStart.HasValue)
        {
            if (WpfHelpers.IsDragBeyondThreshold(e.GetPosition(this), _dragStart.Value, null, null))
            {
                // The start point is cleared before raising the event, so each press fires
                // DragMoved at most once. For example, after a press at (10,10), the first move
                // past the threshold fires once, and later moves are ignored until the next left
                // press.
                _dragStart = null;
                OnDragMoved(e);
            }
        }
    }

    public void AddDragMoved(MouseEventHandler handler)
    {
        DragMoved += handler;
    }

    public void RemoveDragMoved(MouseEventHandler handler)
    {
        DragMoved -= handler;
    }

    /// <summary>
    /// The sender is always this border, with the original mouse arguments passed through.
    /// </summary>
    protected void OnDragMoved(MouseEventArgs e)
    {
        DragMoved?.Invoke(this, e);
    }

    public void AddSelectionChanged(EventHandler handler)
    {
        SelectionChanged += handler;
    }

    public void RemoveSelectionChanged(EventHandler handler)
    {
        SelectionChanged -= handler;
    }

    public void AddActivated(EventHandler handler)
    {
        Activated += handler;
    }

    public void RemoveActivated(EventHandler handler)
    {
        Activated -= handler;
    }

    public void AddDropped(EventHandler handler)
    {
        Dropped += handler;
    }

    public void RemoveDropped(EventHandler handler)
    {
        Dropped -= handler;
    }

    public void AddDeleted(EventHandler handler)
    {
        Deleted += handler;
    }

    public void RemoveDeleted(EventHandler handler)
    {
        Deleted -= handler;
    }

    protected void OnSelectionChanged(EventArgs e)
    {
        SelectionChanged?.Invoke(this, e);
    }

    protected void OnActivated(EventArgs e)
    {
        Activated?.Invoke(this, e);
    }

    protected void OnDropped(EventArgs e)
    {
        Dropped?.Invoke(this, e);
    }

    protected void OnDeleted(EventArgs e)
    {
        Deleted?.Invoke(this, e);
    }
}
