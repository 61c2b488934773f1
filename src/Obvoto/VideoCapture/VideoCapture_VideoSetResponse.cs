namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Response to Video_SetBrightness, Video_SetContrast, Video_SetHue, Video_SetSaturation.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_VideoSetResponse
  {
    public bool success;

    public int value;
  }
}
