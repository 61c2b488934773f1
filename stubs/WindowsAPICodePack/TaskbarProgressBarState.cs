// Stand-in for Microsoft's Windows API Code Pack (Microsoft.WindowsAPICodePack), which is not served here:
// the progress states of a taskbar button.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
  /// <summary>
  /// How a taskbar button shows progress.
  /// </summary>
  public enum TaskbarProgressBarState
  {
    NoProgress = 0,
    Indeterminate = 0x1,
    Normal = 0x2,
    Error = 0x4,
    Paused = 0x8
  }
}
