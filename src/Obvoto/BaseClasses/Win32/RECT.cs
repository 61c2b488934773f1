/*
 * Sequential layout keeps the four ints in declared order, matching the native rectangle.
 */
namespace Obvoto.BaseClasses.Win32
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Win32 RECT.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct RECT
  {
    public int left;
    public int top;
    public int right;
    public int bottom;
  }
}
