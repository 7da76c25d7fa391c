using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

/// <summary>
/// Rendering a DropIndicatorAdorner
/// </summary>
internal sealed class DropIndicatorAdorner : Adorner
{
   /// <summary>
   /// Flag to indicate whether the drop line is drawn on the far side of the adorned element
   /// </summary>
   private bool _lookForward;

   /// <summary>
   /// Tracking the adorner's horizontal offset
   /// </summary>
   private double _offset;

   /// <summary>
   /// Pixel value of the drop line's length.
   /// If null the adorned object's height is used.
   /// </summary>
   private double? _dropLineHeight;

   /// <inheritdoc />
   /// <summary>
   /// Initializes a new instance of the DropIndicatorAdorner class.
   /// </summary>
   /// <param name="adornedElement">The object that should be adorned</param>
   /// <param name="lookForward">
   /// Indicates whether the adorner draw on the forward or backward-side
   /// </param>
   /// <param name="offset">Value that determines the horizontal offset</param>
   /// <param name="dropLineHeight">Length of the drop line</param>
   public DropIndicatorAdorner(
       UIElement adornedElement,
       bool lookForward = false,
       double offset = 0.0,
       double? dropLineHeight = null)
       : base(adornedElement)
   {
      // Keeps the marker from taking mouse input, so hit tests during a drag reach the elements
      // underneath.
      IsHitTestVisible = false;

      SetLookForward(lookForward);
      HorizontalOffset = offset;
      SetVerticalExtent(dropLineHeight);
   }

   /// <summary>
   /// Gets a value indicating whether the line is drawn on the forward side
   /// </summary>
   public bool IsLookForward()
   {
      return _lookForward;
   }

   /// <summary>
   /// Sets a value indicating whether the line is drawn on the forward side
   /// </summary>
   public void SetLookForward(bool value)
   {
      _lookForward = value;
   }

   /// <summary>
   /// Gets or sets the Horizontal offset.
   /// </summary>
   public double HorizontalOffset
   {
      get { return _offset; }
      set { _offset = value; }
   }

   /// <summary>
   /// Gets the length of the drop line
   /// </summary>
   public double? GetVerticalExtent()
   {
      return _dropLineHeight;
   }

   /// <summary>
   /// Sets the length of the drop line
   /// </summary>
   public void SetVerticalExtent(double? value)
   {
      _dropLineHeight = value;
   }

   /// <summary>
   /// Provides a Drawing context for the underlying adorned control
   /// </summary>
   /// <param name="drawingContext">DrawingContext to call into</param>
   protected override void OnRender(DrawingContext drawingContext)
   {
      // The line sits at the element's left edge, or at its right edge when IsLookForward() is
      // true, then shifts by HorizontalOffset; for a width of 120 and an offset of 3 that gives x
      // = 123 or x = 3.
      double offsetX = (IsLookForward() ? AdornedElement.RenderSize.Width : 0) + HorizontalOffset;
      // With no explicit extent, the line spans the element's full rendered height.
      double offsetY = GetVerticalExtent() ?? AdornedElement.RenderSize.Height;
      var start = new System.Windows.Point(offsetX, 0);
      var end = new System.Windows.Point(offsetX, offsetY);

      // FindResource throws if no "DarkContrast" brush is reachable from this adorner.
      var brush = (Brush)FindResource("DarkContrast");
      // A 2-pixel pen with dashes and gaps of 2 units each, scaled by the pen thickness, so
      // 4-pixel dashes and 4-pixel gaps.
      var pen = new Pen(brush, 2)
      {
         DashCap = PenLineCap.Square,
         DashStyle = new DashStyle(new DoubleCollection { 2, 2 }, 0),
      };

      drawingContext.DrawLine(pen, start, end);

      // Cloning the geometry so the parent geometry doesn't take our translate transforms
      var arrowBottom = Geometry.Parse(
          "M 4,10.8 8,14 12,10.8z").Clone();
      // The triangle runs from x 4 to 12 with its tip at 8, so shifting by offsetX - 4 puts the
      // tip at offsetX + 4 and the arrow below the line's end.
      arrowBottom.Transform = new TranslateTransform(offsetX - 4, offsetY);
      drawingContext.DrawGeometry(brush, null, arrowBottom);

      var arrowTop = Geometry.Parse(
          "M 4,5.2 8,2.0 12,5.2z").Clone();
      // Moving up by 5 puts the top arrow's tip at y = -3, just above where the line starts.
      arrowTop.Transform = new TranslateTransform(offsetX - 4, -5);
      drawingContext.DrawGeometry(brush, null, arrowTop);
   }
}
