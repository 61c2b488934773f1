using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Obvoto.BaseClasses.Localization;
using Obvoto.VideoCapture;
using VideoCapture.VideoCaptureUI;

namespace VideoCapture.Tests
{
	/// <summary>
	/// Joins the program's parts as VideoCapture_Program.Main does (languages, settings, the device with
	/// its stand-in), once per test process, in a folder of its own; and drives forms on the test's thread.
	/// </summary>
	internal static class ProgramHarness
	{
		private static string folder;

		public static string Folder
		{
			get { Start(); return folder; }
		}

		/// <summary>The output folder of the videos and snapshots.</summary>
		public static string VideoFolder
		{
			get { return Path.Combine(Folder, "Videos"); }
		}

		public static void Start()
		{
			if (folder != null)
				return;
			folder = Path.Combine(Path.GetTempPath(), "vc-program-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
			Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(folder, "tmp"));
			Directory.CreateDirectory(Path.Combine(folder, "tmp"));

			Loc.AddLanguage("English", VideoCapture.Localization.Strings_English.all);
			Loc.SetLanguage("English");
			SettingsContainer settings = VideoCapture_Program.Settings;
			settings.Initialize();
			settings.Capture_Directory = Path.Combine(folder, "Videos");
			settings.MovieName = Loc.GetString("VideoCaptureDefaultMovieName");
		}

		/// <summary>
		/// Initialize the program's device as Main does; again for each test, as other tests release
		/// the device stand-in or register other callbacks with it.
		/// </summary>
		public static void InitializeDevice()
		{
			Start();
			VideoCapture_Program.Device.Initialize(2, VideoCapture_Program.Settings.LogFilePath);
		}

		/// <summary>
		/// Pump the thread's messages until the condition holds, at most a few seconds.
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int timeoutMs = 5000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!condition())
			{
				if (DateTime.Now > end)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		/// <summary>
		/// Show the main window as the program does and wait until the device is initialized.
		/// </summary>
		public static VideoCaptureFormMain ShowMainForm()
		{
			InitializeDevice();
			VideoCaptureFormMain form = new VideoCaptureFormMain();
			form.Show();
			if (!WaitFor(() => form.ButtonNextEnabled))
				throw new TimeoutException("The device did not report initialized.");
			return form;
		}

		/// <summary>
		/// Close the main window without the question the Record page asks.
		/// </summary>
		public static void Close(VideoCaptureFormMain form)
		{
			using (OnDialog<Form>(f => f != form, f => f.DialogResult = DialogResult.OK))
			{
				form.Close();
				form.Dispose();
			}
		}

		/// <summary>
		/// The first control of the type below the parent, at any depth.
		/// </summary>
		public static T Find<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? Find<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// The device sends a reply with a structure to the wrapper, as the device layer does.
		/// </summary>
		public static void DeviceSends<T>(VideoCaptureApiEx api, VideoCapture_Message message, T reply) where T : struct
		{
			int size = Marshal.SizeOf(reply);
			IntPtr data = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(reply, data, false);
			typeof(VideoCaptureApiEx).GetMethod("VideoCaptureApiEx_Callback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(
				api, new object[] { message, data, size, IntPtr.Zero });
			Marshal.FreeHGlobal(data);
		}

		/// <summary>
		/// A private field of a form, page or dialog.
		/// </summary>
		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>
		/// Once a visible form that fits appears (a modal dialog shown by the code under test), run the
		/// action on it; the action usually closes it. Dispose the result to stop waiting.
		/// </summary>
		public static IDisposable OnDialog<T>(Func<T, bool> fits, Action<T> action) where T : Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					T dialog = open as T;
					if (dialog != null && dialog.Visible && fits(dialog))
					{
						timer.Dispose();
						action(dialog);
						return;
					}
				}
			};
			timer.Start();
			return timer;
		}
	}
}
