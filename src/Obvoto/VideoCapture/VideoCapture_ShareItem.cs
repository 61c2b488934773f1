namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Where a library item has been shared.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_ShareItem
  {
    public int shareType;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
    public string url;
  }
}
