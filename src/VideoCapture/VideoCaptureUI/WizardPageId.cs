namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Wizard pages in the order they are shown; the main form steps through them by arithmetic.
	/// </summary>
	public enum WizardPageId
	{
		Invalid = -1,
		FirstSteps,
		ConnectVideo,
		ConnectAudio,
		Record,
		Edit,
		Finish
	}
}
