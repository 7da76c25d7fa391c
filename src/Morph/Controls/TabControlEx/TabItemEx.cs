/*
 * A tab item whose header is a horizontal panel holding an optional icon and a title, with the
 * title renamed in place. A double-click on the header swaps the title text block for a text box.
 * Enter accepts the edit, Escape cancels it, and losing focus tries to accept and otherwise
 * cancels. Renaming can veto a change and Renamed follows a completed one. Mouse and drag events
 * from the template's "Border" element are raised again as the Header* events, and the header
 * context menu opens on a right press or the Apps key.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Morph.CSContracts.Util;

namespace Morph.Controls.TabControlEx
{
    internal class TabItemEx : TabItem
    {
        /// <summary>
        /// Stays null until a template supplies an element named "Border", and while the template
        /// lacks one; the panel's left-press handler checks this.
        /// </summary>
        private Border _border = null;

        private readonly StackPanel _stackPanel;
        private readonly Image _image;
        private readonly TextBlock _tbTitle;
        /// <summary>
        /// This text box is in the header panel only while editing; at other times it lives outside
        /// the visual tree.
        /// </summary>
        private readonly TextBox _txtEdit;

        /// <summary>
        /// This flag is checked only when editing starts, so clearing it during an edit leaves that
        /// edit open.
        /// </summary>
        public bool AllowEditing { get; set; } = true;

        public TabItemEx()
        {
            AllowDrop = true;
            Height = 34;
            _stackPanel = TimerFactory.CreatePanel(Orientation.Horizontal, null, null);
            _stackPanel.PreviewMouseLeftButtonDown += stackPanel_PreviewMouseLeftButtonDown;

            _image = TimerFactory.CreateImage(null, 16, 16, new Thickness(1,0,0,0), HorizontalAlignment.Left,
                VerticalAlignment.Center, null);
            // The icon starts hidden and stays hidden until the Image setter receives a non-null
            // source.
            WpfUtil.SetVisibility(false, _image);
            _stackPanel.Children.Add(_image);

            _tbTitle = TimerFactory.CreateTextBlock(null, new Thickness(4, 0, 5, 0), HorizontalAlignment.Stretch, VerticalAlignment.Center,
                false, false, false, null);
            _stackPanel.Children.Add(_tbTitle);

            // The panel's children are kept in a fixed order: the icon at index 0 and the title or
            // the editor at index 1. The editing methods rely on that order.
            Header = _stackPanel;

            _txtEdit = TimerFactory.CreateTextBox(null, null, 24, new Thickness(1, 0, 1, 0), HorizontalAlignment.Stretch, 
                VerticalAlignment.Center, null, false);
            // Enter and Escape end the edit from the keyboard, and losing focus ends it when the
            // user clicks elsewhere.
            _txtEdit.KeyDown += txtEdit_KeyDown;
            _txtEdit.LostFocus += txtEdit_LostFocus;
        }

        public TabItemEx(string title) : this()
        {
            Title = title;
        }

        public TabItemEx(string title, ImageSource image) : this(title)
        {
            Image = image;
        }

        /// <summary>
        /// The handler gets a CommandArgs built from this tab, the current title and the trimmed
        /// new title. Setting Cancel keeps the old title and leaves the editor state to the caller
        /// of AcceptEditing.
        /// </summary>
        public event CommandExecutedHandler Renaming;

        public event EventHandler Renamed;

        public event MouseButtonEventHandler HeaderMouseDown;

        public event MouseButtonEventHandler HeaderMouseLeftButtonDown;

        public event MouseButtonEventHandler HeaderMouseRightButtonDown;

        public event MouseEventHandler HeaderMouseEnter;

        public event MouseEventHandler HeaderMouseLeave;

        public event MouseEventHandler HeaderMouseMove;

        public event MouseButtonEventHandler HeaderMouseLeftButtonUp;

        public event DragEventHandler HeaderDragEnter;

        public event DragEventHandler HeaderDragLeave;

        public event DragEventHandler HeaderDragOver;

        public event DragEventHandler HeaderDrop;

        public ContextMenu HeaderContextMenu { get; set; }

        public bool IsEditing { get; private set; }

        public override void OnApplyTemplate()
        {
            // Each template application takes its own border: the handlers leave the old one
            // before they are added to the new one, so each header event fires once.
            if (_border != null)
            {
                _border.PreviewMouseDown -= border_PreviewMouseDown;
                _border.PreviewMouseLeftButtonDown -= border_PreviewMouseLeftButtonDown;
                _border.PreviewMouseRightButtonDown -= border_PreviewMouseRightButtonDown;
                _border.PreviewMouseMove -= border_PreviewMouseMove;
                _border.PreviewMouseLeftButtonUp -= border_PreviewMouseLeftButtonUp;
                _border.PreviewDragEnter -= border_PreviewDragEnter;
                _border.PreviewDragLeave -= border_PreviewDragLeave;
                _border.PreviewDragOver -= border_PreviewDragOver;
                _border.PreviewDrop -= border_PreviewDrop;
                _border.MouseEnter -= border_MouseEnter;
                _border.MouseLeave -= border_MouseLeave;
                _border.MouseDown -= border_MouseDown;
            }
            _border = (Border) GetTemplateChild("Border");

            if (_border != null)
            {
                _border.PreviewMouseDown += border_PreviewMouseDown;
                _border.PreviewMouseLeftButtonDown += border_PreviewMouseLeftButtonDown;
                _border.PreviewMouseRightButtonDown += border_PreviewMouseRightButtonDown;
                _border.PreviewMouseMove += border_PreviewMouseMove;
                _border.PreviewMouseLeftButtonUp += border_PreviewMouseLeftButtonUp;
                _border.PreviewDragEnter += border_PreviewDragEnter;
                _border.PreviewDragLeave += border_PreviewDragLeave;
                _border.PreviewDragOver += border_PreviewDragOver;
                _border.PreviewDrop += border_PreviewDrop;
                _border.MouseEnter += border_MouseEnter;
                _border.MouseLeave += border_MouseLeave;
                _border.MouseDown += border_MouseDown;
            }
            base.OnApplyTemplate();
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // Editing starts only when the element under the mouse resolves to this header panel
            // through FindParentByType, so a double-click in the tab's content area doesn't
            // rename. Marking the event handled keeps it from being treated further as a normal
            // double-click.
            if (Mouse.DirectlyOver is DependencyObject directlyOver &&
                directlyOver.FindParentByType<StackPanel>() == _stackPanel)
            {
                e.Handled = true;
                StartEditing();
            }

            base.OnMouseDoubleClick(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // The Apps key opens the menu only while the tab itself has keyboard focus;
            // border_MouseDown gives it that focus. The menu is placed above the tab.
            if (e.Key == Key.Apps && HeaderContextMenu != null && IsKeyboardFocused)
            {
                HeaderContextMenu.PlacementTarget = this;
                HeaderContextMenu.Placement = PlacementMode.Top;
                HeaderContextMenu.IsOpen = true;

                e.Handled = true;
            }

            base.OnKeyUp(e);
        }

        private void txtEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                AcceptEditing();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                CancelEditing();
                e.Handled = true;
            }
        }

        private void txtEdit_LostFocus(object sender, RoutedEventArgs e)
        {
            // If a rename is vetoed, the edit is dropped and the old title stays. When not
            // editing, AcceptEditing returns false and CancelEditing does nothing.
            if (!AcceptEditing())
            {
                CancelEditing();
            }
        }

        public void StartEditing()
        {
            // A second call during an edit does nothing, so the text already typed is not reset.
            if (!AllowEditing || IsEditing)
            {
                return;
            }

            IsEditing = true;
            _stackPanel.Children.Remove(_tbTitle);
            // The editor is inserted at index 1, the slot the title held after the icon at index
            // 0.
            _stackPanel.Children.Insert(1, _txtEdit);
            _txtEdit.Text = Title;
            _txtEdit.Focus();
            // Selecting all of the text lets the first keystroke replace the whole title.
            _txtEdit.SelectAll();
        }

        public bool AcceptEditing()
        {
            if (IsEditing)
            {
                // Leading and trailing spaces are dropped. For example, "  Report " with a current
                // title of "Report" counts as unchanged, so neither Renaming nor Renamed is
                // raised, but the editor still closes.
                var value = _txtEdit.Text.Trim();
                var changed = value != Title;
                if (changed)
                {
                    var e = new CommandArgs(this, Title, value);
                    OnRenaming(e);
                    if (e.Cancel)
                    {
                        // On a veto the editor stays in the panel and IsEditing stays true. From
                        // Enter the user can keep typing; from a focus loss the caller then
                        // cancels.
                        return false;
                    }
                }
                _stackPanel.Children.Remove(_txtEdit);
                _stackPanel.Children.Insert(1, _tbTitle);
                // The title is set and IsEditing is cleared before Renamed is raised, so its
                // handlers see the new title and a closed editor.
                Title = value;
                IsEditing = false;
                
                if (changed)
                {
                    OnRenamed();
                }

                return true;
            }

            return false;
        }

        public void CancelEditing()
        {
            if (IsEditing)
            {
                // The typed text is discarded, and Title is left as it was.
                _stackPanel.Children.Remove(_txtEdit);
                _stackPanel.Children.Insert(1, _tbTitle);
                IsEditing = false;
            }
        }

        public string Title
        {
            get { return _tbTitle.Text; }
            set { _tbTitle.Text = value; }
        }

        public ImageSource Image
        {
            get { return _image.Source; }
            set
            { 
                _image.Source = value;
                // Visibility follows the source, so assigning null hides the icon again and leaves
                // no gap.
                WpfUtil.SetVisibility(_image.Source != null, _image);
            }
        }

        public int MaxTitleLength
        {
            // The limit applies only to typing in the editor; the Title setter takes longer
            // strings.
            get { return _txtEdit.MaxLength; }
            set { _txtEdit.MaxLength = value; }
        }

        private void MakeSelected()
        {
            // This does nothing when the tab has no enclosing TabControl or is already its
            // selected item.
            var parentTabControl = this.FindParentByType<TabControl>();
            if (parentTabControl != null && parentTabControl.SelectedItem != this)
            {
                parentTabControl.SelectedItem = this;
            }
        }

        private void border_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnHeaderMouseDown(e);
        }

        private void border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnHeaderMouseLeftButtonDown(e);
        }

        private void border_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The tab is selected before its menu opens, so the menu appears with this tab
            // selected. HeaderMouseRightButtonDown is not raised here.
            MakeSelected();
            if (HeaderContextMenu != null)
            {
                HeaderContextMenu.IsOpen = true;
            }
        }

        private void border_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            OnHeaderMouseMove(e);
        }

        private void border_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the left button restores hit testing, as leaving the header and dropping
            // also do, in case a drag ended without either event.
            _stackPanel.IsHitTestVisible = true;
            OnHeaderMouseLeftButtonUp(e);
        }

        private void border_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // From drag enter until drag leave, drop or left-button release, the icon and title
            // take no hit tests while something is dragged over the header.
            _stackPanel.IsHitTestVisible = false;
            OnHeaderDragEnter(e);
        }

        private void border_PreviewDragLeave(object sender, DragEventArgs e)
        {
            _stackPanel.IsHitTestVisible = true;
            OnHeaderDragLeave(e);
        }

        private void border_PreviewDragOver(object sender, DragEventArgs e)
        {
            OnHeaderDragOver(e);
        }

        private void border_PreviewDrop(object sender, DragEventArgs e)
        {
            _stackPanel.IsHitTestVisible = true;
            OnHeaderDrop(e);
        }

        private void border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Focusing the tab on a header press is what lets the Apps key check in OnKeyUp pass.
            Focus();
        }

        private void border_MouseEnter(object sender, MouseEventArgs e)
        {
            OnHeaderMouseEnter(e);
        }

        private void border_MouseLeave(object sender, MouseEventArgs e)
        {
            OnHeaderMouseLeave(e);
        }

        private void stackPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left press on the header panel also passes through the border's preview handler,
            // which raises HeaderMouseLeftButtonDown; the panel raises it only for a template
            // without that border, so one click raises it once.
            if (_border == null)
            {
                OnHeaderMouseLeftButtonDown(e);
            }
        }

        protected virtual void OnRenaming(CommandArgs e)
        {
            Renaming?.Invoke(this, e);
        }

        protected virtual void OnRenamed()
        {
            Renamed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnHeaderMouseDown(MouseButtonEventArgs e)
        {
            HeaderMouseDown?.Invoke(this, e);
        }

        protected virtual void OnHeaderMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            HeaderMouseLeftButtonDown?.Invoke(this, e);
        }

        protected virtual void OnHeaderMouseRightButtonDown(MouseButtonEventArgs e)
        {
            HeaderMouseRightButtonDown?.Invoke(this, e);
        }

        protected virtual void OnHeaderMouseEnter(MouseEventArgs e)
        {
            HeaderMouseEnter?.Invoke(this, e);
        }

        protected virtual void OnHeaderMouseLeave(MouseEventArgs e)
        {
            HeaderMouseLeave?.Invoke(this, e);
        }

        protected virtual void OnHeaderMouseMove(MouseEventArgs e)
        {
            HeaderMouseMove?.Invoke(this, e);
        }

        protected virtual void OnHeaderMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            HeaderMouseLeftButtonUp?.Invoke(this, e);
        }

        protected virtual void OnHeaderDragEnter(DragEventArgs e)
        {
            HeaderDragEnter?.Invoke(this, e);
        }

        protected virtual void OnHeaderDragLeave(DragEventArgs e)
        {
            HeaderDragLeave?.Invoke(this, e);
        }

        protected virtual void OnHeaderDragOver(DragEventArgs e)
        {
            HeaderDragOver?.Invoke(this, e);
        }

        protected virtual void OnHeaderDrop(DragEventArgs e)
        {
            HeaderDrop?.Invoke(this, e);
        }
    }
}
