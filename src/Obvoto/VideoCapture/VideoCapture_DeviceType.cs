namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Whether a device is a USB or a PCI product.
  /// </summary>
  public enum VideoCapture_DeviceType
  {
    USB,
    PCI
  }
}
