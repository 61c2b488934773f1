namespace Obvoto.BaseClasses
{
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;

  /// <summary>
  /// Image helpers.
  /// </summary>
  public static class GraphicsHelper
  {
    /// <summary>
    /// A new bitmap of width x height holding the image scaled to it.
    /// </summary>
    /// <param name="keepAspectRatio">True scales the image to fit inside, keeping its aspect ratio, and
    /// centres it; the rest stays transparent. False stretches it over the whole bitmap.</param>
    public static Image ResizeImage(Image image, int width, int height, bool keepAspectRatio)
    {
      Rectangle target = new Rectangle(0, 0, width, height);
      if (keepAspectRatio)
      {
        double scale = Math.Min((double)width / image.Width, (double)height / image.Height);
        int w = (int)Math.Round(image.Width * scale);
        int h = (int)Math.Round(image.Height * scale);
        target = new Rectangle((width - w) / 2, (height - h) / 2, w, h);
      }

      Bitmap result = new Bitmap(width, height);
      using (Graphics graphics = Graphics.FromImage(result))
      {
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        graphics.DrawImage(image, target);
      }
      return result;
    }
  }
}
