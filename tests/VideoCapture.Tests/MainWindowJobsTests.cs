/*
 * Drives the main window and VideoCapture_Program through the shared Settings and Device statics.
 * Each test therefore restores the values it changes, and detaches its event handlers, in a
 * finally block. Dialogs that a window method opens are answered by hooks registered with
 * ProgramHarness.OnDialog before the method is called. ToPreviewPage moves from the first page to
 * ConnectVideo, and RecordToTrimPage goes on from there through a short recording to the Edit
 * page. Private and protected members are reached by reflection: Control's On methods, the update
 * check and the thread exception handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Obvoto.BaseClasses;
using Obvoto.BaseClasses.Localization;
using Obvoto.BaseClasses.UI;
using Obvoto.VideoCapture;
using VideoCapture.VideoCaptureUI;
using Xunit;
using static VideoCapture.Tests.ProgramHarness;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The remaining jobs of the main window and of VideoCapture_Program with the device stand-in behind
	/// them: preferences, about box, fullscreen, snapshot, update check and crash handling. Clicks, keys
	/// and double-clicks go to the controls' own On... methods, so the program's handlers run as wired.
	/// </summary>
	public class MainWindowJobsTests
	{
		private static SettingsContainer Settings
		{
			get { return VideoCapture_Program.Settings; }
		}

		private static VideoCaptureApiEx Device
		{
			get { return VideoCapture_Program.Device; }
		}

		[Fact]
		public void PreferencesOkStoresTheChangedValuesAndSendsTheEncoderSettings()
		{
			string folder = Settings.Capture_Directory;
			bool highResolution = Settings.Capture_HighResolution, checkForUpdates = Settings.Application_CheckForUpdates;
			int storedBrightness = Settings.Video_Brightness;
			double storedGain = Settings.Audio_Gain;
			string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			List<int> brightness = new List<int>();
			int encoderSettingsSent = 0;
			// The handlers are kept in variables so the finally block can detach exactly these
			// from the shared Device.
			VideoCaptureApiEx.VideoSetResponse_Delegate onBrightness = r => brightness.Add(r.value);
			BoolDelegate onEncoderSettings = ok => encoderSettingsSent++;
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			Device.VideoBrightnessSet += onBrightness;
			Device.CaptureSettingsSet += onEncoderSettings;
			try
			{
				using (ProgramHarness.OnDialog<VideoCaptureFormSettings>(d => true, dialog =>
				{
					ComboBox folders = Find<ComboBox>(dialog, "comboBoxSave");
					// Picks the folder entry whose ItemData is the user's Personal folder.
					folders.SelectedItem = folders.Items.Cast<AdvancedComboBoxItem>().First(i => (string)i.ItemData == home);
					Find<CheckBox>(dialog, "cbSaveCaptureHighRes").Checked = !highResolution;
					Find<CheckBox>(dialog, "checkBoxCheckforUpdatesonstart").Checked = !checkForUpdates;
					// A brightness slider value of 50 must be stored as 7500, and the device must
					// report 7500 as well.
					Find<TrackBar>(dialog, "trackBarImageBrightness").Value = 50;
					Find<TrackBar>(dialog, "trackBarAudioGain").Value = 6;
					Find<Button>(dialog, "buttonOK").PerformClick();
				}))
					form.ShowSettings();

				Assert.Equal(home, Settings.Capture_Directory);
				Assert.Equal(!highResolution, Settings.Capture_HighResolution);
				Assert.Equal(!checkForUpdates, Settings.Application_CheckForUpdates);
				Assert.Equal(7500, Settings.Video_Brightness);
				Assert.Equal(6, Settings.Audio_Gain);
				// Polled because the device replies asynchronously. At the moment the wait
				// succeeds, encoder settings have been sent exactly once.
				Assert.True(ProgramHarness.WaitFor(() => encoderSettingsSent == 1 && brightness.Contains(7500)));
			}
			finally
			{
				Settings.Capture_Directory = folder;
				Settings.Capture_HighResolution = highResolution;
				Settings.Application_CheckForUpdates = checkForUpdates;
				Settings.Video_Brightness = storedBrightness;
				Settings.Audio_Gain = storedGain;
				Device.VideoBrightnessSet -= onBrightness;
				Device.CaptureSettingsSet -= onEncoderSettings;
				ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void PreferencesCancelPutsTheStoredValuesBackOnTheDevice()
		{
			List<int> brightness = new List<int>();
			List<double> gain = new List<double>();
			string[] texts = null;
			VideoCaptureApiEx.VideoSetResponse_Delegate onBrightness = r => brightness.Add(r.value);
			VideoCaptureApiEx.AudioGainResponse_Delegate onGain = r => gain.Add(r.gain);
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			Device.VideoBrightnessSet += onBrightness;
			Device.AudioAnalogGainSet += onGain;
			try
			{
				using (ProgramHarness.OnDialog<VideoCaptureFormSettings>(d => true, dialog =>
				{
					// The audio tab title and gain labels are captured for the check against their
					// English texts.
					texts = new[] { Find<TabControl>(dialog, "tabControl").TabPages[2].Text, Find<Label>(dialog, "labelAudioGain").Text, Find<Label>(dialog, "labelAudioGainValue").Text };
					// The sliders move to -100 and -12, and the device reports 0 and -12.0. Cancel
					// then sends the stored values back, which is two replies for each setting.
					Find<TrackBar>(dialog, "trackBarImageBrightness").Value = -100;
					Find<TrackBar>(dialog, "trackBarAudioGain").Value = -12;
					Find<Button>(dialog, "buttonCancel").PerformClick();
				}))
					form.ShowSettings();

				Assert.Equal(new[] { "Audio", "Volume:", "0dB" }, texts);
				Assert.True(ProgramHarness.WaitFor(() => brightness.Count == 2 && gain.Count == 2));
				Assert.Equal(new[] { 0, Settings.Video_Brightness }, brightness);
				Assert.Equal(new[] { -12.0, Settings.Audio_Gain }, gain);
			}
			finally
			{
				Device.VideoBrightnessSet -= onBrightness;
				Device.AudioAnalogGainSet -= onGain;
				ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void ChangedYuy2ChoiceReleasesAndReinitializesTheDevice()
		{
			int released = 0, initialized = 0;
			VideoCaptureApiEx.DeviceResponse_Delegate onReleased = r => released++, onInitialized = r => initialized++;
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			Device.DeviceReleased += onReleased;
			Device.DeviceInitialized += onInitialized;
			try
			{
				// The box sits on the Advanced tab, which only Ctrl shows; without the tab it is loaded and saved all the same.
				using (ProgramHarness.OnDialog<VideoCaptureFormSettings>(d => true, dialog =>
				{
					Field<CheckBox>(dialog, "checkBoxForceYUY2").Checked = true;
					Find<Button>(dialog, "buttonOK").PerformClick();
				}))
					form.ShowSettings();

				Assert.True(Settings.Preview_ForceYUY2);
				// The change must release and reinitialize the device once each, and Next must be
				// enabled again afterwards.
				Assert.True(ProgramHarness.WaitFor(() => released == 1 && initialized == 1 && form.ButtonNextEnabled));
			}
			finally
			{
				Settings.Preview_ForceYUY2 = false;
				// Resets both the stored choice and the device itself, so later tests run without
				// the forced format.
				Device.SetForceYUY2(false);
				Device.DeviceReleased -= onReleased;
				Device.DeviceInitialized -= onInitialized;
				ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void AboutBoxShowsTheAssemblyVersion()
		{
			Version version = typeof(VideoCapture_Program).Assembly.GetName().Version;
			string title = null, text = null;
			bool background = false;
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			try
			{
				using (ProgramHarness.OnDialog<VideoCaptureFormAbout>(d => true, about =>
				{
					title = about.Text;
					text = Find<Label>(about, "lbVersion").Text;
					background = about.BackgroundImage != null;
					about.Close();
				}))
					Call(Find<Control>(form, "_pictureBoxInfo"), "OnClick", EventArgs.Empty);

				Assert.Equal("About " + VideoCaptureGlobals.PRODUCT_NAME_LONG, title);
				Assert.True(background);
				Assert.Equal("Version " + version.Major + "." + version.Minor + "." + version.Build + " (build " + version.Revision + ")", text);
			}
			finally
			{
				ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void FullscreenOpensOnAPreviewPageAndNotOnTheFinishPage()
		{
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			try
			{
				ToPreviewPage(form);
				// A click count of 2 at (10,10) makes a left double-click.
				MouseEventArgs doubleClick = new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0);
				// A double-click on the window's video panel opens fullscreen, and a double-click
				// on the fullscreen panel closes it. The hotkey opens fullscreen; Escape or the
				// same hotkey closes it.
				Call(form.VideoPanel, "OnMouseDoubleClick", doubleClick);
				Assert.True(form.FormFullscreen.Visible);
				Call(Find<Control>(form.FormFullscreen, "videoPanel1"), "OnMouseDoubleClick", doubleClick);
				Assert.False(form.FormFullscreen.Visible);
				Press(form, VideoCaptureGlobals.HOTKEY_FULLSCREEN);
				Assert.True(form.FormFullscreen.Visible);
				Press(form.FormFullscreen, Keys.Escape);
				Assert.False(form.FormFullscreen.Visible);
				Press(form, VideoCaptureGlobals.HOTKEY_FULLSCREEN);
				Press(form.FormFullscreen, VideoCaptureGlobals.HOTKEY_FULLSCREEN);
				Assert.False(form.FormFullscreen.Visible);

				RecordToTrimPage(form);
				form.GoToNextPage();
				// Moving from Edit to Finish waits up to 20 s for Next to become enabled.
				Assert.True(ProgramHarness.WaitFor(() => form.ButtonNextEnabled, 20000));
				Assert.Equal(WizardPageId.Finish, form.CurrentPageId);
				// On the Finish page the hotkey must not open fullscreen.
				Press(form, VideoCaptureGlobals.HOTKEY_FULLSCREEN);
				Assert.False(form.FormFullscreen.Visible);
			}
			finally
			{
				ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void SnapshotHotkeyWritesAPngOnAPreviewPageAndOnTheTrimPage()
		{
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			// Counts the PNGs in the video folder; a missing folder counts as 0, so the first
			// snapshot may create it.
			Func<int> snapshots = () => Directory.Exists(ProgramHarness.VideoFolder) ? Directory.GetFiles(ProgramHarness.VideoFolder, "*.png").Length : 0;
			// Counts are taken relative to this value because earlier tests may have left PNGs
			// behind.
			int before = snapshots();
			try
			{
				ToPreviewPage(form);
				Press(form, VideoCaptureGlobals.HOTKEY_SNAPSHOT);
				Assert.True(ProgramHarness.WaitFor(() => snapshots() == before + 1));
				Press(form, VideoCaptureGlobals.HOTKEY_FULLSCREEN);
				// The snapshot hotkey also works on the fullscreen window.
				Press(form.FormFullscreen, VideoCaptureGlobals.HOTKEY_SNAPSHOT);
				Assert.True(ProgramHarness.WaitFor(() => snapshots() == before + 2));
				Press(form.FormFullscreen, Keys.Escape);

				RecordToTrimPage(form);
				Press(form, VideoCaptureGlobals.HOTKEY_SNAPSHOT);
				Assert.True(ProgramHarness.WaitFor(() => snapshots() == before + 3));
			}
			finally
			{
				ProgramHarness.Close(form);
			}
		}

		/// <summary>
		/// Through VideoCapture_Program.AutomaticUpdateCheck as Main calls it. VideoCaptureGlobals reads
		/// VIDEOCAPTURE_AUTOUPDATE_URL once, when the runtime first needs the class (here before the test could
		/// set it), so the test puts its server's address into AUTOUPDATE_URL itself.
		/// </summary>
		[Fact]
		public void NewerUpdateIsOfferedAndOnceSkippedNotOfferedAgain()
		{
			string skipped = Settings.Application_LastSkippedUpdate;
			bool checkForUpdates = Settings.Application_CheckForUpdates;
			int asked = 0;
			using (AutoUpdateTests.LocalHttpServer server = new AutoUpdateTests.LocalHttpServer())
			using (ProgramHarness.OnDialog<Form>(f => f.Text == Loc.GetString("AutoUpdate_Title"), f => { asked++; f.DialogResult = DialogResult.No; }))
			{
				// AUTOUPDATE_URL is a static field set by reflection, and the program's own value
				// is put back in the finally block.
				FieldInfo url = typeof(VideoCaptureGlobals).GetField("AUTOUPDATE_URL");
				object programUrl = url.GetValue(null);
				url.SetValue(null, server.Url);
				server.Answer = "version=99.0.0.0\ninstaller=setup.exe\n";
				try
				{
					Settings.Application_LastSkippedUpdate = "";
					Settings.Application_CheckForUpdates = true;
					Assert.False(AutomaticUpdateCheck());
					Assert.Equal(1, asked);
					Assert.Equal("99.0.0.0", Settings.Application_LastSkippedUpdate);

					// The second check still queries the server, but the skipped version is not
					// offered again, so asked stays at 1.
					Assert.False(AutomaticUpdateCheck());
					Assert.Equal(2, server.Requests);

					Settings.Application_CheckForUpdates = false;
					// With update checks turned off, no request is made at all.
					Assert.False(AutomaticUpdateCheck());
					Assert.Equal(2, server.Requests);
					Assert.Equal(1, asked);
				}
				finally
				{
					url.SetValue(null, programUrl);
					Settings.Application_LastSkippedUpdate = skipped;
					Settings.Application_CheckForUpdates = checkForUpdates;
				}
			}
		}

		[Fact]
		public void ExceptionOnTheUiThreadWritesTheDumpAndTheTraceAndTheProgramGoesOn()
		{
			string eventLog = Path.Combine(ProgramHarness.Folder, "eventlog");
			string dumps = SettingsContainer.GetDumpPath();
			string[] dumpsBefore = Directory.Exists(dumps) ? Directory.GetFiles(dumps) : new string[0];
			string message = "Paint failed " + Guid.NewGuid();
			bool shown = false, thrown = false;
			// Joined as Main joins it.
			ThreadExceptionEventHandler handler = (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
				typeof(VideoCapture_Program).GetMethod("Program_ThreadException", BindingFlags.NonPublic | BindingFlags.Static));
			// Application.ThreadException receives exceptions thrown in UI event handlers such as
			// Paint; the handler is detached in the finally block.
			Application.ThreadException += handler;
			// With "local:" plus a folder, Mono's EventLog writes its entries as files under that
			// folder, where the test later looks for the message.
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + eventLog);
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			try
			{
				// Throws only on the first paint, so the window paints normally once the handler
				// has run.
				form.Paint += delegate { if (!thrown) { thrown = true; throw new InvalidOperationException(message); } };
				// The error box is recognised by having the product's long name as its title.
				using (ProgramHarness.OnDialog<Form>(f => f != form && f.Text == VideoCaptureGlobals.PRODUCT_NAME_LONG, f => { shown = true; f.Close(); }))
				{
					form.Invalidate();
					Assert.True(ProgramHarness.WaitFor(() => shown));
				}

				// Exactly one dump file must be new compared with those present before the test.
				Assert.Single(Directory.GetFiles(dumps).Except(dumpsBefore));
				// The stack trace in the log must name this test class, where the Paint handler
				// threw.
				string trace = ReadShared(Settings.LogFilePath);
				Assert.Contains("Error: \tMessage: " + message, trace);
				Assert.Contains("Error:   at " + typeof(MainWindowJobsTests).FullName, trace);
				Assert.Contains(message, string.Concat(Directory.GetFiles(eventLog, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText)));

				// The window still moves on to ConnectVideo after the error.
				ToPreviewPage(form);
				Assert.Equal(WizardPageId.ConnectVideo, form.CurrentPageId);
			}
			finally
			{
				Application.ThreadException -= handler;
				Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
				ProgramHarness.Close(form);
			}
		}

		private static bool AutomaticUpdateCheck()
		{
			MethodInfo check = typeof(VideoCapture_Program).GetMethod("AutomaticUpdateCheck", BindingFlags.NonPublic | BindingFlags.Static);
			// Invokes the private static check with two false arguments and unboxes its result.
			return (bool)check.Invoke(null, new object[] { false, false });
		}

		/// <summary>
		/// From the ConnectVideo page: on to the Record page, record for a moment and stop; the page then
		/// moves on to the trim page, which opens the recording.
		/// </summary>
		private static void RecordToTrimPage(VideoCaptureFormMain form)
		{
			// Two steps from ConnectVideo reach the Record page.
			form.GoToNextPage();
			form.GoToNextPage();
			Assert.Equal(WizardPageId.Record, form.CurrentPageId);
			bool started = false;
			BoolDelegate onStarted = ok => started = true;
			Device.CaptureStarted += onStarted;
			Control record = Find<Control>(form, "m_pictureboxCaptureButton");
			Call(record, "OnClick", EventArgs.Empty);
			Assert.True(ProgramHarness.WaitFor(() => started));
			Device.CaptureStarted -= onStarted;
			// A condition that is never true makes WaitFor sleep the full 1000 ms, so about one
			// second is recorded.
			ProgramHarness.WaitFor(() => false, 1000);
			Call(record, "OnClick", EventArgs.Empty);
			// Stopping moves the wizard to Edit; the wait allows up to 10 s for the recording to
			// open there.
			Assert.True(ProgramHarness.WaitFor(() => form.CurrentPageId == WizardPageId.Edit && form.ButtonNextEnabled, 10000));
		}

		private static void ToPreviewPage(VideoCaptureFormMain form)
		{
			form.GoToNextPage();
			Assert.True(ProgramHarness.WaitFor(() => form.ButtonNextEnabled));
		}

		private static T Find<T>(Control root, string name) where T : Control
		{
			// Searches all descendants; Single throws if the name is missing or occurs more than
			// once.
			return (T)root.Controls.Find(name, true).Single();
		}

		private static void Press(Form form, Keys keys)
		{
			Call(form, "OnKeyDown", new KeyEventArgs(keys));
		}

		private static void Call(Control control, string method, EventArgs e)
		{
			// The On methods are protected members of Control, so looking them up on Control works
			// for any derived control, and Invoke still runs an override through virtual dispatch.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		private static string ReadShared(string path)
		{
			// Opens with FileShare.ReadWrite, so the read succeeds while the log file is still
			// open for writing.
			using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return reader.ReadToEnd();
		}
	}
}
