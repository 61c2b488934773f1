namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Audio level of both channels.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VIDEO_CAPTURE_AUDIO_LEVEL
  {
    public int left;

    public int right;
  }
}
