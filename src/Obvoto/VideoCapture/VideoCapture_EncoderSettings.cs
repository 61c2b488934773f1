/*
 * Native block of encoder choices; with sequential layout, the field order must match the native
 * side exactly.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Encoder settings of a capture.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_EncoderSettings
  {
    /// <summary>
    /// The enum fields marshal as 4-byte ints.
    /// </summary>
    public VideoCapture_VidEncType videoEncoderType;

    public VideoCapture_AudEncType audioEncoderType;

    public VideoCapture_VidEncProfile videoEncoderProfile;

    public VideoCapture_AspectRatio aspectRatio;

    /// <summary>
    /// By default a bool in a marshalled struct is a 4-byte Win32 BOOL, not one byte.
    /// </summary>
    public bool preserveNativeFormat;

    public double videoBitrateFactor;

    public bool useCustomOverallBitrate;

    public int customOverallBitrateKbps;

    public bool lowLatencyMode;

    public double horizontalCroppingPercent;

    public double verticalCroppingPercent;

    public int quality;
  }
}
