/*
 * Answer to a video input change: whether it succeeded and the input, in native field order.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Response to Video_SetInput.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_VideoInputResponse
  {
    public bool success;

    public VideoCapture_VideoInput input;
  }
}
