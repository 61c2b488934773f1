/*
 * Drives trimming through the wrapper's file player, which reports back by callbacks that this
 * page moves onto the UI thread with BeginInvoke. OnShow subscribes to the player events, shows a
 * placeholder panel and opens the capture file. When the open succeeds, the timeline, trim bounds
 * and clip are set and a timer starts polling playback state; each state response moves the
 * timeline while playing and pauses at the end. Timeline and key input seek the player, with times
 * rounded up to GOP starts. OnHide must run while the player is still open: it takes a snapshot
 * for the cover and saves the clip, then closes the player, waits for the close callback and
 * unsubscribes.
 */
using System;
using System.Drawing;
using System.Xml.Xsl;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;

using Obvoto.VideoCapture;
using Obvoto.BaseClasses;
using Obvoto.BaseClasses.UI;
using Obvoto.BaseClasses.Localization;
using VideoCapture.Properties;
using Obvoto.BaseClasses.Uac;


namespace VideoCapture.VideoCaptureUI
{
	#region VideoCapturePageTrim
	/// <summary>
	/// Trim page of the wizard: plays the capture file, keeps start and end marks on a timeline in
	/// steps of TIMELINE_STEP_MS milliseconds, and on leaving saves the kept range as a single clip and writes a
	/// cover image.
	/// </summary>
	public class VideoCapturePageTrim : VideoCapturePageBase
	{
		#region const
		/// <summary>
		/// One timeline step is 250 ms, so position * TIMELINE_STEP_MS gives milliseconds and ms / TIMELINE_STEP_MS gives the
		/// position. For example, a 60000 ms recording gives MaxPosition 240.
		/// </summary>
		private const int				TIMELINE_STEP_MS	= 250;
		/// <summary>
		/// Number of 5 ms sleeps that OnHide spends waiting for the close callback; 500 allows
		/// about 2.5 seconds.
		/// </summary>
		private const int				CLOSE_WAIT_ITERATIONS	= 500;

		/// <summary>
		/// Win32 key-down message id; ProcessCmdKey changes positions only for this message and
		/// passes every other message on unchanged.
		/// </summary>
		private const int				WM_KEYDOWN		= 0x0100;
		#endregion

		#region members
		/// <summary>
		/// -1 means the value is not known yet, and the next successful playback-state response
		/// fills it with the player's current position. The open callback sets these to 0 and the
		/// duration, and moving a trim mark resets one of them to -1. OnHide uses them for the trim
		/// duration only when neither is -1.
		/// </summary>
		private long						trimStartMs		= -1;
		private long						trimStopMs		= -1;

		/// <summary>
		/// Local play or pause state; only SetPlayback toggles it, and UpdateVideoWindows resets it
		/// to false.
		/// </summary>
		private bool						isPlaying			= false;
		/// <summary>
		/// Set when a timeline drag paused playback, so that SeekingEnd starts playing again.
		/// </summary>
		private bool						resumeAfterSeeking	= false;
		/// <summary>
		/// Raised while UpdateTimelineState writes CurrentPosition, so that a
		/// CurrentPositionChanged event caused by that write does not send a seek back to the
		/// player.
		/// </summary>
		private bool						updatingTimeline	= false;
		/// <summary>
		/// True from OnShow until a successful open. Trim-mark events raised by
		/// UpdateTimelineControl during this time, including the one in the open callback, are
		/// ignored.
		/// </summary>
		private bool						isLoading			= false;
		/// <summary>
		/// Set by the close callback and polled by the blocking loop in OnHide. While it is true,
		/// the space key is ignored.
		/// </summary>
		private bool						playerClosed		= false;
		/// <summary>
		/// waitingForSnapshot and snapshotReceived form a handshake with CreatePreviewImage: the
		/// callback accepts one snapshot only while waiting, and the UI thread polls
		/// snapshotReceived.
		/// </summary>
		private bool						waitingForSnapshot	= false;
		private bool						snapshotReceived	= false;

		/// <summary>
		/// Created in OnCreate with a 500 ms interval. It is enabled on a successful open and
		/// disabled on close; each tick requests playback state.
		/// </summary>
		private Timer						playbackTimer;

		/// <summary>
		/// The single clip saved in OnHide; it is replaced by the first clip in the open response,
		/// or by a new clip that spans the whole file.
		/// </summary>
		private VideoCapture_Clip			clip			= new VideoCapture_Clip();
		/// <summary>
		/// Latest snapshot from the player; CreatePreviewImage replaces it with a resized copy and
		/// disposes it after writing the cover.
		/// </summary>
		private Bitmap snapshotImage;
		#endregion

		#region public members
		/// <summary>
		/// GOP start times in milliseconds, taken from the open response. GetAdjustedMs uses the
		/// first entry, in list order, that is at or after a given time.
		/// </summary>
		public List<UInt64>					gopStartPositionsMs		= new List<UInt64>();
		#endregion

		#region VideoCapturePage
		public VideoCapturePageTrim( VideoCaptureFormMain mainForm, WizardPageId pageId, bool showPreview, bool showMessageNoDevice ) : base( mainForm, pageId, showPreview, showMessageNoDevice )
		{
			InitializeComponent();
		}
		#endregion

