namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Introduces the wizard and what it does.
	/// </summary>
	public class VideoCapturePageGetStarted : VideoCapturePageInstructions
	{
		public VideoCapturePageGetStarted(VideoCaptureFormMain mainForm, WizardPageId pageId, bool showPreview, bool showMessageNoDevice) : base(mainForm, pageId, showPreview, showMessageNoDevice, "VideoCapturePageGetStarted")
		{
		}
	}
}
