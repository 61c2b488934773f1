// Stand-in for Microsoft's Windows API Code Pack (Microsoft.WindowsAPICodePack), which is not served here:
// its dialog for opening a file or choosing a folder, shown here with the Windows Forms dialogs.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
  using System.Windows.Forms;

  /// <summary>
  /// Choose a file or, with IsFolderPicker, a folder.
  /// </summary>
  public class CommonOpenFileDialog : CommonFileDialog
  {
    public bool IsFolderPicker { get; set; }

    public override CommonFileDialogResult ShowDialog()
    {
      if (IsFolderPicker)
      {
        using (FolderBrowserDialog dialog = new FolderBrowserDialog())
        {
          dialog.SelectedPath = InitialDirectory;
          if (dialog.ShowDialog() != DialogResult.OK)
            return CommonFileDialogResult.Cancel;
          FileName = dialog.SelectedPath;
        }
      }
      else
      {
        using (OpenFileDialog dialog = new OpenFileDialog())
        {
          dialog.InitialDirectory = InitialDirectory;
          if (dialog.ShowDialog() != DialogResult.OK)
            return CommonFileDialogResult.Cancel;
          FileName = dialog.FileName;
        }
      }
      return CommonFileDialogResult.Ok;
    }
  }
}
