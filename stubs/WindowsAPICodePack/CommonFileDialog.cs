// Stand-in for Microsoft's Windows API Code Pack (Microsoft.WindowsAPICodePack), which is not served here:
// the common file dialogs of Windows Vista and later. They are not on this system, so IsPlatformSupported
// is false and the program takes its own fallback (FolderBrowserDialog).
namespace Microsoft.WindowsAPICodePack.Dialogs
{
  using System;

  /// <summary>
  /// Base of the common file dialogs.
  /// </summary>
  public abstract class CommonFileDialog : IDisposable
  {
    /// <summary>
    /// False: this system has no common file dialogs.
    /// </summary>
    public static bool IsPlatformSupported
    {
      get { return false; }
    }

    /// <summary>
    /// The folder the dialog opens in.
    /// </summary>
    public string InitialDirectory { get; set; }

    /// <summary>
    /// The file or folder chosen.
    /// </summary>
    public string FileName { get; protected set; }

    public abstract CommonFileDialogResult ShowDialog();

    public virtual void Dispose()
    {
    }
  }
}
