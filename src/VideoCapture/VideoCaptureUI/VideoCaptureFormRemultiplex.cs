/*
 * Shows a modal progress dialog while the capture API remultiplexes an input file into an MP4
 * output file. When the form is created it subscribes to the API's multiplexer events, starts a
 * 30-second timer and starts the job from the default settings. The handle passed with the started
 * event then filters the progress and stop events. Each callback posts to the UI thread with
 * BeginInvoke, which updates the progress bar and taskbar or closes the dialog with OK, Abort or
 * Cancel. m_bShouldClose controls closing: a user's attempt to close is refused and turned into an
 * abort request until a stop event, the timeout or a zero start handle sets the flag.
 */
namespace VideoCapture.VideoCaptureUI
{
    using System;
    using System.Windows.Forms;
    using System.Resources;
    using System.ComponentModel;
    using Obvoto.BaseClasses.Localization;
    using Obvoto.VideoCapture;
    using Obvoto.BaseClasses;
    using Microsoft.WindowsAPICodePack.Taskbar;

    public class VideoCaptureFormRemultiplex : Form
    {
         /// <summary>
         /// One scale for the bar's Maximum and the taskbar progress; OnProgress drops reports
         /// outside 0..PROGRESS_MAX, so 500 shows half and 1001 is ignored.
         /// </summary>
         const int PROGRESS_MAX = 1000;

        private IContainer components;

        // The main form calls this form as a dialog, usually because an export was requested.
        private VideoCaptureFormMain m_mainForm;
        private string m_inputFilename = "";
        private string m_outputFilename = "";
        private System.Windows.Forms.Timer m_timeoutTimer;
        /// <summary>
        /// Checked by OnFormClosing; set only just before a close that must go through.
        /// </summary>
        private bool m_bShouldClose;
        /// <summary>
        /// Job handle from the API; stop and progress events with any other handle are ignored.
        /// </summary>
        private IntPtr m_handle = IntPtr.Zero;

        private ProgressBar m_progressBar;
        private Button m_cancelButton;
        private Label m_messageLabel;
        private Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel m_tableLayout;
        
        /// <summary>
        /// Leaves both filenames empty, so a job started from this form is given empty paths.
        /// </summary>
        public VideoCaptureFormRemultiplex()
        {
           InitializeComponent();
           
        }

        public VideoCaptureFormRemultiplex(VideoCaptureFormMain mainForm, string inputFilename, string outputFilename)
        {
            InitializeComponent();
            m_mainForm = mainForm;
            m_inputFilename = inputFilename;
            m_outputFilename = outputFilename;
        }

        /// <summary>
        /// The handlers are attached before Mux_RemultiplexFile is called, so events raised as soon
        /// as the job starts are not missed.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Loc.LocalizeControls(this);
            Text = VideoCaptureGlobals.PRODUCT_NAME_LONG;

            m_progressBar.Maximum = PROGRESS_MAX;
            // If no start event arrives within 30 s, OnTimeout closes the dialog with Cancel.
            m_timeoutTimer = new System.Windows.Forms.Timer();
            m_timeoutTimer.Enabled = false;
            m_timeoutTimer.Interval = (1000 * 30);      // 30 sec
            m_timeoutTimer.Tick += OnTimeout;

            VideoCaptureApiEx.instance.MultiplexerStarted += new IntPtrDelegate(Mux_Started);
            VideoCaptureApiEx.instance.MultiplexerProgressUpdate += new VideoCaptureApiEx.MuxProgressResponse_Delegate(Mux_ProgressUpdate);
            VideoCaptureApiEx.instance.MultiplexerStoppedSuccess += new IntPtrDelegate(Mux_Success);
            VideoCaptureApiEx.instance.MultiplexerStoppedAbort += new IntPtrDelegate(Mux_Abort);
            VideoCaptureApiEx.instance.MultiplexerStoppedError += new IntPtrDelegate(Mux_Error);
            // A disk-space stop goes to the same handler as other errors, so both end in
            // DialogResult.Cancel.
            VideoCaptureApiEx.instance.MultiplexerStoppedErrorDiskSpace += new IntPtrDelegate(Mux_Error);
            m_timeoutTimer.Enabled = true;


