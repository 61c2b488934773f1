namespace Obvoto.VideoCapture
{
  /// <summary>
  /// Kind of graph built when a device is initialized.
  /// </summary>
  public enum VideoCapture_GraphType
  {
    Render
  }
}
