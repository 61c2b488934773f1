namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Video encoder types (bit fields, see Device_GetAvailableVideoEncoderTypes).
  /// </summary>
  public enum VideoCapture_VidEncType
  {
    H264 = 0x01,
    MPEG2 = 0x02
  }
}
