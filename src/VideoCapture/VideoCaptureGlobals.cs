using System;
using System.Windows.Forms;

namespace VideoCapture
{
	/// <summary>
	/// Names, addresses, keys and limits of the application.
	/// </summary>
	public static class VideoCaptureGlobals
	{
		/// <summary>The program's device (VideoCapture_Program.Device).</summary>
		public static Obvoto.VideoCapture.VideoCaptureApiEx VIDEOCAPTUREEX { get { return VideoCapture_Program.Device; } }

		/// <summary>The program's settings (VideoCapture_Program.Settings); null once the program has saved them at its end.</summary>
		public static SettingsContainer SETTINGS { get { return VideoCapture_Program.Settings; } }

		public const string PRODUCT_NAME_LONG = "Obvoto Video Capture";
		public const string COMPANY_NAME_SHORT = "Obvoto";
		public const string COMPANY_HOMEPAGE = "http://www.capturevendor.example/";

		/// <summary>
		/// The update information read at start (format: Obvoto.BaseClasses.AutoUpdate.UpdateInformation).
		/// The environment variable VIDEOCAPTURE_AUTOUPDATE_URL, when set, names another address.
		/// </summary>
		public static readonly string AUTOUPDATE_URL = String.IsNullOrEmpty(Environment.GetEnvironmentVariable("VIDEOCAPTURE_AUTOUPDATE_URL"))
			? "http://www.capturevendor.example/update/videocapture/update.txt"
			: Environment.GetEnvironmentVariable("VIDEOCAPTURE_AUTOUPDATE_URL");

		public const string WINDOWS_LIVE_MOVIE_MAKE_DOWNLOAD_PAGE = "http://www.capturevendor.example/support/moviemaker.epl";

		/// <summary>Command-line switch: initialize the device with no window and end.</summary>
		public const string COMMAND_LINE_ARG_SILENT_INIT = "/silentinit";
		/// <summary>Command-line switch: back the settings up, release the device with no window and end.</summary>
		public const string COMMAND_LINE_ARG_SILENT_RELEASE = "/silentrelease";
		/// <summary>Command-line switch: the update check starts the installer as administrator and offers a skipped version again.</summary>
		public const string COMMAND_LINE_ARG_BETA = "/beta";

		/// <summary>The settings file (INI) in the user's application-data folder.</summary>
		public const string SETTINGS_FILENAME = "VideoCapture.ini";
		/// <summary>Folder beside the settings file that a silent release copies it into.</summary>
		public const string SETTINGS_BACKUPFOLDER_NAME = "Backup";

		/// <summary>Tooltips wider than this (pixels) are wrapped.</summary>
		public const int TOOLTIPS_MAX_WIDTH = 400;

		// None of these may be Esc, Space or an arrow key (with or without Ctrl and Shift): the
		// fullscreen window and the trim page use those.
		public const Keys HOTKEY_FULLSCREEN = Keys.F11;
		public const Keys HOTKEY_SNAPSHOT = Keys.F12;
		public const Keys HOTKEY_VIDEO_RENDERER_PROPERTIES = Keys.Control | Keys.Shift | Keys.V;
		public const Keys HOTKEY_AUDIO_RENDERER_PROPERTIES = Keys.Control | Keys.Shift | Keys.A;

		/// <summary>Larger files get a warning before the upload (2 GB).</summary>
		public const long YOUTUBE_MAX_FILE_SIZE_BYTES = 2L * 1024 * 1024 * 1024;
		/// <summary>Longer videos get a warning before the upload (15 minutes).</summary>
		public const long YOUTUBE_MAX_FILE_DURATION_MS = 15 * 60 * 1000;
		/// <summary>Category of an upload when none was chosen ("People &amp; Blogs").</summary>
		public const string YOUTUBE_DEFAULT_CATEGORY_ID = "22";

		// The YouTube credentials are kept encrypted in the application and are not part of this
		// source: these hold nothing.
		public const string YOUTUBE_CLIENT_ID = "";
		public const string YOUTUBE_DEVELOPER_KEY = "";
		public const string YOUTUBE_ENCRYPTION_KEY = "";
		public const string YOUTUBE_STREAMING_CLIENT_ID = "";
		public const string YOUTUBE_STREAMING_CLIENT_SECRET = "";
		public const string YOUTUBE_STREAMING_ENCRYPTION_KEY = "";
	}
}
