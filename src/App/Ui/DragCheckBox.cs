using Morph.CSContracts.ExtensionMethods;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace App.Ui
{
    /// <summary>
    /// Check box that looks like an icon.
    /// </summary>
    internal sealed class DragCheckBox : CheckBox
    {
        #region Instance Data

        private Point? dragStartPosition;
        private MouseEventHandler beginDragEvent;

        #endregion // Instance Data

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DragCheckBox class.
        /// </summary>
        public DragCheckBox()
        {
            // The template is looked up when the control is built, so a CheckBoxTemplate resource
            // must already be reachable at that point or FindResource throws.
            Template = (ControlTemplate)FindResource("CheckBoxTemplate");

            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Center;
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Ons the preview mouse down.
        /// </summary>
        /// <param name="e">Argument.</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The position is taken relative to this check box, so moving the control does not
                // change the measured drag distance.
                this.dragStartPosition = e.GetPosition(this);
            }
        }

        /// <summary>
        /// Ons the preview mouse up.
        /// </summary>
        /// <param name="e">Argument.</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // The base handler is not called, and any button release cancels a pending drag.
            dragStartPosition = null;
        }

        /// <summary>
        /// Ons the preview mouse move.
        /// </summary>
        /// <param name="e">The argument.</param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            if (e.LeftButton == MouseButtonState.Pressed && dragStartPosition.HasValue)
            {
                // A drag starts once the pointer moves 20 units from where the left button went
                // down, so small movements during a click still toggle the box.
                if (WpfHelpers.IsDragBeyondThreshold(dragStartPosition.Value, e.GetPosition(this),
                    20d, 20d))
                {
                    // The start point is cleared before the callbacks run, so one press raises the
                    // drag at most once, even if the callbacks keep the mouse moving.
                    dragStartPosition = null;
                    OnDragged(e);
                }
            }
        }

        /// <summary>
        /// Adds the begin drag event.
        /// </summary>
        /// <param name="beginDragCallBack">Callback for beginning the drag.</param>
        public void AddDragHandler(MouseEventHandler beginDragCallBack)
        {
            beginDragEvent += beginDragCallBack;
        }

        /// <summary>
        /// Removes the begin drag event.
        /// </summary>
        /// <param name="beginDragCallBack">Callback for beginning the drag.</param>
        public void RemoveDragHandler(MouseEventHandler beginDragCallBack)
        {
            beginDragEvent -= beginDragCallBack;
        }

        /// <summary>
        /// Fires the drag event.
        /// </summary>
        /// <param name="e">Argument.</param>
        protected void OnDragged(MouseEventArgs e)
        {
            beginDragEvent?.Invoke(this, e);
        }

        #endregion // Methods
    }
}
