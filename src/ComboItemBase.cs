using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

/// <summary>
/// Drop-down whose popup, opened below the main button, holds the content the subclass creates.
/// </summary>
internal abstract class ComboItemBase : DropDownBase {

    #region Constructors

    protected ComboItemBase() {
        popup = new Popup() {
            StaysOpen = false,
            Placement = PlacementMode.Bottom,
            Child = new Border() {
                BorderThickness = new Thickness(1d),
                BorderBrush = (Brush)FindResource("BorderBrush"),
                Background = SystemColors.WindowBrush,
                Child = CreateContent()
            }
        };
        // Keyboard input goes to the list while it is open.
        popup.Opened += (s, e) => popup.Child.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        popup.Closed += On_Popup_Closed;
    }

    #endregion
    #region Popup

    protected abstract UIElement CreateContent();

    /// <summary>
    /// Raised as the popup opens.
    /// </summary>
    protected virtual void OnChecked(RoutedEventArgs e) {
    }

    protected virtual void OnPopupClosed(EventArgs e) {
        RefreshStyle();
    }

    protected override bool IsPointerInsidePopup() => popup.IsOpen && popup.Child.IsMouseOver;

    protected override void TogglePopup(UIElement e) {
        if (popup.IsOpen) {
            ClosePopup();
            return;
        }
        popup.PlacementTarget = e;
        // A click on the control while the popup is open only closes the popup; without this the
        // same click would open it again.
        IsHitTestVisible = false;
        popup.IsOpen = true;
        OnChecked(new RoutedEventArgs());
    }

    /// <summary>
    /// Closes the popup.
    /// </summary>
    protected void ClosePopup() {
        popup.IsOpen = false;
    }

    private void On_Popup_Closed(object sender, EventArgs e) {
        IsHitTestVisible = true;
        // Focus returns from the closed list to the button it was opened from.
        popup.PlacementTarget?.Focus();
        OnPopupClosed(e);
    }

    #endregion
    #region Fields

    protected readonly Popup popup;

    #endregion
}