            // With no settings no job is started, and only the timeout closes the dialog.
            SettingsContainer settings = VideoCaptureForm.defaultSettings;
            if (settings != null)
            {
                VideoCapture_RemultiplexerConfig config = new VideoCapture_RemultiplexerConfig();
                config.format = VideoCapture_ContainerFormat.MP4;
                config.transcodingProfile = VideoCapture_VidTransProfile.TranscoderProfile_None;
                config.videoBitrateFactor = settings.Device_VideoBitrateFactor;
                config.inputFilename = m_inputFilename;
                config.title = settings.MovieName;
                config.description = "";
                config.coverFile = settings.CoverFilename;
                config.outputFilename = m_outputFilename;
                config.overwrite = true;
                config.horizontalCroppingPercent = 0.0;
                config.verticalCroppingPercent = 0.0;
                config.forceFixedVideoFrameRate = false;
                VideoCaptureApiEx.instance.Mux_RemultiplexFile(ref config);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            if (VideoCaptureForm.defaultSettings != null)
            {
                // delete temp cover file
                try
                {
                    // The cover file is deleted whatever the result; a failure is only traced and
                    // does not stop the close.
                    if (System.IO.File.Exists(VideoCaptureForm.defaultSettings.CoverFilename))
                    {
                        System.IO.File.Delete(VideoCaptureForm.defaultSettings.CoverFilename);
                    }

                }
                catch (Exception ex)
                {
                    VideoCaptureApiEx.instance.TraceLine(System.Diagnostics.TraceLevel.Error, ex.Message);
                }
            }

            // Removing newly built delegates works because delegate equality compares target and
            // method.
            VideoCaptureApiEx.instance.MultiplexerStarted -= new IntPtrDelegate(Mux_Started);
            VideoCaptureApiEx.instance.MultiplexerProgressUpdate -= new VideoCaptureApiEx.MuxProgressResponse_Delegate(Mux_ProgressUpdate);
            VideoCaptureApiEx.instance.MultiplexerStoppedSuccess -= new IntPtrDelegate(Mux_Success);
            VideoCaptureApiEx.instance.MultiplexerStoppedAbort -= new IntPtrDelegate(Mux_Abort);
            VideoCaptureApiEx.instance.MultiplexerStoppedError -= new IntPtrDelegate(Mux_Error);
            VideoCaptureApiEx.instance.MultiplexerStoppedErrorDiskSpace -= new IntPtrDelegate(Mux_Error);

            if (TaskbarManager.IsPlatformSupported)
            {
                try
                {
                    // Clears the taskbar progress set by OnProgress; exceptions from the taskbar
                    // are ignored.
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
                }
                catch { }
            }

            if (m_timeoutTimer != null)
            {
                m_timeoutTimer.Enabled = false;
                m_timeoutTimer.Tick -= OnTimeout;
                m_timeoutTimer.Dispose();
                m_timeoutTimer = null;
            }

            base.OnClosed(e);
        }

        /// <summary>
        /// Example: the user clicks the close box mid-job, the close is cancelled, the abort raises
        /// the abort event, and ClosePostMuxState sets the flag and closes with Abort.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // keeps dialog open if there is an abort in process
            if (!m_bShouldClose)
            {
                e.Cancel = true;

                // If remuxing happens to be already done, this call will do nothing.
                // Otherwise, this call will start the process which will post a message that unblocks progress dialog and triggers its termination.
                VideoCaptureApiEx.instance.Mux_Abort(m_handle);
            }
        }

        /// <summary>
        /// Does not close the form; the dialog stays until the API reports a stop for this handle.
        /// </summary>
        private void OnCancel(object sender, EventArgs e)
        {
            VideoCaptureApiEx.instance.Mux_Abort(m_handle);
        }

