namespace Obvoto.BaseClasses.UI
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A label that changes its font gradually.
  /// </summary>
  public class AdvancedLabel : Label
  {
    private readonly Timer fadeTimer = new Timer();
    private Font fadeTarget;
    private float fadeStartSize;
    private int fadeStep;

    public AdvancedLabel()
    {
      fadeTimer.Interval = 30;
      fadeTimer.Tick += FadeTimerTick;
    }

    /// <summary>
    /// Number of steps FadeFont takes to reach the new font.
    /// </summary>
    public int FadingSteps { get; set; }

    /// <summary>
    /// Changes the font size over FadingSteps timer steps; the style changes at the first step.
    /// </summary>
    public void FadeFont(float emSize, FontStyle style)
    {
      fadeTarget = new Font(Font.FontFamily, emSize, style);
      fadeStartSize = Font.Size;
      fadeStep = 0;
      if (FadingSteps <= 1)
      {
        fadeTimer.Stop();
        Font = fadeTarget;
        return;
      }
      fadeTimer.Start();
    }

    private void FadeTimerTick(object sender, EventArgs e)
    {
      ++fadeStep;
      if (fadeStep >= FadingSteps)
      {
        fadeTimer.Stop();
        Font = fadeTarget;
        return;
      }
      float size = fadeStartSize + (fadeTarget.Size - fadeStartSize) * fadeStep / FadingSteps;
      Font = new Font(fadeTarget.FontFamily, size, fadeTarget.Style);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        fadeTimer.Dispose();
      base.Dispose(disposing);
    }
  }
}