		#region VideoPanel
		public Panel VideoPanel
		{
			get
			{
				return videoPanel;
			}
		}
		#endregion
		#region OnCreate
		/// <summary>
		/// Localizes the controls and creates the polling timer, disabled. It also hooks the main
		/// form's KeyPress so that space toggles playback on this page.
		/// </summary>
		protected override	void OnCreate()
		{
			base.OnCreate();

			Loc.LocalizeControls(this);

			playbackTimer				= new Timer();
			playbackTimer.Enabled		= false;
			playbackTimer.Interval		= 500;
			playbackTimer.Tick			+= this.playbackTimer_Tick;

			loopPanel.Text	= Loc.GetString( "VideoCaptureResourceStringLoopImport" );

			if (null != MainForm)
				MainForm.KeyPress += this.VideoCapturePageTrim_KeyPress;
		}
		#endregion
		#region OnDestroy
		/// <summary>
		/// Undoes the subscriptions made in OnCreate. The timer is stopped and unhooked before it
		/// is disposed, so no Tick can reach a disposed page.
		/// </summary>
		protected override void OnDestroy()
		{
			if (null != MainForm)
				MainForm.KeyPress -= this.VideoCapturePageTrim_KeyPress;

			var timer = playbackTimer;
			if (null != timer)
			{
				timer.Enabled	= false;
				timer.Tick		-= this.playbackTimer_Tick;
				timer.Dispose();
				playbackTimer	= null;
			}

			base.OnDestroy();
		}
		#endregion

		#region OnShow
		/// <summary>
		/// Player events are subscribed before Player_OpenFile, so the open callback cannot be
		/// missed. Back and Next stay disabled; only a successful open enables Next.
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow();
			{
				Wrapper.VideoCaptureApi.PlayerOpened		+= this.api_PlayerOpened;
				Wrapper.VideoCaptureApi.PlayerClosed		+= this.api_PlayerClosed;
				Wrapper.VideoCaptureApi.FilePlayer.OnEndOfFile	+= this.api_EndOfFile;
				Wrapper.VideoCaptureApi.FilePlayer.OnApi_PlayerGetPlaybackState	+= this.api_PlaybackState;
				Wrapper.VideoCaptureApi.PlayerGetSnapshot		+= api_PlayerGetSnapshot;
			}

			{
				if ( null != MainForm )
				{
					MainForm.ButtonBackVisible		= true;
					MainForm.ButtonBackEnabled		= false;
					MainForm.ButtonBackMode			= WizardBackButtonMode.Back;
					MainForm.ButtonNextVisible		= true;
					MainForm.ButtonNextEnabled		= false;
					MainForm.ButtonNextMode			= WizardNextButtonMode.Next;
					MainForm.ButtonPreferencesVisible = true;
					MainForm.ButtonPreferencesEnabled = true;
					MainForm.StatusTextVisible		= true;
					MainForm.StatusText				= Loc.GetString( "VideoCaptureResourceStringTrimStatusTimeline" );
				}

				// Set before UpdateVideoWindows, so the trim-mark events from its provisional 5000
				// ms timeline are ignored.
				isLoading						= true;
				playerClosed					= false;

				UpdateVideoWindows();
			}

			// The player draws into the video panel's window handle; the result arrives later
			// through api_PlayerOpened.
			Wrapper.VideoCaptureApi.Player_OpenFile( Wrapper.VideoCaptureAppState.CaptureFilename, videoPanel.Handle, 0.0, 0.0 );
		}
		/// <summary>
		/// Called when playback reaches the end of the file. While playing, this pauses. The player
		/// raises it on its own thread, so the work is marshalled to the UI thread.
		/// </summary>
		private void api_EndOfFile( int error_code )
		{
			BeginInvoke( new MethodInvoker( () =>
			{
				if (true == isPlaying)
					SetPlayback( true );
			} ) );
		}
		#endregion
		#region OnHide
		/// <summary>
		/// Skipped when the whole form is closing. Otherwise the snapshot and the clip save need
		/// the player open, so they come before Player_CloseFile.
		/// </summary>
		protected override void OnHide()
		{
			base.OnHide();

			if ( null != MainForm && false == MainForm.FormIsClosing )
			{
				// This seeks the player to the trim start, which changes the player position
				// before the clip is saved.
				CreatePreviewImage();

				if ( -1 != trimStopMs && -1 != trimStartMs )
				{
					// Taken from the player positions stored by playback-state responses, not from
					// the timeline marks. For example, 1000 and 61000 give 60000.
					Wrapper.VideoCaptureAppState.CaptureTrimDurationMs	= (ulong)(trimStopMs - trimStartMs);
				}
				{
					List<VideoCapture_Clip>		clipList	= new List<VideoCapture_Clip>();

					// Marks are in steps, so they are converted to milliseconds and rounded up to
					// a GOP start. For example, with GOP starts {0, 2000, 4000}, a start mark of 9
					// gives 2250 ms, which is sent as 4000.
					clip.startTimeMs			= GetAdjustedMs( timelineControl.TrimBeforeEndPosition * TIMELINE_STEP_MS );
					clip.stopTimeMs				= GetAdjustedMs( timelineControl.TrimAfterBeginPosition * TIMELINE_STEP_MS );

					{
						clipList.Add( clip );
					}
					Wrapper.VideoCaptureApi.Player_SetClipList( ref clipList );
					Wrapper.VideoCaptureApi.Player_SaveClipList();
				}
			}
			// Cleared just before closing, so the wait loop reacts only to the callback from this
			// close.
			playerClosed	= false;
			{
				Wrapper.VideoCaptureApi.Player_CloseFile();

				// Blocks the UI thread for at most CLOSE_WAIT_ITERATIONS * 5 ms while the player reports it has
				// closed. The event handlers are removed only after this, so the close callback
				// can still arrive.
				int iWait	= 0;
				while ( iWait < CLOSE_WAIT_ITERATIONS )
				{
					System.Threading.Thread.Sleep( 5 );
					if ( true == playerClosed )
						break;
					
					++iWait;
				}
				
				// Forced true even when the wait timed out, so the space key stays ignored once
				// the page is left.
				playerClosed	= true;
			}

			Wrapper.VideoCaptureApi.PlayerOpened		-= this.api_PlayerOpened;
			Wrapper.VideoCaptureApi.PlayerClosed		-= this.api_PlayerClosed;
			Wrapper.VideoCaptureApi.FilePlayer.OnEndOfFile	-= this.api_EndOfFile;
			Wrapper.VideoCaptureApi.FilePlayer.OnApi_PlayerGetPlaybackState	-= this.api_PlaybackState;
			Wrapper.VideoCaptureApi.PlayerGetSnapshot		-= api_PlayerGetSnapshot;
		}

