namespace Obvoto.BaseClasses
{
  using System.Windows.Forms;

  /// <summary>
  /// The result of a dialog.
  /// </summary>
  public delegate void DialogResultDelegate(DialogResult result);
}
