namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Audio encoder types.
  /// </summary>
  public enum VideoCapture_AudEncType
  {
    AAC
  }
}
