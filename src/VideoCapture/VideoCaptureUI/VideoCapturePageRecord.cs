/*
 * Drives the recording page of the capture wizard: the user starts or stops recording here, and
 * the page follows progress until the recording ends. ToggleRecord sends start or stop requests to
 * the capture api. The api's started, stopped and state events are marshalled onto the UI thread
 * and update the page. The two flags m_IsRecording and m_IsStopping are shared by these handlers
 * and decide which events still act. The handlers are subscribed in OnShow and removed in OnHide,
 * so events only reach the page while it is shown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;

using Obvoto.BaseClasses;
using Obvoto.BaseClasses.Localization;
using Obvoto.BaseClasses.UI;
using Obvoto.VideoCapture;

using Microsoft.WindowsAPICodePack.Taskbar;

using VideoCapture.Properties;

namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// The base class supplies api, settings and MainForm, which every method here relies on.
	/// </summary>
	public class VideoCapturePageRecord : VideoCapturePageBase
	{
		/// <summary>
		/// Changed only by ShowRecordButtonAsStartOrStop, so it follows the button's state rather
		/// than the api's. A start request sets it to true at once; it goes back to false only if
		/// the start fails or the stop completes.
		/// </summary>
		private bool m_IsRecording;
		/// <summary>
		/// Set by the stop branch of ToggleRecord and cleared in OnCaptureStopped. While it is set,
		/// OnCaptureState ignores state events, so a late event cannot trigger a second stop.
		/// </summary>
		private bool m_IsStopping;

		private IContainer components = null;
		private CheckBox m_checkboxEnableTimer;
		private CheckBox m_checkboxMuteAudio;
		private ImageButton m_pictureboxCaptureButton;
		private AdvancedTableLayoutPanel m_tableLayoutPanel;
		private Button m_buttonBack;
		private Label m_labelCaptureStartStop;
		private Button m_buttonSettings;
		private Label m_labelCaptureState;

		// Constructor

		public VideoCapturePageRecord(VideoCaptureFormMain mainForm, WizardPageId pageId, bool showPreview, bool showMessageNoDevice) : base(mainForm, pageId, showPreview, showMessageNoDevice)
		{
			InitializeComponent();
		}

		// Public Properties

		public bool
		IsRecording
		{
			get
			{
				return m_IsRecording;
			}
		}

		/// <summary>
		/// The no-device message is suppressed while a recording is active or pending.
		/// </summary>
		public override bool
		ShowMessageNoDevice
		{
			get
			{
				return !m_IsRecording;
			}
		}

		// Helpers

		protected override void
		OnCreate()
		{
			base.OnCreate();

			Loc.LocalizeControls(this);

			m_buttonBack.Text = Loc.GetString("VideoCapturePageRecord.ButtonBack.Text");
			m_buttonSettings.Text = Loc.GetString("VideoCapturePageRecord.ButtonCapture.Text");
		}

		protected override void
		OnDestroy()
		{
			base.OnDestroy();
		}

		protected override void
		OnShow()
		{
			base.OnShow();

			// These handlers must be removed in OnHide in the same way, or events would keep
			// arriving for a page that is not shown.
			api.CaptureStarted += OnCaptureStarted;
			api.CaptureStopped += OnCaptureStopped;
			api.CaptureState += OnCaptureState;

			if (MainForm != null)
			{
				MainForm.ButtonBackEnabled = false;
				MainForm.ButtonBackMode = WizardBackButtonMode.Back;
				MainForm.ButtonBackVisible = false;
				MainForm.ButtonNextVisible = false;
				MainForm.ButtonNextEnabled = false;
				MainForm.ButtonNextMode = WizardNextButtonMode.Next;
				MainForm.ButtonPreferencesVisible = false;
				MainForm.ButtonPreferencesEnabled = false;
				MainForm.StatusTextVisible = false;
				MainForm.StatusText = "";

				if (settings != null)
				{
					// recording is done with full resolution; so the preview aspect ratio is fixed for the whole duration of the recording
					MainForm.SetVideoPanelAspectRatio(settings.Video_AspectRatio, true);
				}
			}

			m_labelCaptureState.Text = "";

			// forceRefresh resets the button, overlay, Back and Settings buttons whatever
			// m_IsRecording held before, for example after an earlier recording on this page.
			ShowRecordButtonAsStartOrStop(false, true);

			// Setting Checked raises CheckedChanged only when the value changes; the handler then
			// writes back the same setting.
			m_checkboxEnableTimer.Checked = settings.Capture_AutoStopRecording;
			TimeSpan duration = new TimeSpan(0, settings.Capture_Duration, 0);
			DisplayTimerDuration(duration);

			// make sure we are not broadcasting audio; it might have been enabled previously...

			m_checkboxMuteAudio.Checked = settings.Preview_MuteSound;
			// The api is called directly because setting Checked on the line above raises no event
			// when the value is unchanged.
			api.Preview_MuteSound(settings.Preview_MuteSound);
		}

		protected override void
		OnHide()
		{
			// The preview is unmuted and the aspect ratio is unlocked after the handlers are
			// removed, so no event can reapply recording state during teardown.
			api.CaptureStarted -= OnCaptureStarted;
			api.CaptureStopped -= OnCaptureStopped;
			api.CaptureState -= OnCaptureState;


			// restore the default aspect ratio

			api.Preview_MuteSound(false);

			if (settings != null)
			{
				MainForm.SetVideoPanelAspectRatio(settings.Video_AspectRatio, false);
			}

			base.OnHide();
		}

		// Events

		private void OnCaptureStarted(bool isStarted)
		{
			// Events from the api are dropped while the page is hidden. BeginInvoke queues the
			// work on the UI thread, because these callbacks may arrive on another thread.
			if (!this.Visible)
			{
				return;
			}

			this.BeginInvoke(new MethodInvoker
			(
				delegate ()
				{
					api.TraceIn(Name, "");

					if (isStarted)
					{
						api.TraceLine(TraceLevel.Info, "video recording started");

						// tell the MainForm to restore the view

						if (MainForm != null)
						{
							MainForm.SetPreviewWaiting(false);
						}
					}
					else
					{
						// After a failed start, the button and m_IsRecording go back to idle
						// because ToggleRecord set them optimistically.
						api.TraceLine(TraceLevel.Error, "unable to start video recording");

						// unable to start the recording until the api is ready...

						ShowRecordButtonAsStartOrStop(false, false);

						AdvancedMessageBox.Show
						(
							"",
							Loc.GetString("VideoCapturePageRecord.MessageInternalError"),
							Loc.GetString("VideoCapture.TitleProductName"),
							Loc.GetString("VideoCapture.MessageButtonOk"),
							MessageBoxIcon.Error
						);
					}

					api.TraceOut(Name, "");
				}
			));
		}

		private void OnCaptureStopped(bool isStopped)
		{
			if (!this.Visible)
			{
				return;
			}

			this.BeginInvoke(new MethodInvoker
			(
				delegate ()
				{
					api.TraceIn(Name, "");

					// Cleared before the result is checked, so OnCaptureState processes state
					// events again even after a failed stop.
					m_IsStopping = false;

					if (isStopped)
					{
						api.TraceLine(TraceLevel.Info, "video recording stopped");

						// all recording jobs are done - this can be asynchronous...

						if (MainForm != null)
						{
							MainForm.SetPreviewWaiting(false);
						}

						ShowRecordButtonAsStartOrStop(false, false);

						// we can go to the next page now

						if (MainForm != null)
						{
							// The wizard moves on only after a successful stop, once the preview
							// has stopped waiting and the button has been reset.
							MainForm.GoToNextPage();
						}
					}
					else
					{
						// The button stays in its recording state, so the user can press it again
						// to retry the stop.
						api.TraceLine(TraceLevel.Error, "unable to stop video recording");

						// unable to stop the recording until the api is ready...

						ShowRecordButtonAsStartOrStop(true, false);
					}

					api.TraceOut(Name, "");
				}
			));
		}

		private delegate void CaptureStateCallback(VideoCapture_RecordingState recordingState);

		private void OnCaptureState(VideoCapture_RecordingState state)
		{
			if (!this.Visible)
			{
				return;
			}

			this.BeginInvoke(new MethodInvoker
			(
				delegate ()
				{
					// States that arrive while a requested stop is pending neither update the label
					// nor stop the recording again.
					if (m_IsRecording && !m_IsStopping)
					{
						string recordingDurationMsgPart = "";

						// Up to 180000 ms the label shows whole seconds. For example, 125400 ms
						// shows 125. Above that it shows hours and minutes instead.
						if (state.recordingDurationMs <= 1000 * 60 * 3)	// total is only 3 minutes...
						{
							recordingDurationMsgPart = String.Format(Loc.GetString("VideoCapturePageRecord.Duration.seconds"), (state.recordingDurationMs / 1000));
						}
						else	// hours, minutes and seconds
						{
							int elapsedSeconds;

							// The cast to int applies before the division. For example, 200000 ms
							// gives 200 seconds and is shown as " 0h3m".
							elapsedSeconds = (int)state.recordingDurationMs / 1000;
							TimeSpan elapsedDuration = new TimeSpan(0, 0 /* hours */, 0 /* minutes */, elapsedSeconds);

							recordingDurationMsgPart = String.Format(" {0}h{1}m", elapsedDuration.Hours, elapsedDuration.Minutes);
						}

						// record size

						string recordingSizeMsgPart = "";

						// For example, 800 KB shows "800 KB", 1536 KB shows "1.5 MB", and 2097152
						// KB shows "2.0 GB".
						if (state.recordingSizeKB < 1024)
						{
							recordingSizeMsgPart = String.Format("{0} KB", state.recordingSizeKB);
						}
						else if (state.recordingSizeKB < 1024 * 1024)
						{
							recordingSizeMsgPart = String.Format("{0:0.0} MB", (state.recordingSizeKB / 1024.0));
						}
						else	// GB...
						{
							recordingSizeMsgPart = String.Format("{0:0.0} GB", (state.recordingSizeKB / 1024.0 / 1024.0));
						}

						if (MainForm != null)
						{
							m_labelCaptureState.Text = Loc.GetString("VideoCapturePageRecord.StateRecording.Prefix") + " " + recordingDurationMsgPart + ", " + recordingSizeMsgPart + " ";
						}

						// update the remaining duration shown with the timer option

						TimeSpan durationRemaining = new TimeSpan(0, settings.Capture_Duration, 0) - new TimeSpan(0, 0 /* hours */, 0 /* minutes */, (int)state.recordingDurationMs / 1000);

						// Remaining time is the configured minutes minus the whole elapsed
						// seconds. For example, 10 minutes with 605000 ms elapsed gives -5 s.
						// DisplayTimerDuration then shows the plain label and disables the
						// checkbox.
						DisplayTimerDuration(durationRemaining);

						// check after the update
						// we will check both limits: duration and disk space

						// Duration

						if (m_checkboxEnableTimer.Checked && durationRemaining.TotalMilliseconds <= 0)
						{
							// ToggleRecord takes its stop branch here because m_IsRecording is
							// true. It sets m_IsStopping, so further state events are ignored. The
							// early return skips the disk check for this event.
							ToggleRecord();
							return;
						}

						// Disk Space

						if (state.freeDiskSpaceKB > 0 && state.freeDiskSpaceKB <= settings.Capture_MinFreeHardDiskSpaceKB)
						{
							// A reported free space of zero skips this check. Any positive value
							// at or below the configured minimum stops the recording before the
							// message box is shown.
							ToggleRecord();

							string diskSpaceLimitReachedStopping = Loc.GetString("VideoCapturePageRecord.DiskSpaceLimitReachedStopping");

							// Integer division truncates; 512000 KB becomes 500 MB.
							ulong minFreeDiskSpaceMB = settings.Capture_MinFreeHardDiskSpaceKB / 1024;

							string diskSpaceLimitReached = String.Format(Loc.GetString("VideoCapturePageRecord.DiskSpaceLimitReached"), minFreeDiskSpaceMB, settings.CaptureDrive);

							AdvancedMessageBox.Show
							(
								"",
								diskSpaceLimitReachedStopping,
								diskSpaceLimitReached,
								Loc.GetString("VideoCapture.MessageButtonOk"),
								MessageBoxIcon.Exclamation
							);
						}
					}
				}
			));
		}

		private void OnClickBack(object sender, EventArgs e)
		{
			if (MainForm != null)
			{
				MainForm.GoToPreviousPage();
			}
		}

		private void OnClickPreferences(object sender, EventArgs e)
		{
			if (MainForm != null)
			{
				MainForm.ShowSettings();
			}
		}

		private void OnClickCapture(object sender, EventArgs e)
		{
			ToggleRecord();
		}

		private void OnCheckedChangedTimerState(object sender, EventArgs e)
		{
			settings.Capture_AutoStopRecording = m_checkboxEnableTimer.Checked;
		}

		private void OnCheckedChangedMuteAudio(object sender, EventArgs e)
		{
			bool mute = m_checkboxMuteAudio.Checked;

			api.Preview_MuteSound(mute);

			settings.Preview_MuteSound = mute;
		}

		// Public Methods

		public void
		ToggleRecord()
		{
			api.TraceIn(Name, "");

			// m_IsRecording is already true once a start has been requested, so pressing again
			// before the api confirms the start takes the stop branch.
			if (m_IsRecording)
			{
				api.TraceLine(TraceLevel.Info, "about to stop video recording");

				// stop the recording

				if (MainForm != null)
				{
					if (MainForm.FormFullscreen != null)
					{
						if (MainForm.FormFullscreen.Visible)
						{
							// hide the fullscreen preview

							MainForm.FormFullscreen.Visible = false;
						}
					}

					m_labelCaptureState.Text = "";

					// The stop branch leaves the button in its recording state. OnCaptureStopped
					// resets it when the api reports completion.
					MainForm.SetPreviewWaiting(true);
				}

				api.Preview_MuteSound(true);

				// Set before Capture_StopCapturing so that state events raised during the stop are
				// already ignored.
				m_IsStopping = true;
				api.Capture_StopCapturing();
			}
			else
			{
				api.TraceLine(TraceLevel.Info, "about to start video recording");

				// start the recording

				if (!Directory.Exists(settings.CapturePathTemp))
				{
					// If the temporary capture folder is missing, nothing happens: the button and
					// m_IsRecording stay idle and no message is shown.
					api.TraceOut(Name, "");

					return;
				}

				// first we need to tell the page to disable the record button and stop the preview

				ShowRecordButtonAsStartOrStop(true, false);

				if (MainForm != null)
				{
					m_labelCaptureState.Text = "";
				}

				// The encoder settings are built from scratch on each start, so changes made
				// through the Settings button take effect on the next recording.
				VideoCapture_EncoderSettings encoderSettings = new VideoCapture_EncoderSettings();

				encoderSettings.videoEncoderType = VideoCapture_VidEncType.H264;
				encoderSettings.audioEncoderType = VideoCapture_AudEncType.AAC;

				// we always use H.264

				encoderSettings.videoEncoderProfile = (settings.Capture_HighResolution ? VideoCapture_VidEncProfile.MPEG4_Part10_ConstrainedBaseline : VideoCapture_VidEncProfile.MPEG4_Part2_SimpleProfile_Level_3);

				encoderSettings.aspectRatio = settings.Video_AspectRatio;

				// The native format is kept only when both high resolution and preserve-source are
				// enabled; otherwise it is false.
				if ((settings.Capture_HighResolution == true) && (settings.Capture_PreserveSourceFormat == true))
				{
					encoderSettings.preserveNativeFormat = true;
				}
				else
				{
					encoderSettings.preserveNativeFormat = false;
				}

				if (encoderSettings.videoEncoderType == VideoCapture_VidEncType.MPEG2)
				{
					encoderSettings.videoBitrateFactor = 1.0;
				}
				else
				{
					encoderSettings.videoBitrateFactor = settings.Device_VideoBitrateFactor;
				}

				encoderSettings.useCustomOverallBitrate = false;
				encoderSettings.customOverallBitrateKbps = 0;

				encoderSettings.lowLatencyMode = false;

				// The same cropping percentage applies to both axes.
				encoderSettings.horizontalCroppingPercent = settings.Video_Cropping;
				encoderSettings.verticalCroppingPercent = settings.Video_Cropping;

				encoderSettings.quality = settings.Capture_Quality;

				// The encoder settings must be passed before Capture_StartCapturing, which reports
				// its result through OnCaptureStarted.
				api.Capture_SetEncoderSettings(ref encoderSettings);

				api.Capture_StartCapturing(settings.CaptureFilename, true);
			}

			api.TraceOut(Name, "");
		}

		// Private Methods

		private void ShowRecordButtonAsStartOrStop(bool isRecording, bool forceRefresh)
		{
			// Returns early only when no refresh is forced and the requested state equals the
			// current one, so a repeated request changes nothing. Any call with forceRefresh true
			// always refreshes the images, label, Back button and taskbar overlay.
			if (!forceRefresh && m_IsRecording == isRecording)
			{
				return;
			}

			if (isRecording)
			{
				m_pictureboxCaptureButton.ImageRegular = Resources.cir_rec;
				m_pictureboxCaptureButton.ImagePushed = Resources.cir_rec_pressed;
				m_pictureboxCaptureButton.ImageDisabled = Resources.cir_rec_disabled;

				m_labelCaptureStartStop.Text = Loc.GetString("VideoCapturePageRecord.MessageMarkerTimeStart");

				m_buttonSettings.Enabled = false;

				try
				{
					// windows taskbar overlay

					if (TaskbarManager.IsPlatformSupported)
					{
						// set overlay icon using an icon from resources

						IntPtr iconHandle = Resources.cir_startTA.GetHicon();

						// A zero handle means no overlay is set. Any exception from the taskbar
						// calls is traced and does not block the button update.
						if (IntPtr.Zero != iconHandle)
						{
							System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(iconHandle);

							if (icon != null)
							{
								TaskbarManager.Instance.SetOverlayIcon(icon, "");
							}
						}
					}
				}
				catch (Exception e)
				{
					api.TraceLine(TraceLevel.Error, e.Message);
				}
			}
			else
			{
				m_pictureboxCaptureButton.ImageRegular = Resources.cir_startTA;
				m_pictureboxCaptureButton.ImagePushed = Resources.cir_startTA_pressed;
				m_pictureboxCaptureButton.ImageDisabled = Resources.cir_startTA_disabled;

				m_labelCaptureStartStop.Text = Loc.GetString("VideoCapturePageRecord.MessageMarkerTimeStop");

				m_buttonSettings.Enabled = true;

				try
				{
					if (TaskbarManager.IsPlatformSupported)
					{
						// Passing null removes the recording overlay icon.
						TaskbarManager.Instance.SetOverlayIcon(null, "");
					}
				}
				catch (Exception e)
				{
					api.TraceLine(TraceLevel.Error, e.Message);
				}
			}

			// you cannot leave the page until the recording is completely over...

			m_buttonBack.Enabled = !isRecording;

			// Assigned last so that the early-return check compares against the state from before
			// this call.
			m_IsRecording = isRecording;
		}

		private void DisplayTimerDuration(TimeSpan duration)
		{
			// Days are ignored, and negative spans give a negative sum. For example, 90 minutes
			// gives 5400 seconds, and the label is formatted with 90 minutes.
			int seconds = duration.Hours * 60 * 60 + duration.Minutes * 60 + duration.Seconds;

			string text = m_checkboxEnableTimer.Text;
			bool enabled = m_checkboxEnableTimer.Enabled;

			// Zero or negative time shows the plain label and disables the checkbox. Under 120
			// seconds the singular text is used; the per-minute branches only re-enable it.
			if (seconds <= 0)
			{
				text = Loc.GetString("VideoCapturePageSetupTimeLimit.EnableTimer");
				enabled = false;
			}
			else if (seconds < 60)
			{
				text = Loc.GetString("VideoCapturePageSetupTimeLimit.EnableTimerWithMinutesS");
				enabled = true;
			}
			else if (seconds < 120)
			{
				text = Loc.GetString("VideoCapturePageSetupTimeLimit.EnableTimerWithMinutesS");
				enabled = true;
			}
			else
			{
				text = String.Format(Loc.GetString("VideoCapturePageSetupTimeLimit.EnableTimerWithMinutesP"), duration.Hours * 60 + duration.Minutes);
				enabled = true;
			}

			// Text and Enabled are assigned only when they differ, so calling this on every state
			// event leaves the checkbox untouched when nothing changed.
			if (m_checkboxEnableTimer.Text != text)
			{
				m_checkboxEnableTimer.Text = text;
			}

			if (enabled != m_checkboxEnableTimer.Enabled)
			{
				m_checkboxEnableTimer.Enabled = enabled;
			}
		}

		// Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The column widths add up to 640 and the row heights to 588, matching the page size. The
		/// capture button spans rows 2 to 6 (14+10+19+10+5 = 58) in the 58-wide column 9, giving
		/// its 58x58 size.
		/// </summary>
		private void InitializeComponent()
		{
			m_checkboxEnableTimer = new CheckBox();
			m_checkboxMuteAudio = new CheckBox();
			m_tableLayoutPanel = new AdvancedTableLayoutPanel();
			m_labelCaptureState = new Label();
			m_buttonSettings = new Button();
			m_pictureboxCaptureButton = new ImageButton();
			m_buttonBack = new Button();
			m_labelCaptureStartStop = new Label();
			m_tableLayoutPanel.SuspendLayout();
			((ISupportInitialize)m_pictureboxCaptureButton).BeginInit();
			SuspendLayout();

			// m_checkboxEnableTimer

			m_checkboxEnableTimer.AutoSize = true;
			m_checkboxEnableTimer.BackColor = Color.Transparent;
			m_tableLayoutPanel.SetColumnSpan(m_checkboxEnableTimer, 5);
			m_checkboxEnableTimer.Dock = DockStyle.Fill;
			m_checkboxEnableTimer.Font = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			m_checkboxEnableTimer.Location = new Point(20, 491);
			m_checkboxEnableTimer.Margin = new Padding(0);
			m_checkboxEnableTimer.Name = "m_checkboxEnableTimer";
			m_tableLayoutPanel.SetRowSpan(m_checkboxEnableTimer, 2);
			m_checkboxEnableTimer.Size = new Size(467, 19);
			m_checkboxEnableTimer.TabIndex = 0;
			m_checkboxEnableTimer.Text = "Enable timer";
			m_checkboxEnableTimer.UseVisualStyleBackColor = false;
			m_checkboxEnableTimer.CheckedChanged += new EventHandler(OnCheckedChangedTimerState);

			// m_checkboxMuteAudio

			m_checkboxMuteAudio.AutoSize = true;
			m_checkboxMuteAudio.BackColor = Color.Transparent;
			m_tableLayoutPanel.SetColumnSpan(m_checkboxMuteAudio, 5);
			m_checkboxMuteAudio.Dock = DockStyle.Fill;
			m_checkboxMuteAudio.Font = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			m_checkboxMuteAudio.Location = new Point(20, 520);
			m_checkboxMuteAudio.Margin = new Padding(0);
			m_checkboxMuteAudio.Name = "m_checkboxMuteAudio";
			m_checkboxMuteAudio.Size = new Size(467, 19);
			m_checkboxMuteAudio.TabIndex = 1;
			m_checkboxMuteAudio.Text = "Mute audio";
			m_checkboxMuteAudio.UseVisualStyleBackColor = false;
			m_checkboxMuteAudio.CheckedChanged += new EventHandler(OnCheckedChangedMuteAudio);

			// m_tableLayoutPanel

			m_tableLayoutPanel.BackColor = Color.White;
			m_tableLayoutPanel.BackgroundImage = Resources.page_background;
			m_tableLayoutPanel.BackgroundImageLayout = ImageLayout.Stretch;
			m_tableLayoutPanel.ColumnCount = 12;
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 95F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 242F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
			m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			m_tableLayoutPanel.Controls.Add(m_labelCaptureState, 6, 6);
			m_tableLayoutPanel.Controls.Add(m_buttonSettings, 4, 6);
			m_tableLayoutPanel.Controls.Add(m_checkboxEnableTimer, 2, 1);
			m_tableLayoutPanel.Controls.Add(m_pictureboxCaptureButton, 9, 2);
			m_tableLayoutPanel.Controls.Add(m_checkboxMuteAudio, 2, 4);
			m_tableLayoutPanel.Controls.Add(m_buttonBack, 1, 6);
			m_tableLayoutPanel.Controls.Add(m_labelCaptureStartStop, 8, 7);
			m_tableLayoutPanel.Dock = DockStyle.Fill;
			m_tableLayoutPanel.Location = new Point(0, 0);
			m_tableLayoutPanel.Name = "m_tableLayoutPanel";
			m_tableLayoutPanel.RowCount = 10;
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 491F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 14F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 19F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 6F));
			m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
			m_tableLayoutPanel.Size = new Size(640, 588);
			m_tableLayoutPanel.TabIndex = 0;

			// m_labelCaptureState

			m_labelCaptureState.AutoSize = true;
			m_labelCaptureState.BackColor = Color.Transparent;
			m_labelCaptureState.Dock = DockStyle.Fill;
			m_labelCaptureState.Font = new Font(FontFamily.GenericSansSerif, 9F);
			m_labelCaptureState.Location = new Point(245, 549);
			m_labelCaptureState.Margin = new Padding(0);
			m_labelCaptureState.Name = "m_labelCaptureState";
			m_tableLayoutPanel.SetRowSpan(m_labelCaptureState, 2);
			m_labelCaptureState.Size = new Size(242, 23);
			m_labelCaptureState.TabIndex = 14;
			m_labelCaptureState.Text = "Recording state";
			m_labelCaptureState.TextAlign = ContentAlignment.MiddleLeft;

			// m_buttonSettings

			m_buttonSettings.BackColor = Color.Transparent;
			m_buttonSettings.Dock = DockStyle.Fill;
			m_buttonSettings.Font = new Font(FontFamily.GenericSansSerif, 9F);
			m_buttonSettings.Location = new Point(130, 549);
			m_buttonSettings.Margin = new Padding(0);
			m_buttonSettings.Name = "m_buttonSettings";
			m_tableLayoutPanel.SetRowSpan(m_buttonSettings, 2);
			m_buttonSettings.Size = new Size(100, 23);
			m_buttonSettings.TabIndex = 13;
			m_buttonSettings.Text = "Settings";
			m_buttonSettings.UseVisualStyleBackColor = false;
			m_buttonSettings.Click += new EventHandler(OnClickPreferences);

			// m_pictureboxCaptureButton

			m_pictureboxCaptureButton.BackColor = Color.Transparent;
			m_pictureboxCaptureButton.Dock = DockStyle.Fill;
			m_pictureboxCaptureButton.ImageDisabled = Resources.cir_startTA_disabled;
			m_pictureboxCaptureButton.ImagePushed = Resources.cir_startTA_pressed;
			m_pictureboxCaptureButton.ImageRegular = Resources.cir_startTA;
			m_pictureboxCaptureButton.Location = new Point(532, 496);
			m_pictureboxCaptureButton.Margin = new Padding(0);
			m_pictureboxCaptureButton.Name = "m_pictureboxCaptureButton";
			m_tableLayoutPanel.SetRowSpan(m_pictureboxCaptureButton, 5);
			m_pictureboxCaptureButton.Size = new Size(58, 58);
			m_pictureboxCaptureButton.TabIndex = 10;
			m_pictureboxCaptureButton.TabStop = false;
			m_pictureboxCaptureButton.Click += new EventHandler(OnClickCapture);

			// m_buttonBack

			m_buttonBack.BackColor = Color.Transparent;
			m_tableLayoutPanel.SetColumnSpan(m_buttonBack, 2);
			m_buttonBack.Dock = DockStyle.Fill;
			m_buttonBack.Font = new Font(FontFamily.GenericSansSerif, 9F);
			m_buttonBack.Location = new Point(15, 549);
			m_buttonBack.Margin = new Padding(0);
			m_buttonBack.Name = "m_buttonBack";
			m_tableLayoutPanel.SetRowSpan(m_buttonBack, 2);
			m_buttonBack.Size = new Size(100, 23);
			m_buttonBack.TabIndex = 11;
			m_buttonBack.Text = "Back";
			m_buttonBack.UseVisualStyleBackColor = false;
			m_buttonBack.Click += new EventHandler(OnClickBack);

			// m_labelCaptureStartStop

			m_labelCaptureStartStop.AutoSize = true;
			m_labelCaptureStartStop.BackColor = Color.Transparent;
			m_tableLayoutPanel.SetColumnSpan(m_labelCaptureStartStop, 3);
			m_labelCaptureStartStop.Dock = DockStyle.Fill;
			m_labelCaptureStartStop.Font = new Font(FontFamily.GenericSansSerif, 9F);
			m_labelCaptureStartStop.Location = new Point(502, 554);
			m_labelCaptureStartStop.Margin = new Padding(0);
			m_labelCaptureStartStop.Name = "m_labelCaptureStartStop";
			m_tableLayoutPanel.SetRowSpan(m_labelCaptureStartStop, 2);
			m_labelCaptureStartStop.Size = new Size(118, 24);
			m_labelCaptureStartStop.TabIndex = 12;
			m_labelCaptureStartStop.Text = "Start";
			m_labelCaptureStartStop.TextAlign = ContentAlignment.MiddleCenter;

			// VideoCapturePageRecord

			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = Color.White;
			Controls.Add(m_tableLayoutPanel);
			Name = "VideoCapturePageRecord";
			Size = new Size(640, 588);
			m_tableLayoutPanel.ResumeLayout(false);
			m_tableLayoutPanel.PerformLayout();
			((ISupportInitialize)m_pictureboxCaptureButton).EndInit();
			ResumeLayout(false);
		}
	}
}
