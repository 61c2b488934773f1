namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// A clip of the player's clip list.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_Clip
  {
    public int clipId;

    public ulong startTimeMs;

    public ulong stopTimeMs;

    public ulong originalStartTimeMs;

    public ulong originalStopTimeMs;
  }
}
