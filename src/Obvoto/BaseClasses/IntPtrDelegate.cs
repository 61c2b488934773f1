namespace Obvoto.BaseClasses
{
  using System;

  /// <summary>
  /// A handle.
  /// </summary>
  public delegate void IntPtrDelegate(IntPtr handle);
}
