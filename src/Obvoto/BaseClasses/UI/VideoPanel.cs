namespace Obvoto.BaseClasses.UI
{
  using System;
  using System.Windows.Forms;
  using Microsoft.Win32;

  /// <summary>
  /// The panel a video renderer draws into. It reports the changes the renderer must follow;
  /// without video it shows its Text over its background.
  /// </summary>
  public class VideoPanel : Panel
  {
    private bool videoPresent;

    public VideoPanel()
    {
      SetStyle(ControlStyles.ResizeRedraw, true);
      SystemEvents.DisplaySettingsChanged += SystemEventsDisplaySettingsChanged;
    }

    /// <summary>
    /// Raised with the panel's handle when it is moved, resized or shown.
    /// </summary>
    public event IntPtrDelegate OnUpdateVideoWindow;

    /// <summary>
    /// Raised when the panel is painted while video is present.
    /// </summary>
    public event MethodInvoker OnRedrawVideoWindow;

    /// <summary>
    /// Raised when the display settings change.
    /// </summary>
    public event MethodInvoker OnDisplayModeChanged;

    /// <summary>
    /// True while a renderer draws video into the panel; a paint then asks it to redraw instead of
    /// drawing the Text.
    /// </summary>
    public bool VideoPresent
    {
      get { return videoPresent; }
      set { videoPresent = value; Invalidate(); }
    }

    private void UpdateVideoWindow()
    {
      if (IsHandleCreated && OnUpdateVideoWindow != null)
        OnUpdateVideoWindow(Handle);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      UpdateVideoWindow();
    }

    protected override void OnLocationChanged(EventArgs e)
    {
      base.OnLocationChanged(e);
      UpdateVideoWindow();
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);
      if (Visible)
        UpdateVideoWindow();
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (videoPresent)
      {
        if (OnRedrawVideoWindow != null)
          OnRedrawVideoWindow();
        return;
      }
      if (string.IsNullOrEmpty(Text))
        return;
      TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
    }

    private void SystemEventsDisplaySettingsChanged(object sender, EventArgs e)
    {
      if (OnDisplayModeChanged != null)
        OnDisplayModeChanged();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        SystemEvents.DisplaySettingsChanged -= SystemEventsDisplaySettingsChanged;
      base.Dispose(disposing);
    }
  }
}
