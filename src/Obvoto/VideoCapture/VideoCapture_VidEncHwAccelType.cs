namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Hardware accelerated H.264 encoder available on the system.
  /// </summary>
  public enum VideoCapture_VidEncHwAccelType
  {
    None
  }
}
