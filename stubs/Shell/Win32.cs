// Stand-in: the Windows shell's SHGetFileInfo (shell32.dll), which this machine lacks; the
// settings form asks it for the display name of each folder it offers. Here the display name is
// the folder's own name, as the shell shows a plain folder.
namespace Obvoto.BaseClasses.Generic
{
  using System;
  using System.IO;
  using System.Runtime.InteropServices;

  /// <summary>
  /// The shell call the settings form uses.
  /// </summary>
  public static class Win32
  {
    private const uint SHGFI_DISPLAYNAME = 0x200;

    /// <summary>
    /// The shell's SHFILEINFO layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEINFO
    {
      public IntPtr hIcon;
      public int iIcon;
      public uint dwAttributes;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string szDisplayName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
    }

    /// <summary>
    /// With SHGFI_DISPLAYNAME, fills szDisplayName with the name of the file or folder (a root
    /// keeps its path).
    /// </summary>
    /// <returns>Zero when the path does not exist, as the shell does; non-zero otherwise.</returns>
    public static IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags)
    {
      if (!Directory.Exists(pszPath) && !File.Exists(pszPath))
        return IntPtr.Zero;
      if ((uFlags & SHGFI_DISPLAYNAME) != 0)
      {
        string name = Path.GetFileName(pszPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        psfi.szDisplayName = name.Length > 0 ? name : pszPath;
      }
      return new IntPtr(1);
    }
  }
}
