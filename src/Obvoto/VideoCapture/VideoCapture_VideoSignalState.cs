namespace Obvoto.VideoCapture
{
  /// <summary>
  /// State of the signal at the video input.
  /// </summary>
  public enum VideoCapture_VideoSignalState
  {
    NotPresent,
    Valid,
    Unsupported
  }
}
