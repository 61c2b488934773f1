namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Transcoding profile used when remultiplexing.
  /// </summary>
  public enum VideoCapture_VidTransProfile
  {
    TranscoderProfile_None
  }
}
