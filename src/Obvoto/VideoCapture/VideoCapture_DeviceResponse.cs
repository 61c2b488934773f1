/*
 * Native reply telling whether initializing or releasing the device at deviceIndex succeeded.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Device initialized or released.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_DeviceResponse
  {
    public bool success;

    public int deviceIndex;
  }
}
