namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Video encoder profiles (bit fields, see Device_GetAvailableVideoEncoderProfiles).
  /// </summary>
  public enum VideoCapture_VidEncProfile
  {
    MPEG4_Part2_SimpleProfile_Level_3 = 0x01,
    Profile_480 = 0x02,
    MPEG4_Part10_ConstrainedBaseline = 0x04
  }
}
