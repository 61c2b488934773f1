/*
 * Exercises VideoCaptureApiEx end to end. Each test gets a new wrapper, initialized with a trace
 * log in a temp folder of its own. Tests drive the device through asynchronous calls and wait for
 * the replies by polling flags that event handlers set. The helpers chain as the program does:
 * InitDevice comes before Record, and the file Record returns is then opened with Open or handed
 * to the remultiplexer. Other tests call the private callback by reflection to check which replies
 * are forwarded, route replies by player id, or compare property items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using Obvoto.VideoCapture;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The wrapper with the device stand-in behind it, used as the program uses it.
	/// </summary>
	public class DeviceTests : IDisposable
	{
		/// <summary>
		/// A GUID-named folder for each test instance, so repeated or parallel runs do not share
		/// recordings or trace logs. Dispose deletes it with everything in it.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "vc-device-" + Guid.NewGuid().ToString("N"));
		private readonly VideoCaptureApiEx api = new VideoCaptureApiEx();

		public DeviceTests()
		{
			Directory.CreateDirectory(folder);
			// The test class fails at construction if Initialize returns false, so no test runs
			// against a wrapper that did not initialize.
			Assert.True(api.Initialize(2, Path.Combine(folder, "trace.log")));
		}

		public void Dispose()
		{
			// The wrapper was given the trace log inside this folder, so it is released first and
			// the folder is deleted afterwards.
			api.Release();
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Wait until the condition holds, at most a few seconds.
		/// </summary>
		internal static bool WaitFor(Func<bool> condition, int timeoutMs = 5000)
		{
			// Polls every 20 ms against a wall-clock deadline. The condition is checked before the
			// deadline, so a condition that already holds returns true at once, even with a
			// timeout of 0. With the default 5000 ms it gives up after about 250 polls.
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!condition())
			{
				if (DateTime.Now > end)
					return false;
				Thread.Sleep(20);
			}
			return true;
		}

		private void InitDevice()
		{
			bool initialized = false;
			// The handler is attached before Device_Init because the reply comes back
			// asynchronously. It stores the reply's success flag, so a failed init makes WaitFor
			// time out instead of passing.
			api.DeviceInitialized += delegate (VideoCapture_DeviceResponse r) { initialized = r.success; };
			VideoCapture_DeviceInitSettings settings = new VideoCapture_DeviceInitSettings();
			api.Device_Init(ref settings);
			Assert.True(WaitFor(() => initialized));
		}

		private string Record(int milliseconds)
		{
			string file = Path.Combine(folder, "capture.vcs");
			bool started = false, stopped = false;
			int states = 0;
			// The helpers add handlers to the wrapper's events and do not remove them. Each test
			// has its own wrapper, so they do not leak into other tests.
			api.CaptureStarted += delegate (bool ok) { started = ok; };
			api.CaptureStopped += delegate (bool ok) { stopped = ok; };
			api.CaptureState += delegate (VideoCapture_RecordingState s) { states++; };
			// The path is always capture.vcs in the test folder, so a second Record in one test
			// writes to the same path.
			api.Capture_StartCapturing(file, true);
			Assert.True(WaitFor(() => started));
			Thread.Sleep(milliseconds);
			api.Capture_StopCapturing();
			Assert.True(WaitFor(() => stopped));
			// At least one CaptureState event must have arrived between start and stop.
			Assert.True(states > 0);
			return file;
		}

		private VideoCapture_PlayerOpenResponseManaged Open(string file)
		{
			VideoCapture_PlayerOpenResponseManaged opened = null;
			api.PlayerOpened += delegate (VideoCapture_PlayerOpenResponseManaged r) { opened = r; };
			api.Player_OpenFile(file, IntPtr.Zero, 0, 0);
			// Any non-null reply ends the wait, whether it succeeded or not, so callers check
			// data.success themselves.
			Assert.True(WaitFor(() => opened != null));
			return opened;
		}

		[Fact]
		public void DeviceInitRaisesDeviceInitialized()
		{
			Assert.Equal(1, api.Device_GetCount());
			InitDevice();
		}

		[Fact]
		public void CaptureWritesAGrowingFileAndOpensInThePlayer()
		{
			InitDevice();
			string file = Record(1200);
			// A 1200 ms recording must be larger than 51200 bytes.
			Assert.True(new FileInfo(file).Length > 50 * 1024);

			VideoCapture_PlayerOpenResponseManaged opened = Open(file);
			Assert.True(opened.data.success);
			// The 1200 ms recording may report anywhere from 1000 to 3000 ms, which leaves room
			// for start and stop delays.
			Assert.InRange(opened.data.durationMs, 1000UL, 3000UL);
			// The first GOP starts at 0 ms and there are at least three. The remultiplex test
			// relies on indexes 1 and 2 existing.
			Assert.Equal(0UL, opened.gopStartPositionsMs[0]);
			Assert.True(opened.gopStartPositionsMs.Count >= 3);
		}

		[Fact]
		public void RemultiplexWritesOnlyTheSavedClip()
		{
			InitDevice();
			string file = Record(1500);
			VideoCapture_PlayerOpenResponseManaged opened = Open(file);

			VideoCapture_Clip clip = new VideoCapture_Clip();
			// The clip runs from the second GOP start to the third, so both ends lie on GOP
			// boundaries. originalStopTimeMs carries the full recording length.
			clip.startTimeMs = opened.gopStartPositionsMs[1];
			clip.stopTimeMs = opened.gopStartPositionsMs[2];
			clip.originalStopTimeMs = opened.data.durationMs;
			List<VideoCapture_Clip> clips = new List<VideoCapture_Clip> { clip };
			// The clip list is set and saved while the file is still open. The player is closed,
			// and the close confirmed, before remultiplexing starts.
			api.Player_SetClipList(ref clips);
			api.Player_SaveClipList();
			bool closed = false;
			api.PlayerClosed += delegate (bool ok) { closed = ok; };
			api.Player_CloseFile();
			Assert.True(WaitFor(() => closed));

			IntPtr started = IntPtr.Zero, succeeded = IntPtr.Zero;
			int lastProgress = -1;
			api.MultiplexerStarted += delegate (IntPtr h) { started = h; };
			api.MultiplexerProgressUpdate += delegate (VideoCapture_MuxProgressResponse p) { lastProgress = p.progress; };
			api.MultiplexerStoppedSuccess += delegate (IntPtr h) { succeeded = h; };
			string output = Path.Combine(folder, "out", "movie.mp4");
			Directory.CreateDirectory(Path.GetDirectoryName(output));
			VideoCapture_RemultiplexerConfig config = new VideoCapture_RemultiplexerConfig();
			// The input here is the test folder, not the .vcs file; MuxAbortEndsARunningJob passes
			// the file itself.
			config.inputFilename = folder;
			config.outputFilename = output;
			config.title = "My movie";
			config.overwrite = true;
			api.Mux_RemultiplexFile(ref config);
			// The start and success events must carry the same job handle, and the last progress
			// value reported must be 1000.
			Assert.True(WaitFor(() => succeeded != IntPtr.Zero));
			Assert.Equal(started, succeeded);
			Assert.Equal(1000, lastProgress);

			VideoCapture_PlayerOpenResponseManaged trimmed = Open(output);
			// The output's duration must equal the clip length exactly. For example, GOP starts at
			// 500 and 1000 ms must give a 500 ms movie.
			Assert.Equal(clip.stopTimeMs - clip.startTimeMs, trimmed.data.durationMs);
		}

		[Fact]
		public void MuxAbortEndsARunningJob()
		{
			InitDevice();
			string file = Record(300);
			IntPtr started = IntPtr.Zero, aborted = IntPtr.Zero;
			api.MultiplexerStarted += delegate (IntPtr h) { started = h; };
			api.MultiplexerStoppedAbort += delegate (IntPtr h) { aborted = h; };
			VideoCapture_RemultiplexerConfig config = new VideoCapture_RemultiplexerConfig();
			config.inputFilename = file;
			config.outputFilename = Path.Combine(folder, "aborted.mp4");
			api.Mux_RemultiplexFile(ref config);
			Assert.True(WaitFor(() => started != IntPtr.Zero));
			// Abort takes the handle from MultiplexerStarted, and the abort event must return that
			// same handle.
			api.Mux_Abort(started);
			Assert.True(WaitFor(() => aborted != IntPtr.Zero));
			Assert.Equal(started, aborted);
			// After a further 1.5 s no output file may exist, so an aborted job leaves nothing at
			// the output path.
			Thread.Sleep(1500);
			Assert.False(File.Exists(config.outputFilename));
		}

		[Fact]
		public void PreviewSnapshotArrivesAsABitmap()
		{
			InitDevice();
			bool previewing = false;
			Bitmap snapshot = null;
			api.PreviewStarted += delegate (VideoCapture_PreviewStartedResponse r) { previewing = r.success; };
			api.PreviewGetSnapshot += delegate (Bitmap b) { snapshot = b; };
			api.Preview_Start(IntPtr.Zero, false);
			Assert.True(WaitFor(() => previewing));
			api.Preview_GetSnapshot();
			Assert.True(WaitFor(() => snapshot != null));
			Assert.True(snapshot.Width > 0);
		}

		[Fact]
		public void WrapperDropsEmptyBoolRepliesAndUnrequestedSnapshots()
		{
			// The private callback is looked up by reflection so the test can feed it messages
			// directly, without a device sending them.
			MethodInfo callback = typeof(VideoCaptureApiEx).GetMethod("VideoCaptureApiEx_Callback", BindingFlags.NonPublic | BindingFlags.Instance);
			int closedEvents = 0, snapshots = 0;
			api.PlayerClosed += delegate (bool ok) { closedEvents++; };
			api.PlayerGetSnapshot += delegate (Bitmap b) { snapshots++; };

			// These two PlayerClosed messages differ only in the third argument, 0 and 4. Only one
			// of them may raise PlayerClosed.
			callback.Invoke(api, new object[] { VideoCapture_Message.PlayerClosed, new IntPtr(1), 0, IntPtr.Zero });
			callback.Invoke(api, new object[] { VideoCapture_Message.PlayerClosed, new IntPtr(1), 4, IntPtr.Zero });
			// A real GDI bitmap handle is delivered as a snapshot that nobody requested; the
			// PlayerGetSnapshot handler must not fire.
			using (Bitmap bitmap = new Bitmap(8, 8))
				callback.Invoke(api, new object[] { VideoCapture_Message.PlayerGetSnapshot, bitmap.GetHbitmap(), 4, IntPtr.Zero });

			Assert.Equal(1, closedEvents);
			Assert.Equal(0, snapshots);
		}

		[Fact]
		public void TimeshiftRepliesReachTheTimeshiftPlayerAndFileRepliesTheFilePlayer()
		{
			List<string> events = new List<string>();
			api.FilePlayer.OnSpeedChanged += speed => events.Add("file speed " + speed);
			api.TimeshiftPlayer.OnSpeedChanged += speed => events.Add("timeshift speed " + speed);
			api.FilePlayer.OnApi_PlayerGetPlaybackState += state => events.Add("file state");
			api.TimeshiftPlayer.OnApi_PlayerGetPlaybackState += state => events.Add("timeshift state");
			// Speed replies go out for player 1 and then player 0, each carrying 10 plus the id:
			// id 1 sends 11 and id 0 sends 10. The expected list shows each reply reached the
			// player matching its id, timeshift for 1 and file for 0.
			foreach (int playerId in new[] { 1, 0 })
			{
				VIDEO_CAPTURE_PLAYER_INT_RESPONSE reply = new VIDEO_CAPTURE_PLAYER_INT_RESPONSE();
				reply.PlayerId = playerId;
				reply.Value = 10 + playerId;
				ProgramHarness.DeviceSends(api, VideoCapture_Message.PlayerSpeedChanged, reply);
			}
			api.Player_GetPlaybackState(1);
			api.Player_GetPlaybackState(0);

			// All four events must arrive in send order: both speed replies first, then both state
			// replies.
			Assert.True(WaitFor(() => events.Count == 4));
			Assert.Equal(new[] { "timeshift speed 11", "file speed 10", "timeshift state", "file state" }, events);
		}

		[Fact]
		public void PropertyItemsThatDifferOnlyInTheCaptureDeviceAreNotEqual()
		{
			VideoCapture_PropertyItem item = new VideoCapture_PropertyItem();
			item.captureDevice = "Device 1";
			// The test passes only if this assignment copies item, so that other differs from it
			// in captureDevice alone and equality must notice that field.
			VideoCapture_PropertyItem other = item;
			other.captureDevice = "Device 2";

			Assert.False(item == other);
			Assert.False(item.Equals(other));
		}
	}
}
