using Obvoto.VideoCapture;

namespace VideoCapture
{
	/// <summary>
	/// The main form's names for the program's device and settings (VideoCapture_Program).
	/// </summary>
	public static class ServiceContainer
	{
		public static VideoCaptureApiEx ApiBroker { get { return VideoCapture_Program.Device; } }

		/// <summary>Null once the program has saved the settings at its end.</summary>
		public static SettingsContainer CurrentSettingsContainer { get { return VideoCapture_Program.Settings; } }
	}
}
