using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Obvoto.VideoCapture;

namespace VideoCapture
{
	/// <summary>
	/// The application's settings and the state of the current run. The settings are kept in an INI file
	/// (VideoCaptureGlobals.SETTINGS_FILENAME, one "key=value" a line under [Settings]) in the user's
	/// application-data folder under the company and product name. A missing, empty or unreadable value
	/// stands for its default.
	/// </summary>
	public class SettingsContainer
	{
		private const string ProductFolder = "Video Capture";
		private const string Section = "[Settings]";

		/// <summary>Typed default of each stored setting, in the order the file lists them.</summary>
		private readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
		/// <summary>Text of each stored setting read from the file or set since.</summary>
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private string outputFilePath = null;

		public SettingsContainer()
		{
			string videos = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
			if (videos.Length == 0)
				videos = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			defaults["Application_Language"] = "English";
			defaults["Application_CheckForUpdates"] = true;
			defaults["Application_LastSkippedUpdate"] = "";
			defaults["Capture_Directory"] = videos;
			defaults["Capture_HighResolution"] = true;
			defaults["Capture_PreserveSourceFormat"] = false;
			defaults["Capture_Quality"] = 100;
			defaults["Capture_UseCompatibilityMode"] = false;
			defaults["Capture_AutoStopRecording"] = false;
			defaults["Capture_Duration"] = 60;
			defaults["Capture_MinFreeHardDiskSpaceKB"] = 500UL * 1024;
			defaults["OutputExtension"] = ".mp4";
			defaults["Device_Index"] = 0;
			defaults["Device_VideoInputFormat"] = 0;
			defaults["Device_VideoBitrateFactor"] = 1.0;
			defaults["Device_CorrectAudioTimestamps"] = false;
			defaults["Video_Input"] = VideoCapture_VideoInput.HDMI;
			defaults["Video_AspectRatio"] = VideoCapture_AspectRatio.Format_16_9;
			defaults["Video_Brightness"] = 5000;
			defaults["Video_Contrast"] = 5000;
			defaults["Video_Saturation"] = 5000;
			defaults["Video_Hue"] = 5000;
			defaults["Video_Cropping"] = 0.0;
			defaults["Audio_Gain"] = 0.0;
			defaults["Preview_ForceYUY2"] = false;
			defaults["Preview_MuteSound"] = false;
			defaults["Debug_TraceLevel"] = TraceLevel.Info;
			defaults["YouTubeAuthCodeRegEx"] = @"code=([^&\s]+)";
			defaults["YouTubeAccessTokens"] = "";
			defaults["YouTubeSelectedAccount"] = "";
			defaults["YouTubeSelectedCategory"] = "";
			defaults["YouTubeTags"] = "";
			defaults["YouTubePrivateFlag"] = false;
		}

		#region Stored settings

		/// <summary>Interface language, one of the names given to Loc.AddLanguage.</summary>
		public string Application_Language { get { return Get<string>(); } set { Set(value); } }
		public bool Application_CheckForUpdates { get { return Get<bool>(); } set { Set(value); } }
		/// <summary>The update version the user chose to skip.</summary>
		public string Application_LastSkippedUpdate { get { return Get<string>(); } set { Set(value); } }

		/// <summary>Folder the finished videos and snapshots are saved in.</summary>
		public string Capture_Directory { get { return Get<string>(); } set { Set(value); } }
		public bool Capture_HighResolution { get { return Get<bool>(); } set { Set(value); } }
		public bool Capture_PreserveSourceFormat { get { return Get<bool>(); } set { Set(value); } }
		/// <summary>Encoder quality in percent.</summary>
		public int Capture_Quality { get { return Get<int>(); } set { Set(value); } }
		public bool Capture_UseCompatibilityMode { get { return Get<bool>(); } set { Set(value); } }
		public bool Capture_AutoStopRecording { get { return Get<bool>(); } set { Set(value); } }
		/// <summary>Length of a timed recording in minutes.</summary>
		public int Capture_Duration { get { return Get<int>(); } set { Set(value); } }
		/// <summary>A recording stops when the free space of its drive falls to this.</summary>
		public ulong Capture_MinFreeHardDiskSpaceKB { get { return Get<ulong>(); } set { Set(value); } }
		/// <summary>Extension of the finished video, with its dot.</summary>
		public string OutputExtension { get { return Get<string>(); } set { Set(value); } }

