namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Periodic state of a running capture.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_RecordingState
  {
    public ulong recordingDurationMs;

    public ulong recordingSizeKB;

    public ulong freeDiskSpaceKB;
  }
}