		/// <summary>
		/// Runs for each state request from the timer, from seeks and from trim-mark changes.
		/// Responses are dropped while the page is hidden or when they report failure.
		/// </summary>
		private void api_PlaybackState( VIDEO_CAPTURE_PLAYBACK_STATE response )
		{
			if ( false == Visible )
				return;
			if ( false == response.Success )
				return;
			
			BeginInvoke( new MethodInvoker( () =>
			{
				{
					// Fills only the bounds that were reset to -1, using the player position at
					// the time of the response.
					if ( -1 == trimStartMs )
					{
						trimStartMs = response.PosMsec;
					}
					if ( -1 == trimStopMs )
					{
						trimStopMs = response.PosMsec;
					}
					
					// TRACK
					if ( false != isPlaying )
					{
						// The timeline follows the player only while playing, so a paused user
						// drag is not overwritten.
						UpdateTimelineState( (UInt64)response.PosMsec );
					}
					
					// Pause at the end
					if ( response.PosMsec >= response.SizeMsec - 1 )
					{
						if ( false != isPlaying )
						{
							SetPlayback( false );
						}
					}
				}
			} ) );
		}
		/// <summary>
		/// Ignored if the page is no longer visible. On success it swaps the placeholder for the
		/// video and sizes the timeline to the real duration: 60000 ms gives 240 steps. It then
		/// resets both trim bounds to the full range and enables the timer and Next. On failure it
		/// shows an error, and Next and isLoading stay as OnShow left them.
		/// </summary>
		private void api_PlayerOpened( VideoCapture_PlayerOpenResponseManaged response )
		{
			if ( false == Visible )
				return;
			
			BeginInvoke( new MethodInvoker( () =>
			{
				if ( false != response.data.success )
				{
					videoPanel.Visible		= true;
					loopPanel.Visible			= false;
					
					Wrapper.VideoCaptureApi.Player_RedrawVideoWindow();
					UpdateTimelineControl( response.data.durationMs );
					{
						gopStartPositionsMs.Clear();
						gopStartPositionsMs		= response.gopStartPositionsMs;
					}
					
					trimStartMs				= 0;
					trimStopMs				= (long)response.data.durationMs;
					{
						// Reuses the first clip the player returns; otherwise it builds one clip
						// from 0 to the full duration.
						if (null != response.clipList && 0 < response.clipList.Count)
							clip				= response.clipList[0];
						else
						{
							clip				= new VideoCapture_Clip();
							clip.clipId		= 0;
							clip.originalStartTimeMs	= 0;
							clip.originalStopTimeMs = response.data.durationMs;
							clip.startTimeMs			= clip.originalStartTimeMs;
							clip.stopTimeMs			= clip.originalStopTimeMs;
						}
					}
					
					isLoading				= false;
					playbackTimer.Enabled	= true;

					if ( null != MainForm )
					{
						if ( false == MainForm.ButtonNextEnabled )
							MainForm.ButtonNextEnabled		= true;
					}
				}
				else
				{
					AdvancedMessageBox.Show( "", Loc.GetString( "VideoCaptureResourceStringPlayerOpeningMessage" ), Loc.GetString( "VideoCaptureResourceStringGeneralAppName" ), Loc.GetString( "VideoCaptureResourceStringGeneralCancelButton" ), MessageBoxIcon.Error );
				}
			}
			) );
		}
		/// <summary>
		/// The flag is set directly on the calling thread because OnHide blocks the UI thread while
		/// polling it. Work queued with BeginInvoke would only run after OnHide returns.
		/// </summary>
		private void api_PlayerClosed( bool closed )
		{
			playerClosed	= true;

			BeginInvoke( new MethodInvoker( () =>
			{
				if ( false == closed )
					return;
				
				playbackTimer.Enabled	= false;
			}
			) );
		}
		/// <summary>
		/// Sets the fields directly because CreatePreviewImage blocks the UI thread while polling
		/// snapshotReceived. A null snapshot still counts as received but keeps the previous image.
		/// </summary>
		private void api_PlayerGetSnapshot( Bitmap snapshot )
		{
			if (false == waitingForSnapshot)
				return;
			
			waitingForSnapshot = false;
			
			if ( null != snapshot )
			{
				snapshotImage	= snapshot;
			}
			
			snapshotReceived	= true;
		}
		#endregion
		#region events (local)
		/// <summary>
		/// Deselects both trim marks so that arrow keys move only the play position, then toggles
		/// playback.
		/// </summary>
		private void loopButton_Click(object sender, EventArgs e)
		{
			timelineControl.TrimBeforeSelected	= timelineControl.TrimAfterSelected	= false;
			SetPlayback( true );
		}
		#endregion
		#region VideoCapturePageTrim_KeyPress
		/// <summary>
		/// Space on the main form acts like the loop button until the player is closed.
		/// </summary>
		private void VideoCapturePageTrim_KeyPress( object sender, KeyPressEventArgs e )
		{
			if ( false != playerClosed )
				return;
			
			if ( ' ' == e.KeyChar )
			{
				loopButton_Click( this, new EventArgs() );
			}
		}
		#endregion
		#region ProcessCmdKey
		/// <summary>
		/// Up moves the start mark to the current position if that is before the end mark. Down
		/// moves the end mark if the position is after the start mark. Arrow keys move the position
		/// by 1 step (250 ms), Control by 40 steps (10 s) and Control+Shift by 240 steps (60 s).
		/// The message is always passed on to the base class.
		/// </summary>
		protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
		{
			if (WM_KEYDOWN == msg.Msg)
			{
				if ( Keys.Up == keyData )
				{
					if ( timelineControl.CurrentPosition < timelineControl.TrimAfterBeginPosition )
						timelineControl.TrimBeforeEndPosition	= timelineControl.CurrentPosition;
				}
				else if ( Keys.Down == keyData )
				{
					if ( timelineControl.CurrentPosition > timelineControl.TrimBeforeEndPosition )
						timelineControl.TrimAfterBeginPosition	= timelineControl.CurrentPosition;
				}
				else
				{
					// Worked in a signed type so that moving below zero can be clamped. For
					// example, position 10 with Control+Left gives -30, which becomes 0.
					long position	= (long)timelineControl.CurrentPosition;
					
					if ( Keys.Left == keyData )
						position--;
					else if ( (Keys.Left | Keys.Control) == keyData )
						position		-= 40;
					else if ( (Keys.Left | Keys.Control | Keys.Shift) == keyData )
						position		-= ( 40 * 6 );
					
					if ( Keys.Right == keyData )
						position++;
					else if ( (Keys.Right | Keys.Control) == keyData )
						position		+= 40;
					else if ( (Keys.Right | Keys.Control | Keys.Shift) == keyData )
						position		+= ( 40 * 6 );
					
					if ( 0 > position )
						position			= 0;
					if ( position > (long)timelineControl.MaxPosition )
						position			= (long )timelineControl.MaxPosition;
					
					if ( (long)timelineControl.CurrentPosition != position )
						timelineControl.CurrentPosition		= (UInt64)position;
					
					// Runs for every key-down other than Up and Down, even when the position did
					// not change, so a selected mark is set to the current position.
					if ( false != timelineControl.TrimBeforeSelected )
						timelineControl.TrimBeforeEndPosition	= (UInt64)position;
					if ( false != timelineControl.TrimAfterSelected )
						timelineControl.TrimAfterBeginPosition	= (UInt64)position;
				}
			}
			
			return base.ProcessCmdKey( ref msg, keyData );
		}
		#endregion
		
