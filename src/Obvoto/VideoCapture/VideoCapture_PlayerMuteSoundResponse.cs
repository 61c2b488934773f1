/*
 * Native reply telling whether the mute call succeeded and which mute state it reports.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Response to Player_MuteSound.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_PlayerMuteSoundResponse
  {
    public bool success;

    public bool mute;
  }
}
