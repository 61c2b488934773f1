namespace VideoCapture
{
	/// <summary>
	/// The remultiplex form's name for the program's settings (VideoCapture_Program).
	/// </summary>
	public static class VideoCaptureForm
	{
		/// <summary>Null once the program has saved the settings at its end.</summary>
		public static SettingsContainer defaultSettings { get { return VideoCapture_Program.Settings; } }
	}
}
