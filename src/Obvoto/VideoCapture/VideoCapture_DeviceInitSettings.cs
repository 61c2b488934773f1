/*
 * Everything one device is initialized with, passed as a single native block; the input and the
 * encoder settings are embedded by value.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Settings a device is initialized with.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_DeviceInitSettings
  {
    public int deviceIdx;

    public bool correctAudioTimestamps;

    public VideoCapture_GraphType graphType;

    public VideoCapture_VideoInput input;

    public int tvFormat;

    public VideoCapture_EncoderSettings encoderSettings;
  }
}
