/*
 * Boots the video capture application and tears it down again. At startup it installs crash
 * handlers, registers the translation tables, allows only one running instance, loads settings,
 * checks prerequisites, offers updates and initializes the shared capture device; if any of these
 * fail it shows a help or error message and exits. A successful start wires tracing into the
 * device and starts a background thread for crash reporting and uploads and one that dumps system
 * info to the log. It also starts a keep-awake timer, waits for a device if none is plugged in,
 * warns about an old driver and runs the main form. Teardown stops threads and timer, disposes
 * settings, unhooks tracing and releases the device. The silent init and silent release switches
 * suppress every dialog and the main window.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Media;
using VideoCapture;
using VideoCapture.Properties;
using VideoCapture.VideoCaptureUI;
using Obvoto.VideoCapture;
using Obvoto.BaseClasses;
using Obvoto.BaseClasses.UI;
using Obvoto.BaseClasses.AutoUpdate;
using Obvoto.BaseClasses.Localization;
using Microsoft.WindowsAPICodePack.ApplicationServices;
using Microsoft.WindowsAPICodePack.Shell;
using Localization = VideoCapture.Localization;

static class VideoCapture_Program
{
	///***********************************************************************
	/// Obvoto Video Capture SPECIFIC:
	///***********************************************************************
	private static VideoCaptureApiEx	mDevice			= new VideoCaptureApiEx();
	/// <summary>
	/// Main creates this named mutex already owned; keeping it in a static field keeps it alive,
	/// and so the single-instance lock held, for the whole run.
	/// </summary>
	private static Mutex				mSingleInstance_Mutex = null;

	///***********************************************************************
	/// LOCALIZATION:
	///***********************************************************************
	private static LocalizationManager	mLocalizationManager = new LocalizationManager(false);

	///***********************************************************************
	/// SETTINGS:
	///***********************************************************************
	private static SettingsContainer	mSettings		= new SettingsContainer();

	///***********************************************************************
	/// UI
	///***********************************************************************
	private static VideoCaptureMessageNoDevice	mForm_NoDevice			= null;

	///***********************************************************************
	/// BACKGROUND THREADS:
	///***********************************************************************
	private static System.Threading.Timer				mTimer_PreventSleep_Start		= null;

	/// <summary>
	/// Shared capture API used by the rest of the program; the field is assigned only at type
	/// initialization and never replaced.
	/// </summary>
	public static VideoCaptureApiEx Device
	{
		get { return mDevice; }
	}

	/// <summary>
	/// Main sets the backing field to null during teardown, so reads after that return null.
	/// </summary>
	public static SettingsContainer Settings
	{
		get { return mSettings; }
	}

	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
	private static void Main(String [] commandLine)
	{
		// Routes exceptions on the UI thread to Application.ThreadException instead of ending the
		// process; it must run before any window or message box is created.
		Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

		///***********************************************************************
		/// CRASH REPORTING:
		///***********************************************************************
		AppDomain.CurrentDomain.UnhandledException	+= new UnhandledExceptionEventHandler(Program_UnhandledException);
		// Both handlers write a dump, an event log entry and trace lines through HandleException,
		// then show the generic startup error box.
		Application.ThreadException					+= new ThreadExceptionEventHandler(Program_ThreadException);

		// The silent switches are read first because they decide, step by step, whether any dialog
		// may be shown.
		bool bSilentInitializeMode = Common.CommandLineIncludes(
			commandLine,
			VideoCaptureGlobals.COMMAND_LINE_ARG_SILENT_INIT);
		bool bSilentReleaseMode = Common.CommandLineIncludes(
			commandLine,
			VideoCaptureGlobals.COMMAND_LINE_ARG_SILENT_RELEASE);

		// Must precede the first window, which may be the single-instance message box a few steps
		// below.
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);

		///***********************************************************************
		/// SERVER PROTOCOL:
		///***********************************************************************
		try
		{
			//newer .Net framework has a higher default for the DefaultConnectionLimit,
			//just rebaseline to 10
			ServicePointManager.DefaultConnectionLimit = 10;
		}
		catch (Exception /*ex*/)
		{
			//ignore
		}

		///***********************************************************************
		/// LOCALIZATION: Initialize, Setup language files:
		///***********************************************************************
		Loc.SetManager(mLocalizationManager);
		// Languages are registered before the single-instance check because its message already
		// comes from Loc.GetString.
		Loc.AddLanguage("Chinese (traditional)", Localization.Strings_Chinese.all);
		Loc.AddLanguage("Chinese (simplified)", Localization.Strings_Chinese.all);
		Loc.AddLanguage("Danish", Localization.Strings_Danish.all);
		Loc.AddLanguage("Dutch", Localization.Strings_Dutch.all);
		Loc.AddLanguage("English", Localization.Strings_English.all);
		Loc.AddLanguage("French", Localization.Strings_French.all);
		Loc.AddLanguage("German", Localization.Strings_German.all);
		Loc.AddLanguage("Italian", Localization.Strings_Italian.all);
		Loc.AddLanguage("Japanese", Localization.Strings_Japanese.all);
		Loc.AddLanguage("Portuguese (Portugal)", Localization.Strings_Portuguese_Portugal.all);
		Loc.AddLanguage("Portuguese (Brazil)", Localization.Strings_Portuguese_Brazil.all);
		Loc.AddLanguage("Russian", Localization.Strings_Russian.all);
		Loc.AddLanguage("Spanish", Localization.Strings_Spanish.all);
		Loc.AddLanguage("Swedish", Localization.Strings_Swedish.all);

		///***********************************************************************
		/// MULTIPLE-INSTANCE: Test for Single-Instance:
		///***********************************************************************
		bool bCreateNewMutex;
		// The out flag is true only if this process created the named mutex; a second process gets
		// false here.
		mSingleInstance_Mutex = new Mutex(true, "Obvoto.VideoCaptureMutex", out bCreateNewMutex);
		// Both the new mutex and Common.LockInstance must succeed; failure of either counts as
		// another instance running.
		bCreateNewMutex = bCreateNewMutex && Common.LockInstance("Obvoto.VideoCaptureMutex");
		if (bCreateNewMutex == false)
		{
			// In silent modes a second instance exits quietly, with no dialog.
			if (bSilentInitializeMode == false &&
				bSilentReleaseMode == false)
			{
				String strMessage = String.Format(Loc.GetString("VideoCaptureMsgAnotherInstanceIsRunning"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
				AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureStringCancel"), MessageBoxIcon.Error);
			}

			// Exits before settings are loaded, so the running instance's files and device are
			// left untouched.
			return;
		}

		///***********************************************************************
		/// INITIALIZE SETTINGS:
		///***********************************************************************
		if (!mSettings.Initialize())
			return;

		// Set Apps Language:
		bool bOk = true;
		// If the stored language is not one of those registered, the manager keeps its current
		// language and that name is written back, so the setting matches what is shown.
		if (Loc.SetLanguage(mSettings.Application_Language) == false)
			mSettings.Application_Language = Loc.GetLanguage();

		///***********************************************************************
		/// BETA:
		///***********************************************************************
		bool bBeta = Common.CommandLineIncludes(commandLine, VideoCaptureGlobals.COMMAND_LINE_ARG_BETA);

		///***********************************************************************
		/// CHECK PREREQUISITES:
		///***********************************************************************
		bool bMsXmlInstalled = false;
		// In silent modes the checks are skipped, leaving bOk true and both check flags false; the
		// failure branch below shows no dialog in these modes anyway.
		if (bSilentInitializeMode == false &&
			bSilentReleaseMode == false)
		{
			try
			{
				// The result is kept separately so the failure branch can tell a missing XML
				// component from a later failure.
				bOk = VideoCapture_Program.mDevice.CheckMsXmlInstalled();
				bMsXmlInstalled = bOk;
			}
			catch (Exception ex)
			{
				bOk = false;
				// If the check throws, bMsXmlInstalled stays false, so after this generic box the
				// failure branch also offers the XML install help.
				HandleException(ex);
				String strMessage = String.Format(Loc.GetString("VideoCaptureMsgErrorApplicationStartup"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
				AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureStringCancel"), MessageBoxIcon.Error);
			}
		}

		///***********************************************************************
		/// CHECK AUDIO DEVICES:
		///***********************************************************************
		bool bAudioDeviceAvailable = false;
		// Runs only after the XML check passed; a failed XML check leaves bAudioDeviceAvailable
		// false, but the failure branch tests the XML flag first, so no audio help is shown then.
		if (bOk &&
			bSilentInitializeMode == false &&
			bSilentReleaseMode == false)
		{
			try
			{
				bOk = VideoCapture_Program.mDevice.CheckAudioDeviceAvailable();
				bAudioDeviceAvailable = bOk;
			}
			catch (Exception ex)
			{
				bOk = false;
				HandleException(ex);
				String strMessage = String.Format(Loc.GetString("VideoCaptureMsgErrorApplicationStartup"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
				AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureStringCancel"), MessageBoxIcon.Error);
			}
		}

		///***********************************************************************
		/// AUTOUPDATE:
		///***********************************************************************
		if (bOk &&
			bSilentInitializeMode == false &&
			bSilentReleaseMode == false)
		{
			// The beta switch drives both the restart-as-admin and need-upgrade arguments, so
			// without it they are both false.
			bool bRestart = AutomaticUpdateCheck(bBeta, bBeta);
			if (bRestart)
			{
				// When the update check asks for a restart, settings are disposed with false, the
				// same value teardown uses in silent modes, and Main exits before the device is
				// initialized.
				mSettings.Dispose(false);
				return;
			}
		}

		///***********************************************************************
		/// INITIALIZE THE DEVICE:
		///***********************************************************************
		if (bOk)
		{
			// The default movie name comes from the active language, so it depends on SetLanguage
			// having run above.
			mSettings.MovieName = Loc.GetString("VideoCaptureDefaultMovieName");
			try
			{
				// Device initialization also runs in both silent modes; for silent init mode this
				// is the only real work done.
				bOk = VideoCapture_Program.mDevice.Initialize(2, VideoCapture_Program.mSettings.LogFilePath);
				if (bOk)
				{
					// Forcing YUY2 preview is applied only after the device has initialized
					// successfully.
					if (mSettings.Preview_ForceYUY2)
					{
						mDevice.SetForceYUY2(true);
					}
				}
			}
			catch (Exception ex)
			{
				bOk = false;
				HandleException(ex);
				String strMessage = String.Format(Loc.GetString("VideoCaptureMsgErrorApplicationStartup"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
				AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureStringCancel"), MessageBoxIcon.Error);
			}
		}

		///***********************************************************************
		/// RELEASE DEVICE:
		///***********************************************************************
		if (bOk == false)
		{
			// The device is released on every failure path, whichever step failed and in any mode.
			mDevice.Release();

			if (bSilentInitializeMode == false &&
				bSilentReleaseMode == false)
			{
				// Help is chosen in order: missing XML component, then no audio device, then a
				// generic error. For example, XML present and audio present but device init failed
				// leads to the generic box.
				if (bMsXmlInstalled == false)
				{
					DialogResult result = AdvancedMessageBox.Show(VideoCaptureGlobals.PRODUCT_NAME_LONG, Loc.GetString("VideoCaptureMsgHelpInstallMsXml"), Loc.GetString("VideoCaptureStringGotoGetistati"), Loc.GetString("VideoCaptureMsgButtonYes"), Loc.GetString("VideoCaptureMsgButtonNo"), MessageBoxIcon.Error);
					// OK opens the help page through the shell and returns; any other answer falls
					// through to the common return below.
					if (result == DialogResult.OK)
					{
						System.Diagnostics.Process.Start(Loc.GetString("VideoCaptureUrlHelpInstallMsXml"));
						return;
					}
				}
				else
				{
					if (bAudioDeviceAvailable == false)
					{
						DialogResult result = AdvancedMessageBox.Show(VideoCaptureGlobals.PRODUCT_NAME_LONG, Loc.GetString("VideoCaptureMsgHelpEnableAudio"), Loc.GetString("VideoCaptureStringHelpEnableAudioTitle"), Loc.GetString("VideoCaptureStringGotoUrl"), Loc.GetString("VideoCaptureMsgButtonNo"), MessageBoxIcon.Error);
						if (result == DialogResult.OK)
						{
							System.Diagnostics.Process.Start("http://www.capturevendor.example/support/supporttopic.epl?sup_id=msxml_visca2&context");
							return;
						}
					}
					else
					{
						String strMessage = String.Format(Loc.GetString("VideoCaptureMsgErrorApplicationStartup"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
						AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureStringCancel"), MessageBoxIcon.Error);
					}
				}
			}

			// Every failed startup ends here, so none of the threads, timers or trace hooks below
			// are ever set up.
			return;
		}

		///***********************************************************************
		/// VERBOSE LOG OUTPUT:
		///***********************************************************************
		mDevice.TraceSetVerboseLevel(mSettings.Debug_TraceLevel);
		// Trace events from the shared Log are forwarded to the device's tracing; teardown removes
		// them with new delegates for the same methods, which .NET treats as equal.
		Log.Instance.OnTraceInit	+= new VoidDelegate(mDevice.TraceInit);
		Log.Instance.OnTraceTerminate	+= new VoidDelegate(mDevice.TraceTerminate);
		Log.Instance.OnTraceIn		+= new Log.TraceInOutDelegate(mDevice.TraceIn);
		Log.Instance.OnTraceOut		+= new Log.TraceInOutDelegate(mDevice.TraceOut);
		Log.Instance.OnTraceLine	+= new Log.TraceLineDelegate(mDevice.TraceLine);
		// Paired with the TraceOut call at the very end of Main.
		mDevice.TraceIn("VCAPP", "Main");

		if (bSilentInitializeMode)
		{
			mDevice.TraceLine(TraceLevel.Info, "Silent Initialization Mode - Just initializing the device!");
		}

		///***********************************************************************
		/// SILENT RELEASE MODE: Backup ini file:
		///***********************************************************************
		if (bSilentReleaseMode)
		{
			// Silent release mode copies the settings file into a backup folder beside it,
			// replacing any earlier backup.
			mDevice.TraceLine(TraceLevel.Info, "Silent Release Mode - Backing up driver");

			string strIniFileName = VideoCaptureGlobals.SETTINGS_FILENAME;
			string strIniBackupFolderName = VideoCaptureGlobals.SETTINGS_BACKUPFOLDER_NAME;
			string strCurrentWorkingDirectory = "";
			string strCurrentSettingsFilePath = "";
			string strBackupPath = "";
			string strIniFolderPath = "";

			// If the settings path cannot be resolved or the file does not exist, no backup is
			// made, but the read-only clearing below still runs.
			if (VideoCapture_Program.mSettings.GetSettingsPath(out strCurrentSettingsFilePath, out strCurrentWorkingDirectory))
			{
				if (File.Exists(strCurrentSettingsFilePath))
				{
					strIniFolderPath = Path.GetDirectoryName(strCurrentSettingsFilePath);
					strBackupPath = Path.Combine(strIniFolderPath, strIniBackupFolderName);

					// A failed folder creation is ignored; the Directory.Exists check below then
					// skips the copy.
					if (!Directory.Exists(strBackupPath))
					{
						try
						{
							Directory.CreateDirectory(strBackupPath);
						}
						catch (Exception)
						{
							//ignore
						}
					}

					string strBackupFilePath = Path.Combine(strBackupPath, strIniFileName);
					if (Directory.Exists(strBackupPath))
					{
						// The old backup is deleted first because File.Copy without overwrite
						// throws when the target exists; if the delete fails, the next check skips
						// the copy and the old backup remains.
						if (File.Exists(strBackupFilePath))
						{
							try
							{
								File.Delete(strBackupFilePath);
							}
							catch (Exception)
							{
								//ignore
							}
						}
						if (!File.Exists(strBackupFilePath))
						{
							try
							{
								File.Copy(strCurrentSettingsFilePath, strBackupFilePath);
							}
							catch (Exception)
							{
								//ignore
							}
						}
					}
				}
			}
			// Runs in silent release mode whether or not the backup succeeded.
			ClearInstalledFileReadOnly();
		}

		///***********************************************************************
		/// BACKGROUND THREAD: Crash Reporting, System Info & Misc. Upload:
		///***********************************************************************
		mDevice.TraceLine(TraceLevel.Info, "Starting background thread: 'Crash Reporting, System Info & Misc. Upload'...");
		// A default foreground thread; Main aborts it during teardown if it is still running.
		Thread t = new Thread(ReportThreadProc);
		t.Start();

		///***********************************************************************
		/// BACKGROUND THREAD: Dump Current System Info to Log-File:
		///***********************************************************************
		mDevice.TraceLine(TraceLevel.Info, "Starting background thread: 'Dump Current System Info to Log-File'...");
		Thread t2 = new Thread(SystemInfoThreadProc);
		// The apartment state must be set before Start; it cannot be changed once the thread runs.
		t2.SetApartmentState(System.Threading.ApartmentState.STA);
		t2.Start();
		
		///***********************************************************************
		/// OBVOTO.COM SYSTEM-INFO UPLOAD:
		///***********************************************************************
		SystemInfo.ReportSystemInfoToObvotoServerAsync("http://www.capturevendor.example/tracking/ecm/v2/softwareTracking.epl", new TimeSpan(24, 0, 0));

		///***********************************************************************
		/// START PERIODIC TIMER:
		///***********************************************************************
		mDevice.TraceLine(TraceLevel.Info, "Start PeriodicTimer..");
		// Due time 0 fires PreventSleepSystem at once, then every 10 * 1000 ms = 10 s, on a
		// thread-pool thread.
		mTimer_PreventSleep_Start = new System.Threading.Timer(new TimerCallback(PreventSleepSystem), null, 0, 10 * 1000);
		// The handler only writes the new power mode to the trace.
		Microsoft.Win32.SystemEvents.PowerModeChanged					+= new Microsoft.Win32.PowerModeChangedEventHandler(PowerModeChanged);

		///***********************************************************************
		/// HANDLE NO DEVICE:
		///***********************************************************************
		if (mDevice.Device_GetCount() <= 0 &&
			bSilentInitializeMode == false &&
			bSilentReleaseMode == false)
		{
			// Subscribed before the dialog opens so a device plugged in while it is shown can
			// close it; the handler stays attached for the rest of the run.
			mDevice.DeviceAdded	+= new VideoCaptureApiEx.DeviceInfoData_Delegate(mDevice_DeviceAdded);

			mDevice.TraceLine(TraceLevel.Warning, "No Video Capture devices connected!");
			mForm_NoDevice = new VideoCaptureMessageNoDevice();
			mForm_NoDevice.StartPosition = FormStartPosition.CenterScreen;
			// Blocks until the user closes the dialog or the device-added handler closes it.
			mForm_NoDevice.ShowDialog();
			mForm_NoDevice.Dispose();
			// Clearing the field makes later device-added events skip the dialog logic.
			mForm_NoDevice = null;
		}

		///***********************************************************************
		/// CHECK MINIMUM DRIVER VERSION NEEDED:
		///***********************************************************************
		bOk = (mDevice.Device_GetCount() > 0);

		// bOk is recomputed from the device count, so closing the dialog with still no device
		// skips the main form; in silent modes zero devices also gives false.
		if (bOk &&
			bSilentInitializeMode == false &&
			bSilentReleaseMode == false)
		{
			VideoCapture_Program.mDevice.TraceLine(TraceLevel.Info, "Check Installed Driver Version...");

			StringBuilder strBuilder_Driver_Installed_Version	= new StringBuilder();
			StringBuilder strBuilder_Driver_Included_Version	= new StringBuilder();
			// Fills two buffers of capacity 256 with the installed driver version and the version
			// shipped with the program, for the device index stored in settings.
			bool bReturn_GetDriverVersion = mDevice.Device_GetDriverVersion(
				mSettings.Device_Index,
				strBuilder_Driver_Installed_Version, 256,
				strBuilder_Driver_Included_Version, 256);
			if (bReturn_GetDriverVersion)
			{
				try
				{
					// A string that is not a valid version throws here; the outer catch logs it
					// and startup continues without a prompt.
					Version version_Driver_Installed_Version	= new Version(strBuilder_Driver_Installed_Version.ToString());
					Version version_Driver_Included_Version		= new Version(strBuilder_Driver_Included_Version.ToString());
					if (version_Driver_Included_Version.CompareTo(version_Driver_Installed_Version) > 0)
					{
						mDevice.TraceLine(TraceLevel.Warning, "Need Installed Driver Version " + version_Driver_Included_Version + " but found Installed Driver Version " + version_Driver_Installed_Version);

						String strMessage = String.Format(Loc.GetString("VideoCaptureMsgInstalledDriverVersion"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
						DialogResult result = AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureMsgButtonYes"), Loc.GetString("VideoCaptureMsgButtonNo"), MessageBoxIcon.Exclamation);
						if (result == DialogResult.OK)
						{
							try
							{
								mDevice.TraceLine(TraceLevel.Info, "User accepted");
								System.Diagnostics.Process.Start(Loc.GetString("VideoCaptureUrlDriverUpdate"));
								// Accepting opens the driver update page and skips the main form;
								// declining, or a failed Process.Start, leaves bOk true and the
								// app starts normally.
								bOk = false;
							}
							catch (Exception ex)
							{
								mDevice.TraceLine(TraceLevel.Error, ex.Message);
							}
						}
					}
				}
				catch (Exception ex)
				{
					mDevice.TraceLine(TraceLevel.Error, ex.Message);
				}
			}
		}

		///***********************************************************************
		/// START PERIODIC TIMER:
		///***********************************************************************
		mDevice.TraceLine(TraceLevel.Info, "Start PeriodicTimer..");
		mTimer_PreventSleep_Start = new System.Threading.Timer(new TimerCallback(PreventSleepSystem), null, 0, 10000);
		Microsoft.Win32.SystemEvents.PowerModeChanged					+= new Microsoft.Win32.PowerModeChangedEventHandler(PowerModeChanged);

		///***********************************************************************
		/// START THE APPLICATION:
		///***********************************************************************
		if (bOk)
		{
			mDevice.TraceLine(TraceLevel.Info, "Start Video-Capture Application...");
			// The main form is built in silent modes too, but only disposed there, never shown.
			VideoCaptureFormMain form_MainWindow = new VideoCaptureFormMain();
			mDevice.TraceLine(TraceLevel.Info, "Start Video-Capture at WindowsForms-Object " + form_MainWindow.Name + ".");
			if (bSilentInitializeMode == false &&
				bSilentReleaseMode == false)
			{
				try
				{
					// Blocks until the main form closes; the form is disposed only on this normal
					// path.
					Application.Run(form_MainWindow);
					form_MainWindow.Dispose();
					form_MainWindow = null;
				}
				catch (Exception ex)
				{
					// An exception escaping the message loop is logged and shown, then teardown
					// continues.
					HandleException(ex);
					String strMessage = String.Format(Loc.GetString("VideoCaptureMsgErrorApplicationStartup"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
					AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureStringCancel"), MessageBoxIcon.Error);
				}
			}
			else
			{
				if (form_MainWindow != null)
				{
					form_MainWindow.Dispose();
					form_MainWindow = null;
				}
			}
		}

		///***********************************************************************
		/// KILL BACKGROUND THREAD: Crash Reporting, System Info & Misc. Upload:
		///***********************************************************************
		if (t != null &&
			t.IsAlive)
		{
			mDevice.TraceLine(TraceLevel.Info, "Killing Background Thread: 'Crash Reporting, System Info & Misc. Upload'...");
			// Aborting raises ThreadAbortException in the thread, which ReportThreadProc keeps out
			// of crash handling.
			t.Abort();
			t = null;
		}

		if (t2 != null &&
			t2.IsAlive)
		{
			mDevice.TraceLine(TraceLevel.Info, "Killing Background Thread: 'Dump Current System Info to Log-File'...");
			t2.Abort();
			t2 = null;
		}

		///***********************************************************************
		/// KILL TIMER:
		///***********************************************************************
		Microsoft.Win32.SystemEvents.PowerModeChanged		-= new Microsoft.Win32.PowerModeChangedEventHandler(PowerModeChanged);
		// The power-mode handler is removed first, so no power events reach the trace while the
		// timer is disposed.
		if (mTimer_PreventSleep_Start != null)
		{
			mDevice.TraceLine(TraceLevel.Info, "Killing PeriodicTimer...");
			mTimer_PreventSleep_Start.Dispose();
			mTimer_PreventSleep_Start = null;
		}

		///***********************************************************************
		/// VIDEO CAPTURE DEVICE: Release.
		///***********************************************************************
		PowerManager.SetThreadExecutionState(ExecutionStates.Continuous);
		if (mSettings != null)
		{
			mDevice.TraceLine(TraceLevel.Info, "Calling mDevice.Release()");
			// The driver monitor is stopped only in normal interactive runs; both silent modes
			// pass false.
			bool bStopDriverMonitor = ((bSilentInitializeMode == false) && (bSilentReleaseMode == false));
			mSettings.Dispose(bStopDriverMonitor);
			// From here on the Settings property returns null.
			mSettings = null;
		}

		///***********************************************************************
		/// VERBOSE LOG OUTPUT: Terminate:
		///***********************************************************************
		Log.Instance.OnTraceInit					-= new VoidDelegate(mDevice.TraceInit);
		// Removes the same trace handlers added at startup, so later Log output no longer reaches
		// the device.
		Log.Instance.OnTraceTerminate					-= new VoidDelegate(mDevice.TraceTerminate);
		Log.Instance.OnTraceIn						-= new Log.TraceInOutDelegate(mDevice.TraceIn);
		Log.Instance.OnTraceOut						-= new Log.TraceInOutDelegate(mDevice.TraceOut);
		Log.Instance.OnTraceLine					-= new Log.TraceLineDelegate(mDevice.TraceLine);
		mDevice.TraceLine(TraceLevel.Info, "Program Stop..\r\n");
		mDevice.TraceOut("VCAPP", "Main");

		// The device is released last, after its final trace lines have been written.
		mDevice.Release();
	}

	///***********************************************************************
	/// Called when new device arrives (hotplug support)
	///***********************************************************************
	static void mDevice_DeviceAdded(VideoCapture_DeviceInfoData data)
	{
		// Form Message-Box:
		if (mForm_NoDevice != null)
		{
			// A device is connected, so keep the application running and close the messagebox:
			if (mDevice.Device_GetCount() > 0)
			{
				// The count is checked again because the event alone does not prove a device is
				// now present.
				mDevice.TraceLine(TraceLevel.Info, "Close mForm_NoDevice messagebox. A device is now connected.");
				mForm_NoDevice.CloseApplication = false;
				// The event may arrive off the dialog's thread, so the close is posted to the
				// form's thread; BeginInvoke returns without waiting.
				mForm_NoDevice.BeginInvoke(new MethodInvoker(Close_mForm_NoDevice));
			}
		}
	}
	/// <summary>
	/// Runs on the dialog's thread; the null check guards against the field having been cleared.
	/// </summary>
	static void Close_mForm_NoDevice()
	{
		if (mForm_NoDevice != null)
		{
			mForm_NoDevice.Close();
		}
	}

	/// <summary>
	/// Prevent Sleep
	/// </summary>
	private static void PreventSleepSystem(object state)
	{
		// Exceptions are logged and not rethrown, so one failed call does not escape the timer
		// callback.
		try
		{
			ExecutionStates flags = 0;

			flags |= ExecutionStates.SystemRequired;

			flags |= ExecutionStates.DisplayRequired;

			flags |= ExecutionStates.Continuous | ExecutionStates.AwayModeRequired;

			// Continuous keeps the requested state in force until it is changed; teardown passes
			// Continuous alone to drop the system, display and away-mode requests.
			PowerManager.SetThreadExecutionState(flags);
		}
		catch (Exception ex)
		{
			HandleException(ex);
		}
	}

	/// <summary>
	/// Only logs the new power mode, with banner lines so it stands out in the trace.
	/// </summary>
	private static void PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
	{
		mDevice.TraceLine(TraceLevel.Warning, "***************************");
		mDevice.TraceLine(TraceLevel.Warning, "PowerModeChanged " + e.Mode.ToString() + ".");
		mDevice.TraceLine(TraceLevel.Warning, "***************************");
	}

	/// <summary>
	/// Background Thread - Crash Reporting, System Info & Misc. Upload.
	/// </summary>
	static void ReportThreadProc()
	{
		// TraceInit and TraceTerminate bracket all tracing done on this thread.
		mDevice.TraceInit();
		try
		{

			using (WebClientTimeOut wc = new WebClientTimeOut())
			{
				// A 10 s timeout means a slow server ends this thread with an exception, which the
				// catch below reports.
				wc.TimeOut = 1000 * 10; //in ms [10s] timeout
				// The response is opened and closed at once; its content is never read.
				Stream stream = wc.OpenRead("http://www.capturevendor.example/tracking/statistics/gki.epl");
				stream.Close();
			}
		}
		catch (Exception ex)
		{
			// The abort raised by Main at shutdown is not treated as a crash; the runtime rethrows
			// it after this catch.
			if (ex.GetType() != typeof(System.Threading.ThreadAbortException))
			{
				HandleException(ex);
			}
		}
		mDevice.TraceTerminate();
	}

	/// <summary>
	/// Removes the read-only attribute from a file in the folder named in the registry.
	/// </summary>
	private static void ClearInstalledFileReadOnly()
	{
		// A failure opening the key leaves it null, which ends the method below.
		Microsoft.Win32.RegistryKey key = null;
		try
		{
			key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("INSTALL_REGISTRY_KEY");
		}
		catch
		{
		}

		if (key == null)
			return;

		// A missing value or one that is not a string gives null and ends the method after the key
		// is closed.
		string strFolder = key.GetValue("INSTALL_FOLDER_VALUE") as string;
		key.Close();
		if (String.IsNullOrEmpty(strFolder))
			return;

		string strFilePath = Path.Combine(strFolder, "INSTALLED_FILE_NAME");
		if (!File.Exists(strFilePath))
			return;

		FileInfo fileInfo = new FileInfo(strFilePath);
		try
		{
			// A failure to change the attribute is ignored.
			fileInfo.IsReadOnly = false;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Background Thread - Dump Current System Info to Log-File.
	/// </summary>
	static void SystemInfoThreadProc()
	{
		// Traces are bracketed for this thread as in ReportThreadProc; the dump writes its output
		// to the log through the device tracing.
		VideoCapture_Program.mDevice.TraceInit();
		SystemInfo.DumpSystemInfo(VideoCaptureGlobals.PRODUCT_NAME_LONG);
		VideoCapture_Program.mDevice.TraceTerminate();
	}

	/// <summary>
	/// User interface for the device tooltips.
	/// </summary>
	static public void toolTip_Popup(ToolTip toolTip, Object sender, PopupEventArgs e)
	{

		// Resized only when the proposed width is over the limit; narrower tooltips keep their
		// default size.
		Size toolTipSize = e.ToolTipSize;
		if (toolTipSize.Width > VideoCaptureGlobals.TOOLTIPS_MAX_WIDTH)
		{
			// The small bitmap exists only to give a Graphics object for measuring text.
			Bitmap bitmap = new Bitmap(10, 10);
			Graphics gr = Graphics.FromImage(bitmap);
			string strText = toolTip.GetToolTip(e.AssociatedControl);
			Font font = new Font("Arial", 9);
			// Measures the text in Arial 9 wrapped to the maximum width, so only the height can
			// grow.
			SizeF size = gr.MeasureString(strText, font, VideoCaptureGlobals.TOOLTIPS_MAX_WIDTH);
			font.Dispose();
			int nHeight = (int)size.Height;
			// Padding grows with DPI: 144 or more adds 9 px, 120 to 143 adds 6, lower adds 3; for
			// example 47.6 measured at 96 DPI gives 47 + 3 = 50.
			if (gr.DpiY >= 144)
				nHeight += 9;
			else if (gr.DpiY >= 120)
				nHeight += 6;
			else
				nHeight += 3;
			// The width is truncated to whole pixels and is never above the maximum width passed
			// to MeasureString.
			e.ToolTipSize = new Size((int)size.Width, nHeight);
			gr.Dispose();
			bitmap.Dispose();
		}
	}

	/// <summary>
	/// AutoUpdate
	/// </summary>
	static bool AutomaticUpdateCheck(bool bRestartAsAdmin, bool needUpgrade)
	{
		System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
		System.Reflection.AssemblyName assemblyName = assembly.GetName();
		// The running assembly's version is what the update check compares against.
		String strCurrentVersion = assemblyName.Version.ToString();
		AutoUpdate autoUpdate					= new AutoUpdate(mSettings.Application_Language);
		bool bAutomaticRestartForFullInstaller	= false;
		// The last skipped update is passed by reference and written back, so the user's choice to
		// skip a version is kept in settings.
		String strLastSkippedUpdate				= mSettings.Application_LastSkippedUpdate;
		// The sixth argument is true when update checks are turned off in settings.
		bool bRestart = autoUpdate.CheckForUpdates(
			VideoCaptureGlobals.AUTOUPDATE_URL,
			VideoCaptureGlobals.PRODUCT_NAME_LONG,
			Resources.video_capture,
			strCurrentVersion,
			ref strLastSkippedUpdate,
			(mSettings.Application_CheckForUpdates == false),
			bRestartAsAdmin,
			needUpgrade,
			ref bAutomaticRestartForFullInstaller);
		mSettings.Application_LastSkippedUpdate = strLastSkippedUpdate;
		// If the update check reports an automatic restart for the full installer, the user is
		// told with a message box.
		if (bAutomaticRestartForFullInstaller == true)
		{
			AdvancedMessageBox.Show("",
				Loc.GetString("SettingsMsgNewerVersion_Aio_InHour_Title"),
				Loc.GetString("SettingsMsgNewerVersion_Aio_InHour_Content"),
				Loc.GetString("VideoCaptureStringCancel"),
				MessageBoxIcon.Error);
		}
		// True tells Main to dispose settings and exit.
		return bRestart;
	}

	public static void HandleException(Exception ex)
	{
		string strDumpPath = SettingsContainer.GetDumpPath();
		// The dump is written before logging, so it records the state at the time of the failure.
		Common.WriteMemoryDump(strDumpPath, 10);

		Common.WriteExceptionToEventLog(VideoCaptureGlobals.PRODUCT_NAME_LONG, ex);
		mDevice.TraceLine(TraceLevel.Error, "\tMessage: " + ex.Message);
		// StackTrace is null for an exception that was never thrown, so only the message is traced
		// then.
		if (ex.StackTrace != null)
		{
			string strStackTrace = ex.StackTrace;
			// Splitting on '\n' gives one trace line per frame; any '\r' stays at the end of each
			// piece.
			String[] astrStackTrace = strStackTrace.Split(new[] { '\n' });
			foreach (String strStackTraceLine in astrStackTrace)
			{
				mDevice.TraceLine(TraceLevel.Error, strStackTraceLine);
			}
		}
	}

	///***********************************************************************
	/// CRASH REPORTING:
	///***********************************************************************
	static private void Program_UnhandledException(Object sender, UnhandledExceptionEventArgs e)
	{
		// ExceptionObject is typed as object, so it is cast to Exception before logging.
		Exception ex = e.ExceptionObject as Exception;
		HandleException(ex);

		String strMessage = String.Format(Loc.GetString("VideoCaptureMsgErrorApplicationStartup"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
		AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureStringCancel"), MessageBoxIcon.Error);
	}
	/// <summary>
	/// Reached because of CatchException mode; after the box is dismissed the message loop keeps
	/// running.
	/// </summary>
	static private void Program_ThreadException(Object sender, ThreadExceptionEventArgs e)
	{
		Exception ex = e.Exception;
		HandleException(ex);

		String strMessage = String.Format(Loc.GetString("VideoCaptureMsgErrorApplicationStartup"), VideoCaptureGlobals.PRODUCT_NAME_LONG);
		AdvancedMessageBox.Show("", VideoCaptureGlobals.PRODUCT_NAME_LONG, strMessage, Loc.GetString("VideoCaptureStringCancel"), MessageBoxIcon.Error);
	}
}
