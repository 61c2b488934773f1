namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Integer reply of a player; PlayerId 0 is the file player, 1 the timeshift player.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VIDEO_CAPTURE_PLAYER_INT_RESPONSE
  {
    public int PlayerId;

    public int Value;
  }
}