		public int Device_Index { get { return Get<int>(); } set { Set(value); } }
		/// <summary>TV format of the video input (the device's tvFormat).</summary>
		public int Device_VideoInputFormat { get { return Get<int>(); } set { Set(value); } }
		public double Device_VideoBitrateFactor { get { return Get<double>(); } set { Set(value); } }
		public bool Device_CorrectAudioTimestamps { get { return Get<bool>(); } set { Set(value); } }

		public VideoCapture_VideoInput Video_Input { get { return Get<VideoCapture_VideoInput>(); } set { Set(value); } }
		public VideoCapture_AspectRatio Video_AspectRatio { get { return Get<VideoCapture_AspectRatio>(); } set { Set(value); } }
		/// <summary>Picture values on a 0..10000 scale, 5000 neutral.</summary>
		public int Video_Brightness { get { return Get<int>(); } set { Set(value); } }
		public int Video_Contrast { get { return Get<int>(); } set { Set(value); } }
		public int Video_Saturation { get { return Get<int>(); } set { Set(value); } }
		public int Video_Hue { get { return Get<int>(); } set { Set(value); } }
		/// <summary>Cropping of each edge in percent.</summary>
		public double Video_Cropping { get { return Get<double>(); } set { Set(value); } }
		/// <summary>Analog audio gain in dB (-12..12).</summary>
		public double Audio_Gain { get { return Get<double>(); } set { Set(value); } }

		public bool Preview_ForceYUY2 { get { return Get<bool>(); } set { Set(value); } }
		public bool Preview_MuteSound { get { return Get<bool>(); } set { Set(value); } }

		public TraceLevel Debug_TraceLevel { get { return Get<TraceLevel>(); } set { Set(value); } }

		public string YouTubeAuthCodeRegEx { get { return Get<string>(); } set { Set(value); } }
		public string YouTubeAccessTokens { get { return Get<string>(); } set { Set(value); } }
		public string YouTubeSelectedAccount { get { return Get<string>(); } set { Set(value); } }
		public string YouTubeSelectedCategory { get { return Get<string>(); } set { Set(value); } }
		public string YouTubeTags { get { return Get<string>(); } set { Set(value); } }
		public bool YouTubePrivateFlag { get { return Get<bool>(); } set { Set(value); } }

		#endregion

		#region State of the run

		/// <summary>Title of the video; also names the output file and snapshots.</summary>
		public string MovieName { get; set; }

		/// <summary>Length of the trimmed video in ms.</summary>
		public ulong CaptureTrimDurationMs { get; set; }

		/// <summary>
		/// The temporary folder of the recording, its cover and the device's files; emptied after each
		/// video is saved, so it is never the output folder.
		/// </summary>
		public string CapturePathTemp
		{
			get { return Path.Combine(Path.GetTempPath(), VideoCaptureGlobals.PRODUCT_NAME_LONG); }
		}

		/// <summary>The recording, in CapturePathTemp.</summary>
		public string CaptureFilename
		{
			get { return Path.Combine(CapturePathTemp, "Capture.ts"); }
		}

		/// <summary>The cover picture of the video, in CapturePathTemp.</summary>
		public string CoverFilename
		{
			get { return Path.Combine(CapturePathTemp, "Cover.png"); }
		}

		/// <summary>The drive the recording is written to.</summary>
		public string CaptureDrive
		{
			get { return Path.GetPathRoot(CapturePathTemp); }
		}

		/// <summary>The device's trace log, in the settings folder.</summary>
		public string LogFilePath
		{
			get { return Path.Combine(SettingsFolder, "VideoCapture.log"); }
		}

		#endregion

