// Stand-in for Microsoft's Windows API Code Pack (Microsoft.WindowsAPICodePack), which is not served here:
// the Windows taskbar. There is no such taskbar here, so IsPlatformSupported is false and the program
// takes its own fallbacks; the manager keeps what it is handed.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
  using System.Drawing;

  /// <summary>
  /// The application's taskbar button: overlay icon and progress.
  /// </summary>
  public class TaskbarManager
  {
    private static readonly TaskbarManager instance = new TaskbarManager();
    private readonly TabbedThumbnailManager tabbedThumbnail = new TabbedThumbnailManager();

    private TaskbarManager()
    {
    }

    /// <summary>
    /// False: this system has no Windows taskbar.
    /// </summary>
    public static bool IsPlatformSupported
    {
      get { return false; }
    }

    public static TaskbarManager Instance
    {
      get { return instance; }
    }

    public TabbedThumbnailManager TabbedThumbnail
    {
      get { return tabbedThumbnail; }
    }

    public Icon OverlayIcon { get; private set; }

    public string OverlayAccessibilityText { get; private set; }

    public TaskbarProgressBarState ProgressState { get; private set; }

    public int ProgressValue { get; private set; }

    public int ProgressMaximum { get; private set; }

    /// <summary>
    /// Show an icon over the taskbar button; null removes it.
    /// </summary>
    public void SetOverlayIcon(Icon icon, string accessibilityText)
    {
      OverlayIcon = icon;
      OverlayAccessibilityText = accessibilityText;
    }

    public void SetProgressState(TaskbarProgressBarState state)
    {
      ProgressState = state;
    }

    /// <summary>
    /// Show progress on the taskbar button; a progress state of NoProgress becomes Normal.
    /// </summary>
    public void SetProgressValue(int currentValue, int maximumValue)
    {
      ProgressValue = currentValue;
      ProgressMaximum = maximumValue;
      if (ProgressState == TaskbarProgressBarState.NoProgress)
        ProgressState = TaskbarProgressBarState.Normal;
    }
  }
}
