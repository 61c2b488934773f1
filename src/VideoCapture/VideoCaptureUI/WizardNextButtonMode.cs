namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Caption and action of the main form's "Next" button: next page, or finish the wizard.
	/// </summary>
	public enum WizardNextButtonMode
	{
		Next,
		Finish
	}
}