		/// <summary>
		/// Load the settings file and create the settings and temporary capture folders.
		/// </summary>
		/// <returns>False when a folder cannot be created or the file cannot be read.</returns>
		public bool Initialize()
		{
			try
			{
				Directory.CreateDirectory(SettingsFolder);
				Directory.CreateDirectory(CapturePathTemp);
				lock (values)
				{
					values.Clear();
					if (File.Exists(SettingsFilePath))
					{
						foreach (string rawLine in File.ReadAllLines(SettingsFilePath, Encoding.UTF8))
						{
							string line = rawLine.Trim();
							int separator = line.IndexOf('=');
							if (separator > 0 && !line.StartsWith(";") && !line.StartsWith("#"))
								values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
						}
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Save the settings file.
		/// </summary>
		/// <param name="stopDriverMonitor">Whether a driver monitor is stopped too; this application
		/// starts none, so there is nothing to stop.</param>
		public void Dispose(bool stopDriverMonitor)
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine("; " + VideoCaptureGlobals.PRODUCT_NAME_LONG + " settings");
			text.AppendLine(Section);
			lock (values)
			{
				foreach (KeyValuePair<string, object> setting in defaults)
				{
					string value;
					text.AppendLine(setting.Key + "=" + (values.TryGetValue(setting.Key, out value) ? value : ToText(setting.Value)));
				}
				foreach (KeyValuePair<string, string> setting in values)
					if (!defaults.ContainsKey(setting.Key))
						text.AppendLine(setting.Key + "=" + setting.Value);
			}
			try
			{
				Directory.CreateDirectory(SettingsFolder);
				File.WriteAllText(SettingsFilePath, text.ToString(), Encoding.UTF8);
			}
			catch (Exception)
			{
				// Not saved; the next start uses the file as it was.
			}
		}

		/// <summary>
		/// Where the settings are kept.
		/// </summary>
		/// <param name="settingsFilePath">The settings file.</param>
		/// <param name="workingDirectory">The folder of the settings file.</param>
		public bool GetSettingsPath(out string settingsFilePath, out string workingDirectory)
		{
			settingsFilePath = SettingsFilePath;
			workingDirectory = SettingsFolder;
			return true;
		}

		/// <summary>
		/// The folder for memory dumps, in the settings folder.
		/// </summary>
		public static string GetDumpPath()
		{
			return Path.Combine(SettingsFolder, "Dumps");
		}

		/// <summary>
		/// A new PNG file name for a snapshot in the output folder.
		/// </summary>
		/// <returns>"" when the output folder cannot be created.</returns>
		public string GetSnapshotFilePath()
		{
			try
			{
				string folder = OutputFolder;
				Directory.CreateDirectory(folder);
				return UnusedPath(folder, FileNameOf(MovieName) + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"), ".png");
			}
			catch (Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// The finished video: in the output folder, named after MovieName with OutputExtension.
		/// </summary>
		/// <param name="newName">True makes (and keeps for later calls) a name no file has yet, and
		/// creates the output folder; false returns the name last made, else the plain name.</param>
		public string GetOutputFilePath(bool newName)
		{
			string folder = OutputFolder;
			if (newName)
			{
				try
				{
					Directory.CreateDirectory(folder);
				}
				catch (Exception)
				{
					// Writing the video will report it.
				}
				outputFilePath = UnusedPath(folder, FileNameOf(MovieName), OutputExtension);
			}
			return outputFilePath ?? Path.Combine(folder, FileNameOf(MovieName) + OutputExtension);
		}

		private static string SettingsFolder
		{
			get
			{
				return Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
					VideoCaptureGlobals.COMPANY_NAME_SHORT,
					ProductFolder);
			}
		}

		private static string SettingsFilePath
		{
			get { return Path.Combine(SettingsFolder, VideoCaptureGlobals.SETTINGS_FILENAME); }
		}

		/// <summary>
		/// Capture_Directory, or its default where it is the temporary capture folder.
		/// </summary>
		private string OutputFolder
		{
			get
			{
				string folder = Capture_Directory;
				string temp = CapturePathTemp;
				if (string.Equals(
					Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar),
					Path.GetFullPath(temp).TrimEnd(Path.DirectorySeparatorChar),
					StringComparison.OrdinalIgnoreCase))
				{
					folder = (string)defaults["Capture_Directory"];
				}
				return folder;
			}
		}

		/// <summary>
		/// The movie name with the characters a file name cannot hold replaced.
		/// </summary>
		private static string FileNameOf(string movieName)
		{
			string name = (movieName ?? "").Trim();
			foreach (char invalid in Path.GetInvalidFileNameChars())
				name = name.Replace(invalid, '_');
			return (name.Length > 0) ? name : "Video";
		}

		private static string UnusedPath(string folder, string name, string extension)
		{
			string path = Path.Combine(folder, name + extension);
			for (int i = 2; File.Exists(path); i++)
				path = Path.Combine(folder, name + " (" + i + ")" + extension);
			return path;
		}

		private T Get<T>([CallerMemberName] string key = null)
		{
			string text;
			lock (values)
			{
				if (values.TryGetValue(key, out text) && text.Length > 0)
				{
					try
					{
						return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
					}
					catch (Exception)
					{
						// Not a value of this setting: its default stands.
					}
				}
			}
			return (T)defaults[key];
		}

		private void Set<T>(T value, [CallerMemberName] string key = null)
		{
			lock (values)
				values[key] = ToText(value);
		}

		private static string ToText(object value)
		{
			return (value == null) ? "" : TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
		}
	}
}
