namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Playback state of a player; a negative PlayerId is the timeshift player.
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
