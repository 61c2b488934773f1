namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Video format of the input or of the encoder output.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_VideoFormatResponse
  {
    public bool success;

    public int width;

    public int height;

    public double framesPerSecond;
  }
}
