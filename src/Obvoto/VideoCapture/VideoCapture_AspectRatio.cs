namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Aspect ratio of the captured video.
  /// </summary>
  public enum VideoCapture_AspectRatio
  {
    Invalid,
    Format_4_3,
    Format_16_9
  }
}
