// Stand-in for Microsoft's Windows API Code Pack (Microsoft.WindowsAPICodePack), which is not served here:
// the taskbar thumbnails of windows. The manager keeps the clip set for each window.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;

  /// <summary>
  /// The taskbar thumbnails of the application's windows.
  /// </summary>
  public class TabbedThumbnailManager
  {
    private readonly Dictionary<IntPtr, Rectangle> clips = new Dictionary<IntPtr, Rectangle>();

    /// <summary>
    /// Show only a part of a window in its thumbnail; null shows the whole window again.
    /// </summary>
    public void SetThumbnailClip(IntPtr windowHandle, Rectangle? clippingRectangle)
    {
      if (clippingRectangle.HasValue)
        clips[windowHandle] = clippingRectangle.Value;
      else
        clips.Remove(windowHandle);
    }

    /// <summary>
    /// The clip of a window's thumbnail; null for the whole window.
    /// </summary>
    public Rectangle? GetThumbnailClip(IntPtr windowHandle)
    {
      Rectangle clip;
      return clips.TryGetValue(windowHandle, out clip) ? clip : (Rectangle?)null;
    }
  }
}
