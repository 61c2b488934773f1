/*
 * Fixed-size native record with both strings stored inline as Unicode character arrays.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// An audio endpoint usable for dubbing.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VIDEO_CAPTURE_AUDIO_ENDPOINT
  {
    /// <summary>
    /// Inline 256-character buffer, so a name keeps at most 255 characters plus the terminating
    /// null.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string InputName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string Id;
  }
}
