/*
 * Timeshift settings for the native library: the buffer file path in an inline 260-character
 * buffer, and the maximum delay in ms.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Timeshift settings.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_TimeshiftSettings
  {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string bufferFilename;

    public long maxDelayMsec;
  }
}
