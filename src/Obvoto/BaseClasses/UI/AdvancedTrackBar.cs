namespace Obvoto.BaseClasses.UI
{
  using System.Windows.Forms;

  /// <summary>
  /// A track bar that accepts a transparent back colour and keeps the height its layout gives it.
  /// </summary>
  public class AdvancedTrackBar : TrackBar
  {
    public AdvancedTrackBar()
    {
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      AutoSize = false;
    }
  }
}
