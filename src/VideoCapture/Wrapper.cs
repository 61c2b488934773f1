using Obvoto.VideoCapture;

namespace VideoCapture
{
	/// <summary>
	/// The trim page's names for the program's device and settings (VideoCapture_Program).
	/// </summary>
	public static class Wrapper
	{
		public static VideoCaptureApiEx VideoCaptureApi { get { return VideoCapture_Program.Device; } }

		/// <summary>Null once the program has saved the settings at its end.</summary>
		public static SettingsContainer VideoCaptureAppState { get { return VideoCapture_Program.Settings; } }
	}
}
