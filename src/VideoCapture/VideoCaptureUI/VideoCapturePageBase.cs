using System;
using System.Windows.Forms;

using Obvoto.VideoCapture;

namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Base of the wizard pages. The main form only shows and hides its pages; the base turns that
	/// into OnCreate (before the first show), OnShow and OnHide (only after an OnShow), and calls
	/// OnDestroy when the page is disposed.
	/// </summary>
	public class VideoCapturePageBase : UserControl
	{
		// Trace texts of the finish page's actions.
		protected const string STRING_INFO_FOUNDMEDIAPLAYEREXE = "Found the media player.";
		protected const string STRING_INFO_ADDTOVISTALIBRARYCOMPLETED = "Added the file to the media library.";
		protected const string STRING_INFO_OPENINGFILEWITHDEFAULTAPP = "Opening the file with its default application.";
		protected const string STRING_INFO_FOUNDADDTOVISTALIBRARYEXE = "Found the media player to add the file to its library.";
		protected const string STRING_INFO_CLOSEMEDIAPLAYEREXE = "Closing the running media player.";
		protected const string STRING_INFO_FOUNDITUNESVERSION = "Found iTunes version ";
		protected const string STRING_INFO_TRYINGTOADDFILETOITUNES = "Adding the file to iTunes: ";
		protected const string STRING_INFO_ADDTOITUNESLIBRARYCOMPLETED = "Added the file to the iTunes library.";
		protected const string STRING_INFO_FOUNDWINDOWSLIVEMOVIEMAKEREXE = "Found Movie Maker.";
		protected const string STRING_WARNING_WINDOWSLIVEMOVIEMAKERNOTFOUND = "Movie Maker is not installed.";
		protected const string STRING_INFO_OPENINWINDOWSLIVEMOVIEMAKER = "Opening the file in Movie Maker.";

		private readonly VideoCaptureFormMain _mainForm;
		private readonly WizardPageId _pageId;
		private readonly bool _showPreview;
		private readonly bool _showMessageNoDevice;
		private bool _created;
		private bool _shown;

		public VideoCapturePageBase(VideoCaptureFormMain mainForm, WizardPageId pageId, bool showPreview, bool showMessageNoDevice)
		{
			_mainForm = mainForm;
			_pageId = pageId;
			_showPreview = showPreview;
			_showMessageNoDevice = showMessageNoDevice;
		}

		///<summary>Identifier of this page.</summary>
		public WizardPageId PageId
		{
			get { return _pageId; }
		}

		///<summary>The live preview runs while this page is shown.</summary>
		public bool ShowPreview
		{
			get { return _showPreview; }
		}

		///<summary>The no-device message is shown on this page when no device is present.</summary>
		public virtual bool ShowMessageNoDevice
		{
			get { return _showMessageNoDevice; }
		}

		///<summary>The wizard form showing this page.</summary>
		public VideoCaptureFormMain MainForm
		{
			get { return _mainForm; }
		}

		///<summary>The device.</summary>
		protected VideoCaptureApiEx api
		{
			get { return VideoCapture_Program.Device; }
		}

		///<summary>The settings; null once the program shuts down.</summary>
		protected SettingsContainer settings
		{
			get { return VideoCapture_Program.Settings; }
		}

		protected virtual void OnCreate()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnShow()
		{
		}

		protected virtual void OnHide()
		{
		}

		///<summary>Called before the main form hides this page for another one.</summary>
		public virtual void BeforeHide()
		{
		}

		public virtual bool CanDoNext()
		{
			return true;
		}

		public virtual bool CanDoPrevious()
		{
			return true;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (Visible && !_shown)
			{
				if (!_created)
				{
					_created = true;
					OnCreate();
				}
				_shown = true;
				OnShow();
			}
			else if (!Visible && _shown)
			{
				_shown = false;
				OnHide();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _created)
			{
				_created = false;
				OnDestroy();
			}
			base.Dispose(disposing);
		}
	}
}
