/*
 * Native reply to opening a file, in which the GOP positions and the clips arrive as pointers with
 * counts.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Response to Player_OpenFile.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_PlayerOpenResponse
  {
    public bool success;

    public ulong durationMs;

    /// <summary>
    /// Points at numGopStartPositions entries.
    /// </summary>
    public IntPtr gopStartPositionsMs;

    public int numGopStartPositions;

    public VideoCapture_ClipList clipList;
  }
}
