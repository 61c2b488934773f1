namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Asks the user to connect the video source while the preview runs.
	/// </summary>
	public class VideoCapturePageConnectVideo : VideoCapturePageInstructions
	{
		public VideoCapturePageConnectVideo(VideoCaptureFormMain mainForm, WizardPageId pageId, bool showPreview, bool showMessageNoDevice) : base(mainForm, pageId, showPreview, showMessageNoDevice, "VideoCapturePageConnectVideo")
		{
		}
	}
}
