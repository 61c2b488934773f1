namespace Obvoto.BaseClasses.UI
{
  using System.Windows.Forms;

  /// <summary>
  /// A track bar that accepts a transparent back colour.
  /// </summary>
  public class AdvancedTrackBar : TrackBar
  {
    public AdvancedTrackBar()
    {
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    }
  }
}
