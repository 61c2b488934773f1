namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Container format written by the multiplexer.
  /// </summary>
  public enum VideoCapture_ContainerFormat
  {
    MP4
  }
}
