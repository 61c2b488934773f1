/*
 * Copies a native array of count VideoCapture_PropertyItem structs, starting at the pointer items,
 * into a list of managed wrappers. ToList walks the array by the struct's marshalled size and
 * gives each wrapper an empty share list.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  /// <summary>
  /// count contiguous VideoCapture_PropertyItem at items.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_PropertyItemListResponse
  {
    public int count;

    public IntPtr items;

    /// <summary>
    /// Copy the items into a list.
    /// </summary>
    /// <returns>The items.</returns>
    public List<VideoCapture_PropertyItemManaged> ToList()
    {
      List<VideoCapture_PropertyItemManaged> list = new List<VideoCapture_PropertyItemManaged>();
      int itemSize = Marshal.SizeOf(typeof(VideoCapture_PropertyItem));
      // A null items pointer ends the loop at once whatever count says; a zero or negative count
      // also yields an empty list.
      for (int i = 0; i < count && items != IntPtr.Zero; ++i)
      {
        VideoCapture_PropertyItemManaged item = new VideoCapture_PropertyItemManaged();
        // Item i is read at items plus i times itemSize; with itemSize 40, item 3 starts 120 bytes
        // in.
        item.propertyItem = (VideoCapture_PropertyItem)Marshal.PtrToStructure(new IntPtr(items.ToInt64() + i * itemSize), typeof(VideoCapture_PropertyItem));
        item.shareItemList = new List<VideoCapture_ShareItem>();
        list.Add(item);
      }
      return list;
    }
  }
}
