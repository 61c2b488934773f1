/*
 * Native reply whose only field tells whether the preview started, marshalled as a 4-byte BOOL.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Preview started.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_PreviewStartedResponse
  {
    public bool success;
  }
}
