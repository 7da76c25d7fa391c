/*
 * Extends the scroll viewer with three behaviours: dragging the content to scroll it, timer-driven
 * scrolling while the pointer sits near an edge, and forwarding of scroll bar mouse presses to
 * subscribers. Dragging is a small state machine over mouse down, move and up. A press records a
 * start point, the first move past the threshold may start a drag, later moves shift the offsets,
 * and release ends it. Auto-scroll needs StartAutoScrollTimer first. UpdateAutoScrollDirection
 * then sets a direction that each timer tick applies. The scroll bar parts and corner come from
 * the template applied in OnInitialized, so the bar step accessors rely on that step having run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Morph.CSContracts.Util;

namespace App.Ui
{
    /// <summary>
    /// A ScrollViewer with adjustable scroll bar steps, scrolling by dragging the content
    /// and automatic scrolling while the mouse is near an edge.
    /// </summary>
    internal class DragScrollViewer : ScrollViewer
    {
        public DragScrollViewer()
        {
        }

        protected override void OnInitialized(EventArgs e)
        {
            // In design mode nothing is applied, so the template part fields stay null.
            if (WpfUtil.IsDesignMode()) { return; }

            // The template is replaced by the resource and applied at once because FindName only
            // finds template parts after ApplyTemplate has built them.
            Template = (ControlTemplate)FindResource("ScrollViewerEx");
            ApplyTemplate();

            _verScrollBar = (ScrollBar)Template.FindName("PART_VerticalScrollBar", this);
            _horScrollBar = (ScrollBar)Template.FindName("PART_HorizontalScrollBar", this);
            _verScrollBar.PreviewMouseDown += _verScrollBar_PreviewMouseDown;
            _horScrollBar.PreviewMouseDown += _horScrollBar_PreviewMouseDown;

            _corner = (Grid)Template.FindName("PART_Corner", this);
            // A brush given through SetBackground before initialization is stored and applied
            // here. Later calls set it on the corner directly.
            if (_cornerBrush != null) _corner.Background = _cornerBrush;

            base.OnInitialized(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Storing the press position arms the drag threshold check in OnMouseMove. Clearing
            // the moved flag lets IsDragMoved report on this press only.
            _beforeMouseDownPosition = e.GetPosition(this);
            SetDragMoved(false);
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point currentPos = e.GetPosition(this);

                // An active drag scrolls on every move. Otherwise a drag can only start once the
                // pointer leaves the 10 by 10 threshold around the press point.
                if (IsDragging())
                {
                    DragToScroll_Continue(currentPos);
                }
                else if (_beforeMouseDownPosition != null && WpfHelpers.IsDragBeyondThreshold(currentPos, _beforeMouseDownPosition.Value, 10, 10))
                {
                    // The start point is cleared before the attach check, so the threshold is
                    // tested once per press. If the check fails, no drag starts until the next
                    // press.
                    _beforeMouseDownPosition = null;
                    if (CanAttachDragToScroll(currentPos))
                    {
                        DragToScroll_Start(currentPos);
                    }
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (IsDragging())
            {
                DragToScroll_End();
            }

            base.OnMouseLeftButtonUp(e);
        }

        public Brush GetBackground() { return _cornerBrush; }
        public void SetBackground(Brush value) { _cornerBrush = value; if (_corner != null) { _corner.Background = _cornerBrush; } }
        public double GetVerticalSmallChange() { return _verScrollBar.SmallChange; }
        public void SetVerticalSmallChange(double value) { _verScrollBar.SmallChange = value; }
        public double GetVerticalLargeChange() { return _verScrollBar.LargeChange; }
        public void SetVerticalLargeChange(double value) { _verScrollBar.LargeChange = value; }
        public double GetHorizontalSmallChange() { return _horScrollBar.SmallChange; }
        public void SetHorizontalSmallChange(double value) { _horScrollBar.SmallChange = value; }
        public double GetHorizontalLargeChange() { return _horScrollBar.LargeChange; }
        public void SetHorizontalLargeChange(double value) { _horScrollBar.LargeChange = value; }

        /// <summary>
        /// Null when Content is not a FrameworkElement, which blocks drag scrolling.
        /// </summary>
        private FrameworkElement ViewportFrameworkElement { get { return Content as FrameworkElement; } }

        /// <summary>
        /// Disable both the horizontal and vertical scrollbar
        /// </summary>
        public void HideScrollBars()
        {
            this.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
        }

        public int GetAutoScrollInterval()
        {
            return _autoScrollInterval;
        }

        public void SetAutoScrollInterval(int value)
        {
            _autoScrollInterval = value;
        }

        public int GetEdgeZoneSize()
        {
            return _edgeZoneSize;
        }

        public void SetEdgeZoneSize(int value)
        {
            _edgeZoneSize = value;
        }

        public int GetAutoScrollStep()
        {
            return _autoScrollStep;
        }

        public void SetAutoScrollStep(int value)
        {
            _autoScrollStep = value;
        }

        public Orientation ScrollOrientation
        {
            get { return _autoScrollOrientation; }
            set { _autoScrollOrientation = value; }
        }

        public void StartAutoScrollTimer()
        {
            // The interval is read only when the timer is created, so SetAutoScrollInterval
            // affects later timers only. Resume and Pause have no effect until this has run.
            _autoScrollTimer = TimerFactory.CreateTimer(GetAutoScrollInterval(), false, _autoScrollTimer_Tick);
        }

        public void ResumeAutoScroll()
        {
            if (_autoScrollTimer != null)
            {
                // Resetting the direction makes scrolling wait for the next
                // UpdateAutoScrollDirection call instead of reusing an old direction.
                _autoScrollDirection = 0;
                _autoScrollTimer.IsEnabled = true;
            }
        }

        public void PauseAutoScroll()
        {
            if (_autoScrollTimer != null)
            {
                _autoScrollDirection = 0;
                _autoScrollTimer.IsEnabled = false;
            }
        }

        public void UpdateAutoScrollFromDrag(DragEventArgs e)
        { 
            UpdateAutoScrollDirection(e.GetPosition(this));
        }

        /// <summary>
        /// Edge zones are inclusive at both ends. For example, with a vertical viewport height of
        /// 400 and an edge size of 50, Y from 0 to 50 gives -1 (up), Y from 350 to 400 gives 1
        /// (down), and anything between gives 0. If the scroll bar for the chosen axis is not
        /// visible, the direction keeps its previous value.
        /// </summary>
        public void UpdateAutoScrollDirection(Point mousePosition)
        {
            if (ScrollOrientation == Orientation.Vertical)
            {
                if (ComputedVerticalScrollBarVisibility == Visibility.Visible)
                {
                    if (NumberUtil.IsBetween<double>(mousePosition.Y, 0, GetEdgeZoneSize(), true, true))
                    {
                        _autoScrollDirection = -1;
                    }
                    else if (NumberUtil.IsBetween<double>(mousePosition.Y, ViewportHeight - GetEdgeZoneSize(), ViewportHeight, true, true))
                    {
                        _autoScrollDirection = 1;
                    }
                    else
                    {
                        _autoScrollDirection = 0;
                    }

                    return;
                }
            }
            else
            {
                if (ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                {
                    if (NumberUtil.IsBetween<double>(mousePosition.X, 0, GetEdgeZoneSize(), true, true))
                    {
                        _autoScrollDirection = -1;
                    }
                    else if (NumberUtil.IsBetween<double>(mousePosition.X, ViewportWidth - GetEdgeZoneSize(), ViewportWidth, true, true))
                    {
                        _autoScrollDirection = 1;
                    }
                    else
                    {
                        _autoScrollDirection = 0;
                    }
                }
            }
        }

        private void _autoScrollTimer_Tick(object sender, EventArgs e)
        {
            // A zero direction means the pointer is outside both edge zones, so the tick does
            // nothing.
            if (_autoScrollDirection == 0) { return; }

            if (ScrollOrientation == Orientation.Vertical)
            {
                // Each tick moves by step times direction. With the default step of 10 and
                // direction -1, the offset drops 10 units every tick.
                this.ScrollToVerticalOffset(this.VerticalOffset + GetAutoScrollStep() * _autoScrollDirection);
            }
            else
            {
                this.ScrollToHorizontalOffset(this.HorizontalOffset + GetAutoScrollStep() * _autoScrollDirection);
            }
        }

        public bool GetDragScrollEnabled()
        {
            return _useDragToScroll;
        }

        public void SetDragScrollEnabled(bool value)
        {
            _useDragToScroll = value;
        }

        public bool IsDragging()
        {
            return _isDraggingToScroll;
        }

        private void SetDragging(bool value)
        {
            _isDraggingToScroll = value;
        }

        public bool IsDragMoved()
        {
            return _isDragMoved;
        }

        private void SetDragMoved(bool value)
        {
            _isDragMoved = value;
        }

        /// <summary>
        /// True only when drag scrolling is enabled, the content is a FrameworkElement, and the
        /// extent exceeds the viewport in width or height, so there is something to scroll.
        /// </summary>
        private bool CanDragToScroll
        {
            get
            {
                if (GetDragScrollEnabled())
                {
                    if (ViewportFrameworkElement != null)
                    {
                        if (ExtentWidth > ViewportWidth || ExtentHeight > ViewportHeight)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Attach the dragging function while the content allows to scroll.
        /// We should judge if the content's size is out of this, and the point is at the content.
        /// </summary>
        private bool CanAttachDragToScroll(Point currentPos)
        {
            if (CanDragToScroll)
            {
                // The drag attaches only when the hit object at the pointer is the content element
                // itself.
                return WpfUtil.ObjectFromPoint(this, currentPos) == ViewportFrameworkElement;
            }

            return false;
        }

        private void DragToScroll_Start(Point currentPos)
        {
            if (!IsDragging())
            {
                // The content's own cursor is saved so DragToScroll_End can restore it after the
                // drag cursor is shown.
                _contentCursor = ViewportFrameworkElement.Cursor;
                _previousMousePosition = currentPos;
                // Capturing the mouse on the content keeps move and up events arriving while the
                // pointer is outside the viewer.
                ViewportFrameworkElement.CaptureMouse();
                ViewportFrameworkElement.Cursor = Cursors.ScrollAll;
                SetDragMoved(false);
                SetDragging(true);
            }
        }

        private void DragToScroll_Continue(Point currentPos)
        {
            // Deltas are measured from the previous move, not from the press, so each move scrolls
            // only by its own step.
            double deltaX = currentPos.X - _previousMousePosition.X;
            double deltaY = currentPos.Y - _previousMousePosition.Y;

            if (deltaX != 0)
            {
                // Offsets move against the pointer so the content follows it. Dragging 15 to the
                // right lowers HorizontalOffset by 15.
                ScrollToHorizontalOffset(HorizontalOffset - deltaX);
            }
            if (deltaY != 0)
            {
                ScrollToVerticalOffset(VerticalOffset - deltaY);
            }

            _previousMousePosition = currentPos;

            if (!IsDragMoved())
            {
                // The moved flag latches true after the first non-zero move and stays set until
                // the next press or drag start.
                SetDragMoved(deltaX != 0 || deltaY != 0);
            }
        }

        private void DragToScroll_End()
        {
            ViewportFrameworkElement.ReleaseMouseCapture();
            ViewportFrameworkElement.Cursor = _contentCursor;
            SetDragging(false);
        }

        public void AddVerticalBarMouseDown(MouseButtonEventHandler handler)
        {
            _verticalBarMouseDown += handler;
        }

        public void RemoveVerticalBarMouseDown(MouseButtonEventHandler handler)
        {
            _verticalBarMouseDown -= handler;
        }

        public void AddHorizontalBarMouseDown(MouseButtonEventHandler handler)
        {
            _horizontalBarMouseDown += handler;
        }

        public void RemoveHorizontalBarMouseDown(MouseButtonEventHandler handler)
        {
            _horizontalBarMouseDown -= handler;
        }

        protected virtual void OnVerticalBarMouseDown(MouseButtonEventArgs e)
        {
            // Subscribers receive this viewer as sender rather than the scroll bar.
            _verticalBarMouseDown?.Invoke(this, e);
        }
        protected virtual void OnHorizontalBarMouseDown(MouseButtonEventArgs e)
        {
            _horizontalBarMouseDown?.Invoke(this, e);
        }
        /// <summary>
        /// Preview handlers on the template scroll bars feed the events that callers subscribe to
        /// through the Add methods.
        /// </summary>
        private void _verScrollBar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnVerticalBarMouseDown(e);
        }
        private void _horScrollBar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnHorizontalBarMouseDown(e);
        }

        private ScrollBar _verScrollBar;
        private ScrollBar _horScrollBar;
        private Grid _corner;
        private Brush _cornerBrush;
        private Point? _beforeMouseDownPosition;
        private DispatcherTimer _autoScrollTimer;
        private int _autoScrollDirection;
        private Point _previousMousePosition;
        private Cursor _contentCursor;
        private bool _useDragToScroll;
        private bool _isDraggingToScroll;
        private bool _isDragMoved;
        private MouseButtonEventHandler _verticalBarMouseDown;
        private MouseButtonEventHandler _horizontalBarMouseDown;
        private int _autoScrollInterval = 50;
        private int _edgeZoneSize = 50;
        private int _autoScrollStep = 10;
        private Orientation _autoScrollOrientation = Orientation.Vertical;
    }
}
