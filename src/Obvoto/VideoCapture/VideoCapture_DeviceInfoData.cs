/*
 * Native notice naming a device both by its index and by its id string.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Device added or removed.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_DeviceInfoData
  {
    public int deviceIndex;

    /// <summary>
    /// Inline 256-character Unicode buffer.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string deviceId;
  }
}
