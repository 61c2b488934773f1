namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Integer reply of a player; a negative PlayerId is the timeshift player.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VIDEO_CAPTURE_PLAYER_INT_RESPONSE
  {
    public int PlayerId;

    public int Value;
  }
}
