/*
 * Native reply pairing a property key with its completion strings; the string list is embedded by
 * value, not referenced.
 */
namespace Obvoto.VideoCapture
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Response to Library_GetAutoCompletionStrings.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_AutoCompletionResponse
  {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string propertyKey;

    public VideoCapture_StringList stringList;
  }
}
