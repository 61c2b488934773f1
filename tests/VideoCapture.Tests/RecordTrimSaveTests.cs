/*
 * Runs whole recording jobs through the real wizard pages of one main window, which the test class
 * shows anew for each test and closes in Dispose. Each test drives the form on its own thread: it
 * goes to the Record page, clicks the record button, and waits on the trim page until the
 * recording is open. It then sets marks with keys or the timeline's properties and presses Next to
 * save. Device replies can also be pushed straight into the device wrapper. The program's settings
 * object is shared by every test, so any value a test changes is reset in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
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
	/// The core job through the real pages and the device stand-in: record, trim, save through the
	/// remultiplex dialog, and the finish page.
	/// </summary>
	public class RecordTrimSaveTests : IDisposable
	{
		/// <summary>
		/// Also finds protected members such as Control.OnClick, since NonPublic covers protected
		/// as well as private.
		/// </summary>
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// The program's one static settings object, shared with every other test; changes outlive
		/// this test unless they are undone.
		/// </summary>
		private readonly SettingsContainer settings = VideoCapture_Program.Settings;
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own freshly shown main
		/// form with an initialized device.
		/// </summary>
		private readonly VideoCaptureFormMain form = ProgramHarness.ShowMainForm();

		public void Dispose()
		{
			// Puts back the values the timer and disk-space tests change, so that no later test
			// stops its recording early.
			settings.Capture_AutoStopRecording = false;
			settings.Capture_Duration = 60;
			settings.Capture_MinFreeHardDiskSpaceKB = 500UL * 1024;
			ProgramHarness.Close(form);
		}

		private static void Pump(int milliseconds)
		{
			// A condition that never holds keeps the messages pumping for the whole time, so the
			// form runs while the test waits.
			ProgramHarness.WaitFor(() => false, milliseconds);
		}

		private VideoCapturePageRecord RecordPage
		{
			get { return Find<VideoCapturePageRecord>(form); }
		}

		private VideoCapturePageTrim TrimPage
		{
			get { return Find<VideoCapturePageTrim>(form); }
		}

		private TimelineControl Timeline
		{
			get { return Field<TimelineControl>(TrimPage, "timelineControl"); }
		}

		/// <summary>Click the record page's round button.</summary>
		private void ClickRecordButton()
		{
			// The image button is raised through the protected OnClick, which runs its Click
			// handlers as a real click would.
			ImageButton button = Field<ImageButton>(RecordPage, "m_pictureboxCaptureButton");
			typeof(Control).GetMethod("OnClick", Private).Invoke(button, new object[] { EventArgs.Empty });
		}

		private void StartRecording()
		{
			// Next is pressed until the Record page is reached, whatever page the form was on
			// before.
			while (form.CurrentPageId != WizardPageId.Record)
				form.GoToNextPage();
			ClickRecordButton();
			// A recording has begun once the capture file exists on disk and the page itself
			// reports that it is recording.
			Assert.True(ProgramHarness.WaitFor(() => File.Exists(settings.CaptureFilename) && RecordPage.IsRecording));
		}

		/// <summary>Record for a while and wait on the trim page until the recording is open.</summary>
		private void RecordToTrimPage(int milliseconds)
		{
			StartRecording();
			Pump(milliseconds);
			ClickRecordButton();
			// The trim page is ready once the form is on the Edit page and Next has been enabled
			// again.
			Assert.True(ProgramHarness.WaitFor(() => form.CurrentPageId == WizardPageId.Edit && form.ButtonNextEnabled));
		}

		/// <summary>Next on the trim page: save through the remultiplex dialog; the message boxes shown.</summary>
		private List<string> Save()
		{
			// Holds the heading of each message box shown while saving; an empty list means that
			// no error was reported.
			List<string> boxes = new List<string>();
			using (CloseMessageBoxes(boxes))
			{
				form.GoToNextPage();
				// Saving can take longer than the usual 5 s, so the wait here is 10 s.
				Assert.True(ProgramHarness.WaitFor(() => form.CurrentPageId == WizardPageId.Finish && form.ButtonNextEnabled, 10000));
			}
			return boxes;
		}

		/// <summary>A key pressed while the timeline has the focus (after a click on it).</summary>
		private void Key(Keys key)
		{
			Message message = Message.Create(Timeline.Handle, 0x0100, new IntPtr((int)key), IntPtr.Zero);
			// Goes through PreProcessMessage, the path the timeline uses to handle arrow keys,
			// without a real keyboard or focus.
			Timeline.PreProcessMessage(ref message);
		}

		/// <summary>A character typed anywhere on the main form (it previews the keys).</summary>
		private void Type(char key)
		{
			// Raised on the form, not on a page, because the form previews the keys for its pages.
			typeof(Control).GetMethod("OnKeyPress", Private).Invoke(form, new object[] { new KeyPressEventArgs(key) });
		}

		/// <summary>Close each message box the code under test opens from now on, noting its heading.</summary>
		private static IDisposable CloseMessageBoxes(List<string> headings)
		{
			// Forms that are already open count as seen, so only boxes opened after this call are
			// noted and closed.
			HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// The list is a copy, because closing a box changes Application.OpenForms while
				// the loop runs over it.
				foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
					if (open.GetType() == typeof(Form) && open.Visible && seen.Add(open))
					{
						headings.Add(open.Text);
						// Setting DialogResult on a modal form closes it, as clicking OK would.
						open.DialogResult = DialogResult.OK;
					}
			};
			timer.Start();
			return timer;
		}

		/// <summary>The device reports the state of the recording.</summary>
		private static void DeviceReportsRecordingState(ulong durationMs, ulong freeDiskSpaceKB = 0)
		{
			// Only the duration and free disk space fields are set; every other field keeps its
			// default value.
			VideoCapture_RecordingState state = new VideoCapture_RecordingState();
			state.recordingDurationMs = durationMs;
			state.freeDiskSpaceKB = freeDiskSpaceKB;
			ProgramHarness.DeviceSends(VideoCapture_Program.Device, VideoCapture_Message.CaptureState, state);
		}

		[Fact]
		public void RecordTrimAndSaveKeepOnlyTheMarkedSpan()
		{
			StartRecording();
			Label state = Field<Label>(RecordPage, "m_labelCaptureState");
			// The label shows KB once the first recording state has been shown.
			Assert.True(ProgramHarness.WaitFor(() => state.Text.Contains("KB")));
			Assert.StartsWith(Loc.GetString("VideoCapturePageRecord.StateRecording.Prefix"), state.Text);
			// About 3 s of recording, enough frames for marks at the 1 s and 2 s positions.
			Pump(3000);
			ClickRecordButton();
			Assert.True(ProgramHarness.WaitFor(() => form.CurrentPageId == WizardPageId.Edit && form.ButtonNextEnabled));

			StandInVideoFile recording = StandInVideoFile.Read(settings.CaptureFilename);
			// Each timeline position covers 250 ms, so a recording of 3000 ms has a MaxPosition of
			// 12.
			Assert.Equal(recording.DurationMs / 250, Timeline.MaxPosition);
			// At position 4 (4 × 250 = 1000 ms), Up sets the begin mark; four Rights move to
			// position 8 (2000 ms), where Down sets the end mark.
			Timeline.CurrentPosition = 4;
			Key(Keys.Up);
			for (int i = 0; i < 4; ++i)
				Key(Keys.Right);
			Key(Keys.Down);
			Assert.Equal(4UL, Timeline.TrimBeforeEndPosition);
			Assert.Equal(8UL, Timeline.TrimAfterBeginPosition);

			Assert.Empty(Save());

			// The mark at 1 s snaps to the next GOP start at 1.2 s; the one at 2 s is a GOP start.
			string output = settings.GetOutputFilePath(false);
			StandInVideoFile saved = StandInVideoFile.Read(output);
			// The saved frames are exactly the recorded frames from 1200 ms up to, but not
			// including, 2000 ms, in the same order.
			Assert.Equal(recording.Frames.Where(f => f.TimeMs >= 1200 && f.TimeMs < 2000).Select(f => f.Colour), saved.Frames.Select(f => f.Colour));
			Assert.Equal(settings.MovieName, Encoding.UTF8.GetString(saved.Metadata["title"]));
			using (Bitmap cover = new Bitmap(new MemoryStream(saved.Metadata["cover"])))
				Assert.Equal(saved.Frames[0].Colour.ToArgb(), cover.GetPixel(256, 372).ToArgb());
			// The finish page shows the path of the file that was written.
			Assert.Equal(output, Field<PathBreadCrumbControl>(Find<VideoCapturePageFinishUp>(form), "tray_path").Path);
			// The temporary capture folder is empty again after the save.
			Assert.Empty(Directory.GetFiles(settings.CapturePathTemp));
		}

		[Fact]
		public void MarksLeftAtTheEndsSaveTheRecordingFromItsFirstFrame()
		{
			RecordToTrimPage(1500);
			StandInVideoFile recording = StandInVideoFile.Read(settings.CaptureFilename);
			// With no mark moved, the span runs to the end of the timeline: MaxPosition × 250 ms.
			long end = (long)Timeline.MaxPosition * 250;

			Assert.Empty(Save());

			StandInVideoFile saved = StandInVideoFile.Read(settings.GetOutputFilePath(false));
			// The output starts at the first recorded frame and covers at least every frame before
			// the timeline's end.
			Assert.Equal(recording.Frames.Take(saved.Frames.Count).Select(f => f.Colour), saved.Frames.Select(f => f.Colour));
			Assert.True(saved.Frames.Count >= recording.Frames.Count(f => f.TimeMs < end));
		}

		/// <summary>
		/// The UI thread is busy when the multiplexer starts, and the short job has ended before the
		/// dialog handles the start.
		/// </summary>
		[Fact]
		public void SaveEndsWhenTheRemuxStopsBeforeTheDialogHandlesItsStart()
		{
			RecordToTrimPage(1000);
			// Each time the multiplexer starts, a 2 s sleep is queued on the UI thread, so the
			// dialog sees the start only after the job has ended.
			IntPtrDelegate busy = handle => form.BeginInvoke((MethodInvoker)(() => System.Threading.Thread.Sleep(2000)));
			DateTime giveUp = DateTime.Now.AddSeconds(8);
			VideoCapture_Program.Device.MultiplexerStarted += busy;
			// A dialog that waits for a stop it has missed would stay open: it is ended as by its timeout.
			try
			{
				// The dialog counts only after 8 s. If it is still open then, its timeout handler
				// is run; if it has already closed, the using block stops the watch.
				using (ProgramHarness.OnDialog<VideoCaptureFormRemultiplex>(d => DateTime.Now > giveUp,
					d => typeof(VideoCaptureFormRemultiplex).GetMethod("OnTimeout", Private).Invoke(d, new object[] { null, EventArgs.Empty })))
					Assert.Empty(Save());
			}
			finally
			{
				// The device is shared by every test, so the handler is removed even when the test
				// fails.
				VideoCapture_Program.Device.MultiplexerStarted -= busy;
			}
			Assert.True(File.Exists(settings.GetOutputFilePath(false)));
		}

		[Fact]
		public void TimerOptionStopsTheRecordingWhenItsMinutesAreUp()
		{
			settings.Capture_AutoStopRecording = true;
			// Capture_Duration is given in minutes: 1 means a stop at 60000 ms.
			settings.Capture_Duration = 1;
			StartRecording();
			// At 59000 ms the limit has not been reached yet, so the page stays on Record.
			DeviceReportsRecordingState(59000);
			Pump(500);
			Assert.Equal(WizardPageId.Record, form.CurrentPageId);

			// 60000 ms reaches the limit, and the wizard moves on to the Edit page.
			DeviceReportsRecordingState(60000);
			Assert.True(ProgramHarness.WaitFor(() => form.CurrentPageId == WizardPageId.Edit));
		}

		[Fact]
		public void DiskSpaceStopFiresBelowTheThresholdAndNotAbove()
		{
			// The real free space on the drive of the temporary folder; with half of it as the
			// threshold, recording goes on.
			ulong freeKB = (ulong)(new DriveInfo(Path.GetPathRoot(settings.CapturePathTemp)).AvailableFreeSpace / 1024);
			settings.Capture_MinFreeHardDiskSpaceKB = freeKB / 2;
			StartRecording();
			Label state = Field<Label>(RecordPage, "m_labelCaptureState");
			Assert.True(ProgramHarness.WaitFor(() => state.Text.Length > 0));
			Pump(1200);
			Assert.True(RecordPage.IsRecording);

			List<string> boxes = new List<string>();
			using (CloseMessageBoxes(boxes))
			{
				// The threshold is raised to twice the free space, so the reported free space is
				// below it.
				settings.Capture_MinFreeHardDiskSpaceKB = freeKB * 2;
				// Two states before the stop is done: the second one neither stops again nor warns again.
				DeviceReportsRecordingState(2000, freeKB);
				// The second report arrives before the stop has finished; the assertion below
				// requires that exactly one box is shown.
				DeviceReportsRecordingState(2000, freeKB);
				Assert.True(ProgramHarness.WaitFor(() => form.CurrentPageId == WizardPageId.Edit && boxes.Count > 0));
				// Gives a second box time to appear before the list is checked.
				Pump(1200);
			}
			Assert.Equal(new[] { Loc.GetString("VideoCapturePageRecord.DiskSpaceLimitReachedStopping") }, boxes);
		}

		[Fact]
		public void UpAndDownDoNotMoveAMarkPastTheOther()
		{
			RecordToTrimPage(1500);
			Timeline.CurrentPosition = 3;
			// Down at position 3 sets the end mark there; Up at 5 would put the begin mark after
			// it, so the begin mark stays at 0.
			Key(Keys.Down);
			Timeline.CurrentPosition = 5;
			Key(Keys.Up);
			Assert.Equal(0UL, Timeline.TrimBeforeEndPosition);

			Timeline.CurrentPosition = 1;
			// The begin mark moves to 1; Down at 0 would put the end mark before it, so the end
			// mark stays at 3.
			Key(Keys.Up);
			Timeline.CurrentPosition = 0;
			Key(Keys.Down);
			Assert.Equal(1UL, Timeline.TrimBeforeEndPosition);
			Assert.Equal(3UL, Timeline.TrimAfterBeginPosition);
		}

		[Fact]
		public void SpaceTogglesPlaybackOnASecondPassAfterAgain()
		{
			RecordToTrimPage(1000);
			Assert.Empty(Save());
			// Back on the Finish page is Again, which starts a new job on the FirstSteps page.
			form.GoToPreviousPage();
			Assert.Equal(WizardPageId.FirstSteps, form.CurrentPageId);
			RecordToTrimPage(3000);

			// -1 is not a speed the player reports, so the wait cannot succeed before the first
			// change arrives.
			int speed = -1;
			IntDelegate speedChanged = value => speed = value;
			VideoCapture_Program.Device.FilePlayer.OnSpeedChanged += speedChanged;
			Type(' ');
			// The first Space starts playback at speed 10 and the position moves forward; the
			// second Space stops it at speed 0.
			Assert.True(ProgramHarness.WaitFor(() => speed == 10 && Timeline.CurrentPosition > 0));
			Type(' ');
			Assert.True(ProgramHarness.WaitFor(() => speed == 0));
			// Removed so that later tests on the shared player do not run this handler.
			VideoCapture_Program.Device.FilePlayer.OnSpeedChanged -= speedChanged;
		}

		[Fact]
		public void CancelInTheRemultiplexDialogLeavesNoOutputAndShowsTheError()
		{
			RecordToTrimPage(1000);
			using (ProgramHarness.OnDialog<VideoCaptureFormRemultiplex>(
				d => Field<ProgressBar>(d, "m_progressBar").Value > 0, d => Field<Button>(d, "m_cancelButton").PerformClick()))
				Assert.Equal(new[] { Loc.GetString("DialogTrimErrorTitle") }, Save());
			// A cancelled save leaves neither the output file nor any temporary files behind.
			Assert.False(File.Exists(settings.GetOutputFilePath(false)));
			Assert.Empty(Directory.GetFiles(settings.CapturePathTemp));
		}
	}
}
