/*
 * Drives the main window through its pages in the test process: Next and Back, Again on the last
 * page, and a device that is missing or detached while the window is open. It also checks the
 * order in which the page base calls its overridables. Two tests start the built program as
 * separate mono processes, with XDG_CONFIG_HOME and TMPDIR pointed at a new folder, and read the
 * settings backup and log it writes there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using VideoCapture.VideoCaptureUI;
using Xunit;
using static VideoCapture.Tests.ProgramHarness;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The main window and its wizard pages with the device stand-in behind them, and the program's
	/// start as a process of its own.
	/// </summary>
	public class WizardTests
	{
		[Fact]
		public void StartShowsTheFirstPageAndEnablesNextOnceTheDeviceIsInitialized()
		{
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			try
			{
				Assert.Equal(WizardPageId.FirstSteps, form.CurrentPageId);
				Assert.False(form.ButtonBackVisible);
				// The status text is compared with the English string, since the harness always
				// sets English as the language.
				Assert.Equal("Click Next to start.", form.StatusText);
			}
			finally
			{
				ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void NextAndBackStartAndStopThePreviewAndClosingOnTheRecordPageAsksFirst()
		{
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			int stops = 0;
			// Counts the preview stops, so the test can tell that moving between pages keeps the
			// preview running.
			VideoCapture_Program.Device.PreviewStopped += delegate { stops++; };
			try
			{
				form.GoToNextPage();
				Assert.Equal(WizardPageId.ConnectVideo, form.CurrentPageId);
				Assert.True(ProgramHarness.WaitFor(() => form.VideoPanel.Visible && form.VideoPanel.VideoPresent && form.ButtonNextEnabled));
				form.GoToNextPage();
				// Two more Nexts reach the Record page; the stop count of 0 shows the preview was
				// not restarted on the way.
				form.GoToNextPage();
				Assert.Equal(WizardPageId.Record, form.CurrentPageId);
				Assert.True(ProgramHarness.WaitFor(() => form.VideoPanel.Visible));
				Assert.Equal(0, stops);

				// Closing on the Record page asks; "no" keeps the window.
				bool asked = false;
				// Any form other than the main window is taken as the question; Cancel answers no.
				using (ProgramHarness.OnDialog<Form>(f => f != form, f => { asked = true; f.DialogResult = DialogResult.Cancel; }))
					form.Close();
				Assert.True(asked);
				Assert.True(form.Visible);

				form.GoToPreviousPage();
				form.GoToPreviousPage();
				Assert.Equal(WizardPageId.ConnectVideo, form.CurrentPageId);
				Assert.True(form.ButtonBackVisible);
				// Only leaving ConnectVideo for FirstSteps hides the panel and stops the preview,
				// exactly once.
				form.GoToPreviousPage();
				Assert.Equal(WizardPageId.FirstSteps, form.CurrentPageId);
				Assert.False(form.VideoPanel.Visible);
				Assert.True(ProgramHarness.WaitFor(() => stops == 1));
			}
			finally
			{
				ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void AgainOnTheLastPageStartsOverWithBackAndNext()
		{
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			try
			{
				form.GoToNextPage();
				form.GoToNextPage();
				form.GoToNextPage();
				VideoCapturePageRecord record = Find<VideoCapturePageRecord>(form);
				Assert.True(ProgramHarness.WaitFor(() => form.VideoPanel.Visible));
				// ToggleRecord is called directly and the recording runs for about 600 ms.
				record.ToggleRecord();
				Assert.True(ProgramHarness.WaitFor(() => record.IsRecording));
				ProgramHarness.WaitFor(() => false, 600);
				record.ToggleRecord();
				Assert.True(ProgramHarness.WaitFor(() => form.CurrentPageId == WizardPageId.Edit && form.ButtonNextEnabled));
				form.GoToNextPage();
				// The save runs on the Finish page, so up to 10 s are allowed before Next is
				// enabled.
				Assert.True(ProgramHarness.WaitFor(() => form.ButtonNextEnabled, 10000));
				Assert.Equal(WizardPageId.Finish, form.CurrentPageId);
				Assert.Equal(WizardBackButtonMode.Again, form.ButtonBackMode);
				Assert.Equal(WizardNextButtonMode.Finish, form.ButtonNextMode);

				// Again goes back to FirstSteps and gives both buttons their usual modes.
				form.GoToPreviousPage();
				Assert.Equal(WizardPageId.FirstSteps, form.CurrentPageId);
				Assert.Equal(WizardBackButtonMode.Back, form.ButtonBackMode);
				Assert.Equal(WizardNextButtonMode.Next, form.ButtonNextMode);
				form.GoToNextPage();
				Assert.Equal(WizardPageId.ConnectVideo, form.CurrentPageId);
			}
			finally
			{
				ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void TheNoDeviceDialogClosesWhenTheDeviceIsAdded()
		{
			// Windows closed by earlier tests may still have device replies queued; with no device
			// they would open dialogs of their own that nothing closes.
			Application.DoEvents();
			// Set before InitializeDevice, so that no device is present at first and one is
			// attached after 1000 ms.
			Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_DEVICES", "0");
			Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_ATTACH_MS", "1000");
			VideoCaptureFormMain form = null;
			try
			{
				ProgramHarness.InitializeDevice();
				form = new VideoCaptureFormMain();
				VideoCaptureMessageNoDevice dialog = null;
				// The action only records the dialog and does not close it; the dialog has to
				// close itself once the device is attached.
				using (ProgramHarness.OnDialog<VideoCaptureMessageNoDevice>(d => true, d => dialog = d))
				{
					// The first page asks for the device; the dialog stays until it is attached.
					form.Show();
					Assert.True(ProgramHarness.WaitFor(() => form.ButtonNextEnabled));
				}
				Assert.NotNull(dialog);
				// The dialog existed and has closed again.
				Assert.False(dialog.Visible);
			}
			finally
			{
				// Cleared even on failure, so the tests after this one get a device at once.
				Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_DEVICES", null);
				Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_ATTACH_MS", null);
				if (form != null)
					ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void ADetachedDeviceStopsThePreviewAndIsInitializedAgainOnceItIsBack()
		{
			// The device goes away 2500 ms after start and comes back after 500 ms.
			Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_DETACH_MS", "2500");
			Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_ATTACH_MS", "500");
			VideoCaptureFormMain form = null;
			try
			{
				form = ProgramHarness.ShowMainForm();
				int inits = 0;
				VideoCapture_Program.Device.DeviceInitialized += delegate { inits++; };
				form.GoToNextPage();
				Assert.True(ProgramHarness.WaitFor(() => form.VideoPanel.Visible));

				VideoCaptureMessageNoDevice dialog = null;
				bool previewShown = true;
				// At the moment the dialog appears, the preview state is recorded and the count is
				// reset, so only initializations after the detach count.
				using (ProgramHarness.OnDialog<VideoCaptureMessageNoDevice>(d => true, d => { dialog = d; previewShown = form.VideoPanel.Visible; inits = 0; }))
					Assert.True(ProgramHarness.WaitFor(() => dialog != null && !dialog.Visible));
				Assert.False(previewShown);
				// Once the device is back, it is initialized again and the preview and Next
				// return.
				Assert.True(ProgramHarness.WaitFor(() => inits > 0 && form.VideoPanel.Visible && form.ButtonNextEnabled));
			}
			finally
			{
				Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_DETACH_MS", null);
				Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_ATTACH_MS", null);
				if (form != null)
					ProgramHarness.Close(form);
			}
		}

		[Fact]
		public void ThePageBaseHidesAPageOnlyAfterShowingIt()
		{
			using (Form form = new Form())
			{
				TracedPage page = new TracedPage();
				// The page starts hidden, so adding it to the form creates it without showing it.
				page.Visible = false;
				form.Controls.Add(page);
				form.Show();
				page.Visible = true;
				page.Visible = false;
				page.Visible = true;
				page.Visible = false;
				page.Dispose();
				// Creation comes once, each change of Visible gives one show or hide, and Dispose
				// ends with destroy.
				Assert.Equal("create show hide show hide destroy", string.Join(" ", page.Calls));
			}
		}

		[Fact]
		public void SilentReleaseBacksUpTheSettingsAndTracesToTheLog()
		{
			string folder = NewFolder();
			try
			{
				string settingsFolder = Path.Combine(folder, "config", "Obvoto", "Video Capture");
				Directory.CreateDirectory(settingsFolder);
				// A marker line in the settings file shows whether the backup copied this very
				// file.
				File.WriteAllText(Path.Combine(settingsFolder, VideoCaptureGlobals.SETTINGS_FILENAME), "[Settings]\nMarker=before release\n");
				using (Process program = StartProgram(folder, VideoCaptureGlobals.COMMAND_LINE_ARG_SILENT_RELEASE))
				{
					// The silent release has to end on its own within 20 s and return exit code 0.
					Assert.True(program.WaitForExit(20000));
					Assert.Equal(0, program.ExitCode);
				}
				string backup = Path.Combine(settingsFolder, VideoCaptureGlobals.SETTINGS_BACKUPFOLDER_NAME, VideoCaptureGlobals.SETTINGS_FILENAME);
				Assert.Contains("Marker=before release", File.ReadAllText(backup));
				Assert.Contains("Silent Release Mode", File.ReadAllText(Path.Combine(settingsFolder, "VideoCapture.log")));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ASecondStartWhileOneRunsEnds()
		{
			string folder = NewFolder();
			string log = Path.Combine(folder, "config", "Obvoto", "Video Capture", "VideoCapture.log");
			try
			{
				using (Process first = StartProgram(folder, ""))
				{
					try
					{
						// The first instance is running once its log reports the initialized
						// device; starting under mono can take up to 20 s.
						Assert.True(ProgramHarness.WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("Initialized device"), 20000));
						// A silent second start ends without its dialog, so nobody has to answer it.
						using (Process second = StartProgram(folder, VideoCaptureGlobals.COMMAND_LINE_ARG_SILENT_INIT))
							Assert.True(second.WaitForExit(20000));
						// The second start ended before it logged its silent initialization,
						// because the first instance was running.
						Assert.DoesNotContain("Silent Initialization Mode", File.ReadAllText(log));
					}
					finally
					{
						// The first instance has no way to end on its own, so it is killed and
						// waited for even if an assertion fails.
						first.Kill();
						first.WaitForExit();
					}
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		private static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "vc-wizard-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// Start the built program under mono with its settings and temporary files in the folder.
		/// </summary>
		private static Process StartProgram(string folder, string arguments)
		{
			// The executable is the one copied next to the test assembly; the quotes keep a path
			// with spaces as one argument.
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoCapture.exe") + "\" " + arguments);
			info.UseShellExecute = false;
			info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(folder, "config");
			// TMPDIR is also pointed at the folder, so the program's temporary files land there
			// and are deleted with it.
			info.EnvironmentVariables["TMPDIR"] = folder;
			return Process.Start(info);
		}

		private class TracedPage : VideoCapturePageBase
		{
			/// <summary>
			/// Each overridable adds its name here, so the test can compare the full order of
			/// calls.
			/// </summary>
			public readonly List<string> Calls = new List<string>();

			public TracedPage() : base(null, WizardPageId.FirstSteps, false, false)
			{
			}

			protected override void OnCreate() { Calls.Add("create"); }
			protected override void OnShow() { Calls.Add("show"); }
			protected override void OnHide() { Calls.Add("hide"); }
			protected override void OnDestroy() { Calls.Add("destroy"); }
		}
	}
}
