/*
 * A borderless, topmost window that takes over the capture device's video preview for fullscreen
 * viewing. When shown with a parent form, it subscribes to the device's signal-state event and
 * copies the parent panel's visibility. It then covers the screen the parent is on, letterboxes
 * two stacked panels to the parent's aspect ratio and redirects the preview to videoPanel1.
 * videoPanel1 shows video while the signal is valid; otherwise videoPanel2 shows a localized
 * message over a background image. The fullscreen hotkey, Escape or a double-click hand the
 * preview back to the parent's panel and hide the form, which unsubscribes from the event.
 */
using System;
using System.Windows.Forms;

using Obvoto.BaseClasses;
using Obvoto.BaseClasses.Localization;
using Obvoto.BaseClasses.UI;
using Obvoto.VideoCapture;

namespace VideoCapture.VideoCaptureUI {
  public class VideoCaptureFormFullscreen : Form {
    /// <summary>
    /// Stays null with the parameterless constructor; OnVisibleChanged then returns before
    /// subscribing or redirecting the preview, and key handling makes no parent calls.
    /// </summary>
    private VideoCaptureFormMain parentForm = null;
    private System.ComponentModel.IContainer components = null;
    private VideoPanel videoPanel1;
    private VideoPanel videoPanel2;

    public VideoCaptureFormFullscreen() {
      InitializeComponent();
    }

