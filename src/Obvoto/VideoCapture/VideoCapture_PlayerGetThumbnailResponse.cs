/*
 * Native reply with a success flag, a position in milliseconds and a native pointer to the
 * thumbnail.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Response to Player_GetThumbnail.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_PlayerGetThumbnailResponse
  {
    public bool success;

    public ulong positionMs;

    public IntPtr thumbnail;
  }
}
