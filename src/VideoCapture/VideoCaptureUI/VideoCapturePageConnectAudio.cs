namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Asks the user to connect the audio source while the preview runs.
	/// </summary>
	public class VideoCapturePageConnectAudio : VideoCapturePageInstructions
	{
		public VideoCapturePageConnectAudio(VideoCaptureFormMain mainForm, WizardPageId pageId, bool showPreview, bool showMessageNoDevice) : base(mainForm, pageId, showPreview, showMessageNoDevice, "VideoCapturePageConnectAudio")
		{
		}
	}
}
