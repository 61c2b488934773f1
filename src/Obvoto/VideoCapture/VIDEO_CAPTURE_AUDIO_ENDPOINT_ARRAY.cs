namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// NumItems contiguous VIDEO_CAPTURE_AUDIO_ENDPOINT at pcItems.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VIDEO_CAPTURE_AUDIO_ENDPOINT_ARRAY
  {
    public int NumItems;

    public IntPtr pcItems;
  }
}
