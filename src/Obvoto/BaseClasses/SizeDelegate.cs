namespace Obvoto.BaseClasses
{
  using System.Drawing;

  /// <summary>
  /// A size.
  /// </summary>
  public delegate void SizeDelegate(Size size);
}
