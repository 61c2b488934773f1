namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Playback state of a player; PlayerId 0 is the file player, 1 the timeshift player.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VIDEO_CAPTURE_PLAYBACK_STATE
  {
    public int PlayerId;

    public bool Success;

    public long PosMsec;

    public long SizeMsec;

    public int Speed;
  }
}
