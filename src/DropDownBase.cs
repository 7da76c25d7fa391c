/*
 * Base control for a split button: a main button on the left and a narrow arrow toggle on the
 * right, placed in a two-column grid and styled with brushes found in resources. A click on either
 * part, or F4, calls the abstract TogglePopup. Subclasses supply the popup and a test for whether
 * the pointer is inside it. The borders switch between three looks: hover on mouse enter, pressed
 * while a part is held, and normal on mouse leave, where an active control keeps a checked border.
 * IsPressed watching is attached in the constructor and reattached on each Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using App.Ui;
using Morph.CSContracts.Util;

internal abstract class DropDownBase : UserControl {
    #region Constructor

    public DropDownBase() {
        // FindResource runs before the control has a parent, so these keys must resolve from
        // resources reachable without one; a missing key throws.
        hoverBackground    = (Brush)FindResource(ResourceNames.rn(1749338056));
        hoverBorderBrush   = (Brush)FindResource(ResourceNames.rn(1749338091));
        pressedBackground  = (Brush)FindResource(ResourceNames.rn(1749338102));
        pressedBorderBrush = (Brush)FindResource(ResourceNames.rn(1749337875));
        normalBackground   = (Brush)FindResource(ResourceNames.rn(1749346668));
        checkedBorderBrush = (Brush)FindResource(ResourceNames.rn(1749346952));

        var grid = new Grid();
        // Column 0 takes the remaining width for the main button; column 1 is sized to the arrow
        // toggle.
        WpfUtil.AddGridColumns(grid, new GridLength(1d, GridUnitType.Star), GridLength.Auto);
        Content = grid;

        button = new EntryTextBox();
        // The template is applied now so its named border exists and can be styled. The left
        // border rounds only its left corners, and the toggle's border below rounds only its right
        // ones.
        button.ApplyTemplate();
        buttonBorders[0] = (Border)button.Template.FindName(ResourceNames.rn(1749336290), button);
        buttonBorders[0].CornerRadius = new CornerRadius(2, 0, 0, 2);

        button.Click += On_Button_Click;
        WpfUtil.AddToGrid(button, grid, 0, 0);

        // IsPressed has no changed event, so a property descriptor is used to watch it. The
        // descriptor holds its listeners strongly, so they leave it while the control is unloaded
        // and come back when it is loaded again; a removed control can then be collected.
        System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase)).AddValueChanged(button, On_Button_PressedChanged);

        // Not focusable, so the toggle never takes keyboard focus.
        toggleButton = new ToggleButton() {
            Focusable               = false,
            Template                = (ControlTemplate)FindResource(ResourceNames.rn(1749338628)),
            HorizontalAlignment     = HorizontalAlignment.Stretch,
            VerticalAlignment       = VerticalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            VerticalContentAlignment = VerticalAlignment.Stretch
        };

        // Checking the toggle runs the main click handler, which unchecks it again, so the toggle
        // never stays checked.
        toggleButton.Checked                        += On_Button_Click;
        System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase)).AddValueChanged(toggleButton, On_Button_PressedChanged);
        // WatchPressed removes before it adds, so the listeners attached above are not doubled on
        // the first Loaded.
        Loaded   += (s, e) => WatchPressed(true);
        Unloaded += (s, e) => WatchPressed(false);

        var path = new System.Windows.Shapes.Path() {
            Data = Geometry.Parse(ResourceNames.rn(1749348654)),
            Fill = (Brush)FindResource(ResourceNames.rn(1749337912)),
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Thickness(3d)
        };
        toggleButton.Content = path;
        WpfUtil.AddToGrid(toggleButton, grid, 1, 0);

        toggleButton.ApplyTemplate();
        buttonBorders[1] = (Border)toggleButton.Template.FindName(ResourceNames.rn(1749336290), toggleButton);
        buttonBorders[1].CornerRadius = new CornerRadius(0, 2, 2, 0);
        // The toggle's border has no left edge, so the two borders do not double up where the
        // parts meet.
        buttonBorders[1].BorderThickness = new Thickness(0, 1, 1, 1);
    }

    #endregion
    #region Mouse handlers

    protected override void OnMouseEnter(MouseEventArgs e) {
        OnMouseEnter();
        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(MouseEventArgs e) {
        // While the pointer is over the popup, leaving the control keeps the hover look and skips
        // the base handling.
        if (IsPointerInsidePopup()) {
            return;
        }
        OnMouseLeave();
        base.OnMouseLeave(e);
    }

    protected override void OnKeyDown(KeyEventArgs e) {
        // F4 opens or closes the popup the same way a click does; the key still goes on to the
        // base handler.
        if (e.Key == Key.F4) {
            TogglePopup(button);
        }
        base.OnKeyDown(e);
    }

    #endregion
    #region Focus handlers

    private void On_Button_PressedChanged(object? sender, EventArgs e) {
        var senderButton = (ButtonBase)sender;
        // Any sender other than the main button is taken to be the toggle. On release the border
        // goes back to the hover look, not the normal one.
        var senderBorder = senderButton == button ? buttonBorders[0] : buttonBorders[1];
        if (senderButton.IsPressed) {
            SetButtonPressedState(senderBorder);
        } else {
            SetButtonDefaultState(senderBorder);
        }
    }

    /// <summary>
    /// Removing first keeps one listener a button however often the control is loaded.
    /// </summary>
    private void WatchPressed(bool watch) {
        var descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase));
        descriptor.RemoveValueChanged(button, On_Button_PressedChanged);
        descriptor.RemoveValueChanged(toggleButton, On_Button_PressedChanged);
        if (watch) {
            descriptor.AddValueChanged(button, On_Button_PressedChanged);
            descriptor.AddValueChanged(toggleButton, On_Button_PressedChanged);
        }
    }

    /// <summary>
    /// Unchecking the toggle raises Unchecked, not Checked, so this handler does not run again.
    /// </summary>
    private void On_Button_Click(object sender, RoutedEventArgs re) {
        OnMouseEnter();
        TogglePopup(button);
        toggleButton.IsChecked = false;
    }

    private void OnMouseEnter() {
        SetButtonDefaultState(buttonBorders[0]);
        SetButtonDefaultState(buttonBorders[1]);
    }

    /// <summary>
    /// Applies the hover brushes to the given border.
    /// </summary>
    private void SetButtonDefaultState(Border e) {
        e.BorderBrush = hoverBorderBrush;
        e.Background    = hoverBackground;
    }

    private void SetButtonPressedState(Border e) {
        e.BorderBrush = pressedBorderBrush;
        e.Background    = pressedBackground;
    }

    private void OnMouseLeave() {
        // The normal look has a transparent border, except on an active control, where the checked
        // brush marks it.
        buttonBorders[0].BorderBrush = isActive ? checkedBorderBrush : Brushes.Transparent;
        buttonBorders[0].Background      = normalBackground;

        buttonBorders[1].BorderBrush = isActive ? checkedBorderBrush : Brushes.Transparent;
        buttonBorders[1].Background      = normalBackground;
    }

    protected void RefreshStyle() {
        // Applies the normal look wherever the pointer is, so while the pointer is over the
        // control the hover look is gone until the next mouse enter.
        OnMouseLeave();
    }

    #endregion
    #region Properties

    public ImageSource Image {
        get { return button.Image; }
        set { button.Image = value; }
    }

    public double GetIconWidth() => button.IconWidth;

    public void SetIconWidth(double e) => button.IconWidth = e;

    public double GetIconHeight() => button.IconHeight;

    public void SetIconHeight(double e) => button.IconHeight = e;

    public int GetIconPadding() => button.IconPadding;

    public void SetIconPadding(int e) => button.IconPadding = e;

    public string GetText() => button.Text;

    public void SetText(string e) => button.Text = e;

    public int GetIconMargin() => button.IconMargin;

    public void SetIconMargin(int e) => button.IconMargin = e;

    public System.Windows.Controls.Orientation GetOrientation() => button.Orientation;

    public void SetOrientation(System.Windows.Controls.Orientation e) {
        button.Orientation = e;
    }

    public double GetSpacing() => button.Spacing;

    public void SetSpacing(double e) => button.Spacing = e;

    public bool GetIsActive() => isActive;

    public void SetIsActive(bool e) {
        isActive = e;
        // Restyles at once, so the change shows without waiting for a mouse move.
        RefreshStyle();
    }

    public ICommand GetCommand() => button.Command;

    public void SetCommand(ICommand e) => button.Command = e;

    public void AddSelected(RoutedEventHandler e) => Selected += e;

    public void RemoveSelected(RoutedEventHandler e) => Selected -= e;

    /// <summary>Invokes the <see cref="Selected" /> handlers.</summary>
    /// <param name="e">
    /// The <see cref="RoutedEventArgs" /> instance containing the event data.
    /// </param>
    protected virtual void OnSelected(RoutedEventArgs e) => Selected?.Invoke(this, e);
    #endregion
    #region Fields

    private readonly EntryTextBox button;
    /// <summary>
    /// Slot 0 is the main button's template border and slot 1 the toggle's; both are filled in the
    /// constructor.
    /// </summary>
    private readonly Border[]   buttonBorders = { default!, default! };
    private readonly ToggleButton toggleButton;

    private readonly Brush hoverBackground;
    private readonly Brush hoverBorderBrush;
    private readonly Brush pressedBackground;
    private readonly Brush pressedBorderBrush;
    private readonly Brush normalBackground;
    private readonly Brush checkedBorderBrush;

    private bool   isActive;

    /// <summary>
    /// Backing delegate for AddSelected and RemoveSelected, raised only through OnSelected.
    /// </summary>
    private RoutedEventHandler? Selected;

    #endregion
    #region Abstract

    /// <summary>
    /// OnMouseLeave uses this to keep the hover look while the pointer is over the popup.
    /// </summary>
    protected abstract bool IsPointerInsidePopup();
    /// <summary>
    /// Every call in this class passes the main button.
    /// </summary>
    protected abstract void TogglePopup(UIElement e);

    #endregion
}
