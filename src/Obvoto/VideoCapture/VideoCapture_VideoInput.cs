namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Video input of the device (VIDEO_CAPTURE_CHIP_INPUTID).
  /// </summary>
  public enum VideoCapture_VideoInput
  {
    HDMI = 0x01,
    Component = 0x02,
    Composite = 0x04
  }
}
