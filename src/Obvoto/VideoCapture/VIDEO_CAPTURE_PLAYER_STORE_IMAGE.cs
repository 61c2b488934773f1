namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Store an image of the player to a file.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VIDEO_CAPTURE_PLAYER_STORE_IMAGE
  {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string filename;

    public ulong positionMs;
  }
}
