/*
 * Sequential layout keeps width cx, then height cy, in native order.
 */
namespace Obvoto.BaseClasses.Win32
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Win32 SIZE.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct SIZE
  {
    public int cx;
    public int cy;
  }
}
