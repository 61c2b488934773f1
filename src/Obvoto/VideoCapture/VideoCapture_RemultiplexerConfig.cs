/*
 * Settings handed to the native library for a remultiplexing job, in native field order:
 * container, transcoding profile, bitrate factor, input and output files, title, description,
 * cover, overwrite and cropping.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Remultiplexer configuration.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_RemultiplexerConfig
  {
    public VideoCapture_ContainerFormat format;

    public VideoCapture_VidTransProfile transcodingProfile;

    public double videoBitrateFactor;

    /// <summary>
    /// Each ByValTStr field is an inline buffer of SizeConst UTF-16 characters; longer strings are
    /// cut to fit.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string inputFilename;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string title;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
    public string description;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string coverFile;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string outputFilename;

    public bool overwrite;

    public double horizontalCroppingPercent;

    public double verticalCroppingPercent;

    public bool forceFixedVideoFrameRate;
  }
}