        // Message handlers
        private void Mux_Started(IntPtr handle)
        {
            // The handle is stored at once, so progress and stop messages that arrive before the
            // helper below has run are still matched to this job.
            m_handle = handle;
            BeginInvoke((MethodInvoker)delegate
            {
                Mux_Started_Helper(handle);
            });
        }

        private void Mux_ProgressUpdate(Obvoto.VideoCapture.VideoCapture_MuxProgressResponse muxProgress)
        {
            // muxProgress is captured by the delegate, so the UI thread reads the value that
            // arrived with this event.
            if (muxProgress.handle == m_handle)
            {
                BeginInvoke((MethodInvoker)delegate { OnProgress(muxProgress.progress); }); // Updating UI from background - asynchronous
            }
        }

        private void Mux_Success(IntPtr handle)
        {
            if (handle == m_handle)
            {
                BeginInvoke((MethodInvoker)delegate { ClosePostMuxSuccess(); }); // Updating UI from background - asynchronous
            }
        }

        private void Mux_Abort(IntPtr handle)
        {
            if (handle == m_handle)
            {
                BeginInvoke((MethodInvoker)delegate { ClosePostMuxAbort(); }); // Updating UI from background - asynchronous
            }
        }

        private void Mux_Error(IntPtr handle)
        {
            if (handle == m_handle)
            {
                BeginInvoke((MethodInvoker)delegate { ClosePostMuxError(); }); // Updating UI from background - asynchronous
            }
        }

