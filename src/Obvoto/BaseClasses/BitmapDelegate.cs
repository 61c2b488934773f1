namespace Obvoto.BaseClasses
{
  using System.Drawing;

  /// <summary>
  /// An image.
  /// </summary>
  public delegate void BitmapDelegate(Bitmap bitmap);
}
