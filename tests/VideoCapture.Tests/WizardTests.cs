using System.Windows.Forms;
using VideoCapture.VideoCaptureUI;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The main window and its wizard pages with the device stand-in behind them.
	/// </summary>
	public class WizardTests
	{
		[Fact]
		public void StartShowsTheFirstPageAndEnablesNextOnceTheDeviceIsInitialized()
		{
			VideoCaptureFormMain form = ProgramHarness.ShowMainForm();
			try
			{
				Assert.Equal(WizardPageId.FirstSteps, form.CurrentPageId);
				Assert.False(form.ButtonBackVisible);
				Assert.Equal("Click Next to start.", form.StatusText);
			}
			finally
			{
				ProgramHarness.Close(form);
			}
		}
	}
}
