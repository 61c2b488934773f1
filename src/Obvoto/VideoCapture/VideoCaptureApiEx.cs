namespace Obvoto.VideoCapture
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Diagnostics;
  using System.Drawing;
  using System.Net;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Windows.Forms;
  using Obvoto.BaseClasses;
  using Obvoto.BaseClasses.Win32;

  /// <summary>
  /// Obvoto.VideoCaptureApi C# wrapper around VideoCaptureApi.dll.
  /// 
  /// This version relies heavily on callbacks to the managing process
  /// and offers more flexibility so that one instance of VideoCaptureApi
  /// can be shared among several UI instances, for example.
  /// </summary>
  public class VideoCaptureApiEx
  {
    #region Members

    /// <summary>
    /// Callback registered with VideoCaptureApi.dll.  Kept alive while registered.
    /// </summary>
    private VideoCaptureApiExNative.VideoCaptureApiEx_Callback nativeCallback;

    /// <summary>
    /// A preview snapshot has been requested.
    /// </summary>
    private bool usePvSnap;

    /// <summary>
    /// A player snapshot has been requested.
    /// </summary>
    private bool usePlSnap;

    /// <summary>
    /// File playback player.
    /// </summary>
    public VideoCaptureApiEx.Player FilePlayer = new VideoCaptureApiEx.Player();

    /// <summary>
    /// Timeshift playback player.
    /// </summary>
    public VideoCaptureApiEx.Player TimeshiftPlayer = new VideoCaptureApiEx.Player();

    /// <summary>
    /// The instance that registered the callback in Initialize.
    /// </summary>
    public static VideoCaptureApiEx instance;

    #endregion Members

    #region Callback delegates

    /// <summary>
    /// Device removed or added callback.
    /// </summary>
    /// <param name="deviceInfo">Current device information.</param>
    public delegate void DeviceInfoData_Delegate(VideoCapture_DeviceInfoData deviceInfo);

    /// <summary>
    /// Device initialized or released callback.
    /// </summary>
    /// <param name="response">Response information.</param>
    public delegate void DeviceResponse_Delegate(VideoCapture_DeviceResponse response);

    /// <summary>
    /// Preview started callback.
    /// </summary>
    /// <param name="response">Response information.</param>
    public delegate void VideoPreviewStartedResponse_Delegate(VideoCapture_PreviewStartedResponse response);

    /// <summary>
    /// Response when setting new recording state.
    /// </summary>
    /// <param name="state">Recording state.</param>
    public delegate void RecordingState_Delegate(VideoCapture_RecordingState state);

    /// <summary>
    /// VUMeter information only posted when audio mode set to 2 channels.
    /// </summary>
    /// <param name="audioLevel">Audio data.</param>
    public delegate void AudioLevel_Delegate(VIDEO_CAPTURE_AUDIO_LEVEL audioLevel);

    /// <summary>
    /// Streaming error callback.  If this is called then streaming was stopped
    /// due to an error.
    /// </summary>
    /// <param name="error">Streaming error information.</param>
    public delegate void StreamingError_Delegate(VideoCapture_StreamingError error);

    /// <summary>
    /// Encoder|Player video input format response.
    /// </summary>
    /// <param name="response">Video format response.</param>
    public delegate void VideoFormatResponse_Delegate(VideoCapture_VideoFormatResponse response);

    /// <summary>
    /// Response to Video_SetInput.
    /// </summary>
    /// <param name="response">Video input response.</param>
    public delegate void VideoInputResponse_Delegate(VideoCapture_VideoInputResponse response);

    /// <summary>
    /// Response to Video_SetBrightness, Video_SetContrast, Video_SetHue, Video_SetSaturation.
    /// </summary>
    /// <param name="response">Video set response.</param>
    public delegate void VideoSetResponse_Delegate(VideoCapture_VideoSetResponse response);

    /// <summary>
    /// Signal detected from video input.
    /// </summary>
    /// <param name="videoSignalState">Signal detected.</param>
    public delegate void VideoSignalState_Delegate(VideoCapture_VideoSignalState videoSignalState);

    /// <summary>
    /// Reponse to audio gain value being set.
    /// </summary>
    /// <param name="response">Audio gain response.</param>
    public delegate void AudioGainResponse_Delegate(VideoCapture_AudioGainResponse response);

    /// <summary>
    /// Response to mux file (importing), or re-extracting an external file.
    /// </summary>
    /// <param name="response">Mux progress response.</param>
    public delegate void MuxProgressResponse_Delegate(VideoCapture_MuxProgressResponse response);

    /// <summary>
    /// Response to Library_GetSelectedFilteredItems.
    /// </summary>
    /// <param name="itemList">A list of property items.</param>
    public delegate void PropertyItemList_Delegate(List<VideoCapture_PropertyItemManaged> itemList);

    /// <summary>
    /// A Library_PropertyItem response.
    /// </summary>
    /// <param name="item">Property item.</param>
    public delegate void PropertyItem_Delegate(VideoCapture_PropertyItemManaged item);

    /// <summary>
    /// Response to Library_GetAutoCompletionStrings.
    /// </summary>
    /// <param name="propertyKey">Metadata property key used to get autocompletion strings.</param>
    /// <param name="stringList">A list of strings.</param>
    public delegate void AutoCompletionResponse_Delegate(string propertyKey, StringCollection stringList);

    /// <summary>
    /// Response to Player_Open|Close.
    /// </summary>
    /// <param name="response">Player status response.</param>
    public delegate void PlayerOpenResponse_Delegate(VideoCapture_PlayerOpenResponseManaged response);

    /// <summary>
    /// Response to Player_MuteSound.
    /// </summary>
    /// <param name="response">Player mute sound status response.</param>
    public delegate void PlayerMuteSoundResponse_Delegate(VideoCapture_PlayerMuteSoundResponse response);
    /// <summary>
    /// Response to Player_GetThumbnail.
    /// </summary>
    /// <param name="response">Player get thumbnail status response.</param>
    public delegate void PlayerGetThumbnailResponse_Delegate(VideoCapture_PlayerGetThumbnailResponse response);
    /// <summary>
    /// Response to Player_GetPlaybackState.
    /// </summary>
    /// <param name="state">Current playback state.</param>
    public delegate void PlayerStateResponse_Delegate(VIDEO_CAPTURE_PLAYBACK_STATE state);

    /// <summary>
    /// Response to Player_ResetClipList.
    /// </summary>
    /// <param name="clipList">Restored clip list.</param>
    public delegate void PlayerResetClipList_Delegate(List<VideoCapture_Clip> clipList);

    /// <summary>
    /// Dubbing device list update.
    /// </summary>
    /// <param name="deviceList">Device by friendly name.</param>
    public delegate void DubbingGetDevices_Delegate(List<VIDEO_CAPTURE_AUDIO_ENDPOINT> deviceList);

    /// <summary>
    /// Protection status changed from CC2.
    /// </summary>
    /// <param name="status">Unprotected, Protected or Busy.</param>
    public delegate void ProtectionStatusChanged_Delegate(int status);

    /// <summary>
    /// Protection activation changed event.
    /// </summary>
    /// <param name="success">Successful HDCP activation.</param>
    /// <param name="hMonitor">Monitor handle.</param>
    public delegate void ProtectionActivationChanged_Delegate(bool success, int hMonitor);

    #endregion Callback delegates

    #region Device removed|added callbacks

    /// <summary>
    /// A device was added.
    /// </summary>
    public event DeviceInfoData_Delegate DeviceAdded;

    /// <summary>
    /// A device was removed.
    /// </summary>
    public event DeviceInfoData_Delegate DeviceRemoved;

    #endregion Device removed|added callbacks

    #region Device callbacks

    /// <summary>
    /// Device initialized.
    /// </summary>
    public event DeviceResponse_Delegate DeviceInitialized;

    /// <summary>
    /// Device released.
    /// </summary>
    public event DeviceResponse_Delegate DeviceReleased;

    /// <summary>
    /// Device has been set to read the EDID attached to the current input.
    /// </summary>
    public event BoolDelegate DeviceReadEdid;

    /// <summary>
    /// Device EDID was stored for future use.
    /// </summary>
    public event BoolDelegate DeviceWriteEdid;

    /// <summary>
    /// Latch phase settings were updated.
    /// </summary>
    public event BoolDelegate DeviceSetLatchPhase;

    /// <summary>
    /// Color range modes for Dispaly {and Encoder) have been set.
    /// </summary>
    public event BoolDelegate DeviceSetColorRange;

    /// <summary>
    /// A newer firmware version is available.  UI can prompt for overwrite.
    /// </summary>
    public event BoolDelegate DeviceNewerFirmwareAvailable;

    /// <summary>
    /// The response to Device_WriteFirmware in case the UI needs to know.
    /// </summary>
    public event BoolDelegate DeviceWriteFirmware;

    #endregion Device callbacks

    #region Preview callbacks

    /// <summary>
    /// Preview started callback.
    /// </summary>
    public event VideoPreviewStartedResponse_Delegate PreviewStarted;

    /// <summary>
    /// Preview stopped callback.
    /// </summary>
    public event BoolDelegate PreviewStopped;

    /// <summary>
    /// Decoding and video window blank when enabled state changes.
    /// </summary>
    public event BoolDelegate PreviewEnableDecoding;

    /// <summary>
    /// Video window has beeen initialized with new target
    /// for drawing video frames.
    /// </summary>
    public event BoolDelegate PreviewVideoWindowSet;

    /// <summary>
    /// Video window has been updated, but hasn't finished redrawing yet.
    /// </summary>
    public event BoolDelegate PreviewVideoWindowUpdated;

    /// <summary>
    /// Video window has been redrawn.
    /// </summary>
    public event BoolDelegate PreviewVideoWindowRedrawn;

    /// <summary>
    /// Display mode has been updated.
    /// </summary>
    public event BoolDelegate PreviewDisplayModeChanged;

    /// <summary>
    /// Preview sound has been muted or unmuted.
    /// </summary>
    public event BoolDelegate PreviewMuteSound;

    /// <summary>
    /// Preview snapshot bitmap is returned.
    /// </summary>
    public event BitmapDelegate PreviewGetSnapshot;

    /// <summary>
    /// Notifies preview sink plugin will start performing intermittent operations.
    /// </summary>
    public event BoolDelegate PreviewStartResizing;

    /// <summary>
    /// Notifies preview sink plugin will stop performing intermittent operations.
    /// </summary>
    public event BoolDelegate PreviewStopResizing;

    /// <summary>
    /// Preview aspect ratio changed event callback.
    /// </summary>
    public event SizeDelegate PreviewAspectRatioChanged;

    /// <summary>
    /// Preview window cropping set.
    /// </summary>
    public event BoolDelegate PreviewSetCropping;

    #endregion Preview callbacks

    #region Timeshift callbacks

    /// <summary>
    /// Timeshift started.
    /// </summary>
    public event BoolDelegate TimeshiftStart;

    /// <summary>
    /// Timeshift refresh rate set.
    /// </summary>
    public event BoolDelegate TimeshiftSetDelayMsec;

    /// <summary>
    /// Timeshift stopped.
    /// </summary>
    public event BoolDelegate TimeshiftStop;

    #endregion Timeshift callbacks

    #region Capture callbacks

    /// <summary>
    /// Capture started callback.  Will return false if capture start request failed.
    /// </summary>
    public event BoolDelegate CaptureStarted;

    /// <summary>
    /// Capture stopped callback.  Will return false if capture stop request failed.
    /// </summary>
    public event BoolDelegate CaptureStopped;

    /// <summary>
    /// Response to setting a new recording state informming whether it actually succeeded or not.
    /// </summary>
    public event RecordingState_Delegate CaptureState;

    /// <summary>
    /// Encoder settings all successfully applied.
    /// </summary>
    public event BoolDelegate CaptureSettingsSet;

    /// <summary>
    /// Encoder output format response.
    /// </summary>
    public event VideoFormatResponse_Delegate CaptureGetOutputFormat;

    /// <summary>
    /// Change of encoder output format.  Most often when video input format changes.
    /// </summary>
    public event MethodInvoker CaptureOutputFormatChanged;

    #endregion Capture callbacks

    #region Streaming callbacks

    /// <summary>
    /// Streaming started callback.  Returns the HTTP status of the start request.
    /// </summary>
    public event HttpStatusDelegate StreamingStarted;

    /// <summary>
    /// Streaming stopped callback.  Will return false if encountered unknown error.
    /// </summary>
    public event BoolDelegate StreamingStopped;

    /// <summary>
    /// Streaming error callback.  If this is called then streaming was stopped
    /// due to an error.
    /// </summary>
    public event StreamingError_Delegate StreamingError;

    /// <summary>
    /// There is no guarantee that what we received will be successfully sent to
    /// the network as the network endpoints may also attempt to buffer the stream.
    /// 
    /// This will inform you that at least data has been sent to the network.
    /// </summary>
    public event VoidDelegate StreamingFirstDataSent;

    #endregion Streaming callbacks

    #region Video callbacks

    /// <summary>
    /// New video input selected.
    /// </summary>
    public event VideoInputResponse_Delegate VideoInputSet;

    /// <summary>
    /// Video signal state changed.
    /// </summary>
    public event VideoSignalState_Delegate VideoSignalState;

    /// <summary>
    /// Video brightness change response update.
    /// </summary>
    public event VideoSetResponse_Delegate VideoBrightnessSet;

    /// <summary>
    /// Video contrast change response update.
    /// </summary>
    public event VideoSetResponse_Delegate VideoContrastSet;

    /// <summary>
    /// Video hue change response update.
    /// </summary>
    public event VideoSetResponse_Delegate VideoHueSet;

    /// <summary>
    /// Video saturation change response update.
    /// </summary>
    public event VideoSetResponse_Delegate VideoSaturationSet;

    /// <summary>
    /// Video input format response.
    /// </summary>
    public event VideoFormatResponse_Delegate VideoGetInputFormat;

    /// <summary>
    /// Change in video input format.
    /// </summary>
    public event MethodInvoker VideoInputFormatChanged;

    #endregion Video callbacks

    #region Protection callbacks

    /// <summary>
    /// Protection status changed from CC2.
    /// </summary>
    public event ProtectionStatusChanged_Delegate ProtectionStatusChanged;

    /// <summary>
    /// Protection activation changed event.
    /// </summary>
    public event ProtectionActivationChanged_Delegate ProtectionActivatedEvent;

    /// <summary>
    /// Protection deactivation changed event.
    /// </summary>
    public event ProtectionActivationChanged_Delegate ProtectionDeactivatedEvent;

    #endregion Protection callbacks

    #region Audio callbacks

    /// <summary>
    /// Audio analog gain change response update.
    /// </summary>
    public event AudioGainResponse_Delegate AudioAnalogGainSet;

    /// <summary>
    /// Audio digital gain change response update.
    /// </summary>
    public event AudioGainResponse_Delegate AudioDigitalGainSet;

    /// <summary>
    /// Audio mode set response.
    /// </summary>
    public event BoolDelegate AudioModeSet;

    /// <summary>
    /// VUMeter information only posted when audio mode set to 2 channels.
    /// </summary>
    public event AudioLevel_Delegate AudioLevel;

    #endregion Audio callbacks

    #region Dubbing callbacks

    /// <summary>
    /// Dubbing has been turned on by the driver.
    /// </summary>
    public event BoolDelegate DubbingStarted;

    /// <summary>
    /// Dubbing has been turned off by the driver.
    /// </summary>
    public event BoolDelegate DubbingStopped;

    /// <summary>
    /// VUMeter information while dubbing is used.
    /// </summary>
    public event AudioLevel_Delegate DubbingLevel;

    /// <summary>
    /// Dubbing device has been hotplugged.
    /// </summary>
    public event VoidDelegate DubbingDeviceAdded;

    /// <summary>
    /// Dubbing device has been unplugged.
    /// </summary>
    public event VoidDelegate DubbingDeviceRemoved;

    /// <summary>
    /// Dubbing has retrieved a list of eligable dubbing audio devices.
    /// </summary>
    public event DubbingGetDevices_Delegate DubbingGetDevices;

    #endregion Dubbing callbacks

    #region Player callbacks

    /// <summary>
    /// Player opened callback.
    /// </summary>
    public event PlayerOpenResponse_Delegate PlayerOpened;

    /// <summary>
    /// Player closed callback.
    /// </summary>
    public event BoolDelegate PlayerClosed;

    /// <summary>
    /// Player position set callback.
    /// </summary>
    public event BoolDelegate PlayerPositionSet;
    /// <summary>
    /// Player video window set callback.
    /// </summary>
    public event BoolDelegate PlayerVideoWindowSet;
    /// <summary>
    /// Player video window updated callback.
    /// </summary>
    public event BoolDelegate PlayerVideoWindowUpdated;
    /// <summary>
    /// Player video window redrawn callback.
    /// </summary>
    public event BoolDelegate PlayerVideoWindowRedrawn;
    /// <summary>
    /// Player display mode changed callback.
    /// </summary>
    public event BoolDelegate PlayerDisplayModeChanged;
    /// <summary>
    /// Player snapshot callback.
    /// </summary>
    public event BitmapDelegate PlayerGetSnapshot;
    /// <summary>
    /// Player mute sound callback.
    /// </summary>
    public event PlayerMuteSoundResponse_Delegate PlayerMuteSound;
    /// <summary>
    /// Player aspect ratio changed event callback.
    /// </summary>
    public event SizeDelegate PlayerAspectRatioChanged;
    /// <summary>
    /// Player video thumbnail callback.
    /// </summary>
    public event PlayerGetThumbnailResponse_Delegate PlayerGetThumbnail;

    /// <summary>
    /// Player export clip.  Library item has been created.
    /// </summary>
    public event PropertyItem_Delegate PlayerClipExported;

    #endregion Player callbacks

    #region Muxer callbacks

    /// <summary>
    /// Mux started callback.
    /// </summary>
    public event IntPtrDelegate MultiplexerStarted;

    /// <summary>
    /// Mux progress update callback.
    /// </summary>
    public event MuxProgressResponse_Delegate MultiplexerProgressUpdate;

    /// <summary>
    /// Mux successful callback.
    /// </summary>
    public event IntPtrDelegate MultiplexerStoppedSuccess;

    /// <summary>
    /// Mux user aborts callback.
    /// </summary>
    public event IntPtrDelegate MultiplexerStoppedAbort;

    /// <summary>
    /// Mux error callback.
    /// </summary>
    public event IntPtrDelegate MultiplexerStoppedError;

    /// <summary>
    /// Mux out of disk space callback.
    /// </summary>
    public event IntPtrDelegate MultiplexerStoppedErrorDiskSpace;

    #endregion Muxer callbacks

    #region Library callbacks

    /// <summary>
    /// Library set directory path callback.
    /// </summary>
    public event BoolDelegate LibrarySetDirectoryPath;

    /// <summary>
    /// Library get group by menu property IDs callback.
    /// </summary>
    public event StringCollectionDelegate LibraryGetGroupByMenuPropertyIds;

    /// <summary>
    /// Library get groups callback.
    /// </summary>
    public event StringCollectionDelegate LibraryGetGroups;

    /// <summary>
    /// Library get filtered items callback.
    /// </summary>
    public event PropertyItemList_Delegate LibraryGetFilteredItems;

    /// <summary>
    /// Library set property item callback.
    /// </summary>
    public event BoolDelegate LibrarySetPropertyItem;

    /// <summary>
    /// Library get property item callback.
    /// </summary>
    public event PropertyItem_Delegate LibraryGetPropertyItem;

    /// <summary>
    /// Library add property item callback.  If a duplicate was found
    /// the original item that was added is returned instead of the
    /// item input as a parameter.
    /// </summary>
    public event PropertyItem_Delegate LibraryAddPropertyItem;

    /// <summary>
    /// Library remove property item callback.
    /// </summary>
    public event BoolDelegate LibraryRemovePropertyItem;

    /// <summary>
    /// Library update share item for property item callback.
    /// </summary>
    public event BoolDelegate LibraryUpdateShareItem;

    /// <summary>
    /// Library get auto completion strings callback.
    /// </summary>
    public event AutoCompletionResponse_Delegate LibraryGetAutoCompletionStrings;

    #endregion Library callbacks

    #region Static functions

    /// <summary>
    /// Check if return data for Device* functions are correct by
    /// verifying that XmlDOM is installed.
    /// Note: Only needs to be run once at program start even if multiple
    /// instances of VideoCaptureApiEx are used.
    /// </summary>
    /// <returns>True if XmlDOM installed, false otherwise.</returns>
    public bool CheckMsXmlInstalled()
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_CheckMsXmlInstalled();
    }

    /// <summary>
    /// Check if audio device is unavailable or busy while VideoCaptureApi is trying to access it.
    /// Note: Only needs to be run once at program start even if multiple
    /// instances of VideoCaptureApiEx are used.
    /// </summary>
    /// <returns>True if there is no audio deivce present that the system can access.</returns>
    public bool CheckAudioDeviceAvailable()
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_CheckAudioDeviceAvailable();
    }

    /// <summary>
    /// Check if the capture process is blocked by KSProxy.ax ConstantGuard module.
    /// Note: Only needs to be run once at program start even if multiple
    /// instances of VideoCaptureApiEx are used.
    /// </summary>
    /// <returns>True if capture process is block by KSProxy.ax ConstantGuard module, false otherwise.</returns>
    public bool CheckIsBlockedByConstantGuard()
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_CheckIsBlockedByConstantGuard();
    }

    /// <summary>
    /// Gets which HW accelerated h.264 encoder is available for H.246 encode.
    /// </summary>
    /// <returns>Detected HW accelerated h.264 encoder type available.</returns>
    public VideoCapture_VidEncHwAccelType GetAvailableVidEncHwAccel()
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_GetAvailableVidEncHwAccel();
    }

    #endregion Static functions

    #region Setup

    /// <summary>
    /// Initialize VideoCaptureApi.dll.  Must be called before other functions.
    /// </summary>
    /// <param name="version"> VERSION_NUMBER of current instance of api wrapper structures.  Must match version specified in DLL dependency.</param>
    /// <param name="traceLogFilename">Trace log filename.</param>
    /// <returns>False if initialization failed.  Should not continue process execution.</returns>
    public bool Initialize(int version, string traceLogFilename)
    {
      // The native version number is checked before VideoCaptureApiEx_Init runs, so a mismatched
      // DLL is never initialised. The caller sees false and should not continue.
      int verNum = VideoCaptureApiExNative.VideoCaptureApiEx_VersionNumber();
      if (verNum != version)
        return false;
      // The callback is registered only after Init succeeds. Any false return leaves the instance
      // unusable, and the caller should not call other members.
      if (!VideoCaptureApiExNative.VideoCaptureApiEx_Init(traceLogFilename))
        return false;

      // Register callback function.
      nativeCallback = new VideoCaptureApiExNative.VideoCaptureApiEx_Callback(VideoCaptureApiEx_Callback);
      // The delegate is stored in nativeCallback before it is registered and stays referenced for
      // as long as the DLL may call it. A delegate held only by native code can be garbage
      // collected, and the next callback would then land on a freed thunk.
      if (!VideoCaptureApiExNative.VideoCaptureApiEx_RegisterCallback(nativeCallback, IntPtr.Zero))
        return false;
      instance = this;

      // Reaching here means the version matched, Init succeeded and the callback is registered, in
      // that order.
      return true;
    }

    /// <summary>
    /// Force YUY2 playback path of compressed encoded videos.
    /// </summary>
    /// <param name="forceYUY2">Force YUY2 playback path of compressed encoded videos.</param>
    public void SetForceYUY2(bool forceYUY2)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_SetForceYUY2(forceYUY2);
    }

    /// <summary>
    /// Release request to VideoCaptureApi.dll.
    /// </summary>    
    public void Release()
    {
      // The native side is released first so that no further callbacks arrive. Only then is the
      // delegate reference dropped. Reversing the two would let a late callback hit a collectable
      // delegate.
      VideoCaptureApiExNative.VideoCaptureApiEx_Release();
      // Dropping the reference lets the delegate be collected. Initialize must be called again
      // before this instance can receive callbacks.
      nativeCallback = null;
    }

    #endregion Setup

    #region Device

    /// <summary>
    /// Return number of video capture devices connected to capture API.
    /// </summary>
    /// <returns>The number of Video capture API capable Obvoto devices connected.</returns>    
    public int Device_GetCount()
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetCount();
    }

    /// <summary>
    /// Return user friendly name of device.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <param name="deviceName">User friendly name of device.</param>
    /// <param name="size">Capacity of deviceName StringBuilder.</param>
    /// <returns>True if success, false if error.</returns>
    public bool Device_GetName(int deviceIdx, StringBuilder deviceName, int size)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetName(deviceIdx, deviceName, size);
    }

    /// <summary>
    /// Get the vendor ID and product ID of the device as well as the concatenation
    /// of the two as a formatted hex string.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <param name="vendorId">Vendor ID.</param>
    /// <param name="productId">Product ID.</param>
    /// <param name="id">Concatenation of both ID's as a string.</param>
    /// <param name="size">Capacity of idString StringBuilder.</param>
    /// <returns>True if success, false if error.</returns>
    public bool Device_GetId(int deviceIdx, out ushort vendorId, out ushort productId, StringBuilder id, int size)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetId(deviceIdx, out vendorId, out productId, id, size);
    }

    /// <summary>
    /// Get driver version information of the device.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <param name="currentDriver">Currently installed driver version.</param>
    /// <param name="currentDriverSize">Capacity of currentDriver StringBuilder.</param>
    /// <param name="latestDriver">Lastest driver version available.</param>
    /// <param name="latestDriverSize">Capacity of latestDriver StringBuilder.</param>
    /// <returns>True if success, false if error.</returns>
    public bool Device_GetDriverVersion(int deviceIdx, StringBuilder currentDriver, int currentDriverSize, StringBuilder latestDriver, int latestDriverSize)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetDriverVersion(deviceIdx, currentDriver, currentDriverSize, latestDriver, latestDriverSize);
    }

    /// <summary>
    /// Get firmware information of Video Capture device.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <param name="firmwareVersion">Firmware version.</param>
    /// <param name="size">Capacity of StringBuilder.</param>
    /// <returns>True if success, false if error.</returns>
    public bool Device_GetFirmwareVersion(int deviceIdx, StringBuilder firmwareVersion, int size)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetFirmwareVersion(deviceIdx, firmwareVersion, size);
    }

    /// <summary>
    /// Get bit fields corresponding to VIDEO_CAPTURE_CHIP_INPUTID available inputs.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <param name="availableVideoInputs">Available video inputs.</param>
    /// <returns>True if success, false if error.</returns>
    public bool Device_GetAvailableVideoInputs(int deviceIdx, out int availableVideoInputs)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetAvailableVideoInputs(deviceIdx, out availableVideoInputs);
    }

    /// <summary>
    /// Get bit fields corresponding to VideoCapture_VidEncType.
    /// Shows which HW encoders are available for the current device.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <param name="availableVidEncTypes">Available video encoder type.</param>
    /// <returns>True if success, false if error.</returns>
    public bool Device_GetAvailableVideoEncoderTypes(int deviceIdx, out int availableVidEncTypes)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetAvailableVideoEncoderTypes(deviceIdx, out availableVidEncTypes);
    }

    /// <summary>
    /// Get bit fields corresponding to VIDEO_CAPTURE_ENCODER_PROFILE available profiles.
    /// Shows which encoder profiles are available for a given.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <param name="availableVidEncProfiles">Available video profiles.</param>
    /// <returns>True if success, false if error.</returns>
    public bool Device_GetAvailableVideoEncoderProfiles(int deviceIdx, out int availableVidEncProfiles)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetAvailableVideoEncoderProfiles(deviceIdx, out availableVidEncProfiles);
    }

    /// <summary>
    /// Get bit fields corresponding to the device settings available for a given device.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <param name="availableSettings">Available device settings..</param>
    /// <returns>True if success, false if error.</returns>
    public bool Device_GetAvailableDeviceSettings(int deviceIdx, out int availableSettings)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetAvailableDeviceSettings(deviceIdx, out availableSettings);
    }

    /// <summary>
    /// Gets whether the device is a USB or PCI product.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <returns>Device type.</returns>
    public VideoCapture_DeviceType Device_GetType(int deviceIdx)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetType(deviceIdx);
    }

    /// <summary>
    /// Gets the latency of the device depending on its type.
    /// </summary>
    /// <param name="deviceIdx">Specified device index.</param>
    /// <returns>Device Latency in Ms.</returns>
    public int Device_GetDelayMs(int deviceIdx)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetDelayMs(deviceIdx);
    }

    /// <summary>
    /// Initialize a specified device.
    /// </summary>
    /// <param name="settings">Device initialization settings.</param>
    public void Device_Init(ref VideoCapture_DeviceInitSettings settings)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_Init(ref settings);
    }

    /// <summary>
    /// Release the specified device when its memory resources are no longer needed.
    /// </summary>
    public void Device_Release()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_Release();
    }

    /// <summary>
    /// IS110 and newer PCIe cards.  Read EDID data attached to display cable.
    /// </summary>
    /// <param name="filePath">Path where EDID will be written in binary format.</param>
    public void Device_ReadEDID(string filePath)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_ReadEDID(filePath);
    }

    /// <summary>
    /// IS110 and newer PCIe cards.  Write EDID data in memory that will be transferred to video card.
    /// </summary>
    /// <param name="filePath">Path where EDID binary data is stored.</param>
    public void Device_WriteEDID(string filePath)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_WriteEDID(filePath);
    }

    /// <summary>
    /// Get the legacy latch delay and pll charge pump settings.
    /// </summary>
    /// <param name="deviceIdx">Device id number.</param>
    /// <param name="latchDelay">Latch Delay value.</param>
    /// <param name="pllChargePump">Pll Charge Pump value.</param>
    public void Device_GetDefaultLatchPhaseSettings(int deviceIdx, out int latchDelay, out int pllChargePump)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_GetDefaultLatchPhaseSettings(deviceIdx, out latchDelay, out pllChargePump);
    }

    /// <summary>
    /// Set current latch phase settings.
    /// </summary>
    /// <param name="nLatchDelay">Legacy Latch Delay value.</param>
    /// <param name="nPllChargePump">Legacy Pll Charge Pump value.</param>
    public void Device_SetLatchPhaseSettings(int nLatchDelay, int nPllChargePump)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_SetLatchPhaseSettings(nLatchDelay, nPllChargePump);
    }

    /// <summary>
    /// Set color ranges for both Display and Encoder.
    /// </summary>
    /// <param name="nHdmiInputColorRange">Hdmi input ed to display color space.</param>
    /// <param name="nHdmiEncoderColorRange">Hdmi input ed to encoder color space.</param>
    /// <param name="nYuvInputColorRange">Yuv color input ed to display color space.</param>
    /// <param name="nYuvEncoderColorRange">Yuv color imput ed to encoder color space.</param>
    public void Device_SetColorRangeSettings(VideoCapture_ColorRange nHdmiInputColorRange,
      VideoCapture_ColorRange nHdmiEncoderColorRange,
      VideoCapture_ColorRange nYuvInputColorRange,
      VideoCapture_ColorRange nYuvEncoderColorRange)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_SetColorRangeSettings(nHdmiInputColorRange, nHdmiEncoderColorRange,
        nYuvInputColorRange, nYuvEncoderColorRange);
    }

    /// <summary>
    /// Check if the firmware version is older than that available for the device.
    /// This is used to inform the user a newer firmware is available.
    /// </summary>
    public void Device_NewerFirmwareAvailable()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_NewerFirmwareAvailable();
    }

    /// <summary>
    /// Overwrite the firmware on the Video Capture device.
    /// 
    /// If current firmware version is newer than the one packaged with the plugin, then
    /// the user should be prompted before firmware update is attempted.  If alwaysOverwrite
    /// is not set to true, then operation will fail if an older version is on the device.
    /// </summary>
    /// <param name="alwaysOverwrite">Always overwrite even if device is same or later version.</param>
    public void Device_WriteFirmware(bool alwaysOverwrite)
    {
      // The native function used here is the one named SetFirmwareVersion. The result arrives as
      // DeviceWriteFirmware.
      VideoCaptureApiExNative.VideoCaptureApiEx_Device_SetFirmwareVersion(alwaysOverwrite);
    }

    #endregion Device

    #region Video Preview

    /// <summary>
    /// Start video preview with optional mute sound.
    /// PreviewVideoWindowSet() will be called with the success of the video window initialization.
    /// PreviewStarted() will be called after the video pipeline has reached the capture state.
    /// </summary>
    /// <param name="window">User input window handle to draw video in.</param>
    /// <param name="muteSound">Mute sound while playing preview.</param>
    public void Preview_Start(IntPtr window, bool muteSound)
    {
      // Results come back asynchronously: PreviewVideoWindowSet reports the window setup and
      // PreviewStarted reports the pipeline start.
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_Start(window, muteSound);
    }

    /// <summary>
    /// Stop video preview.
    /// </summary>
    public void Preview_Stop()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_Stop();
    }

    /// <summary>
    /// Enable or disable decoding un-compressed YUY2 frames.
    /// This can be used to temporarily hold a black screen
    /// while setting reinitializing in Player_OpenFile.
    /// </summary>
    /// <param name="enable">Enable or disable decoding frames.</param>
    public void Preview_EnableDecoding(bool enable)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_EnableDecoding(enable);
    }

    /// <summary>
    /// Set video window to draw when allow it called repeatedly, such as when closing->opening
    /// output types in Muxer, to reset the video window without stopping playback.
    /// </summary>
    /// <param name="window">Input window handle which frames are drawn to.</param>
    public void Preview_SetVideoWindow(IntPtr window)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_SetVideoWindow(window);
    }

    /// <summary>
    /// Update video window with current preview or playback.
    /// Used when switching audio playback between mono and stereo.
    /// </summary>
    /// <param name="window">Input window handle which frames are drawn to.</param>
    /// <param name="synchronous">Whether operation should be synchronous to ensure our drawing happens last.</param>
    public void Preview_UpdateVideoWindow(IntPtr window, bool synchronous)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_UpdateVideoWindow(window, synchronous);
    }

    /// <summary>
    /// Update dimensions of destination video window to where decoded video frames are rendered with preview or playback.
    /// </summary>
    /// <param name="rect">Input rectangle of updated destination video window.</param>
    public void Preview_UpdateVideoWindowRect(ref RECT rect)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_UpdateVideoWindowRect(ref rect);
    }

    /// <summary>
    /// Redraw video window after the window has been minimized to fix issues with
    /// DirectShow renderer when content is not window aligned.
    /// </summary>
    public void Preview_RedrawVideoWindow()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_RedrawVideoWindow();
    }

    /// <summary>
    /// Display mode has been updated.  0x00 for Letterboxed, 0x01 for Upscale,
    /// 0x02 for Original Size.
    /// </summary>
    public void Preview_DisplayModeChanged()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_DisplayModeChanged();
    }

    /// <summary>
    /// Mute sound for Preview_Start.
    /// </summary>
    /// <param name="mute">True if mute, false if unmute.</param>
    public void Preview_MuteSound(bool mute)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_MuteSound(mute);
    }

    /// <summary>
    /// Request snapshot of current preview.  Final snapshot is returned in
    /// Previeew_GetSnapshot() callback.
    /// </summary>
    public void Preview_GetSnapshot()
    {
      // The flag is set before the request is sent because the reply may arrive on the callback
      // before this call returns. Without the flag, the reply is dropped.
      usePvSnap = true;
      // The bitmap arrives later in PreviewGetSnapshot, only if the flag above is still set at
      // that point.
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_GetSnapshot();
    }

    /// <summary>
    /// Show audio renderer properties dialog.
    /// </summary>
    public void Preview_ShowAudioRendererProperties()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_ShowAudioRendererProperties();
    }

    /// <summary>
    /// Show video renderer properties dialog.
    /// </summary>
    public void Preview_ShowVideoRendererProperties()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_ShowVideoRendererProperties();
    }

    /// <summary>
    /// Tell preview sink plugin to start performing intermittent operations.
    /// </summary>
    public void Preview_StartResizing()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_StartResizing();
    }

    /// <summary>
    /// Tell preview sink plugin to stop performing intermittent resizing operations.
    /// </summary>
    public void Preview_StopResizing()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_StopResizing();
    }

    /// <summary>
    /// Set current video window cropping.  Values are percent.
    /// </summary>
    /// <param name="dbHorizontalCroppingPercent">Crop x right and left.</param>
    /// <param name="dbVerticalCroppingPercent">Crop y top and bottom.</param>
    public void Preview_SetCropping(double dbHorizontalCroppingPercent, double dbVerticalCroppingPercent)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Preview_SetCropping(dbHorizontalCroppingPercent, dbVerticalCroppingPercent);
    }

    #endregion Video Preview

    #region Timeshift

    /// <summary>
    /// Start timeshift.  Result is returned in TimeshiftStart() callback.
    /// </summary>
    /// <param name="settings">Timeshift settings.</param>
    public void Timeshift_Start(ref VideoCapture_TimeshiftSettings settings)
    {
      // The settings are passed by reference, and the outcome arrives in TimeshiftStart.
      VideoCaptureApiExNative.VideoCaptureApiEx_Timeshift_Start(ref settings);
    }

    /// <summary>
    /// Set timeshift delay.
    /// </summary>
    /// <param name="offsetMsec">Delay in milliseconds.</param>
    public void Timeshift_SetDelayMsec(long offsetMsec)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Timeshift_SetDelayMsec(offsetMsec);
    }

    /// <summary>
    /// Stop timeshift.
    /// </summary>
    public void Timeshift_Stop()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Timeshift_Stop();
    }

    #endregion Timeshift

    #region Capture

    /// <summary>
    /// Apply encoder settings.  Result is returned in CaptureSettingsSet() callback.
    /// </summary>
    /// <param name="settings">Encoder settings.</param>
    public void Capture_SetEncoderSettings(ref VideoCapture_EncoderSettings settings)
    {
      // Success is reported later through CaptureSettingsSet, not through a return value.
      VideoCaptureApiExNative.VideoCaptureApiEx_Capture_SetEncoderSettings(ref settings);
    }

    /// <summary>
    /// Start capturing to file.
    /// </summary>
    /// <param name="filename">Output filename.</param>
    /// <param name="overwriteFile">Overwrite an existing file.</param>
    public void Capture_StartCapturing(string filename, bool overwriteFile)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Capture_StartCapturing(filename, overwriteFile);
    }

    /// <summary>
    /// Stop capturing.
    /// </summary>
    public void Capture_StopCapturing()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Capture_StopCapturing();
    }

    /// <summary>
    /// Request encoder output format.  Result is returned in CaptureGetOutputFormat() callback.
    /// </summary>
    public void Capture_GetOutputFormat()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Capture_GetOutputFormat();
    }

    #endregion Capture

    #region Streaming

    /// <summary>
    /// Start streaming.
    /// </summary>
    /// <param name="settings">Streaming settings.</param>
    public void Streaming_Start(ref VideoCapture_StreamingSettings settings)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Streaming_Start(ref settings);
    }

    /// <summary>
    /// Stop streaming.
    /// </summary>
    public void Streaming_Stop()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Streaming_Stop();
    }

    /// <summary>
    /// Get the encoder profile used for streaming.
    /// </summary>
    /// <param name="useSoftwareTranscoding">Software transcoding is used.</param>
    /// <param name="customOverallBitrateKbps">Custom overall bitrate in Kbps.</param>
    /// <returns>Streaming encoder profile.</returns>
    public VideoCapture_VidEncProfile Streaming_GetProfile(bool useSoftwareTranscoding, int customOverallBitrateKbps)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Streaming_GetProfile(useSoftwareTranscoding, customOverallBitrateKbps);
    }

    #endregion Streaming

    #region Video

    /// <summary>
    /// Select video input.
    /// </summary>
    /// <param name="input">Video input.</param>
    public void Video_SetInput(VideoCapture_VideoInput input)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Video_SetInput(input);
    }

    /// <summary>
    /// Request video input format.  Result is returned in VideoGetInputFormat() callback.
    /// </summary>
    public void Video_GetInputFormat()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Video_GetInputFormat();
    }

    /// <summary>
    /// Set video brightness.
    /// </summary>
    /// <param name="brightness">Brightness value.</param>
    public void Video_SetBrightness(int brightness)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Video_SetBrightness(brightness);
    }

    /// <summary>
    /// Set video contrast.
    /// </summary>
    /// <param name="contrast">Contrast value.</param>
    public void Video_SetContrast(int contrast)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Video_SetContrast(contrast);
    }

    /// <summary>
    /// Set video hue.
    /// </summary>
    /// <param name="hue">Hue value.</param>
    public void Video_SetHue(int hue)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Video_SetHue(hue);
    }

    /// <summary>
    /// Set video saturation.
    /// </summary>
    /// <param name="saturation">Saturation value.</param>
    public void Video_SetSaturation(int saturation)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Video_SetSaturation(saturation);
    }

    #endregion Video

    #region Audio

    /// <summary>
    /// Set audio mode.
    /// </summary>
    /// <param name="stereo">True for stereo.</param>
    public void Audio_SetMode(bool stereo)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Audio_SetMode(stereo);
    }

    /// <summary>
    /// Set audio analog gain.
    /// </summary>
    /// <param name="gain">Gain value.</param>
    public void Audio_SetAnalogGain(double gain)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Audio_SetAnalogGain(gain);
    }

    /// <summary>
    /// Set audio digital gain.
    /// </summary>
    /// <param name="gain">Gain value.</param>
    public void Audio_SetDigitalGain(double gain)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Audio_SetDigitalGain(gain);
    }

    #endregion Audio

    #region Dubbing

    /// <summary>
    /// Request list of dubbing audio devices.  Result is returned in DubbingGetDevices() callback.
    /// </summary>
    public void Dubbing_GetDevices()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Dubbing_GetDevices();
    }

    /// <summary>
    /// Start dubbing.
    /// </summary>
    /// <param name="settings">Dubbing settings.</param>
    public void Dubbing_Start(ref VIDEO_CAPTURE_DUBBING_SETTINGS settings)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Dubbing_Start(ref settings);
    }

    /// <summary>
    /// Stop dubbing.
    /// </summary>
    public void Dubbing_Stop()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Dubbing_Stop();
    }

    #endregion Dubbing

    #region Player

    /// <summary>
    /// Player_Open simple file playback.
    /// </summary>
    /// <param name="filename">Input filename.</param>
    /// <param name="window">Video window to display decoded frames in.</param>
    /// <param name="horizontalCroppingPercent">Horizontal cropping percent.</param>
    /// <param name="verticalCroppingPercent">Vertical cropping percent.</param>
    public void Player_OpenFile(string filename, IntPtr window, double horizontalCroppingPercent, double verticalCroppingPercent)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_OpenFile(filename, window, horizontalCroppingPercent, verticalCroppingPercent);
    }

    /// <summary>
    /// Player_Close simple file playback.
    /// </summary>
    public void Player_CloseFile()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_CloseFile();
    }

    /// <summary>
    /// Player set speed.  Forward and reverse.
    /// </summary>
    /// <param name="playerId">Player id 0 or 1 for VideoCapture_PlayerId.</param>
    /// <param name="speed">Direction//speed of playback.</param>
    public void Player_SetSpeed(int playerId, int speed)
    {
      // playerId 0 selects file playback and 1 selects timeshift, as in Player_GetPlaybackState.
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_SetSpeed(playerId, speed);
    }

    /// <summary>
    /// Player_Open->Play seek to position.
    /// </summary>
    /// <param name="positionMs">Position in media in milliseconds.</param>
    public void Player_SetPosition(ulong positionMs)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_SetPosition(positionMs);
    }

    /// <summary>
    /// Export a clip from the player clip list to the library with optionally
    /// edited start and end points.
    /// </summary>
    /// <param name="clipId">Player clip ID.</param>
    /// <param name="sourcePath">Source file path.</param>
    /// <param name="destPath">Destination file path.</param>
    public void Player_ExportClipToLibrary(int clipId, string sourcePath, string destPath)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_ExportClipToLibrary(clipId, sourcePath, destPath);
    }

    /// <summary>
    /// Update video window with current preview or playback.
    /// Used when switching audio playback between mono and stereo.
    /// </summary>
    /// <param name="window">Input window handle which frames are drawn to.</param>
    public void Player_UpdateVideoWindow(IntPtr window)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_UpdateVideoWindow(window);
    }

    /// <summary>
    /// Redraw video window after the window has been minimized to fix issues with
    /// DirectShow renderer when content is not window aligned.
    /// </summary>
    public void Player_RedrawVideoWindow()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_RedrawVideoWindow();
    }

    /// <summary>
    /// Display mode has been updated.  0x00 for Letterboxed, 0x01 for Upscale,
    /// 0x02 for Original Size.
    /// </summary>
    public void Player_DisplayModeChanged()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_DisplayModeChanged();
    }

    /// <summary>
    /// Mute sound for Player_Open.
    /// </summary>
    /// <param name="mute">True if mute, false if unmute.</param>
    public void Player_MuteSound(bool mute)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_MuteSound(mute);
    }

    /// <summary>
    /// Request snapshot of current player.  Final snapshot is returned in Player_GetSnapshot() callback.
    /// </summary>
    public void Player_GetSnapshot()
    {
      // The flag is set before the native request for the same reason as the preview snapshot. An
      // unflagged PlayerGetSnapshot message is ignored.
      usePlSnap = true;
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_GetSnapshot();
    }

    /// <summary>
    /// Show audio renderer properties dialog.
    /// </summary>
    public void Player_ShowAudioRendererProperties()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_ShowAudioRendererProperties();
    }

    /// <summary>
    /// Show video renderer properties dialog.
    /// </summary>
    public void Player_ShowVideoRendererProperties()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_ShowVideoRendererProperties();
    }

    /// <summary>
    /// Get a thumbnail image for the current or selected clip playing.
    /// </summary>
    /// <param name="positionMs">Position in milliseconds.</param>
    /// <param name="thumbnailHeight">Desired thumbnail height.</param>
    /// <param name="highPriority">VMR9 won't return null if the GDI callback fails.  Force when snapshot will always succeed.</param>
    public void Player_GetThumbnail(ulong positionMs, int thumbnailHeight, bool highPriority)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_GetThumbnail(positionMs, thumbnailHeight, highPriority);
    }

    /// <summary>
    /// Store a VMR9 aligned image to file.
    /// </summary>
    /// <param name="settings">Store image settingss.</param>
    public void Player_StoreImageToFile(ref VIDEO_CAPTURE_PLAYER_STORE_IMAGE settings)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_StoreImageToFile(ref settings);
    }

    /// <summary>
    /// Get the current playback status of a player.
    /// </summary>
    /// <param name="playerId">Player id, file playback is 0 and timeshift is 1.</param>
    public void Player_GetPlaybackState(int playerId)
    {
      // The state arrives in OnApi_PlayerGetPlaybackState on whichever Player the reply's PlayerId
      // selects.
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_GetPlaybackState(playerId);
    }

    /// <summary>
    /// Set the entire clip list along with start and end of playback.
    /// </summary>
    /// <param name="clips">Clips list.</param>
    public void Player_SetClipList(ref List<VideoCapture_Clip> clips)
    {
      // A null list sends nothing to the native side, so no OnApi_PlayerSetClipList reply follows.
      if (clips == null)
        return;

      // Each clip takes Marshal.SizeOf bytes in unmanaged memory, and the block is sized as count
      // times that.
      int clipSize = Marshal.SizeOf(typeof(VideoCapture_Clip));
      VideoCapture_ClipList inputList = new VideoCapture_ClipList();
      inputList.count = clips.Count;
      // The buffer is owned here. It is allocated before the call and freed right after it.
      inputList.clipList = Marshal.AllocHGlobal(clips.Count * clipSize);

      // list walks through the buffer, while inputList.clipList keeps the start address for the
      // native call and for FreeHGlobal.
      IntPtr list = inputList.clipList;
      foreach (VideoCapture_Clip clip in clips)
      {
        // false is passed because the freshly allocated memory holds no earlier structure whose
        // references would need freeing.
        Marshal.StructureToPtr(clip, list, false);
        // The write position advances by one structure size per clip, so clip i lands at offset i
        // times the size.
        list = new IntPtr(list.ToInt64() + clipSize);
      }

      // The native side receives the count and the start pointer in one structure, passed by
      // reference.
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_SetClipList(ref inputList);
      // The buffer is freed as soon as the call returns, so it is valid only for the duration of
      // that call.
      Marshal.FreeHGlobal(inputList.clipList);
    }

    /// <summary>
    /// Save the clip list in the file player to a .clip temporary file in the same directory as the video file.
    /// </summary>
    public void Player_SaveClipList()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_SaveClipList();
    }

    /// <summary>
    /// Restores original clip list.  Clears modifications made.
    /// </summary>
    public void Player_ResetClipList()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Player_ResetClipList();
    }

    #endregion Player

    #region Mux

    /// <summary>
    /// Remultiplex a file.  Progress is returned in the Multiplexer* callbacks.
    /// </summary>
    /// <param name="config">Remultiplexer configuration.</param>
    public void Mux_RemultiplexFile(ref VideoCapture_RemultiplexerConfig config)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Mux_RemultiplexFile(ref config);
    }

    /// <summary>
    /// Abort a running multiplexer.
    /// </summary>
    /// <param name="handle">Multiplexer handle.</param>
    public void Mux_Abort(IntPtr handle)
    {
      // The handle is the one raised by MultiplexerStarted.
      VideoCaptureApiExNative.VideoCaptureApiEx_Mux_Abort(handle);
    }

    #endregion Mux

    #region Library

    /// <summary>
    /// Initialize library handle for use in the player and muxer.
    /// </summary>
    /// <param name="libraryPath">User selected library path.</param>
    public bool Library_Initialize(string libraryPath)
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Library_Initialize(libraryPath);
    }

    /// <summary>
    /// Release the current library.
    /// </summary>
    /// <returns>True if tables were succesfully removed.</returns>
    public bool Library_Release()
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Library_Release();
    }

    /// <summary>
    /// Set the library path to a new location.
    /// </summary>
    /// <param name="libraryPath">User defined library path.</param>
    public void Library_SetDirectoryPath(string libraryPath)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_SetDirectoryPath(libraryPath);
    }

    /// <summary>
    /// Get list of Menu Property tables.
    /// </summary>
    public void Library_GetGroupByMenuPropertyIDs()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_GetGroupByMenuPropertyIDs();
    }

    /// <summary>
    /// Get a list of filtered items from the library.
    /// </summary>
    /// <param name="groupProperty">Property we want to filter by.</param>
    /// <param name="selectedCategory">Specific entry for that property we wich to select.</param>
    /// <param name="searchTerm">Search string.</param>
    public void Library_GetSelectedFilteredItems(string groupProperty, string selectedCategory, string searchTerm)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_GetSelectedFilteredItems(groupProperty, selectedCategory, searchTerm);
    }


    /// <summary>
    /// Get a list of all items in the library sorted by a specific group property.
    /// </summary>
    /// <param name="groupProperty">Group property we want to sort by.</param>
    public void Library_GetGroups(string groupProperty)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_GetGroups(groupProperty);
    }


    /// <summary>
    /// Add or update a library item with metadata information.
    /// </summary>
    /// <param name="propertyItem">Item to add or modify.</param>
    public void Library_SetPropertyItem(ref VideoCapture_PropertyItem propertyItem)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_SetPropertyItem(ref propertyItem);
    }

    /// <summary>
    /// Get a property item from library from a handle.
    /// </summary>
    /// <param name="handle">Handle representing the unique item</param>
    public void Library_GetPropertyItem(IntPtr handle)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_GetPropertyItem(handle);
    }

    /// <summary>
    /// Get the value assocated with a specified item using the item property and the menu property ID as keys.
    /// </summary>
    /// <param name="propertyItem">Item specified.</param>
    /// <param name="menuPropertyID">Menu property we want to retrieve.</param>
    /// <returns>Property value, or an empty string if not found.</returns>
    public string Library_GetPropertyItemValue(ref VideoCapture_PropertyItem propertyItem, string menuPropertyID)
    {
      // Values up to 1023 characters fit in the buffer, and its capacity is passed as the size
      // limit.
      StringBuilder retValue = new StringBuilder(1024);

      // A native failure and a missing value are indistinguishable to the caller, because both
      // give an empty string.
      if (VideoCaptureApiExNative.VideoCaptureApiEx_Library_GetPropertyItemValue(ref propertyItem, menuPropertyID,
        retValue, retValue.Capacity) == true)
      {
        return retValue.ToString();
      }

      return "";
    }

    /// <summary>
    /// Add a property item to our library database.
    /// </summary>
    /// <param name="propertyItem">Item to add.</param>
    public void Library_AddPropertyItem(ref VideoCapture_PropertyItem propertyItem)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_AddPropertyItem(ref propertyItem);
    }

    /// <summary>
    /// Delete a property item from our library database using a unique handle. 
    /// </summary>
    /// <param name="handle">Handle representing the item to delete.</param>
    public void Library_RemovePropertyItem(IntPtr handle)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_RemovePropertyItem(handle);
    }

    /// <summary>
    /// Update a share item associated with a property item using the unique handle.
    /// </summary>    
    /// <param name="handle">Handle representing the item.</param>
    /// <param name="shareItem">The share item data we want to update.</param>
    public void Library_UpdateShareItemForPropertyItem(IntPtr handle, ref VideoCapture_ShareItem shareItem)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_UpdateShareItemForPropertyItem(handle, ref shareItem);
    }

    /// <summary>
    /// Get a list of most recently used text in an item for autocompletion.
    /// </summary>
    /// <param name="propertyKey">Metadata category that is used to make the request.</param>
    /// <param name="typedString">Partial search string.</param>
    public void Library_GetAutoCompletionStrings(string propertyKey, string typedString)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Library_GetAutoCompletionStrings(propertyKey, typedString);
    }

    /// <summary>
    /// Get the total amount of items in the library
    /// </summary>
    /// <returns>Total item count.</returns>
    public int Library_GetTotalItemCount()
    {
      return VideoCaptureApiExNative.VideoCaptureApiEx_Library_GetTotalItemCount();
    }

    #endregion Library

    #region Trace

    /// <summary>
    /// Init trace logging.
    /// </summary>
    public void TraceInit()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Trace_Init();
    }

    /// <summary>
    /// Close trace logging.
    /// </summary>
    public void TraceTerminate()
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Trace_Terminate();
    }

    /// <summary>
    /// Set level.
    /// </summary>
    /// <param name="level">Level defines.</param>
    public void TraceSetVerboseLevel(TraceLevel level)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Trace_SetVerboseLevel(level);
    }

    /// <summary>
    /// Trace function entrance.
    /// </summary>
    /// <param name="className">Current class.</param>
    /// <param name="methodName">Current method or function name.</param>
    public void TraceIn(string className, string methodName)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Trace_In(className, methodName);
    }

    /// <summary>
    /// Trace function exit.
    /// </summary>
    /// <param name="className">Current class.</param>
    /// <param name="methodName">Current method or function name.</param>
    public void TraceOut(string className, string methodName)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Trace_Out(className, methodName);
    }

    /// <summary>
    /// Add a line in the trace.
    /// </summary>
    /// <param name="level">Verbose level of the message.</param>
    /// <param name="text">Adding text.</param>
    public void TraceLine(TraceLevel level, string text)
    {
      VideoCaptureApiExNative.VideoCaptureApiEx_Trace_Line(level, text);
    }

    #endregion Trace

    #region Private functions

    /// <summary>
    /// Forward a boolean result message to a callback.
    /// </summary>
    /// <param name="e">Message.</param>
    /// <param name="data">Data.</param>
    /// <param name="size">Size.</param>
    /// <param name="d">Callback to invoke.</param>
    /// <param name="tracingOutput">Trace the returned message.</param>
    void VideoCaptureApiEx_BoolCallback(VideoCapture_Message e, IntPtr data, int size, BoolDelegate d,
      bool tracingOutput)
    {
      // The trace happens before the size check, so a message with no payload is still logged when
      // tracing is requested.
      if (tracingOutput)
        TraceLine(TraceLevel.Info, "Returned message: " + e);

      // A non-positive size means there is no result, so the event is not raised at all.
      // Subscribers only ever see real results.
      if (size <= 0)
        return;

      // For bool-style messages the result is carried in the pointer value itself, not in memory
      // it points to. Any non-zero value is true. For example, data 0 gives false and data 1 gives
      // true.
      bool result = Convert.ToBoolean((int)data);
      // The value is converted even when nobody subscribes. Only the invocation is skipped.
      if (d == null)
        return;

      d(result);
    }

    /// <summary>
    /// Callback from VideoCaptureApi.dll.  Converts the unmanaged response
    /// data into managed structures, frees the unmanaged structure and
    /// raises the matching event.
    /// </summary>
    /// <param name="e">VideoCapture_Message enum.</param>
    /// <param name="data">Response data.</param>
    /// <param name="size">Size of response data.</param>
    /// <param name="param">User parameter.</param>
    void VideoCaptureApiEx_Callback(VideoCapture_Message e, IntPtr data, int size, IntPtr param)
    {
      // Every message is handled inside this try block. An exception from a subscriber or from
      // marshalling is logged and goes no further, so it never propagates back into the native
      // caller.
      try
      {
        switch (e)
        {
          #region Device removed|added callbacks

          case VideoCapture_Message.DeviceAdded:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              // The structure is copied into managed memory before DestroyStructure frees what its
              // fields reference. Reading after the destroy would touch freed memory, so this
              // order must be kept in every case below.
              VideoCapture_DeviceInfoData deviceInfoData = (VideoCapture_DeviceInfoData)Marshal.PtrToStructure(data, typeof(VideoCapture_DeviceInfoData));
              // DestroyStructure releases the unmanaged sub-allocations of the block. The managed
              // copy made on the previous line stays valid.
              Marshal.DestroyStructure(data, typeof(VideoCapture_DeviceInfoData));

              if (DeviceAdded != null)
                DeviceAdded(deviceInfoData);
            }
            break;

          case VideoCapture_Message.DeviceRemoved:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              VideoCapture_DeviceInfoData deviceInfoData = (VideoCapture_DeviceInfoData)Marshal.PtrToStructure(data, typeof(VideoCapture_DeviceInfoData));
              Marshal.DestroyStructure(data, typeof(VideoCapture_DeviceInfoData));

              if (DeviceRemoved != null)
                DeviceRemoved(deviceInfoData);
            }
            break;

          #endregion Device removed|added callbacks

          #region Device callbacks

          case VideoCapture_Message.DeviceInitialized:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              // The copy is made first and the unmanaged references are freed afterwards, as in
              // the device-added case.
              VideoCapture_DeviceResponse response = (VideoCapture_DeviceResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_DeviceResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_DeviceResponse));

              if (DeviceInitialized != null)
                DeviceInitialized(response);
            }
            break;

          case VideoCapture_Message.DeviceReleased:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              VideoCapture_DeviceResponse response = (VideoCapture_DeviceResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_DeviceResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_DeviceResponse));

              if (DeviceReleased != null)
                DeviceReleased(response);
            }
            break;

          case VideoCapture_Message.DeviceReadEDID:
            VideoCaptureApiEx_BoolCallback(e, data, size, DeviceReadEdid, true);
            break;

          case VideoCapture_Message.DeviceWriteEDID:
            VideoCaptureApiEx_BoolCallback(e, data, size, DeviceWriteEdid, true);
            break;

          case VideoCapture_Message.DeviceSetLatchPhase:
            VideoCaptureApiEx_BoolCallback(e, data, size, DeviceSetLatchPhase, true);
            break;

          case VideoCapture_Message.DeviceSetColorRange:
            VideoCaptureApiEx_BoolCallback(e, data, size, DeviceSetColorRange, true);
            break;

          case VideoCapture_Message.DeviceNewerFirmwareAvailable:
            VideoCaptureApiEx_BoolCallback(e, data, size, DeviceNewerFirmwareAvailable, true);
            break;

          case VideoCapture_Message.DeviceWriteFirmware:
            VideoCaptureApiEx_BoolCallback(e, data, size, DeviceWriteFirmware, true);
            break;

          #endregion Device callbacks

          #region Preview callbacks

          case VideoCapture_Message.PreviewStarted:
            if (size > 0)
            {
              // A zero size means no structure was sent, so PreviewStarted is not raised in that
              // case.
              VideoCapture_PreviewStartedResponse response = (VideoCapture_PreviewStartedResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_PreviewStartedResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_PreviewStartedResponse));

              if (PreviewStarted != null)
                PreviewStarted(response);
            }
            break;

          case VideoCapture_Message.PreviewStopped:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewStopped, true);
            break;

          case VideoCapture_Message.PreviewEnableDecoding:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewEnableDecoding, true);
            break;

          case VideoCapture_Message.PreviewVideoWindowSet:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewVideoWindowSet, true);
            break;

          case VideoCapture_Message.PreviewVideoWindowUpdated:
            // Window-updated and window-redrawn replies pass false, so they are forwarded without
            // a trace line. Most other bool replies pass true.
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewVideoWindowUpdated, false);
            break;

          case VideoCapture_Message.PreviewVideoWindowRedrawn:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewVideoWindowRedrawn, false);
            break;

          case VideoCapture_Message.PreviewDisplayModeChanged:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewDisplayModeChanged, true);
            break;

          case VideoCapture_Message.PreviewMuteSound:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewMuteSound, true);
            break;

          case VideoCapture_Message.PreviewGetSnapshot:
            // A snapshot message that was not requested through Preview_GetSnapshot returns
            // immediately without tracing. Only one reply is accepted per request because the flag
            // is cleared next.
            if (usePvSnap == false)
              return;

            // The flag is cleared before the payload is checked, so a failed or empty reply still
            // uses up the request. The caller must request again.
            usePvSnap = false;

            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              // For snapshots the pointer value is itself the bitmap handle, not a structure to
              // unmarshal.
              IntPtr pHBITMAP = data;
              if (IntPtr.Zero == pHBITMAP)
              {
                TraceLine(TraceLevel.Error, "Preview bitmap null.");
                break;
              }

              // Bitmap.FromHbitmap builds a managed bitmap from the handle. The managed Bitmap
              // raised to subscribers is theirs to dispose.
              Bitmap bitmap = Bitmap.FromHbitmap(pHBITMAP);
              if (bitmap == null)
              {
                TraceLine(TraceLevel.Error, "Preview image null.");
                break;
              }

              if (PreviewGetSnapshot != null)
                PreviewGetSnapshot(bitmap);
            }
            break;

          case VideoCapture_Message.PreviewStartResizing:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewStartResizing, true);
            break;

          case VideoCapture_Message.PreviewStopResizing:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewStopResizing, true);
            break;

          case VideoCapture_Message.PreviewAspectRatioChanged:
            if (size > 0)
            {
              // The native SIZE is copied and then converted to System.Drawing.Size with the same
              // cx and cy. For example, 16 by 9 arrives as Size(16, 9).
              SIZE winSize = (SIZE)Marshal.PtrToStructure(data, typeof(SIZE));
              Marshal.DestroyStructure(data, typeof(SIZE));
              Size newSize = new Size(winSize.cx, winSize.cy);

              if (PreviewAspectRatioChanged != null)
                PreviewAspectRatioChanged(newSize);
            }
            break;

          case VideoCapture_Message.PreviewSetCropping:
            VideoCaptureApiEx_BoolCallback(e, data, size, PreviewSetCropping, true);
            break;

          #endregion Preview callbacks

          #region Timeshift callbacks

          case VideoCapture_Message.TimeshiftStart:
            VideoCaptureApiEx_BoolCallback(e, data, size, TimeshiftStart, true);
            break;

          case VideoCapture_Message.TimeshiftSetDelayMsec:
            // Delay replies are forwarded without tracing.
            VideoCaptureApiEx_BoolCallback(e, data, size, TimeshiftSetDelayMsec, false);
            break;

          case VideoCapture_Message.TimeshiftStop:
            VideoCaptureApiEx_BoolCallback(e, data, size, TimeshiftStop, true);
            break;

          #endregion Timeshift callbacks

          #region Capture callbacks

          case VideoCapture_Message.CaptureStarted:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              // Capture start uses the same pointer-as-value encoding as the bool helper, but it
              // traces unconditionally and inline.
              bool result = Convert.ToBoolean((int)data);
              if (CaptureStarted != null)
                CaptureStarted(result);
            }
            break;

          case VideoCapture_Message.CaptureStopped:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              bool result = Convert.ToBoolean((int)data);
              if (CaptureStopped != null)
                CaptureStopped(result);
            }
            break;

          case VideoCapture_Message.CaptureState:
            if (size > 0)
            {
              VideoCapture_RecordingState captureState = (VideoCapture_RecordingState)Marshal.PtrToStructure(data, typeof(VideoCapture_RecordingState));
              Marshal.DestroyStructure(data, typeof(VideoCapture_RecordingState));
              if (CaptureState != null)
                CaptureState(captureState);
            }
            break;

          case VideoCapture_Message.CaptureSettingsSet:
            if (size > 0)
            {
              // Same encoding: a non-zero pointer value means all encoder settings were applied.
              bool success = Convert.ToBoolean((int)data);

              if (CaptureSettingsSet != null)
                CaptureSettingsSet(success);
            }
            break;

          case VideoCapture_Message.CaptureGetOutputFormat:
            if (size > 0)
            {
              VideoCapture_VideoFormatResponse format = (VideoCapture_VideoFormatResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_VideoFormatResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_VideoFormatResponse));
              if (CaptureGetOutputFormat != null)
                CaptureGetOutputFormat(format);
            }
            break;

          case VideoCapture_Message.CaptureOutputFormatChanged:
            // This message carries no payload, so the event is raised whatever the size.
            // Subscribers must request the new format with Capture_GetOutputFormat.
            if (CaptureOutputFormatChanged != null)
              CaptureOutputFormatChanged();
            break;

          #endregion Capture callbacks

          #region Streaming callbacks

          case VideoCapture_Message.StreamingStart:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            // Nothing happens unless there is both a payload and a subscriber, so the status value
            // is never computed for nobody.
            if (size <= 0 || StreamingStarted == null)
              break;

            // InternalServerError is the fallback that subscribers receive if reading the status
            // below throws.
            HttpStatusCode status = HttpStatusCode.InternalServerError;

            try
            {
              // The HTTP status code is carried in the pointer value. For example, data 200
              // becomes HttpStatusCode.OK. A numeric value with no named member still casts,
              // without error.
              status = (HttpStatusCode)(int)data;
            }
            catch
            {
              //conversion failed for some reason
            }

            // Subscribers always get a status here: either the decoded one or the fallback.
            StreamingStarted(status);
            break;

          case VideoCapture_Message.StreamingStop:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              bool success = Convert.ToBoolean((int)data);

              if (StreamingStopped != null)
                StreamingStopped(success);
            }
            break;

          case VideoCapture_Message.StreamingError:
            if (size > 0)
            {
              VideoCapture_StreamingError error = (VideoCapture_StreamingError)Marshal.PtrToStructure(data, typeof(VideoCapture_StreamingError));
              Marshal.DestroyStructure(data, typeof(VideoCapture_StreamingError));

              if (StreamingError != null)
                StreamingError(error);
            }
            break;

          case VideoCapture_Message.StreamingFirstDataSent:
            // First-data-sent carries no payload and is raised regardless of size.
            if (StreamingFirstDataSent != null)
              StreamingFirstDataSent();
            break;

          #endregion Streaming callbacks

          #region Video callbacks

          case VideoCapture_Message.VideoInputSet:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              VideoCapture_VideoInputResponse response = (VideoCapture_VideoInputResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_VideoInputResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_VideoInputResponse));

              if (VideoInputSet != null)
                VideoInputSet(response);
            }
            break;

          case VideoCapture_Message.VideoSignalState:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              // The signal state is the pointer value cast to the enum, not a structure, so there
              // is nothing to free.
              VideoCapture_VideoSignalState detected = (VideoCapture_VideoSignalState)(int)data;
              if (VideoSignalState != null)
                VideoSignalState(detected);
            }
            break;

          case VideoCapture_Message.VideoBrightnessSet:
            if (size > 0)
            {
              VideoCapture_VideoSetResponse response = (VideoCapture_VideoSetResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_VideoSetResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_VideoSetResponse));

              if (VideoBrightnessSet != null)
                VideoBrightnessSet(response);
            }
            break;

          case VideoCapture_Message.VideoContrastSet:
            if (size > 0)
            {
              VideoCapture_VideoSetResponse response = (VideoCapture_VideoSetResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_VideoSetResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_VideoSetResponse));

              if (VideoContrastSet != null)
                VideoContrastSet(response);
            }
            break;

          case VideoCapture_Message.VideoSaturationSet:
            if (size > 0)
            {
              VideoCapture_VideoSetResponse response = (VideoCapture_VideoSetResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_VideoSetResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_VideoSetResponse));

              if (VideoSaturationSet != null)
                VideoSaturationSet(response);
            }
            break;

          case VideoCapture_Message.VideoHueSet:
            if (size > 0)
            {
              VideoCapture_VideoSetResponse response = (VideoCapture_VideoSetResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_VideoSetResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_VideoSetResponse));

              if (VideoHueSet != null)
                VideoHueSet(response);
            }
            break;

          case VideoCapture_Message.VideoGetInputFormat:
            if (size > 0)
            {
              VideoCapture_VideoFormatResponse format = (VideoCapture_VideoFormatResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_VideoFormatResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_VideoFormatResponse));
              if (VideoGetInputFormat != null)
                VideoGetInputFormat(format);
            }
            break;

          case VideoCapture_Message.VideoInputFormatChanged:
            // There is no payload. Subscribers must call Video_GetInputFormat to learn the new
            // format.
            if (VideoInputFormatChanged != null)
              VideoInputFormatChanged();
            break;

          #endregion Video callbacks

          #region Audio callbacks

          case VideoCapture_Message.AudioAnalogGainSet:
            if (size > 0)
            {
              VideoCapture_AudioGainResponse response = (VideoCapture_AudioGainResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_AudioGainResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_AudioGainResponse));

              if (AudioAnalogGainSet != null)
                AudioAnalogGainSet(response);
            }
            break;

          case VideoCapture_Message.AudioDigitalGainSet:
            if (size > 0)
            {
              VideoCapture_AudioGainResponse response = (VideoCapture_AudioGainResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_AudioGainResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_AudioGainResponse));

              if (AudioDigitalGainSet != null)
                AudioDigitalGainSet(response);
            }
            break;

          case VideoCapture_Message.AudioModeSet:
            VideoCaptureApiEx_BoolCallback(e, data, size, AudioModeSet, false);
            break;

          case VideoCapture_Message.AudioLevel:
            if (size > 0)
            {
              // Level structures arrive repeatedly. Each one is copied and then freed
              // individually.
              VIDEO_CAPTURE_AUDIO_LEVEL decibelLevel = (VIDEO_CAPTURE_AUDIO_LEVEL)Marshal.PtrToStructure(data, typeof(VIDEO_CAPTURE_AUDIO_LEVEL));
              Marshal.DestroyStructure(data, typeof(VIDEO_CAPTURE_AUDIO_LEVEL));

              if (AudioLevel != null)
                AudioLevel(decibelLevel);
            }
            break;

          #endregion Audio callbacks

          #region Dubbing callbacks

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_START:
            VideoCaptureApiEx_BoolCallback(e, data, size, DubbingStarted, true);
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_STOP:
            VideoCaptureApiEx_BoolCallback(e, data, size, DubbingStopped, true);
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_LEVEL:
            if (size > 0)
            {
              VIDEO_CAPTURE_AUDIO_LEVEL decibelLevel = (VIDEO_CAPTURE_AUDIO_LEVEL)Marshal.PtrToStructure(data, typeof(VIDEO_CAPTURE_AUDIO_LEVEL));
              Marshal.DestroyStructure(data, typeof(VIDEO_CAPTURE_AUDIO_LEVEL));

              if (DubbingLevel != null)
                DubbingLevel(decibelLevel);
            }
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_DEVICE_ADDED:
            if (DubbingDeviceAdded != null)
              DubbingDeviceAdded();
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_DEVICE_REMOVED:
            if (DubbingDeviceRemoved != null)
              DubbingDeviceRemoved();
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_GET_DEVICES:
            // The subscriber is checked before any marshalling. With no subscriber the unmanaged
            // list is left untouched and no entry is traced.
            if (DubbingGetDevices == null)
              break;

            // The list is created up front, so a zero size or a zero item pointer still raises the
            // event with an empty list, never null.
            List<VIDEO_CAPTURE_AUDIO_ENDPOINT> deviceList = new List<VIDEO_CAPTURE_AUDIO_ENDPOINT>();
            if (size > 0)
            {
              VIDEO_CAPTURE_AUDIO_ENDPOINT_ARRAY allEndpointsInfo = (VIDEO_CAPTURE_AUDIO_ENDPOINT_ARRAY)Marshal.PtrToStructure(data, typeof(VIDEO_CAPTURE_AUDIO_ENDPOINT_ARRAY));

              if (allEndpointsInfo.pcItems != IntPtr.Zero)
              {
                TraceLine(TraceLevel.Info, "Returned message: " + e + " with " + allEndpointsInfo.NumItems + " item(s).");

                int managedSize = Marshal.SizeOf(typeof(VIDEO_CAPTURE_AUDIO_ENDPOINT));
                for (int i = 0; i < allEndpointsInfo.NumItems; ++i)
                {
                  // Endpoints lie back to back in one block. Item i is at pcItems plus i times the
                  // structure size. For example, with a 100-byte structure, item 2 starts 200
                  // bytes in.
                  IntPtr pcItem = new IntPtr(allEndpointsInfo.pcItems.ToInt64() + (i * managedSize));

                  // now read the memory from pcItem
                  VIDEO_CAPTURE_AUDIO_ENDPOINT endpointInfo = (VIDEO_CAPTURE_AUDIO_ENDPOINT)Marshal.PtrToStructure(pcItem, typeof(VIDEO_CAPTURE_AUDIO_ENDPOINT));

                  TraceLine(TraceLevel.Info, "     " + endpointInfo.InputName);

                  // store in the managed array.
                  deviceList.Add(endpointInfo);

                  // free the memory referenced.
                  Marshal.DestroyStructure(pcItem, typeof(VIDEO_CAPTURE_AUDIO_ENDPOINT));
                }
              }

              // The outer array structure is destroyed after every element has been copied and
              // destroyed.
              Marshal.DestroyStructure(data, typeof(VIDEO_CAPTURE_AUDIO_ENDPOINT_ARRAY));
            }
            // This is raised once per message, with every endpoint that was read.
            DubbingGetDevices(deviceList);
            break;

          #endregion Dubbing callbacks

          #region Player callbacks

          case VideoCapture_Message.PlayerOpened:
            if (size > 0)
            {
              VideoCapture_PlayerOpenResponse response = (VideoCapture_PlayerOpenResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_PlayerOpenResponse));

              VideoCapture_PlayerOpenResponseManaged responseManaged = new VideoCapture_PlayerOpenResponseManaged();
              // The raw native response is kept in data. The GOP positions and clips below are
              // copied into managed lists alongside it.
              responseManaged.data = response;

              // The list is always created, so a response without GOP positions gives subscribers
              // an empty list instead of null.
              responseManaged.gopStartPositionsMs = new List<ulong>();
              if (response.gopStartPositionsMs != IntPtr.Zero)
              {
                // Positions are read as consecutive 64-bit values. Entry n is at byte offset n
                // times 8. For example, the third position (n = 2) is read at offset 16.
                for (long n = 0; n < response.numGopStartPositions; ++n)
                {
                  ulong positionMs = (ulong)Marshal.ReadInt64(response.gopStartPositionsMs, (int)(n * 8 /*size of ulong*/));
                  responseManaged.gopStartPositionsMs.Add(positionMs);
                }

                // The GOP array is destroyed only when it held at least one entry.
                if (response.numGopStartPositions > 0)
                  Marshal.DestroyStructure(response.gopStartPositionsMs, typeof(System.UInt64));
              }

              // The clip list is always created, so a response without clips yields an empty list.
              responseManaged.clipList = new List<VideoCapture_Clip>();
              if (response.clipList.clipList != IntPtr.Zero)
              {
                int clipSize = Marshal.SizeOf(typeof(VideoCapture_Clip));
                for (int i = 0; i < response.clipList.count; ++i)
                {
                  // Clips are contiguous. Clip i starts at the list pointer plus i times the
                  // VideoCapture_Clip size.
                  IntPtr clip = new IntPtr(response.clipList.clipList.ToInt64() + (i * clipSize));
                  VideoCapture_Clip videoClip = (VideoCapture_Clip)Marshal.PtrToStructure(clip, typeof(VideoCapture_Clip));
                  responseManaged.clipList.Add(videoClip);
                }

                // The clip memory is handled only when at least one clip was read.
                if (response.clipList.count > 0)
                  Marshal.DestroyStructure(response.clipList.clipList, typeof(VideoCapture_Clip));
              }

              // The outer response is destroyed only after both inner arrays have been copied out.
              Marshal.DestroyStructure(data, typeof(VideoCapture_PlayerOpenResponse));

              if (PlayerOpened != null)
                PlayerOpened(responseManaged);
            }
            break;

          case VideoCapture_Message.PlayerClosed:
            VideoCaptureApiEx_BoolCallback(e, data, size, PlayerClosed, false);
            break;

          case VideoCapture_Message.PlayerSpeedChanged:
            // Speed changes are routed to the nested Player class, which picks the file or
            // timeshift player from the payload.
            Player.MessageCallback(this, e, data, size);
            break;

          case VideoCapture_Message.PlayerPositionSet:
            VideoCaptureApiEx_BoolCallback(e, data, size, PlayerPositionSet, false);
            break;

          case VideoCapture_Message.PlayerVideoWindowSet:
            VideoCaptureApiEx_BoolCallback(e, data, size, PlayerVideoWindowSet, false);
            break;

          case VideoCapture_Message.PlayerVideoWindowUpdated:
            VideoCaptureApiEx_BoolCallback(e, data, size, PlayerVideoWindowUpdated, false);
            break;

          case VideoCapture_Message.PlayerVideoWindowRedrawn:
            VideoCaptureApiEx_BoolCallback(e, data, size, PlayerVideoWindowRedrawn, false);
            break;

          case VideoCapture_Message.PlayerDisplayModeChanged:
            VideoCaptureApiEx_BoolCallback(e, data, size, PlayerDisplayModeChanged, false);
            break;

          case VideoCapture_Message.PlayerEndOfFile:
            // End-of-file is routed the same way as speed changes, through Player.MessageCallback.
            Player.MessageCallback(this, e, data, size);
            break;

          case VideoCapture_Message.PlayerGetSnapshot:
            // Same one-shot rule as the preview snapshot: unrequested player snapshots are dropped
            // before any tracing.
            if (usePlSnap == false)
              return;

            // The flag is cleared even if the bitmap below turns out to be null.
            usePlSnap = false;

            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              IntPtr pHBITMAP = data;
              if (IntPtr.Zero == pHBITMAP)
              {
                TraceLine(TraceLevel.Error, "Player bitmap null.");
                break;
              }

              // The managed bitmap handed to PlayerGetSnapshot belongs to the subscriber.
              Bitmap bitmap = Bitmap.FromHbitmap(pHBITMAP);
              if (bitmap == null)
              {
                TraceLine(TraceLevel.Error, "Player image null.");
                break;
              }

              if (PlayerGetSnapshot != null)
                PlayerGetSnapshot(bitmap);
            }
            break;

          case VideoCapture_Message.PlayerMuteSound:
            if (size > 0)
            {
              VideoCapture_PlayerMuteSoundResponse response = (VideoCapture_PlayerMuteSoundResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_PlayerMuteSoundResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_PlayerMuteSoundResponse));
              if (PlayerMuteSound != null)
                PlayerMuteSound(response);
            }
            break;

          case VideoCapture_Message.PlayerAspectRatioChanged:
            if (size > 0)
            {
              SIZE winSize = (SIZE)Marshal.PtrToStructure(data, typeof(SIZE));
              Marshal.DestroyStructure(data, typeof(SIZE));
              Size newSize = new Size(winSize.cx, winSize.cy);
              if (PlayerAspectRatioChanged != null)
                PlayerAspectRatioChanged(newSize);
            }
            break;

          case VideoCapture_Message.PlayerGetThumbnail:
            if (size > 0)
            {
              VideoCapture_PlayerGetThumbnailResponse response = (VideoCapture_PlayerGetThumbnailResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_PlayerGetThumbnailResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_PlayerGetThumbnailResponse));
              if (PlayerGetThumbnail != null)
                PlayerGetThumbnail(response);
            }
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_GET_PLAYBACK_STATE:
          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_SET_CLIPLIST:
          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_SAVE_CLIPLIST:
          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_RESET_CLIPLIST:
          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_STORE_IMAGE_TO_FILE:
            // These player control replies are decoded in Player.MessageCallback. Their events are
            // on the Player instances, not on this class.
            Player.MessageCallback(this, e, data, size);
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_EXPORT_CLIP_TO_LIBRARY:
            if (size > 0)
            {
              // The exported item is wrapped as it arrives. shareItemList is not filled here, so
              // subscribers see it unset.
              VideoCapture_PropertyItem propertyItem = (VideoCapture_PropertyItem)Marshal.PtrToStructure(data, typeof(VideoCapture_PropertyItem));

              VideoCapture_PropertyItemManaged propertyItemManaged = new VideoCapture_PropertyItemManaged();
              propertyItemManaged.propertyItem = propertyItem;

              if (PlayerClipExported != null)
                PlayerClipExported(propertyItemManaged);
            }
            break;

          #endregion Player callbacks

          #region Mux Callbacks

          case VideoCapture_Message.MultiplexerStarted:
            // A zero size or missing subscriber skips the event.
            if (size <= 0 || MultiplexerStarted == null)
              break;

            // The pointer value is the multiplexer handle. It is passed on unchanged so it can be
            // given back to Mux_Abort.
            IntPtr handle = data;
            MultiplexerStarted(handle);
            break;

          case VideoCapture_Message.MultiplexerProgressUpdate:
            if (size > 0)
            {
              VideoCapture_MuxProgressResponse response = (VideoCapture_MuxProgressResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_MuxProgressResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_MuxProgressResponse));
              if (MultiplexerProgressUpdate != null)
                MultiplexerProgressUpdate(response);
            }
            break;

          case VideoCapture_Message.MultiplexerStoppedSuccess:
            // The stop messages do not check size. The handle is raised exactly as received, even
            // if it is zero.
            IntPtr handleSuccess = data;
            if (MultiplexerStoppedSuccess != null)
              MultiplexerStoppedSuccess(handleSuccess);
            break;

          case VideoCapture_Message.MultiplexerStoppedAbort:
            IntPtr handleAbort = data;
            if (MultiplexerStoppedAbort != null)
              MultiplexerStoppedAbort(handleAbort);
            break;

          case VideoCapture_Message.MultiplexerStoppedError:
            IntPtr handleError = data;
            if (MultiplexerStoppedError != null)
              MultiplexerStoppedError(handleError);
            break;

          case VideoCapture_Message.MultiplexerStoppedErrorDiskSpace:
            IntPtr handleDiskSpace = data;
            if (MultiplexerStoppedErrorDiskSpace != null)
              MultiplexerStoppedErrorDiskSpace(handleDiskSpace);
            break;

          #endregion Mux Callbacks

          #region Library Callbacks

          case VideoCapture_Message.LibrarySetDirectoryPath:
            VideoCaptureApiEx_BoolCallback(e, data, size, LibrarySetDirectoryPath, true);
            break;

          case VideoCapture_Message.LibraryGetGroupByMenuPropertyIds:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              // The string list is copied before destroy and converted to a StringCollection only
              // at the point the event is raised.
              VideoCapture_StringList stringList = (VideoCapture_StringList)Marshal.PtrToStructure(data, typeof(VideoCapture_StringList));
              Marshal.DestroyStructure(data, typeof(VideoCapture_StringList));

              if (LibraryGetGroupByMenuPropertyIds != null)
                LibraryGetGroupByMenuPropertyIds(stringList.ToCollection());
            }
            break;

          case VideoCapture_Message.LibraryGetGroups:
            TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              VideoCapture_StringList stringList = (VideoCapture_StringList)Marshal.PtrToStructure(data, typeof(VideoCapture_StringList));
              Marshal.DestroyStructure(data, typeof(VideoCapture_StringList));

              if (LibraryGetGroups != null)
                LibraryGetGroups(stringList.ToCollection());
            }
            break;

          case VideoCapture_Message.LibraryGetFilteredItems:
            if (size > 0)
            {
              // The item list response is copied and freed first. Its ToList conversion runs only
              // when there is a subscriber.
              VideoCapture_PropertyItemListResponse propertyItemListResponse = (VideoCapture_PropertyItemListResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_PropertyItemListResponse));
              Marshal.DestroyStructure(data, typeof(VideoCapture_PropertyItemListResponse));

              if (LibraryGetFilteredItems != null)
                LibraryGetFilteredItems(propertyItemListResponse.ToList());
            }
            break;

          case VideoCapture_Message.LibrarySetPropertyItem:
            this.TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              bool result = Convert.ToBoolean((int)data);
              if (LibrarySetPropertyItem != null)
                LibrarySetPropertyItem(result);
            }
            break;

          case VideoCapture_Message.LibraryGetPropertyItem:
            this.TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              VideoCapture_PropertyItem propertyItem = (VideoCapture_PropertyItem)Marshal.PtrToStructure(data, typeof(VideoCapture_PropertyItem));
              VideoCapture_PropertyItemManaged propertyItemManaged = new VideoCapture_PropertyItemManaged();
              propertyItemManaged.propertyItem = propertyItem;

              propertyItemManaged.shareItemList = new List<VideoCapture_ShareItem>();
              // With shareItemsCount zero the loop is skipped and subscribers get an empty share
              // list.
              for (int i = 0; i < propertyItem.shareItemsCount; ++i)
              {
                // shareItems is an array of pointers. Entry i is read at shareItems plus i times
                // IntPtr.Size. For example, with 4-byte pointers, entry 3 is at offset 12, and
                // each entry points to a separate share item.
                IntPtr shareItemMem = Marshal.ReadIntPtr(new IntPtr(propertyItem.shareItems.ToInt64() + (IntPtr.Size * i)));
                VideoCapture_ShareItem shareItem = (VideoCapture_ShareItem)Marshal.PtrToStructure(shareItemMem, typeof(VideoCapture_ShareItem));
                propertyItemManaged.shareItemList.Add(shareItem);
              }

              // The unmanaged item and its share items are destroyed only when at least one share
              // item was read.
              if (propertyItem.shareItemsCount > 0)
              {
                Marshal.DestroyStructure(propertyItem.shareItems, typeof(VideoCapture_ShareItem));
                Marshal.DestroyStructure(data, typeof(VideoCapture_PropertyItem));
              }

              if (LibraryGetPropertyItem != null)
                LibraryGetPropertyItem(propertyItemManaged);
            }
            break;

          case VideoCapture_Message.LibraryAddPropertyItem:
            this.TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              VideoCapture_PropertyItem propertyItem = (VideoCapture_PropertyItem)Marshal.PtrToStructure(data, typeof(VideoCapture_PropertyItem));
              VideoCapture_PropertyItemManaged propertyItemManaged = new VideoCapture_PropertyItemManaged();
              propertyItemManaged.propertyItem = propertyItem;

              propertyItemManaged.shareItemList = new List<VideoCapture_ShareItem>();
              for (int i = 0; i < propertyItem.shareItemsCount; ++i)
              {
                // Same pointer-array layout as in LibraryGetPropertyItem. The item returned may be
                // an existing duplicate rather than the one that was sent.
                IntPtr shareItemMem = Marshal.ReadIntPtr(new IntPtr(propertyItem.shareItems.ToInt64() + (IntPtr.Size * i)));
                VideoCapture_ShareItem shareItem = (VideoCapture_ShareItem)Marshal.PtrToStructure(shareItemMem, typeof(VideoCapture_ShareItem));
                propertyItemManaged.shareItemList.Add(shareItem);
              }

              if (propertyItem.shareItemsCount > 0)
              {
                Marshal.DestroyStructure(propertyItem.shareItems, typeof(VideoCapture_ShareItem));
                Marshal.DestroyStructure(data, typeof(VideoCapture_PropertyItem));
              }

              if (LibraryAddPropertyItem != null)
                LibraryAddPropertyItem(propertyItemManaged);
            }
            break;

          case VideoCapture_Message.LibraryRemovePropertyItem:
            this.TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              // The removal result is carried in the pointer value, with non-zero meaning success.
              bool result = Convert.ToBoolean((int)data);
              if (LibraryRemovePropertyItem != null)
                LibraryRemovePropertyItem(result);
            }
            break;

          case VideoCapture_Message.LibraryUpdateShareItem:
            this.TraceLine(TraceLevel.Info, "Returned message: " + e);
            if (size > 0)
            {
              bool result = Convert.ToBoolean((int)data);
              if (LibraryUpdateShareItem != null)
                LibraryUpdateShareItem(result);
            }
            break;

          case VideoCapture_Message.LibraryGetAutoCompletionString:
            // This case has no size check. The payload is copied and freed before the event is
            // raised with the property key and the converted strings.
            VideoCapture_AutoCompletionResponse completionResponse = (VideoCapture_AutoCompletionResponse)Marshal.PtrToStructure(data, typeof(VideoCapture_AutoCompletionResponse));
            Marshal.DestroyStructure(data, typeof(VideoCapture_AutoCompletionResponse));

            if (LibraryGetAutoCompletionStrings != null)
              LibraryGetAutoCompletionStrings(completionResponse.propertyKey, completionResponse.stringList.ToCollection());
            break;

            #endregion Library Callbacks
        }
      }
      catch (Exception exc)
      {
        // Exceptions are recorded in the event log under a fixed name, and the callback returns
        // normally.
        Common.WriteExceptionToEventLog("VideoCaptureApiEx_CSharpCallback()", exc);
      }
    }

    #endregion Private functions

    #region Player nested class

    /// <summary>
    /// Receives the player-specific replies that the main callback forwards. FilePlayer and
    /// TimeshiftPlayer each hold their own event subscribers.
    /// </summary>
    public class Player
    {
      #region Player callbacks

      /// <summary>
      /// Player_Open->Play current player state.
      /// </summary>
      public event PlayerStateResponse_Delegate OnApi_PlayerGetPlaybackState;

      /// <summary>
      /// Set the entire clip list along with start and end of playback.
      /// </summary>
      public event BoolDelegate OnApi_PlayerSetClipList;

      /// <summary>
      /// Save the clip list to a .clip temporary file.
      /// </summary>
      public event BoolDelegate OnApi_PlayerSaveClipList;

      /// <summary>
      /// Create a jpeg or bmp image from the current frame.
      /// </summary>
      public event BoolDelegate OnApi_PlayerStoreImageToFile;

      /// <summary>
      /// Restore the clip list to the one that was saved.
      /// </summary>
      public event PlayerResetClipList_Delegate OnApi_PlayerResetClipList;

      #endregion Player callbacks

      #region Player callbacks

      /// <summary>
      /// Return change in speed for current playback.
      /// </summary>
      public event IntDelegate OnSpeedChanged;

      /// <summary>
      /// End of file reached.
      /// </summary>
      public event IntDelegate OnEndOfFile;

      #endregion Player callbacks
 
      #region Callback

      /// <summary>
      /// Secondary callback for file|timeshift player changes.
      /// </summary>
      /// <param name="parent">Owning api instance.</param>
      /// <param name="message">Video capture message.</param>
      /// <param name="data">Reponse data.</param>
      /// <param name="size">Size of data.</param>
      /// <param name="tracingOutput">Trace the returned message.</param>
      private static void VideoCaptureApiEx_PlayerCallback(VideoCaptureApiEx parent, VideoCapture_Message message, IntPtr data, int size, bool tracingOutput)
      {
        // The trace is written before the size and pointer checks, so an empty reply is still
        // logged.
        if (tracingOutput)
          parent.TraceLine(TraceLevel.Info, "Returned message: " + message);

        if (size <= 0)
          return;

        // A zero pointer is ignored even when a size was reported, because the reply is read as a
        // structure.
        if (IntPtr.Zero == data)
          return;

        // The reply is copied before it is destroyed, so response stays valid for the switch
        // below.
        VIDEO_CAPTURE_PLAYER_INT_RESPONSE response = (VIDEO_CAPTURE_PLAYER_INT_RESPONSE)Marshal.PtrToStructure(data, typeof(VIDEO_CAPTURE_PLAYER_INT_RESPONSE));
        Marshal.DestroyStructure(data, typeof(VIDEO_CAPTURE_PLAYER_INT_RESPONSE));

        // PlayerId 0 selects the file player, and any other id (1) the timeshift player.
        VideoCaptureApiEx.Player player = response.PlayerId != 0 ? parent.TimeshiftPlayer : parent.FilePlayer;
        // Both players are public fields. If either has been set to null, the reply is dropped
        // here.
        if (player == null)
          return;

        switch (message)
        {
          case VideoCapture_Message.PlayerSpeedChanged:
            if (player.OnSpeedChanged != null)
              player.OnSpeedChanged(response.Value);
            break;

          case VideoCapture_Message.PlayerEndOfFile:
            if (player.OnEndOfFile != null)
              player.OnEndOfFile(response.Value);
            break;
        }
      }

      /// <summary>
      /// Message callback to intercept VideoCapture_Message.PlayerSpeedChanged
      /// messages and forward to OnSpeedChanged();
      /// Also to intercept player specific control messages from the C++ side.
      /// </summary>
      /// <param name="parent">Owning api instance.</param>
      /// <param name="message">VideoCapture_Message message.</param>
      /// <param name="data">Returned data.</param>
      /// <param name="size">Size of data.</param>
      public static void MessageCallback(VideoCaptureApiEx parent, VideoCapture_Message message, IntPtr data, int size)
      {
        switch (message)
        {
          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_GET_PLAYBACK_STATE:
            // Without a payload there is no state to read, so no event is raised.
            if (size <= 0)
              break;

            VIDEO_CAPTURE_PLAYBACK_STATE state = (VIDEO_CAPTURE_PLAYBACK_STATE)Marshal.PtrToStructure(data, typeof(VIDEO_CAPTURE_PLAYBACK_STATE));
            Marshal.DestroyStructure(data, typeof(VIDEO_CAPTURE_PLAYBACK_STATE));

            // This uses the same PlayerId rule as the int replies: 0 goes to file, otherwise to
            // timeshift. A null player is not checked here.
            VideoCaptureApiEx.Player player = state.PlayerId != 0 ? parent.TimeshiftPlayer : parent.FilePlayer;
            if (player.OnApi_PlayerGetPlaybackState != null)
              player.OnApi_PlayerGetPlaybackState(state);
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_SET_CLIPLIST:
            // Clip list replies always go to the file player, never to the timeshift player.
            Player filePlayer = parent.FilePlayer;
            // The result is the pointer value, with non-zero meaning success. This case does not
            // check size.
            if (filePlayer.OnApi_PlayerSetClipList != null)
              filePlayer.OnApi_PlayerSetClipList(Convert.ToBoolean((int)data));
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_SAVE_CLIPLIST:
            Player filePlayer2 = parent.FilePlayer;
            if (filePlayer2.OnApi_PlayerSaveClipList != null)
              filePlayer2.OnApi_PlayerSaveClipList(Convert.ToBoolean((int)data));
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_STORE_IMAGE_TO_FILE:
            Player filePlayer3 = parent.FilePlayer;
            // The store-image result is delivered to the file player as a bool encoded in the
            // pointer value.
            if (filePlayer3.OnApi_PlayerStoreImageToFile != null)
              filePlayer3.OnApi_PlayerStoreImageToFile(Convert.ToBoolean((int)data));
            break;

          case VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_RESET_CLIPLIST:
            Player filePlayer4 = parent.FilePlayer;
            if (filePlayer4.OnApi_PlayerResetClipList != null)
            {
              // Subscribers must accept null. It is passed when the payload or its clip pointer is
              // empty, which is different from an empty list.
              List<VideoCapture_Clip> clipList = null;
              if (size > 0)
              {
                VideoCapture_ClipList clipValues = (VideoCapture_ClipList)Marshal.PtrToStructure(data, typeof(VideoCapture_ClipList));
                if (clipValues.clipList != IntPtr.Zero)
                {
                  clipList = new List<VideoCapture_Clip>();
                  int clipSize = Marshal.SizeOf(typeof(VideoCapture_Clip));
                  for (int i = 0; i < clipValues.count; ++i)
                  {
                    // Clip i starts at the list pointer plus i times the VideoCapture_Clip size,
                    // the same layout as in PlayerOpened.
                    IntPtr clip = new IntPtr(clipValues.clipList.ToInt64() + (i * clipSize));
                    VideoCapture_Clip videoClip = (VideoCapture_Clip)Marshal.PtrToStructure(clip, typeof(VideoCapture_Clip));
                    clipList.Add(videoClip);
                  }

                  // Clip memory is handled only when at least one clip was read.
                  if (clipValues.count > 0)
                    Marshal.DestroyStructure(clipValues.clipList, typeof(VideoCapture_Clip));
                }

                Marshal.DestroyStructure(data, typeof(VideoCapture_ClipList));
              }

              // This is raised whenever there is a subscriber, with or without clips.
              filePlayer4.OnApi_PlayerResetClipList(clipList);
            }
            break;

          // only VideoCapture_Message.PlayerEndOfFile and VideoCapture_Message.PlayerSpeedChanged are forwarded
          case VideoCapture_Message.PlayerSpeedChanged:
          case VideoCapture_Message.PlayerEndOfFile:
            // Speed and end-of-file replies are always traced, and then delivered to the player
            // chosen by PlayerId.
            VideoCaptureApiEx_PlayerCallback(parent, message, data, size, true);
            break;

          default:
            // Any other message reaching this method is ignored.
            break;
        }
      }

      #endregion Callback
    }

    #endregion Player nested class
  }
}
