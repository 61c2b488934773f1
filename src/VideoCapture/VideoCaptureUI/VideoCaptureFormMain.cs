/*
 * Runs a six-step capture wizard in one window, driving a capture device and its live preview
 * through ServiceContainer.ApiBroker and fitting the video panels to the chosen aspect ratio.
 * OnCreateControl builds the page list, shows the first page and asks for device initialization.
 * Broker events arrive in the handlers and are mostly posted with BeginInvoke to the matching
 * _Implement methods, which update the shared flags _isDeviceInitialized and _isPreviewRunning and
 * the Next button. Back and Next go through GoToPreviousPage or GoToNextPage into GoToPage, which
 * swaps pages, starts or stops preview and refreshes the taskbar thumbnail clip. OnFormClosing
 * releases the device and removes every broker subscription the constructor added.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsAPICodePack.Taskbar;
using Obvoto.VideoCapture;
using Obvoto.BaseClasses;
using Obvoto.BaseClasses.UI;
using Obvoto.BaseClasses.Localization;
using VideoCapture.Properties;

namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Main wizard form. The broker events this form subscribes to stay attached until
	/// OnFormClosing removes them, so a form that is never closed keeps receiving them.
	/// </summary>
	public class VideoCaptureFormMain : Form 
	{
		// FONT CONSTANTS
		private const string DEFAULT_FONT_NAME = "Segoe UI";
		/// <summary>
		/// The step labels are designed at 13 pt. GoToPage fades the active step to
		/// ACTIVE_FONT_SIZE in bold and the previous one back to this size.
		/// </summary>
		private const float DEFAULT_FONT_SIZE = 13.0f;
		private const float ACTIVE_FONT_SIZE = 15.0f;
		private const FontStyle DEFAULT_FONT_STYLE = FontStyle.Regular;
		private const FontStyle ACTIVE_FONT_STYLE = FontStyle.Bold;

		// VIDEO PANEL CONSTANTS
		private const int VIDEO_PANEL_STANDARD_WIDTH = 480;
		/// <summary>
		/// Design values for a 480-pixel-high container: CalculateAspectRatio scales height and top
		/// by container height / 480, so a 480-high container keeps 330 and 20 unchanged.
		/// </summary>
		private const int VIDEO_PANEL_STANDARD_HEIGHT = 330;
		private const int VIDEO_PANEL_STANDARD_TOP = 20;


		/// <summary>
		/// Starts as Invalid so the first GoToPage call is not skipped as a move to the current
		/// page, and so that call finds no previous page to fade or hide.
		/// </summary>
		private WizardPageId _currentWizardPageId = WizardPageId.Invalid;
		private VideoCaptureFormFullscreen _formFullscreen;
		/// <summary>
		/// Created once and shown modally each time a page needs a device and none is present;
		/// OnDeviceAdded_Implement closes it when a device appears.
		/// </summary>
		private readonly VideoCaptureMessageNoDevice _formMessageNoDevice = new VideoCaptureMessageNoDevice();
		private ContextMenuStrip _contextMenu;
		/// <summary>
		/// Stays null until OnCreateControl fills it, so GetWizardNavigationPageByPageId returns
		/// null before then and callers such as the thumbnail update do nothing.
		/// </summary>
		private ListItemWizardPage[] _wizardNavigationPageList;

		/// <summary>
		/// Set true right after Device_Init is requested, before the outcome is known; cleared by a
		/// failed init response, a successful release, or removal of the last device. OnFormClosing
		/// polls it while waiting for a release.
		/// </summary>
		private bool _isDeviceInitialized;
		/// <summary>
		/// True from InitPreview until GoToPage stops preview or the last device is removed;
		/// SetPreviewVideoSignalState ignores calls while it is false.
		/// </summary>
		private bool _isPreviewRunning;

		/// <summary>
		/// One-shot request flag: GetSnapshot sets it and the first bitmap event that arrives
		/// clears it, so unrequested snapshot events are dropped.
		/// </summary>
		private bool _captureSnapshot;

		/// <summary>
		/// Set only after a close has been confirmed, so a cancelled close leaves it false.
		/// </summary>
		private bool _formIsClosing;

		/// <summary>
		/// Both modes start at their enum's default value; the setters return early on an unchanged
		/// value, so assigning that default first leaves the designer caption in place.
		/// </summary>
		private WizardBackButtonMode _currentButtonBackMode;
		private WizardNextButtonMode _currentButtonNextMode;

		///<summary>Constructor</summary>
		public VideoCaptureFormMain()
		{
			// InitializeComponent must run before anything else here because every control field
			// it creates is still null until then. The broker subscriptions below are removed in
			// OnFormClosing with fresh delegate instances, which works because delegates compare
			// equal by target and method.
			ServiceContainer.ApiBroker.TraceIn("VideoCaptureFormMain", "VideoCaptureFormMain");
			
			InitializeComponent();
			_videoPanelPreviewStopped.Text = Loc.GetString("VideoCaptureFormMain_VideoPanelPreviewStopped");
			_videoPanelPreviewWaiting.Text = Loc.GetString("VideoCaptureFormMain_VideoPanelPreviewWaiting");
			_formFullscreen = new VideoCaptureFormFullscreen(this);
			_formFullscreen.Visible = false;
			_contextMenu = new ContextMenuStrip();
			// If the font cannot be created, the empty catch leaves the menu with its default
			// font.
			try
			{
				_contextMenu.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular, GraphicsUnit.Point );
			}
			catch
			{}
			_contextMenu.Items.Add( VideoCaptureGlobals.PRODUCT_NAME_LONG + " " + Loc.GetString("VideoCaptureFormMain_ContextMenu_Version"), null, ContextMenuItemInfoClickEventHandler);
			_contextMenu.Items.Add("-");
			_contextMenu.Items.Add(string.Format(Loc.GetString("VideoCaptureFormMain_ContextMenu_VisitWebsite"), VideoCaptureGlobals.COMPANY_NAME_SHORT), null, ContextMenuItemVisitCompanyWebsiteClickEventHandler);
			_contextMenu.Items.Add(Loc.GetString("VideoCaptureFormMain_ContextMenu_HelpCenter"), null, ContextMenuItemHelpCenterClickEventHandler);

			// DeviceReleased and the snapshot events are handled without BeginInvoke; the other
			// handlers post their work to the UI thread. PreviewGetSnapshot and PlayerGetSnapshot
			// share one handler.
			ServiceContainer.ApiBroker.DeviceAdded += new VideoCaptureApiEx.DeviceInfoData_Delegate(OnDeviceAdded);
			ServiceContainer.ApiBroker.DeviceRemoved += new VideoCaptureApiEx.DeviceInfoData_Delegate(OnDeviceRemoved);
			ServiceContainer.ApiBroker.DeviceInitialized += new VideoCaptureApiEx.DeviceResponse_Delegate(OnDeviceInitialized);
			ServiceContainer.ApiBroker.DeviceReleased += new VideoCaptureApiEx.DeviceResponse_Delegate(OnDeviceReleased);
			ServiceContainer.ApiBroker.PreviewStarted += new VideoCaptureApiEx.VideoPreviewStartedResponse_Delegate(OnPreviewStarted);
			ServiceContainer.ApiBroker.PreviewGetSnapshot += new BitmapDelegate(OnPreviewGetSnapshot);
			ServiceContainer.ApiBroker.PlayerGetSnapshot += new BitmapDelegate(OnPreviewGetSnapshot);
			ServiceContainer.ApiBroker.VideoSignalState += new VideoCaptureApiEx.VideoSignalState_Delegate(OnVideoSignalState);
			ServiceContainer.ApiBroker.TraceOut("VideoCaptureFormMain", "VideoCaptureFormMain");
		}

		///<summary>Returns identifier of current wizard page.</summary>
		public WizardPageId CurrentPageId
		{
			get { return _currentWizardPageId; }
		}

		///<summary>Returns aspect ratio of output video.</summary>
		public VideoCapture_AspectRatio VideoPanelAspectRatio
		{
			get
			{
				// Returns Invalid when no settings are loaded, a value SetVideoPanelAspectRatio
				// refuses.
				if( ServiceContainer.CurrentSettingsContainer != null )
				{
					return ServiceContainer.CurrentSettingsContainer.Video_AspectRatio;
				}
				return VideoCapture_AspectRatio.Invalid;
			}
		}

		///<summary>Updates aspect ratio of output video. This method is usually called upon user changing output format settings.</summary>
		public void SetVideoPanelAspectRatio(VideoCapture_AspectRatio aspectRatio, bool bigSize)
		{
			// Any missing panel, missing settings or an Invalid ratio makes the call a no-op, so
			// the stored ratio is left unchanged too.
			if( _videoPanel == null )
				return;
			
			if( _videoPanelPreviewWaiting == null )
				return;
			
			if( _videoPanelPreviewStopped == null )
				return;
			
			if( ServiceContainer.CurrentSettingsContainer == null )
				return;
			
			if( aspectRatio == VideoCapture_AspectRatio.Invalid )
				return;
			
			// In the standard size with a 640x480 container and 4:3, bounds become 440x330 at top
			// 20, centered with 100 pixels to the left.
			Rectangle bounds = CalculateAspectRatio( _videoPanel, _videoPanelContainer, aspectRatio, bigSize );
			Rectangle waiting;
			// The waiting and stopped panels stretch their background image, so in big 16:9 mode
			// they get the 4:3 rectangle while the live panel gets the 16:9 one.
			if(!bigSize || VideoCapture_AspectRatio.Format_4_3 == aspectRatio)
			{
				waiting = bounds;
			} else {
				waiting = CalculateAspectRatio( _videoPanel, _videoPanelContainer, VideoCapture_AspectRatio.Format_4_3, bigSize );
			}
			// Bounds and borders are only reassigned when the live panel's rectangle changes; big
			// mode drops the 3D border on all three panels.
			if( bounds != _videoPanel.Bounds )
			{
				_videoPanel.Bounds = bounds;
				_videoPanelPreviewWaiting.Bounds = waiting;
				_videoPanelPreviewStopped.Bounds = waiting;
				_videoPanel.BorderStyle = ( bigSize == true ) ? BorderStyle.None : BorderStyle.Fixed3D;
				_videoPanelPreviewWaiting.BorderStyle = ( bigSize == true ) ? BorderStyle.None : BorderStyle.Fixed3D;
				_videoPanelPreviewStopped.BorderStyle = ( bigSize == true ) ? BorderStyle.None : BorderStyle.Fixed3D;
			}
			// The thumbnail clip is refreshed and the ratio stored even when the bounds did not
			// change.
			UpdateTaskbarThumbnailIconAndSize( );
			
			ServiceContainer.CurrentSettingsContainer.Video_AspectRatio = aspectRatio;
		}

		///<summary>Given a control with a fixed size and a parent control, this function calculates the rectangle to use when ouput aspect ratio is 4:3 or 16:9</summary>
		public static Rectangle CalculateAspectRatio(Control control, Control parentControl, VideoCapture_AspectRatio aspectRatio, bool bigSize)
		{
			// The control's own bounds are the result when there is no parent or the ratio is
			// neither 4:3 nor 16:9.
			Rectangle r = control.Bounds;
			if(parentControl == null)
				return r;
			
			if(bigSize)
			{
				if( VideoCapture_AspectRatio.Format_4_3 == aspectRatio)
				{
					// Big mode fills the parent's width and centers vertically: a 640x480 parent
					// gives 640x480 at top 0 for 4:3, and for 16:9 the height is 360 and the top
					// (480-360)/2 = 60.
					int width = parentControl.Width;
					int height = (int) (width / 4.0 * 3.0);
					int top = (int) ((parentControl.Height - height) / 2.0);
					r = new Rectangle(parentControl.Left, top, width, height);
				}
				else if(VideoCapture_AspectRatio.Format_16_9 == aspectRatio)
				{
					int width = parentControl.Width;
					int height = (int) (width / 16.0 * 9.0);
					int top = (int) ((parentControl.Height - height) / 2.0);
					r = new Rectangle(parentControl.Left, top, width, height);
				}
			}
			else
			{
				// Standard mode scales the design height and top by parent height / 480 in integer
				// math, then derives width from the ratio and centers horizontally, adding the
				// parent's Left to place the rectangle in the form's coordinates.
				int height = VIDEO_PANEL_STANDARD_HEIGHT * parentControl.Height / 480; // Original height of panel
				int panel_top = VIDEO_PANEL_STANDARD_TOP * parentControl.Height / 480; // Original top of panel
				if(VideoCapture_AspectRatio.Format_4_3 == aspectRatio)
				{
					// For a 480-high, 640-wide parent: height 330, width 330/3*4 = 440, left
					// (640-440)/2 = 100.
					int width = (int) (height / 3.0 * 4.0);
					int left = (int) ((parentControl.Width - width) / 2.0);
					r = new Rectangle(parentControl.Left + left, panel_top, width, height);
				}
				else if( VideoCapture_AspectRatio.Format_16_9 == aspectRatio)
				{
					// For the same parent: width 330/9*16 = 586.67, truncated to 586, left
					// (640-586)/2 = 27.
					int width = (int) (height / 9.0 * 16.0);
					int left = (int) ((parentControl.Width - width) / 2.0);
					r = new Rectangle(parentControl.Left + left, panel_top, width, height);
				}
			}
			return r;
		}

		///<summary>Text appearing in the bottom left corner.</summary>
		public string StatusText
		{
			get { return _statusText.Text; }
			set { _statusText.Text = value; }
		}

		///<summary>Visibility of the inner control used to display status text.</summary>
		public bool StatusTextVisible
		{
			get { return _statusText.Visible; }
			set { _statusText.Visible = value; }
		}

		///<summary>Enabled state of button "Back".</summary>
		public bool ButtonBackEnabled
		{
			get { return _buttonBack.Enabled; }
			set { _buttonBack.Enabled = value; }
		}

		///<summary>Visibility of button "Back".</summary>
		public bool ButtonBackVisible
		{
			get { return _buttonBack.Visible; }
			set { _buttonBack.Visible = value; }
		}

		///<summary>Caption of button "Back".</summary>
		public WizardBackButtonMode ButtonBackMode
		{
			get {return _currentButtonBackMode;}
			set
			{
				// Returning on an unchanged value avoids reloading the localized caption.
				if(_currentButtonBackMode == value)
					return;
				
				// Every mode other than Back gets the second caption; GoToPreviousPage treats any
				// such mode as a jump back to the first page.
				switch(value)
				{
					case WizardBackButtonMode.Back:
						_buttonBack.Text = Loc.GetString("VideoCaptureFormMain_ButtonBackOption0");
						break;
					default:
						_buttonBack.Text = Loc.GetString("VideoCaptureFormMain_ButtonBackOption1");
						break;
				}
				_currentButtonBackMode = value;
			}
		}

		///<summary>Enabled state of button "Next".</summary>
		public bool ButtonNextEnabled
		{
			get { return _buttonNext.Enabled; }
			set { _buttonNext.Enabled = value; }
		}

		///<summary>Visibility of button "Next".</summary>
		public bool ButtonNextVisible
		{
			get { return _buttonNext.Visible; }
			set { _buttonNext.Visible = value; }
		}

		///<summary>Caption of button "Next".</summary>
		public WizardNextButtonMode ButtonNextMode
		{
			get {return _currentButtonNextMode;}
			set
			{
				if(_currentButtonNextMode == value)
					return;
				
				// Every mode other than Next gets the second caption; GoToNextPage treats any such
				// mode as finishing the wizard and closes the form.
				switch(value)
				{
					case WizardNextButtonMode.Next:
						_buttonNext.Text = Loc.GetString("VideoCaptureFormMain_ButtonNextMode0");
						break;
					default:
						_buttonNext.Text = Loc.GetString("VideoCaptureFormMain_ButtonNextMode1");
						break;
				}
				_currentButtonNextMode = value;
			}
		}

		///<summary>Enabled state of button "Preferences".</summary>
		public bool ButtonPreferencesEnabled
		{
			get {return _buttonPreferences.Enabled;}
			set {_buttonPreferences.Enabled = value;}
		}

		///<summary>Visibility of button "Preferences".</summary>
		public bool ButtonPreferencesVisible
		{
			get {return _buttonPreferences.Visible;}
			set {_buttonPreferences.Visible = value;}
		}

		///<summary>Video panel.</summary>
		public VideoPanel VideoPanel
		{
			get {return _videoPanel;}
		}

		///<summary>Fullscreen form used for displaying live preview in fullscreen mode.</summary>
		public VideoCaptureFormFullscreen FormFullscreen
		{
			get {return _formFullscreen;}
		}

		///<summary>Ckeck whether main form is closing.</summary>
		public bool FormIsClosing
		{
			get {return _formIsClosing;}
		}

		///<summary>See MS documentation for more details.</summary>
		protected override void OnCreateControl()
		{
			// Localization, panel sizing and the page list must be in place before GoToPage runs,
			// and GoToPage runs before InitializeDevice so the first page is visible when device
			// events start arriving.
			ServiceContainer.ApiBroker.TraceIn(Name, "OnCreateControl");
			
			Loc.LocalizeControls(this);
			Text = VideoCaptureGlobals.PRODUCT_NAME_LONG;
			_buttonPreferences.Text = Loc.GetString("VideoCaptureFormMain_ButtonPreferences");
			// Requires CurrentSettingsContainer to be set. The page list does not exist yet, so
			// the thumbnail update inside this call finds no page and does nothing.
			SetVideoPanelAspectRatio(ServiceContainer.CurrentSettingsContainer.Video_AspectRatio, false);
			
			// Navigation steps page ids by one and looks entries up by PageId, so the ids given
			// here, not array order, decide step order; each page is paired with its step label
			// for font fading.
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "OnCreateControl, about to create forms for each wizard page.");
			
			// Initialize all wizard pages:
			_wizardNavigationPageList = new ListItemWizardPage[]
			{
				new ListItemWizardPage( new VideoCapturePageGetStarted( this, WizardPageId.FirstSteps, false, true ), _wizardStepLabel0 ),
				new ListItemWizardPage( new VideoCapturePageConnectVideo( this, WizardPageId.ConnectVideo, true, true ), _wizardStepLabel1 ),
				new ListItemWizardPage( new VideoCapturePageConnectAudio( this, WizardPageId.ConnectAudio, true, true ), _wizardStepLabel2 ),
				new ListItemWizardPage( new VideoCapturePageRecord( this, WizardPageId.Record, true, false ), _wizardStepLabel3 ),
				new ListItemWizardPage( new VideoCapturePageTrim( this, WizardPageId.Edit, false, false ), _wizardStepLabel4 ),
				new ListItemWizardPage( new VideoCapturePageFinishUp( this, WizardPageId.Finish, false, false ), _wizardStepLabel5 ),
			};
			
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "OnCreateControl, about to arrange form pages...");
			
			// Arrange pages on this form:
			foreach(ListItemWizardPage item in _wizardNavigationPageList)
			{
				if( item.Header != null )
					SetFontIfAvailable( item.Header, DEFAULT_FONT_NAME, DEFAULT_FONT_SIZE, DEFAULT_FONT_STYLE);
				if( item.Page != null )
					item.Page.Visible = false;
				// Every page is placed in the video container, hidden until GoToPage shows it.
				_videoPanelContainer.Controls.Add( item.Page );
			}
			
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "OnCreateControl, about to mark first page...");
			
			// Mark first page (default selection)
			StatusText = "";
			// Shows the first entry through GoToPage so its label is highlighted and preview rules
			// apply like any other page change.
			if( _wizardNavigationPageList.Length > 0 )
			{
				if( _wizardNavigationPageList[0].Page != null )
					GoToPage( _wizardNavigationPageList[0].Page.PageId );
			}
			// Next stays disabled until OnDeviceInitialized_Implement or
			// OnPreviewStarted_Implement reports success.
			ButtonNextEnabled = false;
			InitializeDevice();
			
			base.OnCreateControl();
			_buttonSupportAgreement.Visible = false;
			
			ServiceContainer.ApiBroker.TraceOut(Name, "OnCreateControl");
		}

		///<summary>See MS documentation for more details.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "OnFormClosing");

			// Only the Record page asks for confirmation; closing from any other page goes
			// straight to cleanup.
			if(CurrentPageId == WizardPageId.Record)
			{
				string txt = string.Format( Loc.GetString("VideoCaptureFormMain_CloseApplication_Message"), VideoCaptureGlobals.PRODUCT_NAME_LONG );
				// Any result other than OK cancels the close and returns before any cleanup, so
				// the form stays fully usable.
				DialogResult result = AdvancedMessageBox.Show("", Loc.GetString("VideoCaptureFormMain_CloseApplication_Caption"), txt, Loc.GetString("VideoCaptureFormMain_ButtonNextMode1"), Loc.GetString("VideoCaptureFormMain_CloseApplication_ButtonNo"), MessageBoxIcon.Warning);
				if( DialogResult.OK != result )
				{
					e.Cancel = true; // Exit method, user doesn't want to to close this form.
					return;
				}
			}

			_formIsClosing = true;

			// The release is asynchronous; the loop below waits up to 1000 iterations of Sleep(1)
			// for OnDeviceReleased to clear the flag. That handler does not go through
			// BeginInvoke, so a release event raised on another thread can clear it while this
			// thread sleeps. The logged count is iterations, and each sleep can last longer than 1
			// ms.
			if(_isDeviceInitialized)
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "OnFormClosing, about to release device.");
				ServiceContainer.ApiBroker.Device_Release( );
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "OnFormClosing, device released.");
				// Wait a little bit to ensure OnDeviceReleased has been called.
				
				for( int i = 0; i < 1000; i++ )
				{
					System.Threading.Thread.Sleep(1);
					if( _isDeviceInitialized == false ) 
					{
						ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "OnFormClosing, device release took " + i + " msec");
						break; // Device has been released before time-out,
					}
				}
			}
			
			// Release context menu.
			if(_contextMenu != null)
			{
				// The menu is closed before disposal and the field nulled so OpenPopupMenu ignores
				// later clicks.
				_contextMenu.Close();
				_contextMenu.Dispose();
				_contextMenu = null;
			}
			
			// Close fullscreen form.
			if(_formFullscreen != null)
			{
				// Only a visible fullscreen form is closed; it is disposed either way and the
				// field nulled, which the null checks elsewhere rely on.
				if(_formFullscreen.Visible)
					_formFullscreen.Close();
				_formFullscreen.Dispose();
				_formFullscreen = null;
			}
			
			// Hiding pages here happens before the event handlers are removed below.
			foreach(ListItemWizardPage li in _wizardNavigationPageList)
			{
				if( li.Page != null ) li.Page.Visible = false;
			}

			// Each removal mirrors a subscription in the constructor; a handler left out here
			// would keep being called after closing.
			ServiceContainer.ApiBroker.DeviceAdded -= new VideoCaptureApiEx.DeviceInfoData_Delegate(OnDeviceAdded);
			ServiceContainer.ApiBroker.DeviceRemoved -= new VideoCaptureApiEx.DeviceInfoData_Delegate(OnDeviceRemoved);
			ServiceContainer.ApiBroker.DeviceInitialized -= new VideoCaptureApiEx.DeviceResponse_Delegate(OnDeviceInitialized);
			ServiceContainer.ApiBroker.DeviceReleased -= new VideoCaptureApiEx.DeviceResponse_Delegate(OnDeviceReleased);
			ServiceContainer.ApiBroker.PreviewStarted -= new VideoCaptureApiEx.VideoPreviewStartedResponse_Delegate(OnPreviewStarted);
			ServiceContainer.ApiBroker.PreviewGetSnapshot -= new BitmapDelegate(OnPreviewGetSnapshot);
			ServiceContainer.ApiBroker.PlayerGetSnapshot -= new BitmapDelegate(OnPreviewGetSnapshot);
			ServiceContainer.ApiBroker.VideoSignalState -= new VideoCaptureApiEx.VideoSignalState_Delegate(OnVideoSignalState);
			
			base.OnFormClosing(e);
			
			ServiceContainer.ApiBroker.TraceOut(Name, "OnFormClosing");
		}

		///<summary>Handler for event ApiBroker.DeviceAdded</summary>
		private void OnDeviceAdded( VideoCapture_DeviceInfoData e )
		{
			// The event data is ignored; OnDeviceAdded_Implement re-initializes from the stored
			// settings on the UI thread.
			BeginInvoke(new MethodInvoker( OnDeviceAdded_Implement ));
		}

		///<summary>Handles removal or release of a device on the main thread.</summary>
		private void OnDeviceRemoved( VideoCapture_DeviceInfoData e )
		{
			// The device info is captured by the anonymous delegate and handed to
			// OnDeviceRemoved_Implement on the UI thread. OnDeviceReleased also routes through
			// here.
			BeginInvoke(new MethodInvoker(delegate()
			{
				OnDeviceRemoved_Implement( e );
			}));
		}
		
		///<summary>Handler for event ApiBroker.DeviceInitialized</summary>
		private void OnDeviceInitialized(VideoCapture_DeviceResponse e)
		{
			BeginInvoke(new MethodInvoker(delegate()
			{
				OnDeviceInitialized_Implement( e );
			}));
		}

		///<summary>Handler for event ApiBroker.DeviceReleased</summary>
		private void OnDeviceReleased(VideoCapture_DeviceResponse e)
		{
			// Runs on the raising thread: on success it clears _isDeviceInitialized immediately,
			// which the wait loop in OnFormClosing observes, and only the removal handling is
			// posted to the UI thread.
			if(e.success)
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Released device " + e.deviceIndex );
				_isDeviceInitialized = false;
				// A synthetic removal with an empty id; OnDeviceRemoved_Implement matches by index
				// alone, so a release of the configured device is treated like its removal and may
				// trigger re-initialization.
				VideoCapture_DeviceInfoData deviceInfo = new VideoCapture_DeviceInfoData();
				deviceInfo.deviceId = ""; // No device id.
				deviceInfo.deviceIndex = e.deviceIndex; // device index from VideoCapture_DeviceResponse.
				OnDeviceRemoved( deviceInfo );
			}
			else
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, "Failed to release device " + e.deviceIndex );
			}
		}

		///<summary>Handler for event ApiBroker.PreviewStarted</summary>
		private void OnPreviewStarted(VideoCapture_PreviewStartedResponse e)
		{
			BeginInvoke(new MethodInvoker(delegate()
			{
				OnPreviewStarted_Implement( e );
			}));
		}

		///<summary>Handler for event ApiBroker.PreviewGetSnapshot or ApiBroker.PlayerGetSnapshot</summary>
		private void OnPreviewGetSnapshot( Bitmap bitmap )
		{
			// Drops bitmaps nobody requested and clears the flag before anything else, so one
			// request saves at most one image even when later steps fail.
			if( _captureSnapshot == false )
				return;
	
			_captureSnapshot = false;
			
			if( ServiceContainer.CurrentSettingsContainer == null )
				return;
			
			// An empty path only logs an error; the bitmap is not saved.
			string filename = ServiceContainer.CurrentSettingsContainer.GetSnapshotFilePath();
			
			if( filename.Length > 0 )
			{
				if( bitmap == null )
				{
					ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, "Cannot save snapshot because no image is available." );
					return;
				}
				
				try
				{
					// Saved as PNG; the finally block disposes the bitmap whether saving succeeded
					// or threw, so this handler takes ownership of it once a path exists.
					bitmap.Save(filename, System.Drawing.Imaging.ImageFormat.Png);
				} catch(Exception e) {
					ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, e.Message);
					return;
				} finally {
					bitmap.Dispose();
				}

				// Display snapshot:
				try
				{
					// Opens the capture directory rather than the saved file, and only after a
					// successful save.
					System.Diagnostics.Process.Start(ServiceContainer.CurrentSettingsContainer.Capture_Directory);
				} catch(Exception e) {
					ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, e.Message);
				}
			}
			else
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, "Cannot display snapshot because file is not available." );

		}

		///<summary>Handler for ApiBroker.VideoSignalState</summary>
		private void OnVideoSignalState( VideoCapture_VideoSignalState e )
		{
			BeginInvoke(new MethodInvoker(delegate()
			{
				// Every state other than NotPresent counts as an active signal.
				bool signalActive = (e != VideoCapture_VideoSignalState.NotPresent);
				SetPreviewVideoSignalState( signalActive );
			}));
		}

		///<summary>Initializes device and, if required, starts preview after a device has been added.</summary>
		private void OnDeviceAdded_Implement()
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "OnDeviceAdded_Implement");
			
			// A second added device is ignored while one is initialized.
			if(_isDeviceInitialized)
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "OnDeviceAdded_Implement, device is already initialized.");
				ServiceContainer.ApiBroker.TraceOut(Name, "OnDeviceAdded_Implement");
				return;
			}
			
			if(_formMessageNoDevice != null && _formMessageNoDevice.Visible)
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Close message about missing device.");
				// CloseApplication is cleared before closing the no-device message, unlike the
				// removal path which sets it before showing it.
				_formMessageNoDevice.CloseApplication = false;
				_formMessageNoDevice.Close();
			}
			
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "About to initialize device...");
			InitializeDevice();
			
			// Preview restarts only if the page currently shown wants it.
			ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
			if(li != null && li.Page != null && li.Page.ShowPreview)
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Preview_Start...");
				InitPreview();
			}
			
			ServiceContainer.ApiBroker.TraceOut(Name, "OnDeviceAdded_Implement");
		}

		///<summary>Updates state of the form after the current device has been removed or released.</summary>
		private void OnDeviceRemoved_Implement( VideoCapture_DeviceInfoData deviceInfo )
		{
			if( ServiceContainer.CurrentSettingsContainer == null )
				return;
			
			// Removal of any device other than the configured index is ignored, including before
			// the trace entry.
			if( ServiceContainer.CurrentSettingsContainer.Device_Index != deviceInfo.deviceIndex )
				return;
			
			ServiceContainer.ApiBroker.TraceIn(Name, "OnDeviceRemoved_Implement");
			
			ListItemWizardPage li;
			// If other devices remain, the configured index is initialized again and preview
			// restarted when the current page shows it.
			if( ServiceContainer.ApiBroker.Device_GetCount() > 0 )
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "About to initialize device...");
				InitializeDevice();
				
				li = GetWizardNavigationPageByPageId(_currentWizardPageId);
				if(li != null && li.Page != null && li.Page.ShowPreview)
				{
					ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Preview_Start...");
					InitPreview();
				}
			}
			else
			{
				_isDeviceInitialized = false;
				if(_isPreviewRunning)
				{
					ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Device removed, stop preview.");
					// Called before clearing _isPreviewRunning because SetPreviewVideoSignalState
					// returns early when preview is not running; this switches to the waiting
					// panel.
					SetPreviewVideoSignalState(false);
					_isPreviewRunning = false;
				}
				
				li = GetWizardNavigationPageByPageId(_currentWizardPageId);
				// On the Record page with recording active, GoToNextPage is used to leave it,
				// still subject to the page's CanDoNext check and the Next mode.
				if(_currentWizardPageId == WizardPageId.Record)
				{
					VideoCapturePageRecord pageRecord = (VideoCapturePageRecord)li.Page;
					if(pageRecord.IsRecording)
						GoToNextPage();
				}
				
				// The fullscreen form is hidden before the modal message is shown for pages that
				// require a device.
				if(li != null && li.Page != null && li.Page.ShowMessageNoDevice)
				{
					if(_formFullscreen != null && _formFullscreen.Visible)
					{
						_formFullscreen.Visible = false;
					}
					if(_formMessageNoDevice != null)
					{
						ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Attach device problem!" );
						_formMessageNoDevice.CloseApplication = true;
						_formMessageNoDevice.ShowDialog();
					}
				}
			}
			
			ServiceContainer.ApiBroker.TraceOut(Name, "OnDeviceRemoved_Implement");
		}

		///<summary>Updates state of the form after the device has been initialized.</summary>
		private void OnDeviceInitialized_Implement( VideoCapture_DeviceResponse response )
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "OnDeviceInitialized_Implement");
			
			// Success only enables Next; the initialized flag was already set when the request was
			// made.
			if(response.success)
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Initialized device " + response.deviceIndex);
				ButtonNextEnabled = true;
			}
			else
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, "Failed to initialize device " + response.deviceIndex);
				// Failure undoes the optimistic flag set in InitializeDevice so a later
				// DeviceAdded will try again.
				_isDeviceInitialized = false;
				ButtonNextEnabled = false;
				StatusText = Loc.GetString("VideoCaptureFormMain_StatusDeviceInitFailed");
			}
			
			ServiceContainer.ApiBroker.TraceOut(Name, "OnDeviceInitialized_Implement");
		}

		///<summary>Updates state of the form after the preview has been started.</summary>
		private void OnPreviewStarted_Implement( VideoCapture_PreviewStartedResponse response )
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "OnPreviewStarted_Implement");
			
			// InitPreview disabled Next before starting; this re-enables it on success or leaves
			// it disabled with a status message on failure.
			if(response.success)
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Preview started.");
				ButtonNextEnabled = true;
			}
			else
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, "Failed to start preview.");
				ButtonNextEnabled = false;
				StatusText = Loc.GetString("VideoCaptureFormMain_StatusPreviewFailed");
			}
			
			ServiceContainer.ApiBroker.TraceOut(Name, "OnPreviewStarted_Implement");
		}

		///<summary>Updates position and size of the native VideoWindow.</summary>
		private void OnUpdateVideoWindow(IntPtr windowHandle)
		{
			// All three video panels forward their window events here, so whichever panel raises
			// one, the same preview window is updated.
			ServiceContainer.ApiBroker.Preview_UpdateVideoWindow(windowHandle, false);
		}

		///<summary>Redraw VideoWindow.</summary>
		private void OnRedrawVideoWindow()
		{
			ServiceContainer.ApiBroker.Preview_RedrawVideoWindow();
		}

		///<summary>Updates position and size of the native VideoWindow, because preview mode has changed.</summary>
		private void OnDisplayModeChanged()
		{
			ServiceContainer.ApiBroker.Preview_DisplayModeChanged();
		}

		///<summary>Event handler for clicking the button on the lower left side of the form. Used to display previous wizard page.</summary>
		private void ButtonBackClick(object sender, EventArgs e)
		{
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "BUTTON CLICK 'BACK'");
			GoToPreviousPage();
		}

		///<summary>Event handler for clicking the button on the lower right side of the form. Used to display next wizard page.</summary>
		private void ButtonNextClick(object sender, EventArgs e)
		{
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "BUTTON CLICK 'NEXT'");
			GoToNextPage();
		}

		///<summary>Event handler for clicking the button on the lower right side of the form. Used to display preferences dialog.</summary>
		private void ButtonPreferencesClick(object sender, EventArgs e)
		{
			ShowSettings();
		}

		///<summary>Event handler for clicking the support agreement button.</summary>
		private void ButtonSupportAgreementClick(object sender, EventArgs e)
		{
		}

		///<summary>Event handler for the popup picture box of this dialog. Used to display small context menu with useful shortcuts.</summary>
		private void OpenPopupMenu(object sender, EventArgs e)
		{
			if(_contextMenu != null)
			{
				// The menu opens at the mouse position.
				_contextMenu.Show(System.Windows.Forms.Cursor.Position);
			}
		}

		///<summary>Event handler for item "About" in the context menu.</summary>
		private void ContextMenuItemInfoClickEventHandler(object sender, EventArgs e)
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "ContextMenuItemInfoClickEventHandler");
			
			// Looks up the application registered for the info file's extension; an empty lookup
			// leaves the extension empty, which counts as not ".exe".
			string infoFile = Loc.GetString("VideoCaptureFormMain_ContextMenu_InfoFile");
			string fileExtension = System.IO.Path.GetExtension(infoFile);
			string appDescription = "";
			string appPath = Common.GetApplicationForExtension(fileExtension, ref appDescription);
			string appExtension = "";
			if( appPath.Length > 0 )
			{
				appExtension = System.IO.Path.GetExtension(appPath);
			}

			// Below Windows 8 a non-.exe handler leads to a question box whose OK opens a
			// localized web address; otherwise the info file is opened directly.
			if(( appExtension.ToLower() != ".exe" ) && !( SystemInfo.IsWindows8OrHigher() ) )
			{
				string errmsg = string.Format("Application associated with file extension {0} might be web browser; thus not suitable to showing a file.", infoFile );
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Warning, errmsg );
				
				string message = Loc.GetString("VideoCapture_Globals_BugReportAgreementMessage");
				string caption = VideoCaptureGlobals.PRODUCT_NAME_LONG + " " + Loc.GetString("VideoCaptureFormMain_ContextMenu_Version");
				DialogResult result = AdvancedMessageBox.Show("", caption, message, Loc.GetString("VideoCaptureFormMain_CloseApplication_ButtonOK"),Loc.GetString("VideoCaptureFormMain_CloseApplication_ButtonNo"), MessageBoxIcon.Question);
				if(DialogResult.OK == result)
				{
					try
					{
						string url = Loc.GetString("VideoCapture_Globals_BugReportWebsite_url");
						System.Diagnostics.Process.Start( url );
					} catch(Exception ex) {
						ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, ex.Message);
					}
				}
			}
			else
			{
				try
				{
					System.Diagnostics.Process.Start( infoFile );
				} catch(Exception ex) {
					ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, ex.Message);
				}
			}
			
			ServiceContainer.ApiBroker.TraceOut(Name, "ContextMenuItemInfoClickEventHandler");
		}
		///<summary>Event handler for item "Visit Company Web Site" in the context menu.</summary>
		private void ContextMenuItemVisitCompanyWebsiteClickEventHandler(object sender, EventArgs e)
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "ContextMenuItemVisitCompanyWebsiteClickEventHandler");
			try
			{
				System.Diagnostics.Process.Start( VideoCaptureGlobals.COMPANY_HOMEPAGE );
			} catch(Exception ex) {
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, ex.Message);
			}
			ServiceContainer.ApiBroker.TraceOut(Name, "ContextMenuItemVisitCompanyWebsiteClickEventHandler");
		}

		///<summary>Event handler for item "Help Center" in the context menu.</summary>
		private void ContextMenuItemHelpCenterClickEventHandler(object sender, EventArgs e)
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "ContextMenuItemHelpCenterClickEventHandler");
			try
			{
				string locUrl = Loc.GetString("VideoCaptureFormMain_HelpCenterUrl");
				// An empty localized address opens nothing.
				if(locUrl.Length > 0 )
				{
					System.Diagnostics.Process.Start( locUrl );
				}
			} catch(Exception ex) {
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, ex.Message);
			}
			ServiceContainer.ApiBroker.TraceOut(Name, "ContextMenuItemHelpCenterClickEventHandler");
		}

		///<summary>Show about box.</summary>
		private void ButtonInfoClick(object sender, EventArgs e)
		{
			// Modal; the dialog is disposed once it returns.
			VideoCaptureFormAbout aboutDialog = new VideoCaptureFormAbout( );
			aboutDialog.ShowDialog();
			aboutDialog.Dispose();
			aboutDialog = null;
		}

		///<summary>Switch between fullscreen and normal mode.</summary>
		private void OnVideoPanelDoubleClick(object sender, MouseEventArgs e)
		{
			ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
			if( li == null || li.Page == null )
				return;
			
			// Double-click only opens fullscreen, on pages that show preview; it never closes it.
			if(false == li.Page.ShowPreview)
				return; // No fullscreen and not in fullscreen mode

			if(null != _formFullscreen) 
			if(_formFullscreen.Visible == false)
			{
				_formFullscreen.Visible = true;
			}
		}

		///<summary>Handler for user pressing hotkeys.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyPreview is enabled in the designer, so these hotkeys reach the form before the
			// focused control.
			if(e.KeyData == VideoCaptureGlobals.HOTKEY_FULLSCREEN)
			{
				ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
				if( li != null )
				{
					if(li.Page != null)
					{
						if(false == li.Page.ShowPreview)
							return; // No fullscreen and not in fullscreen mode
						
						// Show full screen
						e.Handled = true;
						if(_formFullscreen != null)
						{
							if(_formFullscreen.Visible == false)
								_formFullscreen.Visible = true;
						}
					}
				}
			}
			
			// Handled on every page; GetSnapshot itself checks whether the current page has a
			// picture.
			if(e.KeyData == VideoCaptureGlobals.HOTKEY_SNAPSHOT)
			{
				e.Handled = true;
				GetSnapshot();
			}
			
			if(e.KeyData == VideoCaptureGlobals.HOTKEY_VIDEO_RENDERER_PROPERTIES)
			{
				ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
				
				if(li != null && li.Page != null)
				{
					// Renderer properties are offered on preview pages and on the Edit page;
					// elsewhere the key is left unhandled for base processing.
					if (li.Page.ShowPreview || li.Page.PageId == WizardPageId.Edit)
					{
						e.Handled = true;
						ServiceContainer.ApiBroker.Preview_ShowVideoRendererProperties();
					}
				}
			}
			
			if(e.KeyData == VideoCaptureGlobals.HOTKEY_AUDIO_RENDERER_PROPERTIES)
			{
				ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
				
				if(li != null && li.Page != null)
				{
					if (li.Page.ShowPreview || li.Page.PageId == WizardPageId.Edit)
					{
						e.Handled = true;
						ServiceContainer.ApiBroker.Preview_ShowAudioRendererProperties();
					}
				}
			}
			
			base.OnKeyDown(e);
		}
		
		///<summary>Change font of a control. Not setting a parameter means using same property as used by control.</summary>
		private bool SetFontIfAvailable( Control control, string fontName, float fontSize, FontStyle fontStyle)
		{
			// Returns false only for a null control; a font that cannot be created is ignored and
			// true is still returned.
			if(null==control)
				return false; 
			
			try
			{
				FontFamily fontFamily = new FontFamily( fontName );
				control.Font = new Font( fontFamily, fontSize, fontStyle, GraphicsUnit.Point );
			}catch{}
			
			return true;
		}

		///<summary>Update thumbnail Icon and thumbnail Clip size. This is useful for displaying
		///the application in a Windows 7 (or higher) taskbar.</summary>
		private void UpdateTaskbarThumbnailIconAndSize( )
		{
			if( _videoPanel == null )
				return;
			
			// The taskbar clip is only set where the taskbar API reports platform support.
			if( !TaskbarManager.IsPlatformSupported )
				return;
			
			ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
			if( li != null )
			{
				if(li.Page != null)
				{
					Rectangle video_panel_bounds = new Rectangle(0,0,0,0);
					BorderStyle border_style = BorderStyle.None;

					// Take into account the display mode
					if( li.Page.ShowPreview )
					{
						video_panel_bounds = _videoPanel.Bounds;
						border_style = _videoPanel.BorderStyle;
					} else if(li.Page.PageId == WizardPageId.Edit)
					{
						VideoCapturePageTrim trimPage = (VideoCapturePageTrim)li.Page;
						video_panel_bounds = trimPage.VideoPanel.Bounds;
						video_panel_bounds.X += _videoPanelContainer.Location.X;
						video_panel_bounds.Y += _videoPanelContainer.Location.Y;
						border_style = trimPage.VideoPanel.BorderStyle;
					}
				
					// Update Clip region for correct display in Windows 7
					// As defined by http://msdn.microsoft.com/library/dd940353
					try
					{
						// A positive width sets the clip, shrunk by the border so it covers the
						// picture only; with a 2x2 3D border a 440x330 panel at 100,20 becomes
						// 436x326 at 102,22. A zero width resets the clip to the whole window.
						if(video_panel_bounds.Width > 0 )
						{
							if(border_style == BorderStyle.Fixed3D)
							{
								video_panel_bounds.Inflate(-SystemInformation.Border3DSize.Width,-SystemInformation.Border3DSize.Height);
							} else if(border_style == BorderStyle.FixedSingle) {
								video_panel_bounds.Inflate(-SystemInformation.BorderSize.Width,-SystemInformation.BorderSize.Height);
							}
							TaskbarManager.Instance.TabbedThumbnail.SetThumbnailClip(Handle, video_panel_bounds);
						} else {
							// Reset to default Clip size:
							TaskbarManager.Instance.TabbedThumbnail.SetThumbnailClip(Handle, null);
						}
					} catch (Exception ex) {
						ServiceContainer.ApiBroker.TraceLine(TraceLevel.Error, ex.Message);
					}
				}
			}
		}

		///<summary>Display Settings as Modal dialog.</summary> 
		public void ShowSettings()
		{
			// Both values are taken before the dialog so changes can be detected after it closes.
			bool captureCompatibilityMode = ServiceContainer.CurrentSettingsContainer.Capture_UseCompatibilityMode;
			bool preferYUY2 = ServiceContainer.CurrentSettingsContainer.Preview_ForceYUY2;

			// Advanced mode needs Ctrl alone; any other modifier combination opens the normal
			// dialog.
			bool advancedMode = (Control.ModifierKeys == Keys.Control);

			VideoCaptureFormSettings dialog = new VideoCaptureFormSettings( advancedMode );
			DialogResult result = dialog.ShowDialog();
			// All values below are read from CurrentSettingsContainer after the dialog is
			// disposed.
			dialog.Dispose();
			if(DialogResult.OK == result)
			{
					VideoCapture_EncoderSettings info = new VideoCapture_EncoderSettings();
					info.videoEncoderType = VideoCapture_VidEncType.H264;
					info.audioEncoderType = VideoCapture_AudEncType.AAC;
					// High resolution picks the constrained baseline profile; native format is
					// preserved only when both high resolution and preserve-source are on.
					info.videoEncoderProfile = ServiceContainer.CurrentSettingsContainer.Capture_HighResolution ? VideoCapture_VidEncProfile.MPEG4_Part10_ConstrainedBaseline : VideoCapture_VidEncProfile.MPEG4_Part2_SimpleProfile_Level_3;
					info.aspectRatio = ServiceContainer.CurrentSettingsContainer.Video_AspectRatio;
					info.preserveNativeFormat = ServiceContainer.CurrentSettingsContainer.Capture_HighResolution && ServiceContainer.CurrentSettingsContainer.Capture_PreserveSourceFormat;

					// Update video Bitrate
					if(info.videoEncoderType == VideoCapture_VidEncType.MPEG2) 
						info.videoBitrateFactor = 1.0;
					else info.videoBitrateFactor = ServiceContainer.CurrentSettingsContainer.Device_VideoBitrateFactor;
				
					info.useCustomOverallBitrate = false;
					info.customOverallBitrateKbps = 0;
					info.lowLatencyMode = false;
					info.horizontalCroppingPercent = ServiceContainer.CurrentSettingsContainer.Video_Cropping;
					info.verticalCroppingPercent = ServiceContainer.CurrentSettingsContainer.Video_Cropping;
					info.quality = ServiceContainer.CurrentSettingsContainer.Capture_Quality;
					
					ServiceContainer.ApiBroker.Capture_SetEncoderSettings(ref info);
				
				bool captureCompatibilityMode_Changed = (captureCompatibilityMode != ServiceContainer.CurrentSettingsContainer.Capture_UseCompatibilityMode);
				bool preferYUY2_Changed = (preferYUY2 != ServiceContainer.CurrentSettingsContainer.Preview_ForceYUY2);
				
				// Changing either setting releases the device; the DeviceReleased event then
				// reaches OnDeviceRemoved_Implement, which initializes the device again if any is
				// present.
				if(captureCompatibilityMode_Changed || preferYUY2_Changed)
				{
					ServiceContainer.ApiBroker.SetForceYUY2( ServiceContainer.CurrentSettingsContainer.Preview_ForceYUY2 );
					ServiceContainer.ApiBroker.Device_Release();
				}
			}
		}
		
		///<summary>Moves to specified wizard page, and display proper visual state including
		///highlighting of proper progess label element and changing video panel aspect ratio
		///as required by wizard page specification.</summary>
		private bool GoToPage(WizardPageId next_page)
		{
			#region Skip transition to current page or to an invalid page.
			// Moving to the current page reports success without doing anything.
			if(next_page == _currentWizardPageId)
				return true;
			
			if(next_page == WizardPageId.Invalid)
				return false;
			
			// Ids cast to 6 or more are rejected; OnCreateControl builds six entries.
			if((int)next_page >= 6)
				return false;
		
			// Previous is null on the first call, while _currentWizardPageId is still Invalid.
			ListItemWizardPage liPrevious = GetWizardNavigationPageByPageId(_currentWizardPageId); // Could be null
			ListItemWizardPage liCurrent = GetWizardNavigationPageByPageId(next_page);
			#endregion
			
			#region Handle wizard progress labels of steps.
			// The old step label fades to 13 pt regular and the new one to 15 pt bold.
			if( liPrevious != null )
				liPrevious.Header.FadeFont( DEFAULT_FONT_SIZE, DEFAULT_FONT_STYLE );

			if( liCurrent != null )
				liCurrent.Header.FadeFont( ACTIVE_FONT_SIZE, ACTIVE_FONT_STYLE );
			#endregion

			#region If required, stop preview.
			// Leaving preview pages hides all three video panels and stops preview if it runs;
			// moving between two preview pages keeps preview running.
			if( liCurrent != null && ( liCurrent.Page.ShowPreview == false ))
			{
				_videoPanel.Visible = false;
				_videoPanelPreviewWaiting.Visible = false;
				_videoPanelPreviewStopped.Visible = false;
				_videoPanel.VideoPresent = false;
				
				if( _isPreviewRunning )
				{
					ServiceContainer.ApiBroker.Preview_Stop();
					_isPreviewRunning = false;
				}
			}
			#endregion

			#region Change size of VideoPanel
			// Non-Record pages restore the 14-row span: rows 0 to 13 total 480 pixels, the
			// container's design height.
			if( WizardPageId.Record == liCurrent.Page.PageId )
			{
				// Do nothing, Record page has variable size.
			}
			else
			{
				if( _contentTableLayout.GetRowSpan( _videoPanelContainer ) != 14 )
					_contentTableLayout.SetRowSpan( _videoPanelContainer, 14);
			}
			
			#endregion

			#region Notify pages about status update.
			// BeforeHide runs while the old page is still visible, and the new page is shown
			// before the old one is hidden.
			if( liPrevious != null && liPrevious.Page != null )
				liPrevious.Page.BeforeHide();

			// Update current page:
			if( liCurrent != null && liCurrent.Page != null )
			{
				liCurrent.Page.Visible = true;
				liCurrent.Page.BringToFront();
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Page availbale to bring to front " + liCurrent.Page.Name );
			}
			
			// Hide other pages:
			if( liPrevious != null && liPrevious.Page != null )
				liPrevious.Page.Visible = false;
			#endregion
			
			#region Update form when entering Record page
			if( WizardPageId.Record == liCurrent.Page.PageId )
			{
				// Spanning all 21 rows gives the container the full 588-pixel table height.
				_contentTableLayout.SetRowSpan( _videoPanelContainer, 21); //3 more rows for taking bottom space.
			}
			#endregion
			
			#region Attempt to start preview.
			// Preview starts only if not already running and the new page shows it.
			if(_isPreviewRunning == false)
			{
				// Start video preview when entering a page that need it
				if(liCurrent != null && liCurrent.Page.ShowPreview)
					InitPreview();
			}
			#endregion
			
			#region Display alert dialog if device is required but not available
			// Shows the modal no-device message when no device exists and the page requires one,
			// hiding fullscreen first; ShowDialog blocks until it is closed.
			if( ( 0 >= ServiceContainer.ApiBroker.Device_GetCount() ) &&
				( liCurrent != null ) && ( liCurrent.Page != null ) &&
				( true == liCurrent.Page.ShowMessageNoDevice ))
			{
				if(_formFullscreen != null)
				if(_formFullscreen.Visible == true)
				{
					_formFullscreen.Visible = false;
				}
				if(_formMessageNoDevice != null)
				{
					ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Attach device problem!" );
					_formMessageNoDevice.CloseApplication = true;
					_formMessageNoDevice.ShowDialog();
				}
			}
			#endregion

			// The current id changes only here, so code running earlier in this method, including
			// handlers dispatched while the modal message is open, still sees the old page.
			_currentWizardPageId = next_page;
			UpdateTaskbarThumbnailIconAndSize(); // Windows 7 might require fixing icon and clip for proper thumbnail display.
			return true;
		}

		///<summary>Retrieves wizard step information for given wizard page.</summary>
		private ListItemWizardPage GetWizardNavigationPageByPageId(WizardPageId pageId)
		{
			// Linear search returning the first entry whose page id matches, or null.
			if(_wizardNavigationPageList == null)
				return null;
			
			ListItemWizardPage result = null;
			foreach(ListItemWizardPage li in _wizardNavigationPageList)
			{
				if(li.Page.PageId == pageId)
				{
					result = li;
					break;
				}
			}
			
			return result;
		}

		///<summary>Moves to previous page, according to wizard properties.
		///This method must be called when user wants to move to previous page.</summary>
		public void GoToPreviousPage( )
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "GoToPreviousPage");

			// Any Back mode other than Back restarts at the first page instead of stepping back.
			if( _currentButtonBackMode != WizardBackButtonMode.Back )
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "OnCreateControl, about to mark first page...");
				GoToPage( WizardPageId.FirstSteps );
				ServiceContainer.ApiBroker.TraceOut(Name, "GoToPreviousPage");
				return;
			}

			ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
			if( li != null )
			{
				if( li.Page != null)
				{
					if(false == li.Page.CanDoPrevious())
					{
						ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Page can't move to previous page");
						ServiceContainer.ApiBroker.TraceOut(Name, "GoToPreviousPage");
						return;
					}
				}
			}
				
			// Stepping back from the first page reaches Invalid or below, which ends the call
			// without a transition.
			WizardPageId wizard_page_id = _currentWizardPageId;
			wizard_page_id--;
			if(wizard_page_id <= WizardPageId.Invalid)
			{
				ServiceContainer.ApiBroker.TraceOut(Name, "GoToPreviousPage");
				return;
			}
			
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Show previous page");
			
			GoToPage( wizard_page_id );
			ServiceContainer.ApiBroker.TraceOut(Name, "GoToPreviousPage");
		}

		///<summary>Moves to next page, according to wizard properties.
		///This method must be called when user wants to move to next page.</summary>
		public void GoToNextPage( )
		{
			ServiceContainer.ApiBroker.TraceIn(Name, "GoToNextPage");
			
			// Any Next mode other than Next finishes the wizard by closing the form, which still
			// passes through OnFormClosing.
			if( _currentButtonNextMode != WizardNextButtonMode.Next )
			{
				ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Finish wizard" );
				Close();
				ServiceContainer.ApiBroker.TraceOut(Name, "GoToNextPage");
				return;
			}
			
			ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
			if( li != null )
			{
				if(li.Page != null)
				{
					if(false == li.Page.CanDoNext())
					{
						ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Page can't move to next page");
						ServiceContainer.ApiBroker.TraceOut(Name, "GoToNextPage");
						return;
					}
				}
			}
			
			// Moving past the last page ends the call without a transition.
			WizardPageId wizard_page_id = _currentWizardPageId;
			wizard_page_id++;
			if((int)wizard_page_id >= 6)
			{
				ServiceContainer.ApiBroker.TraceOut(Name, "GoToNextPage");
				return;
			}
			
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Show next page");
			GoToPage( wizard_page_id );
			ServiceContainer.ApiBroker.TraceOut(Name, "GoToNextPage");
		}

		///<summary>Initialize device and request probable device config.</summary>
		private void InitializeDevice( )
		{
			// Without settings nothing is requested and _isDeviceInitialized is left unchanged.
			if(ServiceContainer.CurrentSettingsContainer == null)
				return;
			
			ServiceContainer.ApiBroker.TraceIn(Name, "InitializeDevice");
				
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Desired device index = " + ServiceContainer.CurrentSettingsContainer.Device_Index);

			VideoCapture_DeviceInitSettings deviceInitSettings;
			deviceInitSettings = new VideoCapture_DeviceInitSettings();
			// Device index, input, TV format, cropping and bitrate factor come from the stored
			// settings; the encoder type and 480 profile are fixed here, while ShowSettings later
			// applies the user's profile.
			deviceInitSettings.deviceIdx = ServiceContainer.CurrentSettingsContainer.Device_Index;
			deviceInitSettings.correctAudioTimestamps = ServiceContainer.CurrentSettingsContainer.Device_CorrectAudioTimestamps;
			deviceInitSettings.graphType = VideoCapture_GraphType.Render;
			deviceInitSettings.input = ServiceContainer.CurrentSettingsContainer.Video_Input;
			deviceInitSettings.tvFormat = ServiceContainer.CurrentSettingsContainer.Device_VideoInputFormat;

			deviceInitSettings.encoderSettings.videoEncoderType = VideoCapture_VidEncType.H264;
			deviceInitSettings.encoderSettings.audioEncoderType = VideoCapture_AudEncType.AAC;
			deviceInitSettings.encoderSettings.videoEncoderProfile = VideoCapture_VidEncProfile.Profile_480;
			deviceInitSettings.encoderSettings.aspectRatio = ServiceContainer.CurrentSettingsContainer.Video_AspectRatio;
			deviceInitSettings.encoderSettings.preserveNativeFormat = false;
			if(deviceInitSettings.encoderSettings.videoEncoderType == VideoCapture_VidEncType.MPEG2) 
				deviceInitSettings.encoderSettings.videoBitrateFactor = 1.0;
			else deviceInitSettings.encoderSettings.videoBitrateFactor = ServiceContainer.CurrentSettingsContainer.Device_VideoBitrateFactor;
			
			deviceInitSettings.encoderSettings.useCustomOverallBitrate = false;
			deviceInitSettings.encoderSettings.customOverallBitrateKbps = 0;
			deviceInitSettings.encoderSettings.lowLatencyMode = false;
			deviceInitSettings.encoderSettings.horizontalCroppingPercent = ServiceContainer.CurrentSettingsContainer.Video_Cropping;
			deviceInitSettings.encoderSettings.verticalCroppingPercent = ServiceContainer.CurrentSettingsContainer.Video_Cropping;
				
			ServiceContainer.ApiBroker.Device_Init( ref deviceInitSettings );
			
			// Set as soon as the request is made; OnDeviceInitialized_Implement clears it if the
			// async response reports failure.
			_isDeviceInitialized = true;
			
			ServiceContainer.ApiBroker.TraceOut(Name, "InitializeDevice");
		}
		
		///<summary>Displays preview window.</summary>
		private void InitPreview( )
		{
			if(_videoPanelPreviewWaiting == null)
				return;
			
			ServiceContainer.ApiBroker.TraceIn(Name, "InitPreview");

			// Shows the stopped panel and hides the live panel until SetPreviewVideoSignalState
			// reports a signal.
			SetPreviewWaiting(true);
			_videoPanelPreviewWaiting.Visible = false;
			
			// Marked running before starting so a signal-state event arriving during start is not
			// ignored; Next stays disabled until OnPreviewStarted_Implement.
			_isPreviewRunning = true;
			ButtonNextEnabled = false;
			
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "Preview_Start...");
			// The live panel's handle is both the preview target and the video window; picture and
			// audio settings are applied after starting, and sound is unmuted last.
			ServiceContainer.ApiBroker.Preview_Start( _videoPanel.Handle, false);
			
			ServiceContainer.ApiBroker.Preview_SetVideoWindow(_videoPanel.Handle);
			
			ServiceContainer.ApiBroker.Preview_SetCropping(ServiceContainer.CurrentSettingsContainer.Video_Cropping, ServiceContainer.CurrentSettingsContainer.Video_Cropping);
			ServiceContainer.ApiBroker.Video_SetBrightness( ServiceContainer.CurrentSettingsContainer.Video_Brightness );
			ServiceContainer.ApiBroker.Video_SetContrast( ServiceContainer.CurrentSettingsContainer.Video_Contrast );
			ServiceContainer.ApiBroker.Video_SetHue( ServiceContainer.CurrentSettingsContainer.Video_Hue );
			ServiceContainer.ApiBroker.Video_SetSaturation( ServiceContainer.CurrentSettingsContainer.Video_Saturation );
			
			ServiceContainer.ApiBroker.Audio_SetAnalogGain( ServiceContainer.CurrentSettingsContainer.Audio_Gain );
			
			ServiceContainer.ApiBroker.Preview_MuteSound( false );
			
			ServiceContainer.ApiBroker.TraceOut(Name, "InitPreview");
		}

		///<summary>Capture currently displayed static frame.</summary>
		public void GetSnapshot()
		{
			// Only pages with preview, or the Edit page, produce a snapshot; elsewhere the call
			// does nothing.
			ListItemWizardPage li = GetWizardNavigationPageByPageId(_currentWizardPageId);
			if( li != null )
			{
				VideoCapturePageBase page = li.Page;
				if( page != null )
				{
					if(page.ShowPreview || page.PageId == WizardPageId.Edit)
					{
						// The flag is set before the request so the bitmap event, which may arrive
						// at once, is accepted.
						_captureSnapshot = true;
						
						// Retrieve bitmap:
						if( page.PageId == WizardPageId.Edit )
						{
							ServiceContainer.ApiBroker.Player_GetSnapshot();
						}
						else
						{
							ServiceContainer.ApiBroker.Preview_GetSnapshot();
						}
					}
				}
			}
		}
		
		///<summary>Change Video panel - Preview state.</summary>
		void SetPreviewVideoSignalState(bool present)
		{
			// Ignored while preview is stopped and when any panel is missing.
			if(false == _isPreviewRunning)
				return;
			
			if(_videoPanel == null)
				return;
			
			if(_videoPanelPreviewWaiting == null)
				return;
			if(_videoPanelPreviewStopped == null)
				return;

			ServiceContainer.ApiBroker.TraceIn(Name, "SetPreviewVideoSignalState");
			ServiceContainer.ApiBroker.TraceLine(TraceLevel.Info, "SetPreviewVideoSignalState = " + present);
			
			// The three panels overlap at the same position; exactly one of them is made visible
			// below.
			_videoPanel.VideoPresent = present;

			if(present)
			{
				_videoPanel.Visible = true;
				_videoPanelPreviewWaiting.Visible = false;
				_videoPanelPreviewStopped.Visible = false;
			}
			else
			{
				_videoPanelPreviewWaiting.Visible = true;
				_videoPanel.Visible = false;
				_videoPanelPreviewStopped.Visible = false;
			}

			ServiceContainer.ApiBroker.TraceOut(Name, "SetPreviewVideoSignalState");
		}

		///<summary>Display Waiting to Preview Icon.</summary>
		public void SetPreviewWaiting(bool waiting)
		{
			if (  _videoPanel == null )
				return;
			
			if(_videoPanelPreviewWaiting == null)
				return;
			if(_videoPanelPreviewStopped == null)
				return;
			
			// Toggles only the live and stopped panels; the waiting panel's visibility is left as
			// it was.
			if(waiting)
			{
				_videoPanelPreviewStopped.Visible = true;
				_videoPanel.Visible = false;
			}
			else
			{
				_videoPanel.Visible = true;
				_videoPanelPreviewStopped.Visible = false;
			}
		}

		///<summary>Release resources.</summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the pages, context menu and fullscreen
			// form are handled in OnFormClosing.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		///<summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoCaptureFormMain));
			this._contentTableLayout = new Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel();
			this._buttonNext = new System.Windows.Forms.Button();
			this._buttonBack = new System.Windows.Forms.Button();
			this._wizardStepLabel5 = new Obvoto.BaseClasses.UI.AdvancedLabel();
			this._videoPanelContainer = new System.Windows.Forms.Panel();
			this._wizardStepLabel4 = new Obvoto.BaseClasses.UI.AdvancedLabel();
			this._statusText = new System.Windows.Forms.Label();
			this._wizardStepLabel3 = new Obvoto.BaseClasses.UI.AdvancedLabel();
			this._wizardStepLabel0 = new Obvoto.BaseClasses.UI.AdvancedLabel();
			this._wizardStepLabel2 = new Obvoto.BaseClasses.UI.AdvancedLabel();
			this._wizardStepLabel1 = new Obvoto.BaseClasses.UI.AdvancedLabel();
			this._buttonPreferences = new System.Windows.Forms.Button();
			this._pictureBoxPopup = new Obvoto.BaseClasses.UI.ImageButton();
			this._pictureBoxInfo = new Obvoto.BaseClasses.UI.ImageButton();
			this._buttonSupportAgreement = new System.Windows.Forms.Button();
			this._videoPanel = new Obvoto.BaseClasses.UI.VideoPanel();
			this._videoPanelPreviewWaiting = new Obvoto.BaseClasses.UI.VideoPanel();
			this._videoPanelPreviewStopped = new Obvoto.BaseClasses.UI.VideoPanel();
			this._contentTableLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxPopup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxInfo)).BeginInit();
			this.SuspendLayout();
			// 
			// _contentTableLayout
			// 
			this._contentTableLayout.AutoSize = true;
			this._contentTableLayout.BackColor = System.Drawing.Color.Transparent;
			this._contentTableLayout.ColumnCount = 13;
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 12F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 141F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 21F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 21F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 295F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this._contentTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this._contentTableLayout.Controls.Add(this._buttonNext, 11, 17);
			this._contentTableLayout.Controls.Add(this._buttonBack, 7, 17);
			this._contentTableLayout.Controls.Add(this._wizardStepLabel5, 1, 12);
			this._contentTableLayout.Controls.Add(this._videoPanelContainer, 6, 0);
			this._contentTableLayout.Controls.Add(this._wizardStepLabel4, 1, 10);
			this._contentTableLayout.Controls.Add(this._statusText, 7, 15);
			this._contentTableLayout.Controls.Add(this._wizardStepLabel3, 1, 8);
			this._contentTableLayout.Controls.Add(this._wizardStepLabel0, 1, 2);
			this._contentTableLayout.Controls.Add(this._wizardStepLabel2, 1, 6);
			this._contentTableLayout.Controls.Add(this._wizardStepLabel1, 1, 4);
			this._contentTableLayout.Controls.Add(this._buttonPreferences, 9, 17);
			this._contentTableLayout.Controls.Add(this._pictureBoxPopup, 2, 18);
			this._contentTableLayout.Controls.Add(this._pictureBoxInfo, 4, 18);
			this._contentTableLayout.Controls.Add(this._buttonSupportAgreement, 10, 17);
			this._contentTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this._contentTableLayout.Location = new System.Drawing.Point(0, 0);
			this._contentTableLayout.Margin = new System.Windows.Forms.Padding(0);
			this._contentTableLayout.Name = "_contentTableLayout";
			this._contentTableLayout.RowCount = 21;
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 111F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 132F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
			this._contentTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
			this._contentTableLayout.Size = new System.Drawing.Size(860, 588);
			this._contentTableLayout.TabIndex = 0;
			// 
			// _buttonNext
			// 
			this._buttonNext.AutoSize = true;
			this._buttonNext.Dock = System.Windows.Forms.DockStyle.Fill;
			this._buttonNext.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._buttonNext.Location = new System.Drawing.Point(745, 549);
			this._buttonNext.Margin = new System.Windows.Forms.Padding(0);
			this._buttonNext.Name = "_buttonNext";
			this._contentTableLayout.SetRowSpan(this._buttonNext, 3);
			this._buttonNext.Size = new System.Drawing.Size(100, 23);
			this._buttonNext.TabIndex = 10;
			this._buttonNext.Text = "VideoCaptureFormMain_ButtonNext";
			this._buttonNext.UseVisualStyleBackColor = true;
			this._buttonNext.Click += new System.EventHandler(this.ButtonNextClick);
			// 
			// _buttonBack
			// 
			this._buttonBack.AutoSize = true;
			this._buttonBack.Dock = System.Windows.Forms.DockStyle.Fill;
			this._buttonBack.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._buttonBack.Location = new System.Drawing.Point(235, 549);
			this._buttonBack.Margin = new System.Windows.Forms.Padding(0);
			this._buttonBack.Name = "_buttonBack";
			this._contentTableLayout.SetRowSpan(this._buttonBack, 3);
			this._buttonBack.Size = new System.Drawing.Size(100, 23);
			this._buttonBack.TabIndex = 8;
			this._buttonBack.Text = "VideoCaptureFormMain_ButtonBack";
			this._buttonBack.UseVisualStyleBackColor = true;
			this._buttonBack.Click += new System.EventHandler(this.ButtonBackClick);
			// 
			// _wizardStepLabel5
			// 
			this._wizardStepLabel5.AutoEllipsis = true;
			this._wizardStepLabel5.AutoSize = true;
			this._wizardStepLabel5.BackColor = System.Drawing.Color.Transparent;
			this._contentTableLayout.SetColumnSpan(this._wizardStepLabel5, 5);
			this._wizardStepLabel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this._wizardStepLabel5.FadingSteps = 5;
			this._wizardStepLabel5.Font = new System.Drawing.Font("Segoe UI", 13F);
			this._wizardStepLabel5.ForeColor = System.Drawing.Color.White;
			this._wizardStepLabel5.Location = new System.Drawing.Point(12, 316);
			this._wizardStepLabel5.Margin = new System.Windows.Forms.Padding(0);
			this._wizardStepLabel5.Name = "_wizardStepLabel5";
			this._wizardStepLabel5.Size = new System.Drawing.Size(208, 32);
			this._wizardStepLabel5.TabIndex = 5;
			this._wizardStepLabel5.Text = "VideoCaptureFormMain_WizardStep5";
			this._wizardStepLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _videoPanelContainer
			// 
			this._videoPanelContainer.BackColor = System.Drawing.Color.White;
			this._contentTableLayout.SetColumnSpan(this._videoPanelContainer, 7);
			this._videoPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._videoPanelContainer.Location = new System.Drawing.Point(220, 0);
			this._videoPanelContainer.Margin = new System.Windows.Forms.Padding(0);
			this._videoPanelContainer.Name = "_videoPanelContainer";
			this._contentTableLayout.SetRowSpan(this._videoPanelContainer, 14);
			this._videoPanelContainer.Size = new System.Drawing.Size(640, 480);
			this._videoPanelContainer.TabIndex = 6;
			// 
			// _wizardStepLabel4
			// 
			this._wizardStepLabel4.AutoEllipsis = true;
			this._wizardStepLabel4.AutoSize = true;
			this._wizardStepLabel4.BackColor = System.Drawing.Color.Transparent;
			this._contentTableLayout.SetColumnSpan(this._wizardStepLabel4, 5);
			this._wizardStepLabel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this._wizardStepLabel4.FadingSteps = 5;
			this._wizardStepLabel4.Font = new System.Drawing.Font("Segoe UI", 13F);
			this._wizardStepLabel4.ForeColor = System.Drawing.Color.White;
			this._wizardStepLabel4.Location = new System.Drawing.Point(12, 279);
			this._wizardStepLabel4.Margin = new System.Windows.Forms.Padding(0);
			this._wizardStepLabel4.Name = "_wizardStepLabel4";
			this._wizardStepLabel4.Size = new System.Drawing.Size(208, 32);
			this._wizardStepLabel4.TabIndex = 4;
			this._wizardStepLabel4.Text = "VideoCaptureFormMain_WizardStep4";
			this._wizardStepLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _statusText
			// 
			this._statusText.AutoSize = true;
			this._statusText.BackColor = System.Drawing.Color.Transparent;
			this._contentTableLayout.SetColumnSpan(this._statusText, 5);
			this._statusText.Dock = System.Windows.Forms.DockStyle.Fill;
			this._statusText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._statusText.Location = new System.Drawing.Point(235, 495);
			this._statusText.Margin = new System.Windows.Forms.Padding(0);
			this._statusText.Name = "_statusText";
			this._statusText.Size = new System.Drawing.Size(610, 49);
			this._statusText.TabIndex = 7;
			this._statusText.Text = "VideoCaptureFormMain_StatusText";
			// 
			// _wizardStepLabel3
			// 
			this._wizardStepLabel3.AutoEllipsis = true;
			this._wizardStepLabel3.AutoSize = true;
			this._wizardStepLabel3.BackColor = System.Drawing.Color.Transparent;
			this._contentTableLayout.SetColumnSpan(this._wizardStepLabel3, 5);
			this._wizardStepLabel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this._wizardStepLabel3.FadingSteps = 5;
			this._wizardStepLabel3.Font = new System.Drawing.Font("Segoe UI", 13F);
			this._wizardStepLabel3.ForeColor = System.Drawing.Color.White;
			this._wizardStepLabel3.Location = new System.Drawing.Point(12, 242);
			this._wizardStepLabel3.Margin = new System.Windows.Forms.Padding(0);
			this._wizardStepLabel3.Name = "_wizardStepLabel3";
			this._wizardStepLabel3.Size = new System.Drawing.Size(208, 32);
			this._wizardStepLabel3.TabIndex = 3;
			this._wizardStepLabel3.Text = "VideoCaptureFormMain_WizardStep3";
			this._wizardStepLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _wizardStepLabel0
			// 
			this._wizardStepLabel0.AutoEllipsis = true;
			this._wizardStepLabel0.AutoSize = true;
			this._wizardStepLabel0.BackColor = System.Drawing.Color.Transparent;
			this._contentTableLayout.SetColumnSpan(this._wizardStepLabel0, 5);
			this._wizardStepLabel0.Dock = System.Windows.Forms.DockStyle.Fill;
			this._wizardStepLabel0.FadingSteps = 5;
			this._wizardStepLabel0.Font = new System.Drawing.Font("Segoe UI", 13F);
			this._wizardStepLabel0.ForeColor = System.Drawing.Color.White;
			this._wizardStepLabel0.Location = new System.Drawing.Point(12, 131);
			this._wizardStepLabel0.Margin = new System.Windows.Forms.Padding(0);
			this._wizardStepLabel0.Name = "_wizardStepLabel0";
			this._wizardStepLabel0.Size = new System.Drawing.Size(208, 32);
			this._wizardStepLabel0.TabIndex = 0;
			this._wizardStepLabel0.Text = "VideoCaptureFormMain_WizardStep0";
			this._wizardStepLabel0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _wizardStepLabel2
			// 
			this._wizardStepLabel2.AutoEllipsis = true;
			this._wizardStepLabel2.AutoSize = true;
			this._wizardStepLabel2.BackColor = System.Drawing.Color.Transparent;
			this._contentTableLayout.SetColumnSpan(this._wizardStepLabel2, 5);
			this._wizardStepLabel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this._wizardStepLabel2.FadingSteps = 5;
			this._wizardStepLabel2.Font = new System.Drawing.Font("Segoe UI", 13F);
			this._wizardStepLabel2.ForeColor = System.Drawing.Color.White;
			this._wizardStepLabel2.Location = new System.Drawing.Point(12, 205);
			this._wizardStepLabel2.Margin = new System.Windows.Forms.Padding(0);
			this._wizardStepLabel2.Name = "_wizardStepLabel2";
			this._wizardStepLabel2.Size = new System.Drawing.Size(208, 32);
			this._wizardStepLabel2.TabIndex = 2;
			this._wizardStepLabel2.Text = "VideoCaptureFormMain_WizardStep2";
			this._wizardStepLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _wizardStepLabel1
			// 
			this._wizardStepLabel1.AutoEllipsis = true;
			this._wizardStepLabel1.AutoSize = true;
			this._wizardStepLabel1.BackColor = System.Drawing.Color.Transparent;
			this._contentTableLayout.SetColumnSpan(this._wizardStepLabel1, 5);
			this._wizardStepLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._wizardStepLabel1.FadingSteps = 5;
			this._wizardStepLabel1.Font = new System.Drawing.Font("Segoe UI", 13F);
			this._wizardStepLabel1.ForeColor = System.Drawing.Color.White;
			this._wizardStepLabel1.Location = new System.Drawing.Point(12, 168);
			this._wizardStepLabel1.Margin = new System.Windows.Forms.Padding(0);
			this._wizardStepLabel1.Name = "_wizardStepLabel1";
			this._wizardStepLabel1.Size = new System.Drawing.Size(208, 32);
			this._wizardStepLabel1.TabIndex = 1;
			this._wizardStepLabel1.Text = "VideoCaptureFormMain_WizardStep1";
			this._wizardStepLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _buttonPreferences
			// 
			this._buttonPreferences.AutoSize = true;
			this._buttonPreferences.Dock = System.Windows.Forms.DockStyle.Fill;
			this._buttonPreferences.Font = new System.Drawing.Font("Segoe UI", 9F);
			this._buttonPreferences.Location = new System.Drawing.Point(350, 549);
			this._buttonPreferences.Margin = new System.Windows.Forms.Padding(0);
			this._buttonPreferences.Name = "_buttonPreferences";
			this._contentTableLayout.SetRowSpan(this._buttonPreferences, 3);
			this._buttonPreferences.Size = new System.Drawing.Size(100, 23);
			this._buttonPreferences.TabIndex = 9;
			this._buttonPreferences.Text = "VideoCaptureFormMain_ButtonPreferences";
			this._buttonPreferences.UseVisualStyleBackColor = true;
			this._buttonPreferences.Click += new System.EventHandler(this.ButtonPreferencesClick);
			// 
			// _pictureBoxPopup
			// 
			this._pictureBoxPopup.Cursor = System.Windows.Forms.Cursors.Hand;
			this._pictureBoxPopup.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pictureBoxPopup.ImagePushed = global::VideoCapture.Properties.Resources.btn_config_pressed;
			this._pictureBoxPopup.ImageRegular = global::VideoCapture.Properties.Resources.btn_config_normal;
			this._pictureBoxPopup.Location = new System.Drawing.Point(153, 550);
			this._pictureBoxPopup.Margin = new System.Windows.Forms.Padding(0);
			this._pictureBoxPopup.Name = "_pictureBoxPopup";
			this._pictureBoxPopup.Size = new System.Drawing.Size(21, 21);
			this._pictureBoxPopup.TabIndex = 13;
			this._pictureBoxPopup.TabStop = false;
			this._pictureBoxPopup.Click += new System.EventHandler(this.OpenPopupMenu);
			// 
			// _pictureBoxInfo
			// 
			this._pictureBoxInfo.Cursor = System.Windows.Forms.Cursors.Hand;
			this._pictureBoxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pictureBoxInfo.ImagePushed = global::VideoCapture.Properties.Resources.btn_about_pressed;
			this._pictureBoxInfo.ImageRegular = global::VideoCapture.Properties.Resources.btn_about_normal;
			this._pictureBoxInfo.Location = new System.Drawing.Point(184, 550);
			this._pictureBoxInfo.Margin = new System.Windows.Forms.Padding(0);
			this._pictureBoxInfo.Name = "_pictureBoxInfo";
			this._pictureBoxInfo.Size = new System.Drawing.Size(21, 21);
			this._pictureBoxInfo.TabIndex = 14;
			this._pictureBoxInfo.TabStop = false;
			this._pictureBoxInfo.Click += new System.EventHandler(this.ButtonInfoClick);
			// 
			// _buttonSupportAgreement
			// 
			this._buttonSupportAgreement.AutoSize = true;
			this._buttonSupportAgreement.Dock = System.Windows.Forms.DockStyle.Fill;
			this._buttonSupportAgreement.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._buttonSupportAgreement.ForeColor = System.Drawing.Color.Maroon;
			this._buttonSupportAgreement.Location = new System.Drawing.Point(450, 549);
			this._buttonSupportAgreement.Margin = new System.Windows.Forms.Padding(0);
			this._buttonSupportAgreement.Name = "_buttonSupportAgreement";
			this._contentTableLayout.SetRowSpan(this._buttonSupportAgreement, 3);
			this._buttonSupportAgreement.Size = new System.Drawing.Size(295, 23);
			this._buttonSupportAgreement.TabIndex = 15;
			this._buttonSupportAgreement.Text = "VideoCaptureFormMain_ButtonSupportAgreement";
			this._buttonSupportAgreement.UseVisualStyleBackColor = true;
			this._buttonSupportAgreement.Click += new System.EventHandler(this.ButtonSupportAgreementClick);
			// 
			// _videoPanel
			// 
			this._videoPanel.BackColor = System.Drawing.Color.Black;
			this._videoPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._videoPanel.ForeColor = System.Drawing.Color.White;
			this._videoPanel.Location = new System.Drawing.Point(320, 20);
			this._videoPanel.Name = "_videoPanel";
			this._videoPanel.Size = new System.Drawing.Size(440, 330);
			this._videoPanel.TabIndex = 1;
			this._videoPanel.VideoPresent = false;
			this._videoPanel.Visible = false;
			this._videoPanel.OnUpdateVideoWindow += new Obvoto.BaseClasses.IntPtrDelegate(this.OnUpdateVideoWindow);
			this._videoPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnVideoPanelDoubleClick);
			this._videoPanel.OnRedrawVideoWindow += new System.Windows.Forms.MethodInvoker(this.OnRedrawVideoWindow);
			this._videoPanel.OnDisplayModeChanged += new System.Windows.Forms.MethodInvoker(this.OnDisplayModeChanged);
			// 
			// _videoPanelPreviewWaiting
			// 
			this._videoPanelPreviewWaiting.BackColor = System.Drawing.Color.Black;
			this._videoPanelPreviewWaiting.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_videoPanelPreviewWaiting.BackgroundImage")));
			this._videoPanelPreviewWaiting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._videoPanelPreviewWaiting.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._videoPanelPreviewWaiting.ForeColor = System.Drawing.Color.White;
			this._videoPanelPreviewWaiting.Location = new System.Drawing.Point(320, 20);
			this._videoPanelPreviewWaiting.Name = "_videoPanelPreviewWaiting";
			this._videoPanelPreviewWaiting.Size = new System.Drawing.Size(440, 330);
			this._videoPanelPreviewWaiting.TabIndex = 1;
			this._videoPanelPreviewWaiting.VideoPresent = false;
			this._videoPanelPreviewWaiting.Visible = false;
			this._videoPanelPreviewWaiting.OnUpdateVideoWindow += new Obvoto.BaseClasses.IntPtrDelegate(this.OnUpdateVideoWindow);
			this._videoPanelPreviewWaiting.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnVideoPanelDoubleClick);
			this._videoPanelPreviewWaiting.OnRedrawVideoWindow += new System.Windows.Forms.MethodInvoker(this.OnRedrawVideoWindow);
			this._videoPanelPreviewWaiting.OnDisplayModeChanged += new System.Windows.Forms.MethodInvoker(this.OnDisplayModeChanged);
			// 
			// _videoPanelPreviewStopped
			// 
			this._videoPanelPreviewStopped.BackColor = System.Drawing.Color.Black;
			this._videoPanelPreviewStopped.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_videoPanelPreviewStopped.BackgroundImage")));
			this._videoPanelPreviewStopped.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._videoPanelPreviewStopped.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._videoPanelPreviewStopped.ForeColor = System.Drawing.Color.White;
			this._videoPanelPreviewStopped.Location = new System.Drawing.Point(320, 20);
			this._videoPanelPreviewStopped.Name = "_videoPanelPreviewStopped";
			this._videoPanelPreviewStopped.Size = new System.Drawing.Size(440, 330);
			this._videoPanelPreviewStopped.TabIndex = 1;
			this._videoPanelPreviewStopped.VideoPresent = false;
			this._videoPanelPreviewStopped.Visible = false;
			this._videoPanelPreviewStopped.OnUpdateVideoWindow += new Obvoto.BaseClasses.IntPtrDelegate(this.OnUpdateVideoWindow);
			this._videoPanelPreviewStopped.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnVideoPanelDoubleClick);
			this._videoPanelPreviewStopped.OnRedrawVideoWindow += new System.Windows.Forms.MethodInvoker(this.OnRedrawVideoWindow);
			this._videoPanelPreviewStopped.OnDisplayModeChanged += new System.Windows.Forms.MethodInvoker(this.OnDisplayModeChanged);
			// 
			// VideoCaptureFormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = global::VideoCapture.Properties.Resources.img_bgTop;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(860, 588);
			this.Controls.Add(this._videoPanel);
			this.Controls.Add(this._videoPanelPreviewWaiting);
			this.Controls.Add(this._videoPanelPreviewStopped);
			this.Controls.Add(this._contentTableLayout);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "VideoCaptureFormMain";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "VideoCaptureFormMain_Title";
			this._contentTableLayout.ResumeLayout(false);
			this._contentTableLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxPopup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxInfo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Designer component container, disposed in Dispose when present.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		///<summary>Pageset type used in order to have a collection of Page instances as well as their associated GUI.</summary>
		private sealed class ListItemWizardPage
		{
			/// <summary>
			/// The wizard page; navigation reads its PageId, ShowPreview and ShowMessageNoDevice.
			/// </summary>
			public VideoCapturePageBase Page;
			/// <summary>
			/// Step label highlighted through FadeFont while its page is current.
			/// </summary>
			public AdvancedLabel Header;
			
			public ListItemWizardPage(VideoCapturePageBase page, AdvancedLabel header)
			{
				Page = page;
				Header = header;
			}
		}

		#region GUI control declarations

		private AdvancedTableLayoutPanel _contentTableLayout;
		private AdvancedLabel _wizardStepLabel0;
		private AdvancedLabel _wizardStepLabel1;
		private AdvancedLabel _wizardStepLabel2;
		private AdvancedLabel _wizardStepLabel3;
		private AdvancedLabel _wizardStepLabel4;
		private AdvancedLabel _wizardStepLabel5;
		/// <summary>
		/// 640x480 host for the wizard pages; its left edge sits at x 220, the sum of the first six
		/// column widths.
		/// </summary>
		private System.Windows.Forms.Panel _videoPanelContainer;
		private System.Windows.Forms.Button _buttonNext;
		private System.Windows.Forms.Button _buttonBack;
		private System.Windows.Forms.Button _buttonPreferences;
		private System.Windows.Forms.Label _statusText;
		/// <summary>
		/// The live panel and the two placeholder panels are children of the form itself, not of
		/// the container, which is why CalculateAspectRatio adds the container's Left.
		/// </summary>
		private VideoPanel _videoPanel;
		private VideoPanel _videoPanelPreviewWaiting;
		private VideoPanel _videoPanelPreviewStopped;
		
		private System.Windows.Forms.Button _buttonSupportAgreement;
		private ImageButton _pictureBoxPopup;
		private ImageButton _pictureBoxInfo;
		
		#endregion
		
		private delegate void Local_DeviceResponse_Delegate(VideoCapture_DeviceResponse deviceResponse);
	}
}
