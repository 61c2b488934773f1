/*
 * Stream target for the native library: the URL in an inline 1024-character buffer, and the
 * bitrate in kbps.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Streaming settings.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_StreamingSettings
  {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
    public string url;

    public int bitrateKbps;
  }
}
