namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Progress of a multiplexer, 0 to 1000.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_MuxProgressResponse
  {
    public IntPtr handle;

    public int progress;
  }
}
