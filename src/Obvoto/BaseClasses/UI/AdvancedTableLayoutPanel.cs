/*
 * Paints a three-piece background under the cells. The end images keep their own length along the
 * orientation and are stretched across it, and the middle image fills the gap between them. Each
 * setter invalidates, so a change of image or orientation repaints.
 */
namespace Obvoto.BaseClasses.UI
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A table layout panel with a background of three images: the first and last at their own
  /// size at either end, the middle one stretched between them.
  /// </summary>
  public class AdvancedTableLayoutPanel : TableLayoutPanel
  {
    private Image imageLeftOrTop;
    private Image imageMiddle;
    private Image imageRightOrBottom;
    private Orientation orientation = Orientation.Horizontal;

    public Image ImageLeftOrTop
    {
      get { return imageLeftOrTop; }
      set { imageLeftOrTop = value; Invalidate(); }
    }

    public Image ImageMiddle
    {
      get { return imageMiddle; }
      set { imageMiddle = value; Invalidate(); }
    }

    public Image ImageRightOrBottom
    {
      get { return imageRightOrBottom; }
      set { imageRightOrBottom = value; Invalidate(); }
    }

    /// <summary>
    /// Horizontal: left, middle, right; vertical: top, middle, bottom.
    /// </summary>
    public Orientation Orientation
    {
      get { return orientation; }
      set { orientation = value; Invalidate(); }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // The base paints the back colour first, and the images are drawn over it.
      base.OnPaintBackground(e);
      Rectangle area = ClientRectangle;
      bool horizontal = orientation == Orientation.Horizontal;
      // A missing end image takes no length, so the middle image reaches that edge.
      int first = imageLeftOrTop == null ? 0 : (horizontal ? imageLeftOrTop.Width : imageLeftOrTop.Height);
      int last = imageRightOrBottom == null ? 0 : (horizontal ? imageRightOrBottom.Width : imageRightOrBottom.Height);
      int length = horizontal ? area.Width : area.Height;
      Draw(e.Graphics, imageLeftOrTop, 0, first, horizontal);
      // With a 200-pixel width, a 10-pixel first image and a 12-pixel last image, the middle image
      // covers 10..188 and the last starts at 188. If the end images together exceed the length,
      // the middle length is not positive and the middle is skipped.
      Draw(e.Graphics, imageMiddle, first, length - first - last, horizontal);
      Draw(e.Graphics, imageRightOrBottom, length - last, last, horizontal);
    }

    private void Draw(Graphics graphics, Image image, int offset, int length, bool horizontal)
    {
      // Skipping here covers a null image and a non-positive length.
      if (image == null || length <= 0)
        return;
      Rectangle target = horizontal
        ? new Rectangle(offset, 0, length, ClientSize.Height)
        : new Rectangle(0, offset, ClientSize.Width, length);
      graphics.DrawImage(image, target);
    }
  }
}
