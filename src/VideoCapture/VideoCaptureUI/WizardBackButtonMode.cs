namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Caption and action of the main form's "Back" button: back one page, or start again.
	/// </summary>
	public enum WizardBackButtonMode
	{
		Back,
		Again
	}
}
