// Stand-in for Microsoft's Windows API Code Pack (Microsoft.WindowsAPICodePack), which is not served here:
// the result of its common file dialogs.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
  /// <summary>
  /// How a common file dialog was closed.
  /// </summary>
  public enum CommonFileDialogResult
  {
    None = 0,
    Ok = 1,
    Cancel = 2
  }
}
