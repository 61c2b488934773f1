namespace Obvoto.BaseClasses.UI
{
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;

  /// <summary>
  /// A timeline in steps from 0 to MaxPosition with a cursor (CurrentPosition) and two trim
  /// marks: the start mark (TrimBeforeEndPosition) and the end mark (TrimAfterBeginPosition).
  /// From top to bottom it draws the cursor marker, the slider with the kept range, the two
  /// mark markers and Text below the cursor.
  /// </summary>
  public class TimelineControl : Control
  {
    /// <summary>
    /// A position in steps.
    /// </summary>
    public delegate void PositionChangedEventHandler(ulong position);

    private enum Drag { None, Cursor, TrimBefore, TrimAfter }

    private const int DefaultMarkerSize = 8;
    private const int DefaultSliderHeight = 6;

    private ulong currentPosition;
    private ulong maxPosition;
    private ulong trimBeforeEndPosition;
    private ulong trimAfterBeginPosition;
    private bool trimBeforeSelected;
    private bool trimAfterSelected;
    private Drag drag = Drag.None;

    public TimelineControl()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
        | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
    }

    /// <summary>
    /// Raised, synchronously, each time the cursor position changes, also when set in code.
    /// </summary>
    public event PositionChangedEventHandler CurrentPositionChanged;
    /// <summary>
    /// Raised each time the start mark moves, also when set in code.
    /// </summary>
    public event PositionChangedEventHandler TrimBeforeEndPositionChanged;
    /// <summary>
    /// Raised each time the end mark moves, also when set in code.
    /// </summary>
    public event PositionChangedEventHandler TrimAfterBeginPositionChanged;
    /// <summary>
    /// The user selected the start mark with the mouse.
    /// </summary>
    public event EventHandler TrimBeforeEndSelected;
    /// <summary>
    /// The user selected the end mark with the mouse.
    /// </summary>
    public event EventHandler TrimAfterBeginSelected;
    /// <summary>
    /// The user starts dragging the cursor.
    /// </summary>
    public event EventHandler SeekingBegin;
    /// <summary>
    /// The user let go of the cursor.
    /// </summary>
    public event EventHandler SeekingEnd;

    public Color CurrentPositionLineColor { get; set; }
    public Color TrimLineColor { get; set; }
    public Image ImageMarkerCurrentPosition { get; set; }
    public Image ImageMarkerTrimAfter { get; set; }
    public Image ImageMarkerTrimAfterSelected { get; set; }
    public Image ImageMarkerTrimBefore { get; set; }
    public Image ImageMarkerTrimBeforeSelected { get; set; }
    public Image ImageSliderLeft { get; set; }
    public Image ImageSliderMiddle { get; set; }
    public Image ImageSliderMiddleLeft { get; set; }
    public Image ImageSliderMiddleRight { get; set; }
    public Image ImageSliderRight { get; set; }
    public Image ImageSliderTrim { get; set; }
    public Image ImageSliderTrimSelected { get; set; }

    /// <summary>
    /// The last step. Lowering it pulls the cursor and the marks back into range.
    /// </summary>
    public ulong MaxPosition
    {
      get { return maxPosition; }
      set
      {
        maxPosition = value;
        TrimBeforeEndPosition = Math.Min(trimBeforeEndPosition, maxPosition);
        TrimAfterBeginPosition = trimAfterBeginPosition;
        CurrentPosition = currentPosition;
        Invalidate();
      }
    }

    /// <summary>
    /// The cursor, within 0..MaxPosition.
    /// </summary>
    public ulong CurrentPosition
    {
      get { return currentPosition; }
      set { SetPosition(ref currentPosition, Math.Min(value, maxPosition), CurrentPositionChanged); }
    }

    /// <summary>
    /// The start mark, within 0..TrimAfterBeginPosition.
    /// </summary>
    public ulong TrimBeforeEndPosition
    {
      get { return trimBeforeEndPosition; }
      set { SetPosition(ref trimBeforeEndPosition, Math.Min(value, trimAfterBeginPosition), TrimBeforeEndPositionChanged); }
    }

    /// <summary>
    /// The end mark, within TrimBeforeEndPosition..MaxPosition.
    /// </summary>
    public ulong TrimAfterBeginPosition
    {
      get { return trimAfterBeginPosition; }
      set { SetPosition(ref trimAfterBeginPosition, Math.Max(Math.Min(value, maxPosition), trimBeforeEndPosition), TrimAfterBeginPositionChanged); }
    }

    public bool TrimBeforeSelected
    {
      get { return trimBeforeSelected; }
      set { trimBeforeSelected = value; Invalidate(); }
    }

    public bool TrimAfterSelected
    {
      get { return trimAfterSelected; }
      set { trimAfterSelected = value; Invalidate(); }
    }

    private void SetPosition(ref ulong position, ulong value, PositionChangedEventHandler changed)
    {
      if (position == value)
        return;
      position = value;
      Invalidate();
      if (changed != null)
        changed(value);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      Invalidate();
    }

    #region geometry
    private static int WidthOf(Image image)
    {
      return image == null ? DefaultMarkerSize : image.Width;
    }

    private static int HeightOf(Image image, int fallback)
    {
      return image == null ? fallback : image.Height;
    }

    /// <summary>
    /// Steps run from half a marker width from the left edge to half a marker width from the
    /// right edge, so the markers at both ends stay inside.
    /// </summary>
    private int TrackLeft
    {
      get { return WidthOf(ImageMarkerTrimAfter) / 2; }
    }

    private int TrackWidth
    {
      get { return Math.Max(1, ClientSize.Width - WidthOf(ImageMarkerTrimAfter) - 1); }
    }

    private int SliderTop
    {
      get { return HeightOf(ImageMarkerCurrentPosition, DefaultMarkerSize); }
    }

    private int MarksTop
    {
      get { return SliderTop + HeightOf(ImageSliderMiddle, DefaultSliderHeight); }
    }

    private int TextTop
    {
      get { return MarksTop + HeightOf(ImageMarkerTrimBefore, DefaultMarkerSize); }
    }

    private int XOf(ulong position)
    {
      if (maxPosition == 0)
        return TrackLeft;
      return TrackLeft + (int)((double)position * TrackWidth / maxPosition);
    }

    private ulong PositionAt(int x)
    {
      double position = Math.Round((double)(x - TrackLeft) * maxPosition / TrackWidth);
      return (ulong)Math.Max(0, Math.Min(maxPosition, position));
    }
    #endregion

    #region mouse
    /// <summary>
    /// A press on a mark's marker selects that mark, moves the cursor onto it and lets it be
    /// dragged; a press elsewhere drops the selection and drags the cursor.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (e.Button != MouseButtons.Left)
        return;
      Focus();
      Capture = true;
      drag = MarkAt(e.Location);
      if (drag == Drag.TrimBefore)
      {
        trimAfterSelected = false;
        TrimBeforeSelected = true;
        if (TrimBeforeEndSelected != null)
          TrimBeforeEndSelected(this, EventArgs.Empty);
        CurrentPosition = trimBeforeEndPosition;
      }
      else if (drag == Drag.TrimAfter)
      {
        trimBeforeSelected = false;
        TrimAfterSelected = true;
        if (TrimAfterBeginSelected != null)
          TrimAfterBeginSelected(this, EventArgs.Empty);
        CurrentPosition = trimAfterBeginPosition;
      }
      else
      {
        drag = Drag.Cursor;
        trimBeforeSelected = false;
        TrimAfterSelected = false;
        if (SeekingBegin != null)
          SeekingBegin(this, EventArgs.Empty);
        CurrentPosition = PositionAt(e.X);
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      ulong position = PositionAt(e.X);
      if (drag == Drag.TrimBefore)
      {
        TrimBeforeEndPosition = position;
        CurrentPosition = trimBeforeEndPosition;
      }
      else if (drag == Drag.TrimAfter)
      {
        TrimAfterBeginPosition = position;
        CurrentPosition = trimAfterBeginPosition;
      }
      else if (drag == Drag.Cursor)
        CurrentPosition = position;
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      Capture = false;
      Drag ended = drag;
      drag = Drag.None;
      if (ended == Drag.Cursor && SeekingEnd != null)
        SeekingEnd(this, EventArgs.Empty);
    }

    /// <summary>
    /// The mark whose marker is at the point; where both markers are, the side of the point.
    /// </summary>
    private Drag MarkAt(Point point)
    {
      if (point.Y < MarksTop || point.Y >= TextTop)
        return Drag.None;
      int reach = Math.Max(WidthOf(ImageMarkerTrimBefore) / 2, 3);
      int before = XOf(trimBeforeEndPosition);
      int after = XOf(trimAfterBeginPosition);
      bool onBefore = Math.Abs(point.X - before) <= reach;
      bool onAfter = Math.Abs(point.X - after) <= reach;
      if (onBefore && onAfter)
        return point.X < before ? Drag.TrimBefore : Drag.TrimAfter;
      return onBefore ? Drag.TrimBefore : (onAfter ? Drag.TrimAfter : Drag.None);
    }
    #endregion

    #region drawing
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      Graphics graphics = e.Graphics;
      // the slider pieces are stretched from a pixel or two: keep their edges sharp
      graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
      graphics.PixelOffsetMode = PixelOffsetMode.Half;
      int sliderHeight = MarksTop - SliderTop;
      int left = TrackLeft;
      int right = TrackLeft + TrackWidth;
      int start = XOf(trimBeforeEndPosition);
      int end = XOf(trimAfterBeginPosition);
      int cursor = XOf(currentPosition);

      // the slider, then the kept range over it
      int leftCap = WidthOf(ImageSliderLeft);
      int rightCap = WidthOf(ImageSliderRight);
      Draw(graphics, ImageSliderLeft, left, SliderTop, leftCap, sliderHeight);
      Draw(graphics, ImageSliderMiddle, left + leftCap, SliderTop, right - left - leftCap - rightCap, sliderHeight);
      Draw(graphics, ImageSliderRight, right - rightCap, SliderTop, rightCap, sliderHeight);
      int trimLeftCap = Math.Min(WidthOf(ImageSliderMiddleLeft), (end - start) / 2);
      int trimRightCap = Math.Min(WidthOf(ImageSliderMiddleRight), (end - start) / 2);
      Image trim = trimBeforeSelected || trimAfterSelected ? ImageSliderTrimSelected : ImageSliderTrim;
      Draw(graphics, ImageSliderMiddleLeft, start, SliderTop, trimLeftCap, sliderHeight);
      Draw(graphics, trim, start + trimLeftCap, SliderTop, end - start - trimLeftCap - trimRightCap, sliderHeight);
      Draw(graphics, ImageSliderMiddleRight, end - trimRightCap, SliderTop, trimRightCap, sliderHeight);

      // the marks below the slider
      using (Pen trimPen = new Pen(TrimLineColor))
      {
        graphics.DrawLine(trimPen, start, SliderTop, start, TextTop - 1);
        graphics.DrawLine(trimPen, end, SliderTop, end, TextTop - 1);
      }
      DrawMarker(graphics, trimBeforeSelected ? ImageMarkerTrimBeforeSelected : ImageMarkerTrimBefore, start, MarksTop);
      DrawMarker(graphics, trimAfterSelected ? ImageMarkerTrimAfterSelected : ImageMarkerTrimAfter, end, MarksTop);

      // the cursor above and across the slider
      using (Pen cursorPen = new Pen(CurrentPositionLineColor))
        graphics.DrawLine(cursorPen, cursor, 0, cursor, MarksTop - 1);
      DrawMarker(graphics, ImageMarkerCurrentPosition, cursor, 0);

      // the position label under the cursor, kept inside the control
      if (string.IsNullOrEmpty(Text))
        return;
      Size textSize = TextRenderer.MeasureText(graphics, Text, Font);
      int textLeft = Math.Max(0, Math.Min(ClientSize.Width - textSize.Width, cursor - textSize.Width / 2));
      TextRenderer.DrawText(graphics, Text, Font, new Point(textLeft, TextTop), ForeColor);
    }

    private static void DrawMarker(Graphics graphics, Image image, int centre, int top)
    {
      if (image != null)
        graphics.DrawImage(image, centre - image.Width / 2, top, image.Width, image.Height);
    }

    private static void Draw(Graphics graphics, Image image, int x, int y, int width, int height)
    {
      if (image != null && width > 0 && height > 0)
        graphics.DrawImage(image, x, y, width, height);
    }
    #endregion
  }
}
