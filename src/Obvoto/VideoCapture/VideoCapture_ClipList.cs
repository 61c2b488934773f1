namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// count contiguous VideoCapture_Clip at clipList.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_ClipList
  {
    public int count;

    public IntPtr clipList;
  }
}
