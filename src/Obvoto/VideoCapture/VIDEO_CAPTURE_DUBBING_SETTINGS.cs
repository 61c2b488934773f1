/*
 * Native settings record holding only a device id in an inline 256-character Unicode buffer.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Dubbing settings.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VIDEO_CAPTURE_DUBBING_SETTINGS
  {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string deviceId;
  }
}
