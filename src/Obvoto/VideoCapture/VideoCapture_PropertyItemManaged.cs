namespace Obvoto.VideoCapture
{
  using System.Collections.Generic;

  /// <summary>
  /// A library property item with its share items copied into a managed list.
  /// </summary>
  public class VideoCapture_PropertyItemManaged
  {
    /// <summary>
    /// The native property item.
    /// </summary>
    public VideoCapture_PropertyItem propertyItem;

    /// <summary>
    /// Where the item has been shared.
    /// </summary>
    public List<VideoCapture_ShareItem> shareItemList;
  }
}