        /// <summary>
        /// Setting the flag first lets OnFormClosing pass the close through without calling
        /// Mux_Abort.
        /// </summary>
        private void OnTimeout(object sender, EventArgs e)
        {
            m_timeoutTimer.Enabled = false;
            m_bShouldClose = true;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void Mux_Started_Helper(IntPtr handle)
        {
             m_timeoutTimer.Enabled = false;
            // Until Mux_Started has run, m_handle is IntPtr.Zero, so Cancel or closing passes a zero
            // handle to Mux_Abort.
            m_handle = handle;
            // A zero handle means no job is running, so no stop event will follow and the dialog
            // closes itself.
            if (IntPtr.Zero == handle)
            {
                m_bShouldClose = true;
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        void OnProgress(int progress)
        {
            // Values outside the bar's range would throw when assigned to Value, so they are
            // dropped.
            if (progress < m_progressBar.Minimum || progress > m_progressBar.Maximum)
                return;

            // Make it zippy, show visible progress on Vista/Win7 easily
            if (progress < m_progressBar.Maximum)
                m_progressBar.Value = progress + 1;
            // Stepping up one and then back down makes the bar show the target at once, because on
            // those systems a decrease is drawn without the animation.
            m_progressBar.Value = progress;
            m_progressBar.Update();

            // The taskbar gets the same 0..1000 value, e.g. 250 shows a quarter.
            if (TaskbarManager.IsPlatformSupported)
            {
                try
                {
                    TaskbarManager.Instance.SetProgressValue(progress, PROGRESS_MAX);
                }
                catch { }
            }
        }

        /// <summary>
        /// The flag must be set before Close, or OnFormClosing would cancel the close and send
        /// another abort.
        /// </summary>
        void ClosePostMuxState(DialogResult result)
        {
            m_bShouldClose = true;
            DialogResult = result;
            Close();
        }

        void ClosePostMuxSuccess()
        {
            // These methods already run on the UI thread; the second BeginInvoke delays the close
            // until the current message has finished.
            BeginInvoke(new DialogResultDelegate(ClosePostMuxState), new object[] { System.Windows.Forms.DialogResult.OK });
        }

        void ClosePostMuxAbort()
        {
            BeginInvoke(new DialogResultDelegate(ClosePostMuxState), new object[] { System.Windows.Forms.DialogResult.Abort });
        }

        void ClosePostMuxError()
        {
            BeginInvoke(new DialogResultDelegate(ClosePostMuxState), new object[] { System.Windows.Forms.DialogResult.Cancel });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The absolute column widths 10+300+161+100+10 add up to 581 and the row heights
        /// 30+48+10+23+56+23+10 add up to 200, which matches ClientSize.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VideoCaptureFormRemultiplex));
            m_progressBar = new ProgressBar();
            m_cancelButton = new Button();
            m_messageLabel = new Label();
            m_tableLayout = new Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel();
            m_tableLayout.SuspendLayout();
            SuspendLayout();
            // 
            // m_progressBar
            // 
            m_tableLayout.SetColumnSpan(m_progressBar, 2);
            m_progressBar.Dock = DockStyle.Fill;
            m_progressBar.Location = new System.Drawing.Point(310, 88);
            m_progressBar.Margin = new Padding(0);
            m_progressBar.Maximum = 1000;
            m_progressBar.Name = "m_progressBar";
            m_progressBar.Size = new System.Drawing.Size(261, 23);
            m_progressBar.TabIndex = 1;
            // 
            // m_cancelButton
            // 
            m_cancelButton.AutoSize = true;
            m_cancelButton.Dock = DockStyle.Fill;
            m_cancelButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_cancelButton.Location = new System.Drawing.Point(471, 167);
            m_cancelButton.Margin = new Padding(0);
            m_cancelButton.Name = "m_cancelButton";
            m_cancelButton.Size = new System.Drawing.Size(100, 23);
            m_cancelButton.TabIndex = 2;
            m_cancelButton.Text = "&Cancel";
            m_cancelButton.UseVisualStyleBackColor = true;
            m_cancelButton.Click += new System.EventHandler(this.OnCancel);
            // 
            // m_messageLabel
            // 
            m_messageLabel.AutoSize = true;
            m_messageLabel.BackColor = System.Drawing.Color.Transparent;
            m_tableLayout.SetColumnSpan(m_messageLabel, 2);
            m_messageLabel.Dock = DockStyle.Fill;
            m_messageLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_messageLabel.Location = new System.Drawing.Point(310, 30);
            m_messageLabel.Margin = new Padding(0);
            m_messageLabel.Name = "m_messageLabel";
            m_messageLabel.Size = new System.Drawing.Size(261, 48);
            m_messageLabel.TabIndex = 0;
            m_messageLabel.Text = "Please wait while saving your file.";
            // 
            // m_tableLayout
            // 
            m_tableLayout.BackColor = System.Drawing.Color.Transparent;
            m_tableLayout.ColumnCount = 5;
            m_tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            m_tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 300F));
            m_tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 161F));
            m_tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            m_tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            m_tableLayout.Controls.Add(m_messageLabel, 2, 1);
            m_tableLayout.Controls.Add(m_progressBar, 2, 3);
            m_tableLayout.Controls.Add(m_cancelButton, 3, 5);
            m_tableLayout.Dock = DockStyle.Fill;
            m_tableLayout.Location = new System.Drawing.Point(0, 0);
            m_tableLayout.Margin = new Padding(0);
            m_tableLayout.Name = "m_tableLayout";
            m_tableLayout.RowCount = 7;
            m_tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            m_tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 48F));
            m_tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            m_tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            m_tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 56F));
            m_tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            m_tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            m_tableLayout.Size = new System.Drawing.Size(581, 200);
            m_tableLayout.TabIndex = 0;
            // 
            // VideoCaptureFormRemultiplex
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            this.BackgroundImage = global::VideoCapture.Properties.Resources.app_progress_pattern;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new System.Drawing.Size(581, 200);
            Controls.Add(m_tableLayout);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "VideoCaptureFormRemultiplex";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(OnFormClosing);
            m_tableLayout.ResumeLayout(false);
            m_tableLayout.PerformLayout();
            ResumeLayout(false);
            
        }



    }

    
}
