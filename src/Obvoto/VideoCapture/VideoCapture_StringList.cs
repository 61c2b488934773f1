namespace Obvoto.VideoCapture
{
  using System;
  using System.Collections.Specialized;
  using System.Runtime.InteropServices;

  /// <summary>
  /// count pointers to zero terminated strings at strings.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct VideoCapture_StringList
  {
    public int count;

    public IntPtr strings;

    /// <summary>
    /// Copy the strings into a collection.
    /// </summary>
    /// <returns>The strings.</returns>
    public StringCollection ToCollection()
    {
      StringCollection collection = new StringCollection();
      for (int i = 0; i < count && strings != IntPtr.Zero; ++i)
        collection.Add(Marshal.PtrToStringUni(Marshal.ReadIntPtr(strings, i * IntPtr.Size)));
      return collection;
    }
  }
}
