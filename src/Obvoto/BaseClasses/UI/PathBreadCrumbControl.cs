/*
 * Splits Path at either slash, measures each name and drops leading names until the rest fits the
 * width, always keeping the last. It then paints the remaining names left to right, with a
 * right-pointing triangle before every name but the path's first. The setters invalidate, and
 * ResizeRedraw recomputes the fit on resize.
 */
namespace Obvoto.BaseClasses.UI
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Shows the folders of a path as crumbs with arrows between them. Where the crumbs do not
  /// fit, the first ones are left out and an arrow leads in.
  /// </summary>
  public class PathBreadCrumbControl : Control
  {
    private const int ArrowWidth = 4;
    /// <summary>
    /// Each arrow takes 5 pixels on either side of its 4-pixel-wide triangle.
    /// </summary>
    private const int ArrowSpace = 2 * 5 + ArrowWidth;
    private static readonly char[] Separators = { '\\', '/' };

    private string path = "";
    private Color arrowColor = Color.Gray;

    public PathBreadCrumbControl()
    {
      SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
        | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
    }

    public string Path
    {
      get { return path; }
      set { path = value; Invalidate(); }
    }

    public Color ArrowColor
    {
      get { return arrowColor; }
      set { arrowColor = value; Invalidate(); }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      // Empty pieces from leading, doubled or trailing separators are dropped, so "C:\\a\\\\b\\"
      // gives C:, a, b. A null Path draws nothing.
      string[] crumbs = (path ?? "").Split(Separators, StringSplitOptions.RemoveEmptyEntries);
      // each crumb but the root takes its width and the arrow before it
      int[] widths = new int[crumbs.Length];
      int total = 0;
      for (int i = 0; i < crumbs.Length; ++i)
      {
        widths[i] = TextRenderer.MeasureText(e.Graphics, crumbs[i], Font).Width;
        // With widths 30, 40 and 50 the total is 30 + (40+14) + (50+14) = 148.
        total += widths[i] + (i > 0 ? ArrowSpace : 0);
      }
      int first = 0;
      // Each dropped crumb takes its own width and its arrow with it. With a width of 100,
      // dropping crumb 0 leaves 118 and dropping crumb 1 leaves 64. The remaining crumb is still
      // drawn with its arrow, which shows the path goes on.
      for (; first < crumbs.Length - 1 && total > ClientSize.Width; ++first)
        total -= widths[first] + (first > 0 ? ArrowSpace : 0);

      int x = 0;
      using (Brush arrowBrush = new SolidBrush(arrowColor))
      {
        for (int i = first; i < crumbs.Length; ++i)
        {
          if (i > 0)
          {
            int middle = ClientSize.Height / 2;
            // The triangle is centred in ArrowSpace: 8 pixels tall, 4 wide, with its tip at the
            // vertical middle.
            int arrowLeft = x + (ArrowSpace - ArrowWidth) / 2;
            e.Graphics.FillPolygon(arrowBrush, new[] {
              new Point(arrowLeft, middle - ArrowWidth), new Point(arrowLeft + ArrowWidth, middle), new Point(arrowLeft, middle + ArrowWidth) });
            x += ArrowSpace;
          }
          // NoPrefix keeps an "&" in a folder name literal instead of underlining the next letter.
          TextRenderer.DrawText(e.Graphics, crumbs[i], Font, new Rectangle(x, 0, widths[i], ClientSize.Height), ForeColor,
            TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
          x += widths[i];
        }
      }
    }
  }
}
