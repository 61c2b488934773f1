namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Streaming stopped because of an error.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_StreamingError
  {
    public int errorCode;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string message;
  }
}