    /// <summary>
    /// videoPanel1 starts visible with VideoPresent set and videoPanel2 hidden, so the form assumes
    /// a valid signal until OnVisibleChanged syncs it with the parent's panel.
    /// </summary>
    public VideoCaptureFormFullscreen(VideoCaptureFormMain mainForm) {
      InitializeComponent();

      // Init VideoPanel1 and VideoPanel2
      videoPanel1.BackgroundImage = null;
      videoPanel1.VideoPresent    = true;
      videoPanel1.Visible         = true;

      videoPanel2.Font            = new System.Drawing.Font("Arial", 40F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      videoPanel2.Text            = Loc.GetString("Svc_FullscreenMode");
      videoPanel2.Visible         = false;

      parentForm = mainForm;
    }

    protected override CreateParams CreateParams {
      get {
        CreateParams Params = base.CreateParams;
        // Marks the form as a tool window, which keeps it off the taskbar and out of the Alt+Tab
        // list.
        Params.ExStyle |= 0x00000080; // WS_EX_TOOLWINDOW
        return Params;
      }
    }

    protected override void OnVisibleChanged(EventArgs e) {
      base.OnVisibleChanged(e);

      // Panel state and bounds are set before the preview is switched to videoPanel1, so the
      // device draws into a panel already sized for the screen.
      if (Visible) {
        if (parentForm == null)
          return;

        // Ensure that we're always connected to the capture device events
        VideoCapture_Program.Device.VideoSignalState += new VideoCaptureApiEx.VideoSignalState_Delegate(HandleVideoSignalState_Changed);

        // Set VideoPanel to visible state
        if (parentForm.VideoPanel != null)
          panelVideo_VideoSignalState_Changed(parentForm.VideoPanel.Visible);

        // Set Bounds to current screen
        // http://msdn.microsoft.com/en-us/library/system.windows.forms.screen.aspx
        Screen myScreen = Screen.FromHandle(parentForm.Handle);
        // Screen.FromHandle picks the monitor holding the largest part of the parent, so
        // fullscreen opens where the main window is.
        if (myScreen != null)
          Bounds = myScreen.Bounds;

        // Check for correct video window size
        VideoPanelAdjustSize();

        // Yield video to us
        VideoCapture_Program.Device.Preview_SetVideoWindow(videoPanel1.Handle);
      } else {
        // Do not wait for device events - e.g. if detached...
        VideoCapture_Program.Device.VideoSignalState -= new VideoCaptureApiEx.VideoSignalState_Delegate(HandleVideoSignalState_Changed);
      }
    }

    // Signal to the captured stream that display size has changed
    private void videoPanel_VideoPanelUpdate(IntPtr hDisplay) {
      // Update our preview window's handle
      VideoCapture_Program.Device.Preview_UpdateVideoWindow(hDisplay, false);
    }

    // Signal to the captured stream that display needs to be redrawn
    private void videoPanel_VideoPanelPaint() {
      VideoCapture_Program.Device.Preview_RedrawVideoWindow();
    }

    private void videoPanel_DisplayModeChanged() {
      VideoCapture_Program.Device.Preview_DisplayModeChanged();
    }

    // Key was pressed
    protected override void OnKeyDown(KeyEventArgs e) {
      // Fullscreen mode - hotkey pressed?
      if (e.KeyData == VideoCaptureGlobals.HOTKEY_FULLSCREEN || e.KeyData == Keys.Escape) {
        // Yield video back to parent
        if ((parentForm != null) && (parentForm.VideoPanel != null))
          VideoCapture_Program.Device.Preview_SetVideoWindow(parentForm.VideoPanel.Handle);

        // Hide us
        Visible = false;
        
        // KeyPreview lets the form see these keys before the video panels do; marking them handled
        // keeps them from going further.
        e.Handled = true;
      } else if (e.KeyData == VideoCaptureGlobals.HOTKEY_SNAPSHOT) {
        // The snapshot is delegated to the parent so it works the same while fullscreen.
        if (parentForm != null)
          parentForm.GetSnapshot();

        e.Handled = true;
      }

      base.OnKeyDown(e);
    }

    // Switch back
    private void videoPanel_MouseDoubleClick(object sender, MouseEventArgs e) {
      // Yield video back to parent
      if ((parentForm != null) && (parentForm.VideoPanel != null))
        VideoCapture_Program.Device.Preview_SetVideoWindow(parentForm.VideoPanel.Handle);

      // Hiding triggers OnVisibleChanged, which removes the signal-state handler; removal with a
      // new delegate instance works because delegates with the same target and method compare
      // equal.
      Visible = false;
    }

    // Device events
    private void HandleVideoSignalState_Changed(VideoCapture_VideoSignalState e) {
      // This is an event delegate that is called from a separate thread,
      // so we must invoke on the UI thread.
      BeginInvoke(new MethodInvoker(() => {
                                      // BeginInvoke queues the switch without blocking the device
                                      // thread; Valid shows the video panel, and every other state
                                      // shows the message panel.
                                      panelVideo_VideoSignalState_Changed(e == VideoCapture_VideoSignalState.Valid);
                                    }));
    }

    /// <summary>
    /// This letterboxes the video into the form at the parent's aspect ratio. With 1920x1080 at
    /// 4:3, videoHeight = 1920*3/4 = 1440, which is more than 1080, so videoWidth = 1080*4/3 = 1440,
    /// videoHeight = 1080, and xPos = (1920-1440)/2 = 240.
    /// </summary>
    private void VideoPanelAdjustSize() {
      if (parentForm != null) {
        Double aspectWidth  = 0;
        Double aspectHeight = 0;

        // Any other aspect ratio leaves both factors at 0, so the panel bounds stay as they were.
        if (parentForm.VideoPanelAspectRatio == VideoCapture_AspectRatio.Format_4_3) {
          aspectWidth  = 4.0;
          aspectHeight = 3.0;
        } else if (parentForm.VideoPanelAspectRatio == VideoCapture_AspectRatio.Format_16_9) {
          aspectWidth  = 16.0;
          aspectHeight = 9.0;
        }

        if ((aspectWidth > 0) && (aspectHeight > 0)) {
          Int32 videoWidth = Width;
          // Results are truncated to whole pixels, e.g. a width of 1366 at 16:9 gives 768.375,
          // stored as 768.
          Int32 videoHeight = (Int32)((Width * aspectHeight) / aspectWidth);

          if (videoHeight > Height) {
            videoWidth = (Int32)((Height * aspectWidth) / aspectHeight);
            videoHeight = Height;
          }

          Int32 xPos = 0;
          Int32 yPos = 0;

          // After fitting, one dimension equals the form's, so at most one offset is non-zero.
          if (videoWidth != Width)
            xPos = (Width - videoWidth) / 2;
          if (videoHeight != Height)
            yPos = (Height - videoHeight) / 2;

          // Both panels get the same rectangle, so switching between them on signal changes
          // doesn't move the picture.
          videoPanel1.Bounds = new System.Drawing.Rectangle(xPos, yPos, videoWidth, videoHeight);
          videoPanel2.Bounds = new System.Drawing.Rectangle(xPos, yPos, videoWidth, videoHeight);
        }
      }
    }

    private void panelVideo_VideoSignalState_Changed(Boolean validSignal) {
      // Do we have to switch panels?
      if ((videoPanel1 == null) || (videoPanel2 == null))
        return;

      VideoCapture_Program.Device.TraceIn(Name, "panelVideo_VideoSignalState_Changed");
      VideoCapture_Program.Device.TraceLine(System.Diagnostics.TraceLevel.Info, "** validSignal = " + validSignal);

      // VideoPresent follows the signal even when the panel is about to be hidden.
      videoPanel1.VideoPresent = validSignal;

      if (validSignal) {
        videoPanel1.Visible      = true;

        videoPanel2.Visible      = false;
      } else {
        videoPanel2.Visible      = true;
        videoPanel1.Visible      = false;
      }

      VideoCapture_Program.Device.TraceOut(Name, "panelVideo_VideoSignalState_Changed");
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoCaptureFormFullscreen));
      this.videoPanel1 = new VideoPanel();
      this.videoPanel2 = new VideoPanel();
      this.SuspendLayout();
      //
      // videoPanel1
      //
      this.videoPanel1.BackColor    = System.Drawing.Color.Black;
      this.videoPanel1.ForeColor    = System.Drawing.Color.White;
      this.videoPanel1.Location     = new System.Drawing.Point(34, 24);
      this.videoPanel1.Name         = "videoPanel1";
      this.videoPanel1.Size         = new System.Drawing.Size(640, 480);
      this.videoPanel1.TabIndex     = 0;
      this.videoPanel1.VideoPresent = false;
      this.videoPanel1.OnUpdateVideoWindow  += new IntPtrDelegate(this.videoPanel_VideoPanelUpdate);
      this.videoPanel1.MouseDoubleClick     += new MouseEventHandler(this.videoPanel_MouseDoubleClick);
      this.videoPanel1.OnRedrawVideoWindow  += new MethodInvoker(this.videoPanel_VideoPanelPaint);
      this.videoPanel1.OnDisplayModeChanged += new MethodInvoker(this.videoPanel_DisplayModeChanged);
      //
      // videoPanel2
      //
      this.videoPanel2.BackColor             = System.Drawing.Color.Black;
      this.videoPanel2.BackgroundImage       = ((System.Drawing.Image)(resources.GetObject("videoPanel2.BackgroundImage")));
      this.videoPanel2.BackgroundImageLayout = ImageLayout.Stretch;
      this.videoPanel2.ForeColor             = System.Drawing.Color.White;
      this.videoPanel2.Location              = new System.Drawing.Point(34, 24);
      this.videoPanel2.Name                  = "videoPanel2";
      this.videoPanel2.Size                  = new System.Drawing.Size(640, 480);
      this.videoPanel2.TabIndex              = 1;
      this.videoPanel2.VideoPresent          = false;
      this.videoPanel2.Visible               = false;
      this.videoPanel2.OnUpdateVideoWindow  += new IntPtrDelegate(this.videoPanel_VideoPanelUpdate);
      this.videoPanel2.MouseDoubleClick     += new MouseEventHandler(this.videoPanel_MouseDoubleClick);
      this.videoPanel2.OnRedrawVideoWindow  += new MethodInvoker(this.videoPanel_VideoPanelPaint);
      this.videoPanel2.OnDisplayModeChanged += new MethodInvoker(this.videoPanel_DisplayModeChanged);
      //
      // VideoCaptureFormFullscreen
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode       = AutoScaleMode.Font;
      this.BackColor           = System.Drawing.Color.Black;
      this.ClientSize          = new System.Drawing.Size(800, 600);
      this.Controls.Add(this.videoPanel1);
      this.Controls.Add(this.videoPanel2);
      this.DoubleBuffered      = true;
      this.FormBorderStyle     = FormBorderStyle.None;
      this.KeyPreview          = true;
      this.Name                = "VideoCaptureFormFullscreen";
      this.ShowInTaskbar       = false;
      this.Text                = "VideoCaptureFormFullscreen";
      this.TopMost             = true;
      this.ResumeLayout(false);
    }
  }
}
