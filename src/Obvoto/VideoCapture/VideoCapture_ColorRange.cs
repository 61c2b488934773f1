namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Color range of an input or encoder.
  /// </summary>
  public enum VideoCapture_ColorRange
  {
    Limited,
    Full
  }
}
