// Stand-in for VideoCaptureApi.dll, the capture device's driver library, which cannot be had here.
// It simulates one capture device behind the functions VideoCaptureApiEx calls. Calls return at once;
// their replies go through the registered callback from one worker thread, in call order.
// - Devices: 1, or VIDEOCAPTURE_STANDIN_DEVICES; with 0 and VIDEOCAPTURE_STANDIN_ATTACH_MS the device is
//   attached after that many ms (DeviceAdded). VIDEOCAPTURE_STANDIN_DETACH_MS detaches it after that many
//   ms (DeviceRemoved), and with VIDEOCAPTURE_STANDIN_ATTACH_MS it comes back that long after.
// - Preview reports a valid signal but draws nothing. Capture writes frames of the stand-in's own format
//   (StandInVideoFile) at 25 frames a second. The player plays, seeks and snapshots such files and saves
//   clip lists to a .clip file beside the video; the multiplexer writes the kept frames to its output.
// - Trace lines go to the log file given to Init.
namespace Obvoto.VideoCapture
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Drawing;
  using System.Globalization;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Threading;
  using Obvoto.BaseClasses.Win32;

  internal static class VideoCaptureApiExNative
  {
    public delegate void VideoCaptureApiEx_Callback(VideoCapture_Message e, IntPtr data, int size, IntPtr param);

    private const string DeviceName = "Stand-in capture device";
    private const int BoolSize = 4;

    #region Worker

    private static readonly object sync = new object();
    private static readonly BlockingCollection<KeyValuePair<int, Action>> queue = new BlockingCollection<KeyValuePair<int, Action>>();
    private static readonly HashSet<Timer> timers = new HashSet<Timer>();
    private static Thread worker;
    private static int session;
    private static VideoCaptureApiEx_Callback callback;
    private static IntPtr callbackParam;

    private static void WorkerLoop()
    {
      foreach (KeyValuePair<int, Action> item in queue.GetConsumingEnumerable())
      {
        if (item.Key != session)
          continue;
        try
        {
          item.Value();
        }
        catch (Exception ex)
        {
          Trace_Write(TraceLevel.Error, "Stand-in device: " + ex);
        }
      }
    }

    /// <summary>
    /// Run work on the worker thread after the calls made before it.
    /// </summary>
    private static void Enqueue(Action action)
    {
      queue.Add(new KeyValuePair<int, Action>(session, action));
    }

    /// <summary>
    /// Run work on the worker thread after a delay, unless the library is released first.
    /// </summary>
    private static void Schedule(int delayMs, Action action)
    {
      int owner = session;
      Timer timer = null;
      timer = new Timer(delegate
      {
        lock (sync)
          timers.Remove(timer);
        timer.Dispose();
        queue.Add(new KeyValuePair<int, Action>(owner, action));
      });
      lock (sync)
        timers.Add(timer);
      timer.Change(delayMs, Timeout.Infinite);
    }

    private static void Post(VideoCapture_Message message, IntPtr data, int size)
    {
      VideoCaptureApiEx_Callback target = callback;
      if (target != null)
        target(message, data, size, callbackParam);
    }

    private static void PostBool(VideoCapture_Message message, bool value)
    {
      Post(message, new IntPtr(value ? 1 : 0), BoolSize);
    }

    private static void PostValue(VideoCapture_Message message, int value)
    {
      Post(message, new IntPtr(value), BoolSize);
    }

    /// <summary>
    /// Post a structure in native memory, freed with the given blocks once the callback returned.
    /// </summary>
    private static void PostStruct<T>(VideoCapture_Message message, T value, params IntPtr[] blocks)
    {
      int size = Marshal.SizeOf(typeof(T));
      IntPtr data = Marshal.AllocHGlobal(size);
      try
      {
        Marshal.StructureToPtr(value, data, false);
        Post(message, data, size);
      }
      finally
      {
        Marshal.FreeHGlobal(data);
        foreach (IntPtr block in blocks)
          if (block != IntPtr.Zero)
            Marshal.FreeHGlobal(block);
      }
    }

    private static void PostBitmap(VideoCapture_Message message, Bitmap bitmap)
    {
      using (bitmap)
        Post(message, bitmap.GetHbitmap(), BoolSize);
    }

    /// <summary>
    /// Reply with a bool message from the worker thread.
    /// </summary>
    private static void ReplyBool(VideoCapture_Message message, bool value)
    {
      Enqueue(delegate { PostBool(message, value); });
    }

    private static IntPtr AllocArray<T>(IList<T> items)
    {
      if (items.Count == 0)
        return IntPtr.Zero;
      int size = Marshal.SizeOf(typeof(T));
      IntPtr block = Marshal.AllocHGlobal(size * items.Count);
      for (int i = 0; i < items.Count; ++i)
        Marshal.StructureToPtr(items[i], new IntPtr(block.ToInt64() + i * size), false);
      return block;
    }

    private static List<T> ReadArray<T>(IntPtr block, int count)
    {
      List<T> items = new List<T>();
      int size = Marshal.SizeOf(typeof(T));
      for (int i = 0; i < count && block != IntPtr.Zero; ++i)
        items.Add((T)Marshal.PtrToStructure(new IntPtr(block.ToInt64() + i * size), typeof(T)));
      return items;
    }

    #endregion Worker

    #region Device state (owned by the worker thread)

    private static int deviceCount;
    private static bool initialized;
    private static bool previewing;
    private static bool forceYUY2;
    private static VideoCapture_EncoderSettings encoderSettings;
    private static readonly Stopwatch liveClock = Stopwatch.StartNew();

    private static bool Wide
    {
      get { return encoderSettings.aspectRatio == VideoCapture_AspectRatio.Format_16_9; }
    }

    private static int EnvironmentInt(string name, int fallback)
    {
      int value;
      return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
    }

    private static VideoCapture_DeviceInfoData DeviceInfo()
    {
      VideoCapture_DeviceInfoData info = new VideoCapture_DeviceInfoData();
      info.deviceIndex = 0;
      info.deviceId = "VID_0001&PID_0001";
      return info;
    }

    private static void Attach()
    {
      Interlocked.Exchange(ref deviceCount, 1);
      Trace_Write(TraceLevel.Info, "Stand-in device attached.");
      PostStruct(VideoCapture_Message.DeviceAdded, DeviceInfo());
    }

    private static void Detach()
    {
      StopCapture(false);
      CloseClip();
      previewing = false;
      initialized = false;
      Interlocked.Exchange(ref deviceCount, 0);
      Trace_Write(TraceLevel.Info, "Stand-in device detached.");
      PostStruct(VideoCapture_Message.DeviceRemoved, DeviceInfo());
      int attachMs = EnvironmentInt("VIDEOCAPTURE_STANDIN_ATTACH_MS", -1);
      if (attachMs >= 0)
        Schedule(attachMs, Attach);
    }

    private static void VideoSetReply(VideoCapture_Message message, int value)
    {
      VideoCapture_VideoSetResponse response = new VideoCapture_VideoSetResponse();
      response.success = initialized;
      response.value = value;
      Enqueue(delegate { PostStruct(message, response); });
    }

    private static void AudioGainReply(VideoCapture_Message message, double gain)
    {
      VideoCapture_AudioGainResponse response = new VideoCapture_AudioGainResponse();
      response.success = true;
      response.gain = gain;
      Enqueue(delegate { PostStruct(message, response); });
    }

    private static void FormatReply(VideoCapture_Message message)
    {
      Enqueue(delegate
      {
        VideoCapture_VideoFormatResponse response = new VideoCapture_VideoFormatResponse();
        response.success = initialized;
        response.width = 640;
        response.height = Wide ? 360 : 480;
        response.framesPerSecond = 1000.0 / StandInVideoFile.FrameMs;
        PostStruct(message, response);
      });
    }

    #endregion Device state

    #region Start-up checks and setup

    public static bool VideoCaptureApiEx_CheckMsXmlInstalled() { return true; }

    public static bool VideoCaptureApiEx_CheckAudioDeviceAvailable() { return true; }

    public static bool VideoCaptureApiEx_CheckIsBlockedByConstantGuard() { return false; }

    public static VideoCapture_VidEncHwAccelType VideoCaptureApiEx_GetAvailableVidEncHwAccel() { return VideoCapture_VidEncHwAccelType.None; }

    public static int VideoCaptureApiEx_VersionNumber() { return 2; }

    public static bool VideoCaptureApiEx_Init(string traceLogFilename)
    {
      lock (sync)
      {
        ++session;
        OpenTraceLog(traceLogFilename);
        if (worker == null)
        {
          worker = new Thread(WorkerLoop);
          worker.IsBackground = true;
          worker.Name = "Stand-in capture device";
          worker.Start();
        }
      }
      deviceCount = EnvironmentInt("VIDEOCAPTURE_STANDIN_DEVICES", 1);
      initialized = previewing = false;
      int attachMs = EnvironmentInt("VIDEOCAPTURE_STANDIN_ATTACH_MS", -1);
      int detachMs = EnvironmentInt("VIDEOCAPTURE_STANDIN_DETACH_MS", -1);
      if (deviceCount <= 0 && attachMs >= 0)
        Schedule(attachMs, Attach);
      if (detachMs >= 0)
        Schedule((deviceCount <= 0 && attachMs >= 0 ? attachMs : 0) + detachMs, Detach);
      Trace_Write(TraceLevel.Info, "Stand-in device library initialized with " + deviceCount + " device(s).");
      return true;
    }

    public static bool VideoCaptureApiEx_RegisterCallback(VideoCaptureApiEx_Callback cb, IntPtr param)
    {
      callback = cb;
      callbackParam = param;
      return true;
    }

    public static void VideoCaptureApiEx_SetForceYUY2(bool force)
    {
      Enqueue(delegate { forceYUY2 = force; });
    }

    public static void VideoCaptureApiEx_Release()
    {
      // The worker finishes the calls made so far and closes open files; no callback comes after this.
      ManualResetEvent done = new ManualResetEvent(false);
      Enqueue(delegate
      {
        StopCapture(false);
        CloseClip();
        initialized = previewing = false;
        done.Set();
      });
      if (worker != null)
        done.WaitOne(2000);
      lock (sync)
      {
        ++session;
        callback = null;
        foreach (Timer timer in timers)
          timer.Dispose();
        timers.Clear();
        CloseTraceLog();
      }
    }

    #endregion Start-up checks and setup

    #region Device

    public static int VideoCaptureApiEx_Device_GetCount() { return deviceCount; }

    public static bool VideoCaptureApiEx_Device_GetName(int deviceIdx, StringBuilder deviceName, int size)
    {
      deviceName.Append(DeviceName);
      return deviceIdx < deviceCount;
    }

    public static bool VideoCaptureApiEx_Device_GetId(int deviceIdx, out ushort vendorId, out ushort productId, StringBuilder id, int size)
    {
      vendorId = 0x0001;
      productId = 0x0001;
      id.Append(DeviceInfo().deviceId);
      return deviceIdx < deviceCount;
    }

    public static bool VideoCaptureApiEx_Device_GetDriverVersion(int deviceIdx, StringBuilder currentDriver, int currentDriverSize, StringBuilder latestDriver, int latestDriverSize)
    {
      currentDriver.Append("1.0.0.0");
      latestDriver.Append("1.0.0.0");
      return deviceIdx < deviceCount;
    }

    public static bool VideoCaptureApiEx_Device_GetFirmwareVersion(int deviceIdx, StringBuilder firmwareVersion, int size)
    {
      firmwareVersion.Append("1.0");
      return deviceIdx < deviceCount;
    }

    public static bool VideoCaptureApiEx_Device_GetAvailableVideoInputs(int deviceIdx, out int availableVideoInputs)
    {
      availableVideoInputs = (int)(VideoCapture_VideoInput.HDMI | VideoCapture_VideoInput.Component | VideoCapture_VideoInput.Composite);
      return deviceIdx < deviceCount;
    }

    public static bool VideoCaptureApiEx_Device_GetAvailableVideoEncoderTypes(int deviceIdx, out int availableVidEncTypes)
    {
      availableVidEncTypes = (int)(VideoCapture_VidEncType.H264 | VideoCapture_VidEncType.MPEG2);
      return deviceIdx < deviceCount;
    }

    public static bool VideoCaptureApiEx_Device_GetAvailableVideoEncoderProfiles(int deviceIdx, out int availableVidEncProfiles)
    {
      availableVidEncProfiles = (int)(VideoCapture_VidEncProfile.MPEG4_Part2_SimpleProfile_Level_3 | VideoCapture_VidEncProfile.Profile_480 | VideoCapture_VidEncProfile.MPEG4_Part10_ConstrainedBaseline);
      return deviceIdx < deviceCount;
    }

    public static bool VideoCaptureApiEx_Device_GetAvailableDeviceSettings(int deviceIdx, out int availableSettings)
    {
      availableSettings = 0;
      return deviceIdx < deviceCount;
    }

    public static VideoCapture_DeviceType VideoCaptureApiEx_Device_GetType(int deviceIdx) { return VideoCapture_DeviceType.USB; }

    public static int VideoCaptureApiEx_Device_GetDelayMs(int deviceIdx) { return StandInVideoFile.FrameMs; }

    public static void VideoCaptureApiEx_Device_Init(ref VideoCapture_DeviceInitSettings settings)
    {
      VideoCapture_DeviceInitSettings copy = settings;
      Enqueue(delegate
      {
        initialized = copy.deviceIdx >= 0 && copy.deviceIdx < deviceCount;
        if (initialized)
          encoderSettings = copy.encoderSettings;
        VideoCapture_DeviceResponse response = new VideoCapture_DeviceResponse();
        response.success = initialized;
        response.deviceIndex = copy.deviceIdx;
        PostStruct(VideoCapture_Message.DeviceInitialized, response);
      });
    }

    public static void VideoCaptureApiEx_Device_Release()
    {
      Enqueue(delegate
      {
        StopCapture(false);
        initialized = previewing = false;
        VideoCapture_DeviceResponse response = new VideoCapture_DeviceResponse();
        response.success = true;
        PostStruct(VideoCapture_Message.DeviceReleased, response);
      });
    }

    public static void VideoCaptureApiEx_Device_ReadEDID(string filePath)
    {
      Enqueue(delegate
      {
        byte[] edid = new byte[256];
        byte[] header = { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 };
        header.CopyTo(edid, 0);
        File.WriteAllBytes(filePath, edid);
        PostBool(VideoCapture_Message.DeviceReadEDID, true);
      });
    }

    public static void VideoCaptureApiEx_Device_WriteEDID(string filePath)
    {
      Enqueue(delegate { PostBool(VideoCapture_Message.DeviceWriteEDID, File.Exists(filePath)); });
    }

    public static void VideoCaptureApiEx_Device_GetDefaultLatchPhaseSettings(int deviceIdx, out int latchDelay, out int pllChargePump)
    {
      latchDelay = 0;
      pllChargePump = 0;
    }

    public static void VideoCaptureApiEx_Device_SetLatchPhaseSettings(int nLatchDelay, int nPllChargePump)
    {
      ReplyBool(VideoCapture_Message.DeviceSetLatchPhase, true);
    }

    public static void VideoCaptureApiEx_Device_SetColorRangeSettings(VideoCapture_ColorRange hdmiInput, VideoCapture_ColorRange hdmiEncoder, VideoCapture_ColorRange yuvInput, VideoCapture_ColorRange yuvEncoder)
    {
      ReplyBool(VideoCapture_Message.DeviceSetColorRange, true);
    }

    public static void VideoCaptureApiEx_Device_NewerFirmwareAvailable()
    {
      ReplyBool(VideoCapture_Message.DeviceNewerFirmwareAvailable, false);
    }

    public static void VideoCaptureApiEx_Device_SetFirmwareVersion(bool alwaysOverwrite)
    {
      ReplyBool(VideoCapture_Message.DeviceWriteFirmware, true);
    }

    #endregion Device

    #region Preview

    public static void VideoCaptureApiEx_Preview_Start(IntPtr window, bool muteSound)
    {
      Enqueue(delegate
      {
        previewing = initialized;
        PostBool(VideoCapture_Message.PreviewVideoWindowSet, previewing);
        VideoCapture_PreviewStartedResponse response = new VideoCapture_PreviewStartedResponse();
        response.success = previewing;
        PostStruct(VideoCapture_Message.PreviewStarted, response);
        if (!previewing)
          return;
        SIZE aspect = new SIZE();
        aspect.cx = Wide ? 16 : 4;
        aspect.cy = Wide ? 9 : 3;
        PostStruct(VideoCapture_Message.PreviewAspectRatioChanged, aspect);
        PostValue(VideoCapture_Message.VideoSignalState, (int)VideoCapture_VideoSignalState.Valid);
      });
    }

    public static void VideoCaptureApiEx_Preview_Stop()
    {
      Enqueue(delegate
      {
        previewing = false;
        PostBool(VideoCapture_Message.PreviewStopped, true);
      });
    }

    public static void VideoCaptureApiEx_Preview_EnableDecoding(bool enable) { ReplyBool(VideoCapture_Message.PreviewEnableDecoding, true); }

    public static void VideoCaptureApiEx_Preview_SetVideoWindow(IntPtr window) { ReplyBool(VideoCapture_Message.PreviewVideoWindowSet, true); }

    public static void VideoCaptureApiEx_Preview_UpdateVideoWindow(IntPtr window, bool synchronous) { ReplyBool(VideoCapture_Message.PreviewVideoWindowUpdated, true); }

    public static void VideoCaptureApiEx_Preview_UpdateVideoWindowRect(ref RECT rect) { ReplyBool(VideoCapture_Message.PreviewVideoWindowUpdated, true); }

    public static void VideoCaptureApiEx_Preview_RedrawVideoWindow() { ReplyBool(VideoCapture_Message.PreviewVideoWindowRedrawn, true); }

    public static void VideoCaptureApiEx_Preview_DisplayModeChanged() { ReplyBool(VideoCapture_Message.PreviewDisplayModeChanged, true); }

    public static void VideoCaptureApiEx_Preview_MuteSound(bool mute) { ReplyBool(VideoCapture_Message.PreviewMuteSound, true); }

    public static void VideoCaptureApiEx_Preview_GetSnapshot()
    {
      Enqueue(delegate
      {
        long now = liveClock.ElapsedMilliseconds;
        if (previewing)
          PostBitmap(VideoCapture_Message.PreviewGetSnapshot, StandInVideoFile.Picture(StandInVideoFile.LiveColour(now), now, Wide));
      });
    }

    public static void VideoCaptureApiEx_Preview_ShowAudioRendererProperties() { Trace_Write(TraceLevel.Info, "Stand-in device: audio renderer properties requested (preview)."); }

    public static void VideoCaptureApiEx_Preview_ShowVideoRendererProperties() { Trace_Write(TraceLevel.Info, "Stand-in device: video renderer properties requested (preview)."); }

    public static void VideoCaptureApiEx_Preview_StartResizing() { ReplyBool(VideoCapture_Message.PreviewStartResizing, true); }

    public static void VideoCaptureApiEx_Preview_StopResizing() { ReplyBool(VideoCapture_Message.PreviewStopResizing, true); }

    public static void VideoCaptureApiEx_Preview_SetCropping(double horizontalCroppingPercent, double verticalCroppingPercent) { ReplyBool(VideoCapture_Message.PreviewSetCropping, true); }

    #endregion Preview

    #region Timeshift and streaming

    public static void VideoCaptureApiEx_Timeshift_Start(ref VideoCapture_TimeshiftSettings settings) { ReplyBool(VideoCapture_Message.TimeshiftStart, initialized); }

    public static void VideoCaptureApiEx_Timeshift_SetDelayMsec(long offsetMsec) { ReplyBool(VideoCapture_Message.TimeshiftSetDelayMsec, initialized); }

    public static void VideoCaptureApiEx_Timeshift_Stop() { ReplyBool(VideoCapture_Message.TimeshiftStop, true); }

    public static void VideoCaptureApiEx_Streaming_Start(ref VideoCapture_StreamingSettings settings)
    {
      Enqueue(delegate
      {
        PostValue(VideoCapture_Message.StreamingStart, (int)System.Net.HttpStatusCode.OK);
        Post(VideoCapture_Message.StreamingFirstDataSent, IntPtr.Zero, 0);
      });
    }

    public static void VideoCaptureApiEx_Streaming_Stop() { ReplyBool(VideoCapture_Message.StreamingStop, true); }

    public static VideoCapture_VidEncProfile VideoCaptureApiEx_Streaming_GetProfile(bool useSoftwareTranscoding, int customOverallBitrateKbps)
    {
      return VideoCapture_VidEncProfile.MPEG4_Part10_ConstrainedBaseline;
    }

    #endregion Timeshift and streaming

    #region Capture

    private static BinaryWriter captureWriter;
    private static string captureFile;
    private static Stopwatch captureClock;
    private static long framesWritten;
    private static long lastStateMs;
    private static int captureRun;

    public static void VideoCaptureApiEx_Capture_SetEncoderSettings(ref VideoCapture_EncoderSettings settings)
    {
      VideoCapture_EncoderSettings copy = settings;
      Enqueue(delegate
      {
        encoderSettings = copy;
        PostBool(VideoCapture_Message.CaptureSettingsSet, true);
        Post(VideoCapture_Message.CaptureOutputFormatChanged, IntPtr.Zero, 0);
      });
    }

    public static void VideoCaptureApiEx_Capture_StartCapturing(string filename, bool overwriteFile)
    {
      Enqueue(delegate
      {
        bool started = false;
        if (initialized && captureWriter == null && (overwriteFile || !File.Exists(filename)))
        {
          try
          {
            captureWriter = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read));
            StandInVideoFile.WriteHeader(captureWriter, null);
            captureFile = filename;
            captureClock = Stopwatch.StartNew();
            framesWritten = 0;
            lastStateMs = -1000; // the first state comes with the first tick, then one a second
            started = true;
            int run = ++captureRun;
            Schedule(100, delegate { CaptureTick(run); });
          }
          catch (Exception ex)
          {
            Trace_Write(TraceLevel.Error, "Stand-in device cannot capture to " + filename + ": " + ex.Message);
          }
        }
        PostBool(VideoCapture_Message.CaptureStarted, started);
      });
    }

    private static void WriteDueFrames()
    {
      long due = captureClock.ElapsedMilliseconds / StandInVideoFile.FrameMs + 1;
      for (; framesWritten < due; ++framesWritten)
      {
        long time = framesWritten * StandInVideoFile.FrameMs;
        StandInVideoFile.WriteFrame(captureWriter, time, framesWritten % StandInVideoFile.FramesPerGop == 0, StandInVideoFile.LiveColour(time));
      }
      captureWriter.Flush();
    }

    private static void PostCaptureState()
    {
      VideoCapture_RecordingState state = new VideoCapture_RecordingState();
      state.recordingDurationMs = (ulong)(framesWritten * StandInVideoFile.FrameMs);
      state.recordingSizeKB = (ulong)(captureWriter.BaseStream.Length / 1024);
      try
      {
        state.freeDiskSpaceKB = (ulong)(new DriveInfo(Path.GetPathRoot(Path.GetFullPath(captureFile))).AvailableFreeSpace / 1024);
      }
      catch (Exception)
      {
        state.freeDiskSpaceKB = 0;
      }
      PostStruct(VideoCapture_Message.CaptureState, state);
    }

    private static void CaptureTick(int run)
    {
      if (run != captureRun || captureWriter == null)
        return;
      WriteDueFrames();
      if (captureClock.ElapsedMilliseconds - lastStateMs >= 1000)
      {
        lastStateMs = captureClock.ElapsedMilliseconds;
        PostCaptureState();
      }
      Schedule(100, delegate { CaptureTick(run); });
    }

    private static void StopCapture(bool reply)
    {
      bool stopped = captureWriter != null;
      if (stopped)
      {
        // No state after the stop: the record page takes every state as a running recording.
        WriteDueFrames();
        captureWriter.Close();
        captureWriter = null;
        ++captureRun;
      }
      if (reply || stopped)
        PostBool(VideoCapture_Message.CaptureStopped, reply && stopped);
    }

    public static void VideoCaptureApiEx_Capture_StopCapturing()
    {
      Enqueue(delegate { StopCapture(true); });
    }

    public static void VideoCaptureApiEx_Capture_GetOutputFormat() { FormatReply(VideoCapture_Message.CaptureGetOutputFormat); }

    #endregion Capture

    #region Video and audio

    public static void VideoCaptureApiEx_Video_SetInput(VideoCapture_VideoInput input)
    {
      Enqueue(delegate
      {
        VideoCapture_VideoInputResponse response = new VideoCapture_VideoInputResponse();
        response.success = initialized;
        response.input = input;
        PostStruct(VideoCapture_Message.VideoInputSet, response);
        Post(VideoCapture_Message.VideoInputFormatChanged, IntPtr.Zero, 0);
      });
    }

    public static void VideoCaptureApiEx_Video_GetInputFormat() { FormatReply(VideoCapture_Message.VideoGetInputFormat); }

    public static void VideoCaptureApiEx_Video_SetBrightness(int brightness) { VideoSetReply(VideoCapture_Message.VideoBrightnessSet, brightness); }

    public static void VideoCaptureApiEx_Video_SetContrast(int contrast) { VideoSetReply(VideoCapture_Message.VideoContrastSet, contrast); }

    public static void VideoCaptureApiEx_Video_SetHue(int hue) { VideoSetReply(VideoCapture_Message.VideoHueSet, hue); }

    public static void VideoCaptureApiEx_Video_SetSaturation(int saturation) { VideoSetReply(VideoCapture_Message.VideoSaturationSet, saturation); }

    public static void VideoCaptureApiEx_Audio_SetMode(bool stereo)
    {
      Enqueue(delegate
      {
        PostBool(VideoCapture_Message.AudioModeSet, true);
        if (stereo)
          PostStruct(VideoCapture_Message.AudioLevel, new VIDEO_CAPTURE_AUDIO_LEVEL());
      });
    }

    public static void VideoCaptureApiEx_Audio_SetAnalogGain(double gain) { AudioGainReply(VideoCapture_Message.AudioAnalogGainSet, gain); }

    public static void VideoCaptureApiEx_Audio_SetDigitalGain(double gain) { AudioGainReply(VideoCapture_Message.AudioDigitalGainSet, gain); }

    #endregion Video and audio

    #region Dubbing

    public static void VideoCaptureApiEx_Dubbing_GetDevices()
    {
      // The stand-in device has no audio endpoints to dub from.
      Enqueue(delegate { PostStruct(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_GET_DEVICES, new VIDEO_CAPTURE_AUDIO_ENDPOINT_ARRAY()); });
    }

    public static void VideoCaptureApiEx_Dubbing_Start(ref VIDEO_CAPTURE_DUBBING_SETTINGS settings) { ReplyBool(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_START, false); }

    public static void VideoCaptureApiEx_Dubbing_Stop() { ReplyBool(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_DUBBING_STOP, true); }

    #endregion Dubbing

    #region Player

    private static StandInVideoFile clip;
    private static string clipPath;
    private static List<VideoCapture_Clip> clipList = new List<VideoCapture_Clip>();
    private static long clipPositionMs;
    private static int clipSpeed;
    private static Stopwatch clipClock = new Stopwatch();
    private static int playRun;

    private static string ClipListPath(string videoPath)
    {
      return videoPath + ".clip";
    }

    private static long Position()
    {
      if (clip == null)
        return 0;
      long position = clipPositionMs + clipClock.ElapsedMilliseconds * clipSpeed / 10;
      return Math.Max(0, Math.Min(position, (long)clip.DurationMs));
    }

    private static void SetPosition(long positionMs, int speed)
    {
      clipPositionMs = positionMs;
      clipSpeed = speed;
      clipClock.Reset();
      if (speed != 0)
        clipClock.Start();
    }

    private static VideoCapture_Clip WholeClip()
    {
      VideoCapture_Clip whole = new VideoCapture_Clip();
      whole.stopTimeMs = whole.originalStopTimeMs = clip.DurationMs;
      return whole;
    }

    private static List<VideoCapture_Clip> ReadClipList(string videoPath)
    {
      List<VideoCapture_Clip> clips = new List<VideoCapture_Clip>();
      if (!File.Exists(ClipListPath(videoPath)))
        return clips;
      foreach (string line in File.ReadAllLines(ClipListPath(videoPath)))
      {
        string[] parts = line.Split(';');
        if (parts.Length != 5)
          continue;
        VideoCapture_Clip item = new VideoCapture_Clip();
        item.clipId = int.Parse(parts[0], CultureInfo.InvariantCulture);
        item.startTimeMs = ulong.Parse(parts[1], CultureInfo.InvariantCulture);
        item.stopTimeMs = ulong.Parse(parts[2], CultureInfo.InvariantCulture);
        item.originalStartTimeMs = ulong.Parse(parts[3], CultureInfo.InvariantCulture);
        item.originalStopTimeMs = ulong.Parse(parts[4], CultureInfo.InvariantCulture);
        clips.Add(item);
      }
      return clips;
    }

    private static void CloseClip()
    {
      clip = null;
      ++playRun;
      SetPosition(0, 0);
    }

    private static void PlayTick(int run)
    {
      if (run != playRun || clip == null || clipSpeed == 0)
        return;
      long position = Position();
      if (position >= (long)clip.DurationMs)
      {
        SetPosition(position, 0);
        VIDEO_CAPTURE_PLAYER_INT_RESPONSE response = new VIDEO_CAPTURE_PLAYER_INT_RESPONSE();
        PostStruct(VideoCapture_Message.PlayerEndOfFile, response);
        return;
      }
      Schedule(100, delegate { PlayTick(run); });
    }

    public static void VideoCaptureApiEx_Player_OpenFile(string filename, IntPtr window, double horizontalCroppingPercent, double verticalCroppingPercent)
    {
      Enqueue(delegate
      {
        CloseClip();
        VideoCapture_PlayerOpenResponse response = new VideoCapture_PlayerOpenResponse();
        IntPtr gops = IntPtr.Zero;
        IntPtr clips = IntPtr.Zero;
        try
        {
          clip = StandInVideoFile.Read(filename);
          clipPath = filename;
          clipList = ReadClipList(filename);
          List<ulong> gopList = clip.GopStartPositionsMs();
          gops = gopList.Count == 0 ? IntPtr.Zero : Marshal.AllocHGlobal(gopList.Count * 8);
          for (int i = 0; i < gopList.Count; ++i)
            Marshal.WriteInt64(gops, i * 8, (long)gopList[i]);
          clips = AllocArray(clipList);
          response.success = true;
          response.durationMs = clip.DurationMs;
          response.gopStartPositionsMs = gops;
          response.numGopStartPositions = gopList.Count;
          response.clipList.count = clipList.Count;
          response.clipList.clipList = clips;
        }
        catch (Exception ex)
        {
          clip = null;
          Trace_Write(TraceLevel.Error, "Stand-in player cannot open " + filename + ": " + ex.Message);
        }
        PostStruct(VideoCapture_Message.PlayerOpened, response, gops, clips);
      });
    }

    public static void VideoCaptureApiEx_Player_CloseFile()
    {
      Enqueue(delegate
      {
        bool wasOpen = clip != null;
        CloseClip();
        PostBool(VideoCapture_Message.PlayerClosed, wasOpen);
      });
    }

    public static void VideoCaptureApiEx_Player_SetSpeed(int playerId, int speed)
    {
      Enqueue(delegate
      {
        if (playerId != 0 || clip == null)
          return;
        SetPosition(Position(), speed);
        VIDEO_CAPTURE_PLAYER_INT_RESPONSE response = new VIDEO_CAPTURE_PLAYER_INT_RESPONSE();
        response.Value = speed;
        PostStruct(VideoCapture_Message.PlayerSpeedChanged, response);
        int run = ++playRun;
        if (speed != 0)
          Schedule(100, delegate { PlayTick(run); });
      });
    }

    public static void VideoCaptureApiEx_Player_SetPosition(ulong positionMs)
    {
      Enqueue(delegate
      {
        if (clip != null)
          SetPosition(Math.Min((long)positionMs, (long)clip.DurationMs), clipSpeed);
        PostBool(VideoCapture_Message.PlayerPositionSet, clip != null);
      });
    }

    public static void VideoCaptureApiEx_Player_ExportClipToLibrary(int clipId, string sourcePath, string destPath)
    {
      Enqueue(delegate
      {
        StandInVideoFile source = StandInVideoFile.Read(sourcePath);
        List<KeyValuePair<ulong, ulong>> spans = new List<KeyValuePair<ulong, ulong>>();
        foreach (VideoCapture_Clip item in ReadClipList(sourcePath))
          if (item.clipId == clipId)
            spans.Add(new KeyValuePair<ulong, ulong>(item.startTimeMs, item.stopTimeMs));
        if (spans.Count == 0)
          spans.Add(new KeyValuePair<ulong, ulong>(0, source.DurationMs));
        source.WriteSpans(destPath, null, spans);
        VideoCapture_PropertyItem item2 = new VideoCapture_PropertyItem();
        item2.baseFilename = destPath;
        item2.originalFilename = sourcePath;
        item2.currentDurationMs = (long)StandInVideoFile.Read(destPath).DurationMs;
        item2.originalSizeByte = new FileInfo(destPath).Length;
        PostStruct(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_EXPORT_CLIP_TO_LIBRARY, item2);
      });
    }

    public static void VideoCaptureApiEx_Player_UpdateVideoWindow(IntPtr window) { ReplyBool(VideoCapture_Message.PlayerVideoWindowUpdated, true); }

    public static void VideoCaptureApiEx_Player_RedrawVideoWindow() { ReplyBool(VideoCapture_Message.PlayerVideoWindowRedrawn, true); }

    public static void VideoCaptureApiEx_Player_DisplayModeChanged() { ReplyBool(VideoCapture_Message.PlayerDisplayModeChanged, true); }

    public static void VideoCaptureApiEx_Player_MuteSound(bool mute)
    {
      VideoCapture_PlayerMuteSoundResponse response = new VideoCapture_PlayerMuteSoundResponse();
      response.success = true;
      response.mute = mute;
      Enqueue(delegate { PostStruct(VideoCapture_Message.PlayerMuteSound, response); });
    }

    public static void VideoCaptureApiEx_Player_GetSnapshot()
    {
      Enqueue(delegate
      {
        if (clip != null)
          PostBitmap(VideoCapture_Message.PlayerGetSnapshot, StandInVideoFile.Picture(clip.ColourAt(Position()), Position(), Wide));
      });
    }

    public static void VideoCaptureApiEx_Player_ShowAudioRendererProperties() { Trace_Write(TraceLevel.Info, "Stand-in device: audio renderer properties requested (player)."); }

    public static void VideoCaptureApiEx_Player_ShowVideoRendererProperties() { Trace_Write(TraceLevel.Info, "Stand-in device: video renderer properties requested (player)."); }

    public static void VideoCaptureApiEx_Player_GetThumbnail(ulong positionMs, int thumbnailHeight, bool highPriority)
    {
      Enqueue(delegate
      {
        VideoCapture_PlayerGetThumbnailResponse response = new VideoCapture_PlayerGetThumbnailResponse();
        response.positionMs = positionMs;
        response.success = clip != null;
        if (clip != null)
          using (Bitmap picture = StandInVideoFile.Picture(clip.ColourAt((long)positionMs), (long)positionMs, Wide))
          using (Bitmap thumbnail = new Bitmap(picture, picture.Width * thumbnailHeight / picture.Height, thumbnailHeight))
            response.thumbnail = thumbnail.GetHbitmap();
        PostStruct(VideoCapture_Message.PlayerGetThumbnail, response);
      });
    }

    public static void VideoCaptureApiEx_Player_StoreImageToFile(ref VIDEO_CAPTURE_PLAYER_STORE_IMAGE settings)
    {
      VIDEO_CAPTURE_PLAYER_STORE_IMAGE copy = settings;
      Enqueue(delegate
      {
        if (clip != null)
          using (Bitmap picture = StandInVideoFile.Picture(clip.ColourAt((long)copy.positionMs), (long)copy.positionMs, Wide))
            picture.Save(copy.filename, System.Drawing.Imaging.ImageFormat.Png);
        PostBool(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_STORE_IMAGE_TO_FILE, clip != null);
      });
    }

    public static void VideoCaptureApiEx_Player_GetPlaybackState(int playerId)
    {
      Enqueue(delegate
      {
        // The timeshift player (1) is not simulated; its replies carry its id and no success.
        VIDEO_CAPTURE_PLAYBACK_STATE state = new VIDEO_CAPTURE_PLAYBACK_STATE();
        state.PlayerId = playerId;
        state.Success = playerId == 0 && clip != null;
        if (state.Success)
        {
          state.PosMsec = Position();
          state.SizeMsec = (long)clip.DurationMs;
          state.Speed = clipSpeed;
        }
        PostStruct(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_GET_PLAYBACK_STATE, state);
      });
    }

    public static void VideoCaptureApiEx_Player_SetClipList(ref VideoCapture_ClipList list)
    {
      // The list is valid only during this call, so it is copied here.
      List<VideoCapture_Clip> clips = ReadArray<VideoCapture_Clip>(list.clipList, list.count);
      Enqueue(delegate
      {
        if (clip != null)
          clipList = clips;
        Post(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_SET_CLIPLIST, new IntPtr(clip != null ? 1 : 0), BoolSize);
      });
    }

    public static void VideoCaptureApiEx_Player_SaveClipList()
    {
      Enqueue(delegate
      {
        if (clip != null)
        {
          StringBuilder text = new StringBuilder();
          foreach (VideoCapture_Clip item in clipList)
            text.AppendLine(string.Join(";", item.clipId, item.startTimeMs, item.stopTimeMs, item.originalStartTimeMs, item.originalStopTimeMs));
          File.WriteAllText(ClipListPath(clipPath), text.ToString());
        }
        Post(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_SAVE_CLIPLIST, new IntPtr(clip != null ? 1 : 0), BoolSize);
      });
    }

    public static void VideoCaptureApiEx_Player_ResetClipList()
    {
      Enqueue(delegate
      {
        VideoCapture_ClipList list = new VideoCapture_ClipList();
        if (clip != null)
        {
          clipList = new List<VideoCapture_Clip> { WholeClip() };
          list.count = clipList.Count;
          list.clipList = AllocArray(clipList);
        }
        PostStruct(VideoCapture_Message.VIDEO_CAPTURE_MESSAGE_PLAYER_RESET_CLIPLIST, list, list.clipList);
      });
    }

    #endregion Player

    #region Mux

    private const int MuxSteps = 20;
    private const int MuxStepMs = 60;
    private static int muxCount;
    private static IntPtr muxHandle = IntPtr.Zero;

    public static void VideoCaptureApiEx_Mux_RemultiplexFile(ref VideoCapture_RemultiplexerConfig config)
    {
      VideoCapture_RemultiplexerConfig copy = config;
      Enqueue(delegate
      {
        IntPtr handle = new IntPtr(++muxCount);
        muxHandle = handle;
        Post(VideoCapture_Message.MultiplexerStarted, handle, IntPtr.Size);
        Schedule(MuxStepMs, delegate { MuxStep(copy, handle, 0); });
      });
    }

    /// <summary>
    /// The input is a video file or the folder holding one with its .clip list.
    /// </summary>
    private static string MuxInput(string input)
    {
      if (File.Exists(input))
        return input;
      if (Directory.Exists(input))
        foreach (string file in Directory.GetFiles(input))
          if (StandInVideoFile.IsVideoFile(file))
            return file;
      return null;
    }

    private static void MuxStep(VideoCapture_RemultiplexerConfig config, IntPtr handle, int step)
    {
      if (muxHandle != handle)
        return;
      VideoCapture_MuxProgressResponse progress = new VideoCapture_MuxProgressResponse();
      progress.handle = handle;
      progress.progress = step * 1000 / MuxSteps;
      PostStruct(VideoCapture_Message.MultiplexerProgressUpdate, progress);
      if (step < MuxSteps)
      {
        Schedule(MuxStepMs, delegate { MuxStep(config, handle, step + 1); });
        return;
      }
      muxHandle = IntPtr.Zero;
      VideoCapture_Message result = VideoCapture_Message.MultiplexerStoppedSuccess;
      try
      {
        string input = MuxInput(config.inputFilename);
        if (input == null || (File.Exists(config.outputFilename) && !config.overwrite))
          result = VideoCapture_Message.MultiplexerStoppedError;
        else
          result = Remultiplex(input, config);
      }
      catch (Exception ex)
      {
        Trace_Write(TraceLevel.Error, "Stand-in multiplexer: " + ex.Message);
        result = VideoCapture_Message.MultiplexerStoppedError;
      }
      Post(result, handle, IntPtr.Size);
    }

    /// <summary>
    /// Write the kept frames of the input's clip list (the whole file without one) with the title,
    /// description and cover.
    /// </summary>
    private static VideoCapture_Message Remultiplex(string input, VideoCapture_RemultiplexerConfig config)
    {
      StandInVideoFile source = StandInVideoFile.Read(input);
      List<KeyValuePair<ulong, ulong>> spans = new List<KeyValuePair<ulong, ulong>>();
      ulong keptMs = 0;
      foreach (VideoCapture_Clip item in ReadClipList(input))
      {
        spans.Add(new KeyValuePair<ulong, ulong>(item.startTimeMs, item.stopTimeMs));
        keptMs += item.stopTimeMs > item.startTimeMs ? item.stopTimeMs - item.startTimeMs : 0;
      }
      if (spans.Count == 0)
      {
        spans.Add(new KeyValuePair<ulong, ulong>(0, source.DurationMs));
        keptMs = source.DurationMs;
      }
      long needed = (long)(keptMs / StandInVideoFile.FrameMs + 1) * (StandInVideoFile.FrameBytes + 13);
      if (new DriveInfo(Path.GetPathRoot(Path.GetFullPath(config.outputFilename))).AvailableFreeSpace < needed)
        return VideoCapture_Message.MultiplexerStoppedErrorDiskSpace;
      Dictionary<string, byte[]> metadata = new Dictionary<string, byte[]>();
      metadata["title"] = Encoding.UTF8.GetBytes(config.title ?? "");
      metadata["description"] = Encoding.UTF8.GetBytes(config.description ?? "");
      if (!string.IsNullOrEmpty(config.coverFile) && File.Exists(config.coverFile))
        metadata["cover"] = File.ReadAllBytes(config.coverFile);
      source.WriteSpans(config.outputFilename, metadata, spans);
      return VideoCapture_Message.MultiplexerStoppedSuccess;
    }

    public static void VideoCaptureApiEx_Mux_Abort(IntPtr handle)
    {
      Enqueue(delegate
      {
        // A zero handle aborts the running job whose start the caller has not seen yet.
        if (muxHandle == IntPtr.Zero || (handle != IntPtr.Zero && handle != muxHandle))
          return;
        IntPtr aborted = muxHandle;
        muxHandle = IntPtr.Zero;
        Post(VideoCapture_Message.MultiplexerStoppedAbort, aborted, IntPtr.Size);
      });
    }

    #endregion Mux

    #region Library

    // The stand-in device keeps no media library: lookups answer with empty results.

    private static void PostEmptyStrings(VideoCapture_Message message)
    {
      Enqueue(delegate { PostStruct(message, new VideoCapture_StringList()); });
    }

    public static bool VideoCaptureApiEx_Library_Initialize(string libraryPath) { return Directory.Exists(libraryPath); }

    public static bool VideoCaptureApiEx_Library_Release() { return true; }

    public static void VideoCaptureApiEx_Library_SetDirectoryPath(string libraryPath) { ReplyBool(VideoCapture_Message.LibrarySetDirectoryPath, Directory.Exists(libraryPath)); }

    public static void VideoCaptureApiEx_Library_GetGroupByMenuPropertyIDs() { PostEmptyStrings(VideoCapture_Message.LibraryGetGroupByMenuPropertyIds); }

    public static void VideoCaptureApiEx_Library_GetSelectedFilteredItems(string groupProperty, string selectedCategory, string searchTerm)
    {
      Enqueue(delegate { PostStruct(VideoCapture_Message.LibraryGetFilteredItems, new VideoCapture_PropertyItemListResponse()); });
    }

    public static void VideoCaptureApiEx_Library_GetGroups(string groupProperty) { PostEmptyStrings(VideoCapture_Message.LibraryGetGroups); }

    public static void VideoCaptureApiEx_Library_SetPropertyItem(ref VideoCapture_PropertyItem propertyItem) { ReplyBool(VideoCapture_Message.LibrarySetPropertyItem, false); }

    public static void VideoCaptureApiEx_Library_GetPropertyItem(IntPtr handle)
    {
      VideoCapture_PropertyItem item = new VideoCapture_PropertyItem();
      item.handle = handle.ToInt32();
      Enqueue(delegate { PostStruct(VideoCapture_Message.LibraryGetPropertyItem, item); });
    }

    public static bool VideoCaptureApiEx_Library_GetPropertyItemValue(ref VideoCapture_PropertyItem propertyItem, string menuPropertyID, StringBuilder retValue, int size) { return false; }

    public static void VideoCaptureApiEx_Library_AddPropertyItem(ref VideoCapture_PropertyItem propertyItem)
    {
      VideoCapture_PropertyItem item = propertyItem;
      Enqueue(delegate { PostStruct(VideoCapture_Message.LibraryAddPropertyItem, item); });
    }

    public static void VideoCaptureApiEx_Library_RemovePropertyItem(IntPtr handle) { ReplyBool(VideoCapture_Message.LibraryRemovePropertyItem, false); }

    public static void VideoCaptureApiEx_Library_UpdateShareItemForPropertyItem(IntPtr handle, ref VideoCapture_ShareItem shareItem) { ReplyBool(VideoCapture_Message.LibraryUpdateShareItem, false); }

    public static void VideoCaptureApiEx_Library_GetAutoCompletionStrings(string propertyKey, string typedString)
    {
      VideoCapture_AutoCompletionResponse response = new VideoCapture_AutoCompletionResponse();
      response.propertyKey = propertyKey;
      Enqueue(delegate { PostStruct(VideoCapture_Message.LibraryGetAutoCompletionString, response); });
    }

    public static int VideoCaptureApiEx_Library_GetTotalItemCount() { return 0; }

    #endregion Library

    #region Trace

    private static readonly object traceSync = new object();
    private static StreamWriter traceLog;
    private static TraceLevel traceLevel = TraceLevel.Verbose;

    private static void OpenTraceLog(string path)
    {
      lock (traceSync)
      {
        CloseTraceLog();
        if (string.IsNullOrEmpty(path))
          return;
        try
        {
          string folder = Path.GetDirectoryName(Path.GetFullPath(path));
          Directory.CreateDirectory(folder);
          traceLog = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
          traceLog.AutoFlush = true;
        }
        catch (Exception)
        {
          traceLog = null;
        }
      }
    }

    private static void CloseTraceLog()
    {
      lock (traceSync)
      {
        if (traceLog != null)
          traceLog.Close();
        traceLog = null;
      }
    }

    private static void Trace_Write(TraceLevel level, string text)
    {
      lock (traceSync)
      {
        if (traceLog == null || level > traceLevel || level == TraceLevel.Off)
          return;
        traceLog.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " [" + Thread.CurrentThread.ManagedThreadId + "] " + level + ": " + text);
      }
    }

    public static void VideoCaptureApiEx_Trace_Init() { }

    public static void VideoCaptureApiEx_Trace_Terminate() { }

    public static void VideoCaptureApiEx_Trace_SetVerboseLevel(TraceLevel level)
    {
      lock (traceSync)
        traceLevel = level;
    }

    public static void VideoCaptureApiEx_Trace_In(string className, string methodName) { Trace_Write(TraceLevel.Verbose, "> " + className + "::" + methodName); }

    public static void VideoCaptureApiEx_Trace_Out(string className, string methodName) { Trace_Write(TraceLevel.Verbose, "< " + className + "::" + methodName); }

    public static void VideoCaptureApiEx_Trace_Line(TraceLevel level, string text) { Trace_Write(level, text); }

    #endregion Trace
  }
}