		#region VideoPanel
		/// <summary>
		/// Both the video panel and the placeholder panel send their window requests through these
		/// three forwarders to the player.
		/// </summary>
		private void VideoPanel_UpdateVideoWindow( IntPtr handle )
		{
			Wrapper.VideoCaptureApi.Player_UpdateVideoWindow( handle );
		}
		private void VideoPanel_RedrawVideoWindow()
		{
			Wrapper.VideoCaptureApi.Player_RedrawVideoWindow();
		}
		private void VideoPanel_DisplayModeChanged()
		{
			Wrapper.VideoCaptureApi.Player_DisplayModeChanged();
		}
		#endregion
		#region TimelineControl
		/// <summary>
		/// Ignored while the page itself is writing the position. Step 10 seeks the player to 2500
		/// ms, rounded up to a GOP start, while the label shows the unrounded 2500 ms. The state
		/// request then refreshes the player position.
		/// </summary>
		private void timelineControl_OnCurrentPositionChanged(ulong position)
		{
			if ( null == timelineControl )
				return;
			
			if ( false != updatingTimeline )
				return;
			
			Wrapper.VideoCaptureApi.Player_SetPosition( GetAdjustedMs( position * TIMELINE_STEP_MS) );
			UpdateTimelineState( position * TIMELINE_STEP_MS );
			

			Wrapper.VideoCaptureApi.Player_GetPlaybackState(0);
		}
		/// <summary>
		/// Marks the start bound unknown and asks for state, so the next response stores the
		/// player's current position as trimStartMs.
		/// </summary>
		private void timelineControl_OnTrimBeforeEndPositionChanged(ulong position)
		{
			if ( false != isLoading )
				return;
			
			trimStartMs					= -1;
			
			Wrapper.VideoCaptureApi.Player_GetPlaybackState(0);
		}
		private void timelineControl_OnTrimAfterBeginPositionChanged(ulong position)
		{
			if ( false != isLoading )
				return;
			
			trimStopMs					= -1;
			
			Wrapper.VideoCaptureApi.Player_GetPlaybackState(0);
		}
		/// <summary>
		/// Pauses during a timeline drag and remembers to resume.
		/// </summary>
		private void timelineControl_OnSeekingBegin(object sender, EventArgs e)
		{
			if ( false != isPlaying )
			{
				SetPlayback( true );
				resumeAfterSeeking			= true;
			}
		}
		/// <summary>
		/// SetPlayback toggles, so this call switches back from pause to play.
		/// </summary>
		private void timelineControl_OnSeekingEnd(object sender, EventArgs e)
		{
			if (true == resumeAfterSeeking)
			{
				SetPlayback( true );
				resumeAfterSeeking = false;
			}
		}
		/// <summary>
		/// Selecting either trim mark pauses playback so the mark can be placed.
		/// </summary>
		private void timelineControl_OnTrimBeforeEndSelected(object sender, EventArgs e)
		{
			if (false != isPlaying)
				SetPlayback( true );
		}
		private void timelineControl_OnTrimAfterBeginSelected(object sender, EventArgs e)
		{
			if (false != isPlaying)
				SetPlayback( true );
		}
		#endregion
		#region playbackTimer_Tick
		/// <summary>
		/// Only asks for state; the answer arrives in api_PlaybackState.
		/// </summary>
		private void playbackTimer_Tick( object sender, EventArgs e )
		{
			Wrapper.VideoCaptureApi.Player_GetPlaybackState(0);
		}
		#endregion
		#region UpdateControls
		/// <summary>
		/// Toggles between play and pause and swaps the button images. When sendToPlayer is false, only the
		/// local state and images change and no speed is sent to the player. Play is refused when
		/// the position is already at the end.
		/// </summary>
		private void SetPlayback( bool sendToPlayer )
		{
			Wrapper.VideoCaptureApi.TraceIn( Name, "SetPlayback" );

			if ( false != isPlaying )
			{
				Wrapper.VideoCaptureApi.TraceLine( TraceLevel.Info, "pause" );

				loopButton.ImageRegular		= VideoCapture.Properties.Resources.amq;
				loopButton.ImagePushed		= VideoCapture.Properties.Resources.ams;
				loopButton.ImageDisabled	= VideoCapture.Properties.Resources.amr;

				if ( false != sendToPlayer )
					Wrapper.VideoCaptureApi.Player_SetSpeed(0, 0);
			}
			else
			{
				Wrapper.VideoCaptureApi.TraceLine( TraceLevel.Info, "play" );

				if ( timelineControl.CurrentPosition == timelineControl.MaxPosition )
					return;

				loopButton.ImageRegular		= VideoCapture.Properties.Resources.amn;
				loopButton.ImagePushed		= VideoCapture.Properties.Resources.amp;
				loopButton.ImageDisabled	= VideoCapture.Properties.Resources.amo;

				if ( false != sendToPlayer )
					Wrapper.VideoCaptureApi.Player_SetSpeed(0, 10);
			}

			isPlaying	= !isPlaying;

			Wrapper.VideoCaptureApi.TraceOut( Name, "SetPlayback" );
		}
		/// <summary>
		/// Integer division drops partial steps: 60000 ms gives 240, and 999 ms gives 3. Both marks
		/// are set to the full range and the position to 0.
		/// </summary>
		private void UpdateTimelineControl( ulong totalDurationMs )
		{
			if ( null == timelineControl )
				return;

			timelineControl.MaxPosition				= ( totalDurationMs / TIMELINE_STEP_MS );
			{
				timelineControl.TrimBeforeEndPosition		= 0;
				timelineControl.TrimAfterBeginPosition		= timelineControl.MaxPosition;
			}
			UpdateTimelineState( 0 );
		}
		/// <summary>
		/// The step is the time divided by 250, and the label reads m:ss, or h:mm:ss from one hour
		/// on. For example, 65000 gives 1:05 and 3725000 gives 1:02:05.
		/// </summary>
		private void UpdateTimelineState( ulong timeMs )
		{
			if ( null == timelineControl )
				return;
			
			updatingTimeline = true;
			{
				timelineControl.CurrentPosition	= ( timeMs / TIMELINE_STEP_MS );
			}
			updatingTimeline = false;
			
			{
				string currentPositionString	= timelineControl.Text;
				
				{
					TimeSpan timeSpan					= new TimeSpan(0, 0, 0, 0, (int)timeMs );
					if ( 0 < timeSpan.Hours )
						currentPositionString    			= string.Format("{0}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds );
					else
						currentPositionString    			= string.Format("{0}:{1:00}", timeSpan.Minutes, timeSpan.Seconds );
				}
				
				if ( currentPositionString != timelineControl.Text )
					timelineControl.Text				= currentPositionString;
			}
		}
		#endregion
		#region UpdateVideoWindows
		/// <summary>
		/// Returns the page to the paused, placeholder state. It fits both panels to the aspect
		/// ratio, then lines up the layout columns under the video, and finally sets a provisional
		/// 5000 ms timeline (20 steps) until the real duration arrives.
		/// </summary>
		private void UpdateVideoWindows()
		{
			isPlaying						= false;

			loopButton.ImageRegular		= VideoCapture.Properties.Resources.amq;
			loopButton.ImagePushed		= VideoCapture.Properties.Resources.ams;
			loopButton.ImageDisabled	= VideoCapture.Properties.Resources.amr;
			
			loopPanel.Visible				= true;
			videoPanel.Visible			= false;
			
			Rectangle	aspectRectangle	= VideoCaptureFormMain.CalculateAspectRatio( videoPanel, this, Wrapper.VideoCaptureAppState.Video_AspectRatio, false );
			
			// avoid invalidating the display if it doesn't need it
			if ( aspectRectangle != videoPanel.Bounds )
			{
				videoPanel.Bounds		= aspectRectangle;
				loopPanel.Bounds			= aspectRectangle;
			}
			
			var trimAfterMarkerImage	= timelineControl.ImageMarkerTrimAfter;
			
			// The first column matches the video's left edge, and the loop button has its own
			// column. The timeline column covers the rest of the video width plus the width of one
			// marker image, minus 2. The last column takes what remains.
			tableLayoutPanel.ColumnStyles[ 0 ].Width	= ( (float)videoPanel.Left );
			tableLayoutPanel.ColumnStyles[ 1 ].Width	= ( (float)loopButton.Width );
			tableLayoutPanel.ColumnStyles[ 2 ].Width	= ( (float)(videoPanel.Width - loopButton.Width + trimAfterMarkerImage.Width - 2) );
			tableLayoutPanel.ColumnStyles[ 3 ].Width	= ( (float)(Width - videoPanel.Right - trimAfterMarkerImage.Width + 2) );
			
			UpdateTimelineControl( 5000 );
		}
		#endregion

		#region CreatePreviewImage
		/// <summary>
		/// Seeks to the trim start, rounded up to a GOP start, and requests a snapshot. It then
		/// blocks up to 100 × 5 ms, or 0.5 s, and returns without writing a cover if none arrives.
		/// Otherwise it draws a black box and the snapshot, draws the background over them, writes
		/// the movie name above the box, and saves a PNG to CoverFilename.
		/// </summary>
		private void CreatePreviewImage()
		{
			if (null == Wrapper.VideoCaptureAppState)
				return;

			Wrapper.VideoCaptureApi.Player_SetPosition( GetAdjustedMs( timelineControl.TrimBeforeEndPosition * TIMELINE_STEP_MS ) );

			waitingForSnapshot		= true;
			snapshotReceived		= false;

			Wrapper.VideoCaptureApi.Player_GetSnapshot();

			int iWait				= 0;
			while ( iWait < 100 )
			{
				System.Threading.Thread.Sleep( 5 );
				if ( true == snapshotReceived )
					break;
				
				++iWait;
			}
			if ( false == snapshotReceived || null == snapshotImage )
				return;

			Bitmap backgroundImage		= VideoCapture.Properties.Resources.amm;
			// After Inflate the box is at x -1, y 178, size 514 × 386. A 4:3 snapshot is resized
			// to 514 × 386 at (0, 180), and a 16:9 one to 514 × 288 at (0, 228). Any other ratio
			// is drawn unresized at (0, 0).
			Rectangle previewRectangle	= new Rectangle( 0, 180 - 1, 512, 384 );
			previewRectangle.Inflate( 1, 1 );
			Point point				= new Point();
			
			if (Wrapper.VideoCaptureAppState.Video_AspectRatio == VideoCapture_AspectRatio.Format_4_3)
			{
				snapshotImage		= (Bitmap)GraphicsHelper.ResizeImage( snapshotImage, previewRectangle.Width, previewRectangle.Height, true );
				point				= new Point(0, 180);
			}
			else if (Wrapper.VideoCaptureAppState.Video_AspectRatio == VideoCapture_AspectRatio.Format_16_9)
			{
				snapshotImage		= (Bitmap)GraphicsHelper.ResizeImage( snapshotImage, previewRectangle.Width, 288, true );
				point				= new Point(0, 180 + 48);
			}
			
			if ( null == backgroundImage )
				return;

			Bitmap fillImage	= new Bitmap( backgroundImage.Width, backgroundImage.Height );
			Graphics graphics	= Graphics.FromImage( fillImage );

			graphics.SmoothingMode			= System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			graphics.InterpolationMode		= System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
			
			graphics.FillRectangle( Brushes.Black, previewRectangle );
			graphics.DrawImage( snapshotImage, point );
			
			graphics.DrawImage( backgroundImage, new Point(0, 0) );
			
			System.Drawing.Font previewFont = new System.Drawing.Font( "Open Sans", 23, FontStyle.Bold);
			
			// The text area is the full image width above the box, 178 pixels high, inset by 12 on
			// each side.
			Rectangle fillRectangle	= new Rectangle(0, 0, fillImage.Width, previewRectangle.Top);
			fillRectangle.Inflate(-12, -12);
			
			StringFormat drawFormat = new StringFormat();
			drawFormat.Alignment = StringAlignment.Center; //Set the horizontal alignment
			drawFormat.LineAlignment = StringAlignment.Center; //Set the vertical alignment
			drawFormat.Trimming = StringTrimming.EllipsisWord; //Specify how text is trimmed when it exceeds the edges of the layout rectangle
			
			graphics.DrawString( Wrapper.VideoCaptureAppState.MovieName, previewFont, Brushes.White, fillRectangle, drawFormat );
			
			fillImage.Save( Wrapper.VideoCaptureAppState.CoverFilename, System.Drawing.Imaging.ImageFormat.Png );
			
			backgroundImage.Dispose();
			snapshotImage.Dispose();
			fillImage.Dispose();
			previewFont.Dispose();
			graphics.Dispose();
		}
		#endregion
		
		#region GetAdjustedMs
		/// <summary>
		/// Returns the first GOP start at or after inMs, or inMs itself when there is none. For
		/// example, with {0, 2000, 4000}, 0 gives 0, 2500 gives 4000 and 5000 gives 5000.
		/// </summary>
		private UInt64 GetAdjustedMs(UInt64 inMs)
		{
			UInt64	outMs			= inMs;
			
			for ( int i = 0; i < gopStartPositionsMs.Count; ++i )
			{
				if ( gopStartPositionsMs[ i ] >= inMs )
				{
					outMs			= gopStartPositionsMs[ i ];
					break;
				}
			}

			return outMs;
		}
		#endregion

		#region DESIGNER

	    #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		#endregion
		#region components
		private IContainer components;
		#endregion
		#region InitializeComponent
		/// <summary>
		/// Designer layout for a 640 × 480 page. The loop button sits in column 1, row 2, and the
		/// timeline in column 2, row 1, spanning three rows. Both panels share the same bounds and
		/// belong to the page rather than the table, so UpdateVideoWindows places them. The
		/// designer's MaxPosition of 1000 is replaced once the page is shown.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoCapturePageTrim));
			this.timelineControl = new TimelineControl();
			this.loopButton = new ImageButton();
			this.videoPanel = new VideoPanel();
			this.loopPanel = new VideoPanel();
			this.tableLayoutPanel = new AdvancedTableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.loopButton)).BeginInit();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// timelineControl
			// 
			this.timelineControl.CurrentPosition = ((ulong)(0ul));
			this.timelineControl.CurrentPositionLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			this.timelineControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.timelineControl.Font = new System.Drawing.Font("Open Sans", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.timelineControl.ImageMarkerCurrentPosition = ((System.Drawing.Image)(VideoCapture.Properties.Resources.anl));
			this.timelineControl.ImageMarkerTrimAfter = ((System.Drawing.Image)(VideoCapture.Properties.Resources.anh));
			this.timelineControl.ImageMarkerTrimAfterSelected = ((System.Drawing.Image)(VideoCapture.Properties.Resources.ani));
			this.timelineControl.ImageMarkerTrimBefore = ((System.Drawing.Image)(VideoCapture.Properties.Resources.anj));
			this.timelineControl.ImageMarkerTrimBeforeSelected = ((System.Drawing.Image)(VideoCapture.Properties.Resources.ank));
			this.timelineControl.ImageSliderLeft = ((System.Drawing.Image)(VideoCapture.Properties.Resources.amz));
			this.timelineControl.ImageSliderMiddle = ((System.Drawing.Image)(VideoCapture.Properties.Resources.anf));
			this.timelineControl.ImageSliderMiddleLeft = ((System.Drawing.Image)(VideoCapture.Properties.Resources.anc));
			this.timelineControl.ImageSliderMiddleRight = ((System.Drawing.Image)(VideoCapture.Properties.Resources.ane));
			this.timelineControl.ImageSliderRight = ((System.Drawing.Image)(VideoCapture.Properties.Resources.ang));
			this.timelineControl.ImageSliderTrim = ((System.Drawing.Image)(VideoCapture.Properties.Resources.anb));
			this.timelineControl.ImageSliderTrimSelected = ((System.Drawing.Image)(VideoCapture.Properties.Resources.ana));
			this.timelineControl.Location = new System.Drawing.Point(136, 364);
			this.timelineControl.Margin = new System.Windows.Forms.Padding(0);
			this.timelineControl.MaxPosition = ((ulong)(1000ul));
			this.timelineControl.Name = "timelineControl";
			this.tableLayoutPanel.SetRowSpan(this.timelineControl, 3);
			this.timelineControl.Size = new System.Drawing.Size(416, 44);
			this.timelineControl.TabIndex = 0;
			this.timelineControl.TrimAfterBeginPosition = ((ulong)(1000ul));
			this.timelineControl.TrimAfterSelected = false;
			this.timelineControl.TrimBeforeEndPosition = ((ulong)(0ul));
			this.timelineControl.TrimBeforeSelected = false;
			this.timelineControl.TrimLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(28)))), ((int)(((byte)(0)))));
			this.timelineControl.TrimAfterBeginPositionChanged += new TimelineControl.PositionChangedEventHandler(this.timelineControl_OnTrimAfterBeginPositionChanged);
			this.timelineControl.TrimAfterBeginSelected += new System.EventHandler(this.timelineControl_OnTrimAfterBeginSelected);
			this.timelineControl.TrimBeforeEndPositionChanged += new TimelineControl.PositionChangedEventHandler(this.timelineControl_OnTrimBeforeEndPositionChanged);
			this.timelineControl.CurrentPositionChanged += new TimelineControl.PositionChangedEventHandler(this.timelineControl_OnCurrentPositionChanged);
			this.timelineControl.SeekingEnd += new System.EventHandler(this.timelineControl_OnSeekingEnd);
			this.timelineControl.TrimBeforeEndSelected += new System.EventHandler(this.timelineControl_OnTrimBeforeEndSelected);
			this.timelineControl.SeekingBegin += new System.EventHandler(this.timelineControl_OnSeekingBegin);
			// 
			// loopButton
			// 
			this.loopButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.loopButton.ImageDisabled = ((System.Drawing.Image)(VideoCapture.Properties.Resources.amr));
			this.loopButton.ImagePushed = ((System.Drawing.Image)(VideoCapture.Properties.Resources.ams));
			this.loopButton.ImageRegular = ((System.Drawing.Image)(VideoCapture.Properties.Resources.amq));
			this.loopButton.Location = new System.Drawing.Point(100, 369);
			this.loopButton.Margin = new System.Windows.Forms.Padding(0);
			this.loopButton.Name = "loopButton";
			this.loopButton.Size = new System.Drawing.Size(36, 36);
			this.loopButton.TabIndex = 10;
			this.loopButton.TabStop = false;
			this.loopButton.Click += new System.EventHandler(this.loopButton_Click);
			// 
			// videoPanel
			// 
			this.videoPanel.BackColor = System.Drawing.Color.Black;
			this.videoPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.videoPanel.ForeColor = System.Drawing.Color.White;
			this.videoPanel.Location = new System.Drawing.Point(100, 20);
			this.videoPanel.Name = "videoPanel";
			this.videoPanel.Size = new System.Drawing.Size(440, 330);
			this.videoPanel.TabIndex = 0;
			this.videoPanel.VideoPresent = false;
			this.videoPanel.OnUpdateVideoWindow += new IntPtrDelegate(this.VideoPanel_UpdateVideoWindow);
			this.videoPanel.OnRedrawVideoWindow += new System.Windows.Forms.MethodInvoker(this.VideoPanel_RedrawVideoWindow);
			this.videoPanel.OnDisplayModeChanged += new System.Windows.Forms.MethodInvoker(this.VideoPanel_DisplayModeChanged);
			// 
			// loopPanel
			// 
			this.loopPanel.BackColor = System.Drawing.Color.Black;
			this.loopPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("loopPanel.BackgroundImage")));
			this.loopPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.loopPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.loopPanel.ForeColor = System.Drawing.Color.White;
			this.loopPanel.Location = new System.Drawing.Point(100, 20);
			this.loopPanel.Name = "loopPanel";
			this.loopPanel.Size = new System.Drawing.Size(440, 330);
			this.loopPanel.TabIndex = 1;
			this.loopPanel.VideoPresent = false;
			this.loopPanel.OnUpdateVideoWindow += new IntPtrDelegate(this.VideoPanel_UpdateVideoWindow);
			this.loopPanel.OnRedrawVideoWindow += new System.Windows.Forms.MethodInvoker(this.VideoPanel_RedrawVideoWindow);
			this.loopPanel.OnDisplayModeChanged += new System.Windows.Forms.MethodInvoker(this.VideoPanel_DisplayModeChanged);
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 416F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 88F));
			this.tableLayoutPanel.Controls.Add(this.loopButton, 1, 2);
			this.tableLayoutPanel.Controls.Add(this.timelineControl, 2, 1);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 5;
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 364F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 3F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 52F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(640, 480);
			this.tableLayoutPanel.TabIndex = 2;
			// 
			// VideoCapturePageTrim
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.videoPanel);
			this.Controls.Add(this.loopPanel);
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "VideoCapturePageTrim";
			this.Size = new System.Drawing.Size(640, 480);
			((System.ComponentModel.ISupportInitialize)(this.loopButton)).EndInit();
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		
		#region members
        #region VideoPanel
        /// <summary>
        /// The player renders into this panel's handle; it becomes visible only after a successful
        /// open.
        /// </summary>
        private VideoPanel videoPanel;
        #endregion
        #region loopPanel
        /// <summary>
        /// Placeholder shown in the same bounds as the video until the file opens.
        /// </summary>
        private VideoPanel loopPanel;
        #endregion
        #region tableLayoutPanel
        private AdvancedTableLayoutPanel tableLayoutPanel;
        #endregion
        #region timelineControl
        /// <summary>
        /// All positions on it are in TIMELINE_STEP_MS steps, not milliseconds.
        /// </summary>
        private TimelineControl timelineControl;
        #endregion
        #region loopButton
        private ImageButton loopButton;
        #endregion
		#endregion
		
		#endregion
	}
	#endregion
}
